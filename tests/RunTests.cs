/*
 * Plays the game from start-up to game over through the example's scenes, asserting on the text
 * snapshot from Program.Screen, on object positions and on stored prefs and service stubs. Tests
 * reach the menu by simulated time, then press, drag and lift on named buttons. Two helpers turn
 * shown text and forest movement into numbers.
 */
using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>Start-up, play, the leap, the scrolling run and its end, played through the example's scenes and finger.</summary>
public class RunTests
{
    /// <summary>
    /// Parses the number at the start of a TextMesh, dropping whatever follows the first '&lt;',
    /// with the invariant culture so a decimal point parses the same everywhere.
    /// </summary>
    static float Shown(string name)
    {
        return float.Parse(GameObject.Find(name).GetComponent<TextMesh>().text.Split('<')[0], CultureInfo.InvariantCulture);
    }

    [Fact]
    public void StartUpBlinksStartsTheServicesAndOpensTheMainMenu()
    {
        Player.Start(toMenu: false);
        var guiCam = new GameObject("GUICam") { tag = "GUICamera" }.AddComponent<Camera>();
        var label = new GameObject("Label").AddComponent<FloatingUI>();
        Assert.Equal(guiCam.ViewportToWorldPoint(Vector3.zero).x, label.transform.position.x);
        var blink = GameObject.Find("Loading").GetComponent<Renderer>().material;
        Program.Wait(0.2f);
        float alpha = blink.color.a;
        Program.Wait(0.2f);
        Assert.NotEqual(alpha, blink.color.a);
        // Two waits of 0.2 s give t=0.40s, still on the loading scene; with the 2.6 s below the
        // clock reaches 3.00 s and the gameplay scene.
        Assert.Equal("t=0.40s loading", Program.Screen());
        Assert.Equal("chartboost-app-id", ChartboostAndroid.appId);
        Assert.True(AdMobAndroid.interstitialLoaded);
        Assert.True(PlayGameServices.isSignedIn());

        Program.Wait(2.6f);
        Assert.Equal("GamePlay", Engine.LoadedScene);
        Assert.StartsWith("t=3.00s screen=MainMenu chimp=HangingFront distance=0.00M", Program.Screen());
        Assert.NotNull(GameObject.Find("CompositeManager"));
        // The menu has no restart button to press.
        Assert.False(Program.Down("RestartBtn"));
    }

    [Fact]
    public void PlayLaysTheRopeAndRestartLaysEverythingAnew()
    {
        Player.Start();
        Player.Play();
        // With no game over stored, the first play shows this exact rope.
        Assert.EndsWith("screen=GamePlay chimp=HangingFront distance=0.00M rope=WSSSWSW", Program.Screen());
        Assert.Equal(-4.14f, Player.Find("JumpButtons").localPosition.y, 3);
        Assert.Equal(0f, Player.Find("PauseDistance").localPosition.y, 3);
        var frame = Player.Frame;
        Program.Wait(0.1f);
        // The chimp's shown frame changes within 0.1 s, so it animates while hanging.
        Assert.NotEqual(frame, Player.Frame);

        Player.PlayTo(30);
        Player.WaitUntil(() => Player.Dead);
        Program.Wait(3);
        Assert.True(Program.Tap("RestartBtn"));
        Program.Wait(0.5f);
        Assert.Contains("screen=GamePlay chimp=HangingFront distance=0.00M rope=WW", Program.Screen());
        Assert.Equal(0f, Player.ForestX);
        // A chimp at -1.6, one rope spacing left of zero, matches the lowest rope index -1 below,
        // since Ahead divides local x by 1.6.
        Assert.Equal(-1.6f, Chimp.INST.transform.localPosition.x, 3);
        Assert.Equal(20f, Player.Find("Jungle1").position.x);
        Assert.Equal(new[] { 0, 10, 20, 30, 40 }, Player.Find("Milestones").GetComponentsInChildren<Milestone>().Select(m => m.Value).OrderBy(v => v));
        Assert.Equal(Enumerable.Range(-1, 21), Player.Find("Forest").GetComponentsInChildren<RopeItem>().Select(r => r.index).OrderBy(i => i));
        Assert.Equal(-4.14f, Player.Find("JumpButtons").localPosition.y, 3);
    }

    [Fact]
    public void LeapTakesTheForceOfTheButtonLiftedOverAndLocksTheOthers()
    {
        Player.Start();
        Player.Play();
        Assert.True(Program.Down("JumpBtn2"));
        Assert.True(Program.Down("Chimp"));
        // Pressing a button, sliding onto the chimp and lifting there must not leap: force stays 0
        // and the forest does not move.
        Program.Up();
        Program.Wait(0.5f);
        Assert.Equal(0, InputManager.INST.CurrentForce);
        Assert.Equal(GameButtonStates.Normal, Player.Button(2).State);
        Assert.Equal(0f, Player.ForestX);

        Assert.True(Program.Down("JumpBtn4"));
        Assert.Equal(GameButtonStates.Selected, Player.Button(4).State);
        Program.Up();
        Program.Wait(0.2f);
        Assert.Equal(ChimpState.LeapingFront, Chimp.INST.State);
        Assert.All(new[] { 1, 2, 3 }, f => Assert.Equal(GameButtonStates.Deactivated, Player.Button(f).State));
        Assert.InRange(Chimp.INST.DistanceCovered, 0.1f, 4.7f);
        // A tap during the leap is ignored; the landing distance 4.80M is that of force 4.
        Assert.True(Program.Tap("JumpBtn1"));
        Player.WaitUntil(() => Player.Ready);
        Assert.Contains("distance=4.80M", Program.Screen());
        Assert.All(new[] { 1, 2, 3, 4 }, f => Assert.Equal(GameButtonStates.Normal, Player.Button(f).State));
        Assert.True(Player.ForestX < 0);
    }

    [Fact]
    public void TheForestScrollsFasterAt20And40MetresAndTheRopeRenewsAtItsEnd()
    {
        Player.StartPlayed();
        Player.PlayTo(5);
        // Speed reads forest travel per frame times 60 frames a second; it rises at 20 and 40
        // metres and holds at 70.
        Assert.Equal(5.4, Speed(), 0.01);
        Player.PlayTo(21);
        Assert.Equal(5.73, Speed(), 0.01);
        Player.PlayTo(41);
        Assert.Equal(6.06, Speed(), 0.01);
        Player.PlayTo(70);
        Assert.Equal(6.06, Speed(), 0.01);
        var rope = Player.Find("Forest").GetComponentsInChildren<RopeItem>().Select(r => r.index).OrderBy(i => i).ToList();
        Assert.Equal(Enumerable.Range(rope[0], 21), rope);
        // The rope stays 21 consecutive indices, its start past 30 once old items are dropped
        // behind.
        Assert.True(rope[0] > 30);
    }

    static double Speed()
    {
        float x = Player.ForestX;
        Engine.Frame();
        return (x - Player.ForestX) * 60;
    }

    [Fact]
    public void LandingOnASparkEndsTheRunWithTheGameOverScreen()
    {
        Player.StartPlayed();
        Player.PlayTo(6);
        Player.Fry();
        // Rounding through an F2 string makes the distance match the two decimals shown on screen.
        float distance = float.Parse(Chimp.INST.DistanceCovered.ToString("F2"));
        Assert.Contains("screen=GameOver", Program.Screen());
        Assert.Equal(1, Handheld.vibrations);
        float forest = Player.ForestX;
        Program.Wait(0.1f);
        Assert.NotEqual(0f, Player.Find("Cam").localPosition.y);
        Program.Wait(1.5f);
        Assert.Equal(forest, Player.ForestX);
        Assert.Equal(-6f, Player.Find("JumpButtons").localPosition.y, 3);
        Assert.Equal(1f, Player.Find("PauseDistance").localPosition.y, 3);
        // Mid count-up the final distance shows a value between zero and the real one.
        Assert.InRange(Shown("FinalDistanceTxt"), 0.01f, distance - 0.01f);
        Program.Wait(1.5f);
        Assert.Equal(0f, Player.Find("GameOverScreen").localPosition.y, 3);
        Assert.Equal(distance, Shown("FinalDistanceTxt"));
        Assert.Equal(distance, Shown("BestTxt"));
        Assert.Equal(distance, PlayerPrefs.GetFloat("BestDistance"));
        // The score goes up in hundredths, so 6.37 metres would be submitted as 637.
        Assert.Contains(PlayGameServices.scores, s => s.Key == GD.PlayGameLeaderBoardId && s.Value == (long)System.Math.Round(distance * 100));
        Assert.Equal(1, AdMobAndroid.interstitialsShown);
        // StartPlayed stored one game over, so this run makes two.
        Assert.Equal(2, PlayerPrefs.GetInt("GameOverCount"));
    }
}
