/*
 * Drives the ArenaPvc scene through the Scenes helpers and checks level setup, selecting and
 * ordering golems, kill rewards, the three ways a match ends, the minimap, and the enemy-finder
 * and speed commands. Each test starts from the empty world the base constructor builds. It enters
 * the arena and waits for PvcLevel's initSpawnComplete flag before touching golems. Outermost and
 * Loneliest choose golems by geometry, so that a click lands on one unit and an order points at
 * open floor. Golems splits units by whether their gPlayer is the current player.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ArenaTests : Scenes
{
    /// <summary>
    /// Read on each use, so it always follows the controller of the scene currently loaded.
    /// </summary>
    static ArenaPvcController Arena_ => ArenaPvcController.instance;

    // The player's golem farthest from its army's centre, with the army behind it, and a
    // point of the floor that far beyond it.
    static Golem Outermost(float distance, out Vector3 point)
    {
        Golem[] mine = Golems(true);
        // The centre is the mean position of the player's golems. With no golems the later Last
        // call throws.
        Vector3 centre = mine.Aggregate(Vector3.zero, (s, g) => s + g.transform.position) / mine.Length;
        // After the ascending sort by distance, Last is the golem farthest from the centre.
        Golem golem = mine.OrderBy(g => Vector3.Distance(g.transform.position, centre)).Last();
        Vector3 from = golem.transform.position, outwards = (from - centre).normalized;
        // Candidate directions alternate sides and widen by 10 degrees: i=0 gives 0°, i=1 +10°,
        // i=2 −20°, i=3 +30°, and so on. Each point is projected to the screen and cast back, and
        // the first one whose ray hits the collider named Floor wins. First throws if none of the
        // 20 candidates does.
        point = Enumerable.Range(0, 20).Select(i => from + Quaternion.Euler(0, (i % 2 * 2 - 1) * i * 10, 0) * outwards * distance)
            .First(p => Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(p)), out RaycastHit hit)
                && hit.collider.name == "Floor");
        return golem;
    }

    // The golem farthest from any other, so that a click on it hits it alone.
    static Golem Loneliest(Golem[] golems) => golems.OrderBy(g => Object.FindObjectsOfType<Golem>()
        .Where(o => o != g).Min(o => Vector3.Distance(o.transform.position, g.transform.position))).Last();

    [Fact]
    public void LevelStartsWithThePlayersArmyAndThreeComputerArmiesAtTheirPlaces()
    {
        Open();
        Game.Command("scene ArenaPvc");
        Game.Frames(2);
        // Two frames after the scene command, spawning is still running and the loading panel is
        // up.
        Assert.True(Arena_.panelLoading.activeSelf);
        Assert.True(Until(() => PvcLevel.instance != null && PvcLevel.instance.initSpawnComplete, 200));
        Game.Frames(2);
        Assert.False(Arena_.panelLoading.activeSelf);
        Assert.StartsWith("Level : 001", Arena_.TextLevel.GetComponent<Text>().text);
        Assert.Equal(15, Golems(true).Length);
        var computers = Object.FindObjectsOfType<GPlayerIA>();
        Assert.Equal(3, computers.Length);
        foreach (GPlayerIA computer in computers)
        {
            Assert.Equal(1000, computer.status.credits);
            // Each computer army starts 10 to 20 units from the origin, with all its golems within
            // 3.8 of that start.
            Assert.InRange(Vector3.Distance(computer.initialPosition, Vector3.zero), 10, 20);
            Assert.All(computer.GolemGos, g => Assert.InRange(Vector3.Distance(g.transform.position, computer.initialPosition), 0, 3.8f));
        }
        Game.Frames(10);
        // The timer stays at 300 while the level dialog is open. After Ok, 50 frames take it to
        // 299 at one decimal, shown as minutes and seconds.
        Assert.Equal(300, Arena_.timeLeft);
        Game.Command("button Ok");
        Game.Frames(50);
        Assert.Equal(299, Arena_.timeLeft, 1);
        Assert.Equal("04:59", Arena_.timerText.GetComponent<Text>().text);
    }

    [Fact]
    public void PlayerSelectsGolemsAndOrdersThemToAPointOrAnEnemy()
    {
        Arena();
        // The walker gets a floor point 5 units beyond it. The enemy is the computer golem with
        // the most room around it, so the click hits only that golem.
        Golem walker = Outermost(5, out Vector3 point), enemy = Loneliest(Golems(false));
        // The walker is excluded, so the second selection is a different golem.
        Golem attacker = Loneliest(Golems(true).Where(g => g != walker).ToArray());
        Click(walker.transform.position);
        Assert.True(walker.isSelectet);
        // With a golem selected, a click on the floor sends it there and places the signal marker
        // at the exact point.
        Click(point);
        Assert.Equal(point, Arena_.currentPlayer.signal.transform.position);
        Assert.True(Arena_.currentPlayer.signal.activeSelf);
        Game.Frames(30);
        // The LineRenderer's second position holds the golem's current target.
        Assert.InRange(Vector3.Distance(walker.transform.position, point), 0, 4.9f);
        Assert.Equal(point, walker.GetComponent<LineRenderer>().positions[1]);
        // Clicking the selected walker again deselects it, and the click on the attacker then
        // selects only the attacker.
        Click(walker.transform.position);
        Click(attacker.transform.position);
        Assert.Equal((false, true), (walker.isSelectet, attacker.isSelectet));
        Click(enemy.transform.position);
        Game.Frames(1);
        // Clicking an enemy with a golem selected retargets its line onto that enemy, drawn with
        // the green material.
        Assert.InRange(Vector3.Distance(enemy.transform.position, attacker.GetComponent<LineRenderer>().positions[1]), 0, 0.05f);
        Assert.Same(ApplicationSession.instance.matGreen, attacker.GetComponent<LineRenderer>().material);
    }

    [Fact]
    public void GolemsNearAnEnemyKillItForCreditsAndScore()
    {
        Arena();
        Golem mine = Golems(true)[0], enemy = Golems(false)[0];
        // The two golems are placed 0.6 apart along x so they engage at once. The test then allows
        // up to 400 frames for the enemy to be destroyed.
        enemy.transform.position = mine.transform.position + new Vector3(0.6f, 0, 0);
        Assert.True(Until(() => enemy == null, 400));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
        // 2500 starting credits plus 20 for one kill. The score is expected as 310/50 to three
        // decimals.
        Assert.Equal(2500 + 20, Progress.credits);
        Assert.Equal(310 / 50f, Progress.score, 3);
        // The dead golem's owner keeps the other 14 of its 15 golems.
        Assert.Equal(14, Golems(false).Count(g => g.gPlayer == enemy.gPlayer));
    }

    /// <summary>
    /// Deals the largest float as damage to each golem. With atOnce, each object is also destroyed
    /// in the same call instead of waiting for the game to remove it.
    /// </summary>
    static void Kill(Golem[] golems, bool atOnce = false)
    {
        foreach (Golem golem in golems)
        {
            golem.applyDamage(float.MaxValue);
            if (atOnce)
                Object.DestroyImmediate(golem.gameObject);
        }
    }

    [Fact]
    public void LevelEndsInAWinADefeatOrATimeOut()
    {
        Arena();
        Kill(Golems(false));
        // A win ends the match within 50 frames, pays a 60-credit bonus, moves progress to level 2
        // and saves it.
        Assert.True(Until(() => Arena_.matchEnded, 50));
        Game.Frames(2);
        Assert.Contains("Bonus: 60 credits", Arena_.TextLevel.GetComponent<Text>().text);
        Assert.Equal((2, 2500f + 60), (Progress.pvcLevel, Progress.credits));
        Assert.Equal(2, Saved.pvcLevel);
        Game.Command("button Ok");
        Game.Frames(3);
        // Ok after the result leads to the ArmyManager scene.
        Assert.NotNull(ArmyManager.instance);

        // With no golem left on either side it is a defeat, not a win.
        Empty();
        Arena();
        // Both sides are destroyed outright, so the defeat branch runs: the level stays 1 and no
        // credits are added.
        Kill(Object.FindObjectsOfType<Golem>(), true);
        Assert.True(Until(() => Arena_.matchEnded, 50));
        Game.Frames(2);
        Assert.StartsWith("You have been defeated", Arena_.TextLevel.GetComponent<Text>().text);
        Assert.Equal((1, 2500f), (Progress.pvcLevel, Progress.credits));

        Empty();
        Arena();
        // 0.01 seconds left runs out on the next frames, which takes the time-out branch.
        Arena_.timeLeft = 0.01f;
        Assert.True(Until(() => Arena_.matchEnded, 50));
        Game.Frames(2);
        Assert.StartsWith("Time out", Arena_.TextLevel.GetComponent<Text>().text);
    }

    [Fact]
    public void MinimapShowsGreenAndRedMarkersAroundTheCentreWithTheHeading()
    {
        Arena();
        Game.Frames(2);
        foreach (Golem golem in Object.FindObjectsOfType<Golem>())
        {
            GolemMarker marker = golem.GetComponent<GolemMarker>();
            Assert.Equal(golem.gPlayer == Arena_.currentPlayer ? "green" : "red", marker.markerImage.sprite.name);
            // Marker positions are the world x and z scaled by 100/30, checked within 0.5 map
            // units.
            Vector3 at = golem.transform.position * (100 / 30f);
            Vector3 shown = marker.markerImage.rectTransform.localPosition;
            Assert.Equal((at.x, at.z), (shown.x, shown.y), (a, b) => Math.Abs(a.Item1 - b.Item1) < 0.5f && Math.Abs(a.Item2 - b.Item2) < 0.5f);
            // A marker is shown only while its scaled position lies within 100 of the map centre.
            Assert.Equal(new Vector2(at.x, at.z).magnitude <= 100, marker.markerImage.gameObject.activeSelf);
        }
        // Yawing the camera target by 90 degrees turns the map arrow to 270 on z.
        CameraTarget.instance.transform.rotation = Quaternion.Euler(0, 90, 0);
        Game.Frames(1);
        Assert.Equal(270, Object.FindObjectOfType<MapArrow>().ArrowRect.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void WithoutAMapTheMarkersGoAndTheGolemsStay()
    {
        Open();
        Game.Command("scene ArenaPvc");
        // The map canvas is destroyed before spawning finishes. All 60 golems, four armies of 15,
        // still appear, and no image named Marker exists.
        Object.Destroy(Object.FindObjectOfType<MapCanvasController>().gameObject);
        Assert.True(Until(() => PvcLevel.instance != null && PvcLevel.instance.initSpawnComplete, 200));
        Game.Frames(3);
        Assert.Equal(60, Object.FindObjectsOfType<Golem>().Length);
        Assert.DoesNotContain(Object.FindObjectsOfType<Image>(), i => i.name == "Marker");
    }

    [Fact]
    public void EnemyFinderLinesAndSpeedMultiplier()
    {
        Arena();
        LineRenderer line = Golems(false)[0].GetComponent<LineRenderer>();
        Game.Frames(1);
        // Enemy lines are off until the EnemyFinder button is pressed. Each line's second point
        // then sits 3.5 from the camera target.
        Assert.False(line.enabled);
        Game.Command("button EnemyFinder");
        Game.Frames(1);
        Assert.True(line.enabled);
        Assert.Equal(3.5f, Vector3.Distance(line.positions[1], CameraTarget.instance.transform.position), 3);

        Golem walker = Outermost(6, out Vector3 point);
        Vector3 start = walker.transform.position;
        // Two 25-frame runs toward the same point are compared. Running at speed 3 must cover
        // three times the distance, checked to one decimal.
        walker.SetExplicitTarget(point);
        Game.Frames(25);
        float slow = Vector3.Distance(start, walker.transform.position);
        Game.Command("speed 3");
        start = walker.transform.position;
        Game.Frames(25);
        Assert.Equal(3 * slow, Vector3.Distance(start, walker.transform.position), 1);
    }
}
