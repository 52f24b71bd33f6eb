/*
 * Exercises the golem editor that Open shows: new and loaded progress, the stats panel, the part
 * chooser (listing, scrolling, clicking, wearing, colouring), golem navigation, rolling, the
 * cheats panel and the score panel. State is read through the Scenes shortcuts. Saved parses what
 * was last written to PlayerPrefs under "golemmaster", so comparing Progress with Saved checks
 * that an action was stored. SelectHead opens the chooser for the testa slot, and Entry finds a
 * chooser entry by the clone name of its part.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EditorTests : Scenes
{
    [Fact]
    public void NewGameBuildsTheFirstGolemFromItsParts()
    {
        Open();
        // A new game has 15 golem statuses, 2500 credits and level 1, and edits the first golem,
        // built from 10 parts with head_1 in testa.
        Assert.Equal((15, 2500f, 1), (Progress.golemStatuses.Count, Progress.credits, Progress.pvcLevel));
        Assert.Same(Progress.golemStatuses[0], ApplicationSession.instance.selectedGolemForEdit);
        Assert.Equal(10, EditorGolem.GetComponentsInChildren<Part>().Length);
        Assert.Equal("head_1(Clone)", EditorGolem.findPartBySlotKey(Slot.SlotKey.testa).name);
    }

    [Fact]
    public void SavedProgressLoadsToppedUpToFifteenGolems()
    {
        // A default status trimmed to one golem, with 777 credits and pair 9 set to head_2. Pair 9
        // is the one the wear test reads back as the head. Loading tops the list back up to 15 and
        // keeps the credits and the stored head.
        var saved = GolemMaster.Status.getDefaultStatus();
        saved.credits = 777;
        saved.golemStatuses.RemoveRange(1, 14);
        saved.golemStatuses[0].partSlotPairs[9].partname = "head_2";
        PlayerPrefs.SetString("golemmaster", JsonUtility.ToJson(saved));
        Open();
        Assert.Equal((15, 777f), (Progress.golemStatuses.Count, Progress.credits));
        Assert.Equal("head_2(Clone)", EditorGolem.findPartBySlotKey(Slot.SlotKey.testa).name);
    }

    [Fact]
    public void StatsPanelInfoTextAndSerializeGiveTheGolemsFigures()
    {
        Open();
        string panel = Editor.panelInfoGolem.GetComponentInChildren<Text>().text;
        // Figures appear with a thousands separator, such as 1,400.
        foreach (string figure in new[] { "cost: 1,400", "damage: 80", "speed: 40", "hp: 190" })
            Assert.Contains(figure, panel);
        Assert.Contains("Max Hp: 190", EditorGolem.getInfoText());
        var status = JsonUtility.FromJson<Golem.Status>(EditorGolem.Serialize());
        Assert.Equal((1400f, 10), (status.cost, status.partSlotPairs.Count));
        // Each part's own hp, speed and damage, counted once.
        Assert.Equal(190 + 40 + 80, EditorGolem.status.value);
    }

    [Fact]
    public void ClickingASlotListsItsPartsAndSlidesToTheWornOne()
    {
        Open();
        // With only 50 credits the entries show affordability colours. Scrolling left first moves
        // the chooser away, so the later slide back to the worn part can be checked.
        Progress.credits = 50;
        Game.Command("button Left");
        Game.Frames(10);
        Game.Command("button Stop");
        SelectHead();
        Assert.Equal(Slot.SlotKey.testa, Editor.selectedSlotKey);
        var entries = Object.FindObjectsOfType<PanelInfoInPartChooserBehaviour>();
        Assert.Equal(10, entries.Length);
        var locked = entries.Where(e => e.relativeTo.GetComponent<MisteriousPartBehaviour>() != null).ToArray();
        // Eight of the ten head entries are locked behind a MisteriousPartBehaviour. The first
        // shows its score threshold instead of a price.
        Assert.Equal(8, locked.Length);
        Assert.Equal("score 100", locked[0].costText.text.Trim());
        // At 50 credits head_1 is marked green and head_2 red. Their own part colours are blue and
        // gray.
        Assert.Equal((Color.blue, Color.green), (Entry("head_1").relativeTo.GetComponent<Part>().color, Entry("head_1").GetComponent<Image>().color));
        Assert.Equal((Color.gray, Color.red), (Entry("head_2").relativeTo.GetComponent<Part>().color, Entry("head_2").GetComponent<Image>().color));
        Assert.Contains("cost: 100", Editor.panelInfoPartWeared.GetComponentInChildren<Text>().text);
        Game.Frames(40);
        float x = Entry("head_1").relativeTo.transform.position.x;
        // Forty frames after selection, the worn head's entry has slid to x between 2 and 3.
        Assert.InRange(x, 2, 3);
    }

    [Fact]
    public void ChooserScrollsWithTheButtonsAndADrag()
    {
        Open();
        SelectHead();
        Transform chooser = PartChooser.instance.transform;
        float x = chooser.position.x;
        Game.Command("button Right");
        Game.Frames(10);
        Game.Command("button Stop");
        Game.Frames(5);
        // Holding Right for 10 frames, then settling for 5, moves the chooser exactly 10 units
        // left.
        Assert.Equal(x - 10, chooser.position.x, 3);
        Game.Command("button Left");
        Game.Frames(10);
        Game.Command("button Stop");
        Vector3 p = Camera.main.WorldToScreenPoint(Entry("head_1").relativeTo.transform.position);
        // After scrolling back, a 100-pixel drag to the right starting on head_1 leaves the
        // chooser 4 to the right of its first x. The drag does not open the part panel.
        Game.Command(FormattableString.Invariant($"drag {p.x} {p.y} {p.x + 100} {p.y}"));
        Assert.Equal(x + 4, chooser.position.x, 3);
        Assert.False(Editor.panelInfoPartSelected.activeSelf);
    }

    [Fact]
    public void ClickingAChooserPartOpensItsPanelOrTheNoMoneyPanel()
    {
        Open();
        Progress.credits = 50;
        SelectHead();
        Click(Entry("head_2").relativeTo.transform.position);
        // head_2 costs more than 50 credits, so clicking it opens the no-money panel instead of
        // the part panel.
        Assert.True(Editor.panelNoMoney.activeSelf);
        Game.Command("button NoMoneyOk");
        Click(Entry("head_1").relativeTo.transform.position);
        Assert.False(Editor.panelNoMoney.activeSelf);
        Assert.True(Editor.panelInfoPartSelected.activeSelf);
        Assert.Same(Entry("head_1").relativeTo, Editor.selectedPartGo);
    }

    [Fact]
    public void WearingRefundsTheWornPartChargesTheNewOneAndSaves()
    {
        Open();
        SelectHead();
        Click(Entry("head_2").relativeTo.transform.position);
        // Color1 picks red, which the worn head carries afterwards. The second click reopens the
        // panel for head_2 before Wear.
        Game.Command("button Color1");
        Game.Frames(1);
        Click(Entry("head_2").relativeTo.transform.position);
        // An empty reply means the Wear button was found and pressed.
        Assert.Equal("", Game.Command("button Wear"));
        Game.Frames(3);
        // 2500 plus the 100 refunded for head_1 equals 2400 plus head_2's price, so head_2 costs
        // 200. The result is written to PlayerPrefs as well.
        Assert.Equal(2400, Progress.credits);
        Part worn = EditorGolem.findPartBySlotKey(Slot.SlotKey.testa);
        Assert.Equal(("head_2(Clone)", Color.red), (worn.name, worn.color));
        Assert.Equal(2400, Saved.credits);
        Assert.Equal("head_2", Saved.golemStatuses[0].partSlotPairs[9].partname);
    }

    [Fact]
    public void ColourButtonsPaintTheListedParts()
    {
        Open();
        SelectHead();
        var buttons = Object.FindObjectsOfType<ButtonColor>();
        // The colour buttons' images show the session's colour list.
        Assert.Equal(ApplicationSession.instance.colors, buttons.Select(b => b.GetComponent<Image>().color));
        Game.Command("button Color2");
        Game.Frames(1);
        // Color2 is green, and it repaints the listed head_1 part and its renderer's material.
        Assert.Equal(Color.green, Editor.selectedColor);
        Assert.Equal(Color.green, Entry("head_1").relativeTo.GetComponent<Part>().color);
        Assert.Equal(Color.green, Entry("head_1").relativeTo.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void NextAndPreviousGolemWrapRound()
    {
        Open();
        Progress.golemStatuses[14].partSlotPairs[9].partname = "head_2";
        // Prev from golem 0 wraps to golem 14 and rebuilds the editor golem from its status, so
        // the head_2 set above shows.
        Game.Command("button Prev");
        Game.Frames(2);
        Assert.Same(Progress.golemStatuses[14], ApplicationSession.instance.selectedGolemForEdit);
        Assert.Equal("head_2(Clone)", EditorGolem.findPartBySlotKey(Slot.SlotKey.testa).name);
        Game.Command("button Next");
        Game.Frames(2);
        Assert.Same(Progress.golemStatuses[0], ApplicationSession.instance.selectedGolemForEdit);
    }

    [Fact]
    public void RollChargesTheDifferenceAndSaves()
    {
        Open();
        Game.Command("button Roll");
        Game.Frames(3);
        float worth = ApplicationSession.instance.selectedGolemForEdit.partSlotPairs.Sum(p => PartsInfo.partValueByName(p.partname).cost);
        // Credits plus the new golem's worth equal 2500 plus the old golem's 1400. The old parts
        // are refunded and the new ones charged, and the result is saved.
        Assert.Equal(2500 + 1400, Progress.credits + worth);
        Assert.Equal(Progress.credits, Saved.credits);
        Assert.Equal(worth, EditorGolem.status.cost);
    }

    [Fact]
    public void CheatsPanelIsHiddenOutsideTheEditorAndResetsProgressInIt()
    {
        // Outside the editor the Reset button is not shown, and the command reports that.
        Application.isEditor = false;
        Open();
        Assert.Equal("button Reset is not shown\n", Game.Command("button Reset"));
        Empty();
        Open();
        Progress.credits = 5;
        ApplicationSession.instance.Save();
        Game.Frames(2);
        Game.Command("button Reset");
        Game.Frames(3);
        // Reset restores 2500 credits and clears the saved "golemmaster" entry.
        Assert.Equal(2500, Progress.credits);
        Assert.Equal("", PlayerPrefs.GetString("golemmaster"));
    }

    [Fact]
    public void ScorePanelEasesToTheRealValues()
    {
        Open();
        Progress.credits = 3800;
        Game.Frames(1);
        var panel = Object.FindObjectOfType<PanelScore>();
        // The panel eases from 2500 toward 3800: after one frame it reads 2,600, and after 70 more
        // it reads 3,800.
        Assert.Equal("Credits:  2,600   ", panel.txtCredits.text);
        Game.Frames(70);
        Assert.Equal("Credits:  3,800   ", panel.txtCredits.text);
    }
}
