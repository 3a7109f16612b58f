/*
 * Plays whole runs and menu flows through the Player helper and the Program host. It then checks
 * the screen line from Program.Screen(), objects in the scene, and what the stubbed store, ad,
 * leaderboard and share services record. Each test opens with Player.Start or Player.StartPlayed
 * and moves time on with Program.Wait or Player's PlayTo, PlayUntil and WaitUntil. It acts with
 * Program.Tap and Player.Leap, and Player.Printed returns the text printed while an action runs.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>Bananas, the tutorial, pause and the menus, played through the example.</summary>
public class MenuTests
{
    [Fact]
    public void PastEightyMetresABananaGivesGlovesThatOnlyTheFixedSparkBeats()
    {
        Player.StartPlayed();
        Player.PlayTo(79);
        // Only the part after rope= is searched, and at 79 metres it holds no B.
        Assert.DoesNotContain("B", Program.Screen().Split("rope=")[1]);
        Player.PlayUntil(() => Player.Find("Forest").GetComponentsInChildren<RopeItem>().Any(r => r.Type == RopeItemType.WoodWithBanana));
        // Instantiate on the RopeItem copies its whole GameObject and returns the copy's RopeItem.
        // Prev is cleared and Next set to a new Spark item, so the two form a chain apart from the
        // played rope. UpdateAccesibility(false) must then leave a spark that follows a banana
        // accessible.
        var banana = Object.Instantiate(Player.Find("Forest").GetComponentsInChildren<RopeItem>().First(r => r.Type == RopeItemType.WoodWithBanana));
        var spark = new GameObject("Spark").AddComponent<RopeItem>();
        banana.Prev = null;
        banana.Next = spark;
        spark.Prev = banana;
        spark.UpdateAccesibility(false);
        Assert.True(spark.IsAccesible());
        Object.Destroy(banana.gameObject);
        Object.Destroy(spark.gameObject);
        Player.PlayUntil(() => Chimp.INST.HasGloves, bananas: true);
        Assert.True(Chimp.INST.DistanceCovered > 80);
        Program.Wait(0.1f);
        Assert.True(Player.Frame.transform.FindChild("g" + Player.Frame.name).gameObject.activeSelf);

        Player.PlayUntil(() => Enumerable.Range(1, 4).Any(f => Player.Ahead(f).IsSpark));
        Player.Leap(Enumerable.Range(1, 4).First(f => Player.Ahead(f).IsSpark));
        Player.WaitUntil(() => Player.Ready);
        Assert.True(Player.Ahead(0).IsSpark);
        Assert.True(Chimp.INST.HasGloves);

        // With no further leap the chimp dies still holding gloves, and ends within one unit to
        // the right of ChimpLocaltor.Left.
        Player.WaitUntil(() => Player.Dead);
        Assert.True(Chimp.INST.HasGloves);
        Assert.InRange(Chimp.INST.transform.position.x, ChimpLocaltor.Left, ChimpLocaltor.Left + 1);
    }

    [Fact]
    public void TheFirstRunShowsTheTutorialRopeAndArrowForThreeSteps()
    {
        Player.Start();
        Player.Play();
        // On a first run the screen line ends with the tutorial rope. Counting from its first
        // letter, steps of 4 and then 2 reach the other two W letters of WSSSWSW.
        Assert.EndsWith("rope=WSSSWSW", Program.Screen());
        foreach (int force in new[] { 4, 2, 3 })
        {
            // Before each guided leap the arrow stands at the x of the button for that force, and
            // its image is above y -5.
            Assert.Equal(Player.Find("JumpBtn" + force).localPosition.x, Player.Find("Arrow").localPosition.x);
            Assert.True(Player.Find("ArrowImage").position.y > -5);
            Player.Leap(force);
        }
        Assert.Equal(-10f, Player.Find("Arrow").localPosition.y);
        Player.WaitUntil(() => Player.Dead);

        Program.Wait(3);
        Assert.True(Program.Tap("RestartBtn"));
        Program.Wait(0.5f);
        // After restart the rope holds WW, which the tutorial rope lacks, and the arrow stays
        // parked at y -10.
        Assert.Contains("rope=WW", Program.Screen());
        Assert.Equal(-10f, Player.Find("Arrow").localPosition.y);
    }

    [Fact]
    public void PauseFreezesTheRunUntilThePanelHasLeft()
    {
        Player.Start();
        Player.Play();
        Player.Leap(4);
        Player.WaitUntil(() => Player.Ready);
        Assert.True(Program.Tap("PauseBtn"));
        float forest = Player.ForestX;
        Program.Wait(1);
        Assert.Contains("screen=Pause", Program.Screen());
        // While paused, timeScale is 0: a second later the forest has not moved and the panel
        // rests at y 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(forest, Player.ForestX);
        Assert.Equal(0f, Player.Find("PauseScreen").localPosition.y, 3);

        Assert.True(Program.Tap("ResumeBtn"));
        // Resuming waits for the panel. After 0.2 seconds the forest still has not moved, and by
        // 0.5 seconds timeScale is back to 1, the forest has moved left and the panel sits at y
        // 10.
        Program.Wait(0.2f);
        Assert.Equal(forest, Player.ForestX);
        Program.Wait(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player.ForestX < forest);
        Assert.Equal(10f, Player.Find("PauseScreen").localPosition.y, 3);

        Player.WaitUntil(() => Player.Ready);
        Assert.True(Program.Tap("PauseBtn"));
        Program.Wait(0.5f);
        // Leaving for the main menu from pause puts timeScale back to 1 before the next run.
        Assert.True(Program.Tap("MainMenuBtn"));
        Program.Wait(0.5f);
        Assert.Contains("screen=MainMenu", Program.Screen());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Program.Tap("PlayBtn"));
    }

    [Fact]
    public void TheSoundButtonsMuteEverySoundAndSwapOver()
    {
        Player.StartPlayed();
        Player.WaitUntil(() => Player.Ready);
        Assert.True(Program.Tap("PauseBtn"));
        Program.Wait(0.5f);
        Assert.True(Program.Tap("SoundOnBtn2"));
        Program.Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("IsMute"));
        // Every AudioSource in the scene is muted, and the refused second tap shows the pause
        // panel's on button has swapped over.
        Assert.All(Engine.SceneObjects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null), a => Assert.True(a.mute));
        Assert.False(Program.Tap("SoundOnBtn2"));
        Assert.True(Program.Tap("MainMenuBtn"));
        Program.Wait(0.5f);

        Assert.True(Program.Tap("SettingsBtn"));
        Program.Wait(0.5f);
        Assert.Contains("screen=Settings", Program.Screen());
        Assert.False(Program.Tap("SoundOnBtn"));
        Assert.True(Program.Tap("SoundOffBtn"));
        Program.Wait(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("IsMute"));
        Assert.All(Engine.SceneObjects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null), a => Assert.False(a.mute));
        Assert.True(Player.Find("SoundOnBtn2").gameObject.activeSelf);
        Assert.True(Program.Tap("CloseBtn"));
        Program.Wait(0.5f);
        Assert.Contains("screen=MainMenu", Program.Screen());
        Assert.True(Program.Tap("PlayBtn"));
    }

    [Fact]
    public void TheLeaderboardShowsTheScoresSubmitted()
    {
        Player.StartPlayed();
        Player.PlayTo(6);
        Player.Fry();
        Program.Wait(3);
        // Exactly one score was submitted for the fried run, and tapping GameCenterBtn prints that
        // score under the leaderboard id.
        long score = PlayGameServices.scores.Single().Value;
        Assert.Contains("[leaderboard] " + GD.PlayGameLeaderBoardId + ": " + score, Player.Printed(() => Program.Tap("GameCenterBtn")));
    }

    [Fact]
    public void ShareOpensTheShareSheetWithTheGamesTextAndLink()
    {
        Player.Start();
        Assert.True(Program.Tap("ShareBtn"));
        string shared = EtceteraAndroid.shown.Single();
        Assert.StartsWith(GD.APPNAME + ": ", shared);
        Assert.Contains("Play \"" + GD.APPNAME + "\" to rescue her.", shared);
        Assert.EndsWith("\n\n" + GD.APPGOOGLEURL, shared);
    }

    [Fact]
    public void RemoveAdsFailsUnpaidSaysAlreadyOwnedAndRemovesTheAdsWhenPaid()
    {
        Player.Start();
        Assert.True(Program.Tap("SettingsBtn"));
        Program.Wait(0.5f);
        // Without payment the tap prints not paid, leaves no purchase in progress and shows no
        // message.
        Assert.Contains("not paid", Player.Printed(() => Program.Tap("RemoveAdsBtn")));
        Assert.False(GD.IsPurchaseInProgress);
        Assert.Empty(EtceteraAndroid.shown);

        // Offline, the tap prints nothing even though payment would be accepted; paymentAccepted
        // stays true for the purchases below.
        Application.internetReachability = NetworkReachability.NotReachable;
        GoogleIAB.paymentAccepted = true;
        Assert.Equal("", Player.Printed(() => Program.Tap("RemoveAdsBtn")));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        GoogleIAB.ownedProducts.Add(InAppManager.INST.RemoveAdsId);
        Assert.True(Program.Tap("RemoveAdsBtn"));
        Assert.Equal("Remove Ads: Product is already purchased.", EtceteraAndroid.shown.Single());
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));

        GoogleIAB.ownedProducts.Clear();
        // Once the product is no longer owned, the paid purchase sets RemoveAds to 1, and a later
        // run's death shows no interstitial ad.
        Assert.True(Program.Tap("RemoveAdsBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal("Purchase Successful: Ads have been removed successfully", EtceteraAndroid.shown.Last());
        Assert.True(Program.Tap("CloseBtn"));
        Program.Wait(0.5f);
        Player.Play();
        Player.Fry();
        Program.Wait(3);
        Assert.Equal(0, AdMobAndroid.interstitialsShown);
    }

    [Fact]
    public void RestoreSaysWhatItFoundOrThatItFailed()
    {
        Player.Start();
        Assert.True(Program.Tap("SettingsBtn"));
        Program.Wait(0.5f);
        Assert.True(Program.Tap("RestoreBtn"));
        Assert.Equal("Restore Successful: You have nothing to restore.", EtceteraAndroid.shown.Last());

        // A failing query gives the failure message. Afterwards an owned RemoveAdsId is restored
        // and sets RemoveAds to 1.
        GoogleIAB.queryFails = true;
        Assert.True(Program.Tap("RestoreBtn"));
        Assert.Equal("Restore Failed: Try after some time.", EtceteraAndroid.shown.Last());
        GoogleIAB.queryFails = false;

        GoogleIAB.ownedProducts.Add(InAppManager.INST.RemoveAdsId);
        Assert.True(Program.Tap("RestoreBtn"));
        Assert.Equal("Restore Successful: All your previous purchases are restored.", EtceteraAndroid.shown.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
    }
}
