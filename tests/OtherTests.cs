/*
 * Covers pieces outside the editor and arena flows: wandering golems in the ArmyManager scene,
 * total credits, Slot.setStatus, lookups by part name, and rollGolem for the player and for a
 * computer budget. Each test opens the game first so GolemMaster, ApplicationSession and the part
 * tables exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OtherTests : Scenes
{
    [Fact]
    public void ArmyManagerGolemsWanderAbout()
    {
        Open();
        Game.Command("scene ArmyManager");
        Game.Frames(3);
        Golem[] golems = Object.FindObjectsOfType<Golem>();
        Assert.Equal(15, golems.Length);
        Vector3[] before = golems.Select(g => g.transform.position).ToArray();
        Game.Frames(50);
        // Every golem must have moved from its own start, matched by its index in the array.
        Assert.All(golems, g => Assert.NotEqual(before[System.Array.IndexOf(golems, g)], g.transform.position));
    }

    [Fact]
    public void TotalCreditsAddTheWorthOfEveryWornPart()
    {
        Open();
        // 2500 credits plus 15 golems worth 1400 each gives 23,500.
        Assert.Equal(2500 + 15 * 1400, GolemMaster.instance.getTotalCredits());
    }

    [Fact]
    public void SlotSetStatusPutsTheNamedPartsInTheSlot()
    {
        Open();
        Slot slot = EditorGolem.GetComponentsInChildren<Slot>().First(s => s.slotKey == Slot.SlotKey.testa);
        slot.setStatus(new Slot.Status { partNames = new List<string> { "head_3" } });
        // The newly placed part is the slot's last child, positioned on the slot.
        Transform part = slot.transform.GetChild(slot.transform.childCount - 1);
        Assert.Equal("head_3(Clone)", part.name);
        Assert.Equal(slot.transform.position, part.position);
    }

    [Fact]
    public void PartsAreFoundByName()
    {
        Open();
        Assert.Equal((7000f, 90f, 400f), (PartsInfo.partValueByName("head_5").cost, PartsInfo.partValueByName("head_5").hp, PartsInfo.partValueByName("head_5").minScore));
        // Every head part fits the testa slot only. An unknown name such as head_11 gives null
        // from both lookups.
        Assert.All(PartsInfo.partValues.Where(v => v.partName.StartsWith("head")), v => Assert.Equal(new[] { Slot.SlotKey.testa }, v.slotKeys));
        Assert.Null(PartsInfo.partValueByName("head_11"));
        Assert.Equal("head_5", PartReporitory.instance.findPartByName("head_5").name);
        Assert.Null(PartReporitory.instance.findPartByName("head_11"));
    }

    [Fact]
    public void PlayerRollNeverGoesPastTheCreditsNorDrawsLockedParts()
    {
        Open();
        Progress.credits = 0;
        // With 0 credits the player roll charges nothing and draws only _1 parts.
        ApplicationSession.instance.rollGolem(Editor.golem, true, 0);
        Assert.Equal(0, Progress.credits);
        Assert.All(EditorGolem.status.partSlotPairs, p => Assert.EndsWith("_1", p.partname));

        Progress.credits = 1000000;
        ApplicationSession.instance.rollGolem(Editor.golem, true, 0);
        // With ample credits, credits plus the new cost equal the starting credits plus the 1400
        // refunded. Every drawn part needs a minimum score of 0, and the edited status gets the
        // same part names.
        Assert.Equal(1000000 + 1400, Progress.credits + EditorGolem.status.cost);
        Assert.All(EditorGolem.GetComponentsInChildren<Part>(), p => Assert.Equal(0, p.partValue.minScore));
        Assert.Equal(EditorGolem.status.partSlotPairs.Select(p => p.partname), ApplicationSession.instance.selectedGolemForEdit.partSlotPairs.Select(p => p.partname));
    }

    [Fact]
    public void ComputerGolemStaysWithinItsBudget()
    {
        Open();
        GameObject golem = Object.Instantiate(ApplicationSession.instance.golemPrefab);
        for (int i = 0; i < 20; i++)
        {
            // Each round resets the golem to the default status, then rolls a computer golem with
            // a 5000 budget. Its cost must stay between 1400 and 5000, and the player's credits
            // are not touched.
            golem.GetComponent<Golem>().SetStatus(GolemMaster.Status.CreateDefaultGolemStatus());
            ApplicationSession.instance.rollGolem(golem, false, 5000);
            Assert.InRange(golem.GetComponent<Golem>().status.cost, 1400, 5000);
        }
        Assert.Equal(2500, Progress.credits);
    }
}
