/*
 * Plays the game through the Player helper and the Program host to check three rules. Gloves won
 * from a banana survive landing on a spark and are lost on the next leap. A banana is offered past
 * 80 metres and, if left unused, again about 200 metres later. A menu tap changes nothing while
 * GD.IsPurchaseInProgress is set. BananaOffered is true when Chimp.BANANAISAVAILABLE is set or a
 * WoodWithBanana item sits among the rope items under Forest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules bananas, gloves and the menus rest on.</summary>
public class MenuRuleTests
{
    static bool BananaOffered
    {
        get { return Chimp.BANANAISAVAILABLE || Player.Find("Forest").GetComponentsInChildren<RopeItem>().Any(r => r.Type == RopeItemType.WoodWithBanana); }
    }

    [Fact]
    public void GlovesLastUntilTheLeapAfterASparkIsTouched()
    {
        Player.StartPlayed();
        Player.PlayUntil(() => Chimp.INST.HasGloves, bananas: true);
        // Leaping with the largest force from 1 to 4 that lands on wood carries the gloves forward
        // until a spark comes within reach.
        Player.Leap(Enumerable.Range(1, 4).Last(f => Player.Ahead(f).IsWood));
        Player.PlayUntil(() => Enumerable.Range(1, 4).Any(f => Player.Ahead(f).IsSpark));
        Assert.True(Chimp.INST.HasGloves);

        Player.Leap(Enumerable.Range(1, 4).First(f => Player.Ahead(f).IsSpark));
        Player.WaitUntil(() => Player.Ready);
        Assert.NotNull(GameObject.Find("SmokeSystem(Clone)"));
        Player.Leap(Enumerable.Range(1, 4).Last(f => !Player.Ahead(f).IsSpark));
        Assert.False(Chimp.INST.HasGloves);
        Player.WaitUntil(() => Player.Ready);
        Assert.False(Player.Frame.transform.FindChild("g" + Player.Frame.name).gameObject.activeSelf);
        Player.Fry();
    }

    [Fact]
    public void ABananaIsOfferedPastEightyMetresAndAnUnusedOneAgainTwoHundredLater()
    {
        Player.StartPlayed();
        Player.PlayTo(79);
        Assert.False(BananaOffered);
        Player.PlayTo(82);
        Assert.True(BananaOffered);
        // At 270 metres the first offer has passed unused, as the missing gloves show, and by 282,
        // that is 82 plus 200, a new one is up.
        Player.PlayTo(270);
        Assert.False(BananaOffered);
        Assert.False(Chimp.INST.HasGloves);
        Player.PlayTo(282);
        Assert.True(BananaOffered);
    }

    [Fact]
    public void AMenuTapIsIgnoredWhileAPurchaseIsInProgress()
    {
        Player.Start();
        GD.IsPurchaseInProgress = true;
        Assert.True(Program.Tap("PlayBtn"));
        Assert.Contains("screen=MainMenu", Program.Screen());
        GD.IsPurchaseInProgress = false;
        Assert.True(Program.Tap("PlayBtn"));
        Assert.Contains("screen=GamePlay", Program.Screen());
    }
}
