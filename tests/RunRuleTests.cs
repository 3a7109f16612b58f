/*
 * Checks rules that hold across runs, each test starting past the first game over so the rope is
 * random. The tests read the laid rope, move the forest by hand to watch the scenery recycle, let
 * the chimp die in two ways, and play two runs to compare distances.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>The rules the run rests on: the rope, the scenery, what fries the chimp, the best distance.</summary>
public class RunRuleTests
{
    [Fact]
    public void TheRopeNeverHasFourSparksInARow()
    {
        Player.StartPlayed();
        for (int i = 0; i < 400; i++)
        {
            InputManager.PlaceNewRopeItem();
        }
        string rope = string.Concat(Player.Find("Forest").GetComponentsInChildren<RopeItem>().OrderBy(r => r.index).Select(r => r.IsSpark ? "S" : "W"));
        // The 21 items laid at play plus one per placement give 421; a run of three sparks does
        // occur, four never.
        Assert.Equal(421, rope.Length);
        Assert.Contains("SSS", rope);
        Assert.DoesNotContain("SSSS", rope);
    }

    [Fact]
    public void JungleTilesLeapfrogAndMilestonesRecycle()
    {
        Player.StartPlayed();
        var forest = Player.Find("Forest");
        // Setting the forest position directly, then running one frame, triggers the recycling
        // without playing.
        forest.position = new Vector3(-25, 0, 0);
        Engine.Frame();
        Assert.Equal(15f, Player.Find("Jungle2").position.x);
        Assert.Equal(-5f, Player.Find("Jungle1").position.x);
        Assert.Equal(new[] { 20, 30, 40, 50, 60 }, Player.Find("Milestones").GetComponentsInChildren<Milestone>().Select(m => m.Value).OrderBy(v => v));

        forest.position = new Vector3(-45, 0, 0);
        Engine.Frame();
        Assert.Equal(15f, Player.Find("Jungle3").position.x);
        Assert.Equal(-5f, Player.Find("Jungle2").position.x);
        // A second frame at the same position must not move the tile again.
        Engine.Frame();
        Assert.Equal(15f, Player.Find("Jungle3").position.x);
    }

    [Fact]
    public void TheChimpFriesInTheFixedSparkOrWhenCarriedPastTheLeftBound()
    {
        Player.StartPlayed();
        // Force 2 when the nearest item is a spark, so the leap lands on wood; the chimp then
        // hangs until it dies near the left bound.
        Player.Leap(Player.Ahead(1).IsSpark ? 2 : 1);
        Player.WaitUntil(() => Player.Dead);
        Assert.InRange(Chimp.INST.transform.position.x, ChimpLocaltor.Left, ChimpLocaltor.Left + 1);
        Assert.False(InputManager.CHIMPISOUTSIDE);

        Program.Wait(3);
        Assert.True(Program.Tap("RestartBtn"));
        Program.Wait(0.5f);
        Player.Leap(Player.Ahead(1).IsSpark ? 2 : 1);
        Player.WaitUntil(() => Player.Ready);
        // Holding the button without lifting gives no leap, so the scrolling forest carries the
        // chimp past the left bound; the finger is lifted only at the end.
        Assert.True(Program.Down("JumpBtn1"));
        Player.WaitUntil(() => Player.Dead);
        Assert.True(Chimp.INST.transform.position.x < ChimpLocaltor.Left);
        Assert.True(InputManager.CHIMPISOUTSIDE);
        Program.Up();
    }

    [Fact]
    public void TheBestDistanceOnlyRises()
    {
        Player.StartPlayed();
        Player.PlayTo(10);
        Player.Fry();
        float best = PlayerPrefs.GetFloat("BestDistance");
        Program.Wait(3);
        Assert.True(Program.Tap("RestartBtn"));
        Program.Wait(0.5f);
        Player.Fry();
        // A second run that fries at the first spark in reach stays short of the best, so the
        // stored and shown best keep the first run's value.
        Assert.True(Chimp.INST.DistanceCovered < best);
        Program.Wait(3);
        Assert.Equal(best, PlayerPrefs.GetFloat("BestDistance"));
        Assert.Equal(best.ToString("F2"), GameObject.Find("BestTxt").GetComponent<TextMesh>().text);
        Assert.Single(PlayGameServices.scores);
    }
}
