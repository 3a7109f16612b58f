// A player's hands for the tests: a new phone, the finger through the example, and a bot that
// leaps to the farthest wood in reach.
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Player
{
    /// <summary>A new phone with nothing stored and no service used; the game started up to its menu.</summary>
    public static void Start(bool toMenu = true)
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        AdMobAndroid.interstitialLoaded = false;
        AdMobAndroid.interstitialsShown = 0;
        PlayGameServices.signedIn = false;
        PlayGameServices.scores.Clear();
        GoogleIAB.ownedProducts.Clear();
        GoogleIAB.paymentAccepted = false;
        GoogleIAB.queryFails = false;
        EtceteraAndroid.shown.Clear();
        Handheld.vibrations = 0;
        GD.IsPurchaseInProgress = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Engine.LoadScene("Loading");
        if (toMenu)
        {
            Program.Wait(3);
        }
    }

    /// <summary>Past the first game over: no tutorial, random rope.</summary>
    public static void StartPlayed()
    {
        Start();
        PlayerPrefs.SetInt("GameOverCount", 1);
        Play();
    }

    public static void Play()
    {
        Assert.True(Program.Tap("PlayBtn"));
        Program.Wait(0.5f);
    }

    public static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    public static float ForestX { get { return Find("Forest").position.x; } }

    public static bool Dead { get { return Chimp.INST.State >= ChimpState.ElectrocutionFront; } }

    public static bool Ready
    {
        get { return InputManager.CANCONTROLCHIMP && (Chimp.INST.State == ChimpState.HangingFront || Chimp.INST.State == ChimpState.HangingBack); }
    }

    public static void WaitUntil(Func<bool> condition, float seconds = 5)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            Engine.Frame();
        }
        Assert.True(condition(), "waited " + seconds + "s: " + Program.Screen());
    }

    /// <summary>The rope item that a leap of this force lands on.</summary>
    public static RopeItem Ahead(int force)
    {
        int here = (int)Math.Round(Chimp.INST.transform.localPosition.x / 1.6f);
        return Find("Forest").GetComponentsInChildren<RopeItem>().FirstOrDefault(r => r.index == here + force);
    }

    public static void Leap(int force)
    {
        WaitUntil(() => Ready);
        Assert.True(Program.Tap("JumpBtn" + force));
        WaitUntil(() => !InputManager.CANCONTROLCHIMP || Dead);
    }

    /// <summary>
    /// Leaps to the farthest wood in reach (or a banana, if wanted) until the condition holds; near
    /// the right edge, where the rope has not been laid yet, it waits for it.
    /// </summary>
    public static void PlayUntil(Func<bool> done, bool bananas = false)
    {
        while (!done())
        {
            WaitUntil(() => (Ready && Ahead(4) != null) || Dead);
            Assert.False(Dead, "fried at " + Program.Screen());
            var reach = Enumerable.Range(1, 4);
            int banana = reach.LastOrDefault(f => Ahead(f).Type == RopeItemType.WoodWithBanana);
            int wood = reach.LastOrDefault(f => Ahead(f).IsWood);
            Leap(bananas && banana > 0 ? banana : wood > 0 ? wood : reach.Last(f => !Ahead(f).IsSpark));
        }
    }

    public static void PlayTo(float metres, bool bananas = false)
    {
        PlayUntil(() => Chimp.INST.DistanceCovered >= metres, bananas);
    }

    /// <summary>Leaps onto the nearest spark in reach and waits for the end.</summary>
    public static void Fry()
    {
        while (Enumerable.Range(1, 4).All(f => !Ahead(f).IsSpark))
        {
            Leap(1);
        }
        Leap(Enumerable.Range(1, 4).First(f => Ahead(f).IsSpark));
        WaitUntil(() => Dead);
    }

    public static WoodenButton Button(int force)
    {
        return Find("JumpBtn" + force).GetComponent<WoodenButton>();
    }

    /// <summary>The chimp's frame on show.</summary>
    public static GameObject Frame
    {
        get { return Find("Chimp").GetComponentsInChildren<ChimpFrame>().Single().gameObject; }
    }

    /// <summary>What the game printed while doing this.</summary>
    public static string Printed(Action action)
    {
        var before = Console.Out;
        var output = new System.IO.StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return output.ToString();
    }
}
