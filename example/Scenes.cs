// The game's two scenes, built in code as Unity's scene files would hold them: every object,
// component, field, name, tag and layer the scripts read, with blank placeholder art and sounds.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register only stores the two builders; Engine.LoadScene runs one and wakes its scripts after the
/// builder returns. BuildGamePlay hangs the HUD panels under the camera, builds the input, HUD,
/// sound, bounds and rope objects, and marks the spark, wood and milestone objects as prefabs to be
/// copied later; BuildChimp adds the chimp and its frame objects. Scripts get their references
/// through Set, which writes fields by name as the inspector would, so each name must match a field
/// of that script or one of its base classes.
/// </summary>
public static class Scenes
{
    // Layers the scripts cast on.
    const int SparkLayer = 8, GameButtonLayer = 9, MenuButtonLayer = 10, BananaLayer = 11;

    public static void Register()
    {
        Engine.AddScene("Loading", BuildLoading);
        Engine.AddScene("GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// The loading scene holds the LoadingGameplay object and one object carrying CompositeManager,
    /// CBManager and InAppManager, the last two given their ids through Set.
    /// </summary>
    static void BuildLoading()
    {
        var loading = Make("Loading", null, 0, 0, 0);
        loading.AddComponent<Renderer>();
        loading.AddComponent<LoadingGameplay>();

        var composite = Make("CompositeManager", null, 0, 0, 0);
        composite.AddComponent<CompositeManager>();
        Set(composite.AddComponent<CBManager>(), "CBAppID", "chartboost-app-id", "CBAppSignature", "chartboost-app-signature");
        Set(composite.AddComponent<InAppManager>(), "InAppIDs", new[] { "removeads.mommylong" });
    }

    static void BuildGamePlay()
    {
        var camObject = Make("Cam", null, 0, 0, -10);
        // Program finds the camera by this tag for every down and every status line.
        camObject.tag = "MainCamera";
        var cam = camObject.AddComponent<Camera>();
        camObject.AddComponent<ShakeCam>();
        // Panels are children of the camera, so their positions are relative to it: with the
        // Camera's default orthographicSize of 5, local y from -5 to 5 is in view, and a panel at
        // y 10 starts above the screen.
        var hud = camObject.transform;

        // HUD panels start at HudManager's out positions, the main menu at its in position.
        var pauseDistance = Make("PauseDistance", hud, 0, 1, 1);
        // At 4.4 inside a panel at y 1, the counter starts 5.4 above the camera centre, just past
        // the top edge of a size-5 view.
        var currentDistance = Make("CurrentDistance", pauseDistance.transform, 0, 4.4f, 0).AddComponent<TextMesh>();
        Floating(currentDistance.gameObject, "TL", 0.1f);
        Floating(Button("PauseBtn", pauseDistance.transform, 0, 4.4f, GameButtonLayer), "TR", -0.05f);

        var mainMenu = Make("MainMenuContainer", hud, 0, 0, 2);
        var logo = Make("ChimpLogo", mainMenu.transform, -3.28f, 1.5f, 0);
        logo.AddComponent<Renderer>();
        var menuButtons = Make("MainMenuButtons", mainMenu.transform, 0, 0, 0);
        Button("PlayBtn", menuButtons.transform, 0, -1, MenuButtonLayer);
        Button("SettingsBtn", menuButtons.transform, -3, -3, MenuButtonLayer);
        Button("GameCenterBtn", menuButtons.transform, 0, -3, MenuButtonLayer);
        Button("ShareBtn", menuButtons.transform, 3, -3, MenuButtonLayer);

        // Game-over, settings and pause panels start at y 10, above the view; several button names
        // repeat across panels, and Program picks whichever copy is on screen.
        var gameOver = Make("GameOverScreen", hud, 0, 10, 3);
        var finalDistance = Make("FinalDistanceTxt", gameOver.transform, 0, 1.5f, 0).AddComponent<TextMesh>();
        var best = Make("BestTxt", gameOver.transform, 0, 0.5f, 0).AddComponent<TextMesh>();
        Button("RestartBtn", gameOver.transform, 0, -1, MenuButtonLayer);
        Button("MainMenuBtn", gameOver.transform, -3, -3, MenuButtonLayer);
        Button("ShareBtn", gameOver.transform, 0, -3, MenuButtonLayer);
        Button("GameCenterBtn", gameOver.transform, 3, -3, MenuButtonLayer);

        var settings = Make("SettingsScreen", hud, 0, 10, 3);
        var soundOn = Button("SoundOnBtn", settings.transform, 0, 1, MenuButtonLayer);
        var soundOff = Button("SoundOffBtn", settings.transform, 0, 1, MenuButtonLayer);
        Button("RemoveAdsBtn", settings.transform, 0, -0.5f, MenuButtonLayer);
        Button("RestoreBtn", settings.transform, 0, -2, MenuButtonLayer);
        Button("CloseBtn", settings.transform, 3, 3, MenuButtonLayer);

        var pause = Make("PauseScreen", hud, 0, 10, 3);
        Button("ResumeBtn", pause.transform, 0, 1, MenuButtonLayer);
        Button("MainMenuBtn", pause.transform, 0, -1, MenuButtonLayer);
        var soundOn2 = Button("SoundOnBtn2", pause.transform, 0, -3, MenuButtonLayer);
        var soundOff2 = Button("SoundOffBtn2", pause.transform, 0, -3, MenuButtonLayer);

        var tint = Make("BlackTint", hud, 0, 0, 4);
        tint.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 0);

        // Four wooden buttons, force 1 to 4 from left to right.
        var jump = Make("JumpButtons", hud, 0, -6, 3);
        // Array position i holds the button with ForceIndex i + 1, and the same WoodenButton array
        // goes to both JumpButtons and InputManager.
        var buttons = new Transform[4];
        var wooden = new WoodenButton[4];
        for (int i = 0; i < 4; i++)
        {
            var b = Button("JumpBtn" + (i + 1), jump.transform, 0, 0, GameButtonLayer);
            // Enlarges Button's default 2 by 1 collider, so a ray hits anywhere in a 3 by 1.5
            // area.
            b.GetComponent<Collider>().size = new Vector3(3, 1.5f, 1);
            wooden[i] = b.AddComponent<WoodenButton>();
            wooden[i].ForceIndex = i + 1;
            Set(wooden[i], "textures", Blanks(2));
            buttons[i] = b.transform;
        }
        var arrow = Make("Arrow", jump.transform, 0, -10, -0.2f);
        var arrowImage = Make("ArrowImage", arrow.transform, 0, 2.5f, 0);
        arrowImage.AddComponent<Renderer>();
        var glowing = Make("Glowing", jump.transform, 0, 0, -0.1f);
        glowing.AddComponent<Renderer>();
        Set(jump.AddComponent<JumpButtons>(), "Cam", cam, "buttons", buttons, "wbuttons", wooden, "Arrow", arrow,
            "ArrowImage", arrowImage, "Glowing", glowing, "GlowingButtonTextures", Blanks(3));

        Set(Make("InputManager", null, 0, 0, 0).AddComponent<InputManager>(), "gameButtons", wooden);
        Set(Make("HudManager", null, 0, 0, 0).AddComponent<HudManager>(), "CurrentDistance", currentDistance,
            "FinalDistanceTxt", finalDistance, "BestTxt", best, "PauseDistance", pauseDistance, "GameOverScreen", gameOver,
            "SettingsScreen", settings, "MainMenuButtons", menuButtons, "ChimpLogo", logo, "PauseScreen", pause,
            "MainMenuContainer", mainMenu, "BlackTint", tint, "cam", cam);
        var soundManager = Make("SoundManager", null, 0, 0, 0);
        Set(soundManager.AddComponent<SoundManager>(), "SoundOnBtn", soundOn, "SoundOffBtn", soundOff,
            "SoundOnBtn2", soundOn2, "SoundOffBtn2", soundOff2,
            "BgSound", Make("BgSound", soundManager.transform, 0, 0, 0).AddComponent<AudioSource>(),
            "ButtonSound", Make("ButtonSound", soundManager.transform, 0, 0, 0).AddComponent<AudioSource>());

        var leftBound = Make("LeftBound", null, 0, 0, 0);
        Set(leftBound.AddComponent<CameraBounds>(), "cam", cam, "isLeft", true);
        var rightBound = Make("RightBound", null, 0, 0, 0);
        Set(rightBound.AddComponent<CameraBounds>(), "cam", cam, "isLeft", false);

        // The electric wave at the left edge, between the chimp and the rope.
        var fixedSpark = Make("FixedSpark", null, 0, 0, -1);
        // Layer 8 is the bit 1 << 8, value 256, that a Physics.Raycast mask must contain to hit
        // this collider.
        fixedSpark.layer = SparkLayer;
        fixedSpark.AddComponent<Renderer>();
        fixedSpark.AddComponent<Collider>();
        // The name FixedSpark is what Program's rope listing excludes.
        Set(fixedSpark.AddComponent<ElectricSpark>(), "Frames", Blanks(3), "isFixedSpark", true, "_type", RopeItemType.Spark);
        Set(fixedSpark.AddComponent<CameraBounds>(), "cam", cam, "isLeft", true, "isSpark", true, "offset", 0.5f);

        var forest = Make("Forest", null, 0, 0, 0);
        forest.AddComponent<Forest>();

        // Prefab keeps the spark template out of the scene; RopeDispatcher gets its transform as
        // SparkItemRef to copy from.
        var spark = Engine.Prefab(Make("Spark", null, 0, 0, 0));
        spark.layer = SparkLayer;
        spark.AddComponent<Renderer>();
        spark.AddComponent<Collider>();
        // SoundSource points at the template's own AudioSource; when the template is copied,
        // Engine's remapping redirects it to the copy's AudioSource.
        Set(spark.AddComponent<ElectricSpark>(), "Frames", Blanks(3), "SoundSource", spark.AddComponent<AudioSource>(), "_type", RopeItemType.Spark);
        var wood = Engine.Prefab(Make("Wood", null, 0, 0, 0));
        wood.AddComponent<Renderer>();
        // Banana is a child of the wood template, inactive and on its own layer; WoodenBlock's
        // reference to it is remapped to each copy's banana.
        var banana = Make("Banana", wood.transform, 0, 0, -0.5f);
        banana.layer = BananaLayer;
        banana.AddComponent<Renderer>();
        banana.AddComponent<Collider>();
        banana.SetActive(false);
        Set(wood.AddComponent<WoodenBlock>(), "Banana", banana, "_type", RopeItemType.Wood);
        Set(forest.AddComponent<RopeDispatcher>(), "SparkItemRef", spark.transform, "WoodItemRef", wood.transform);

        var jungle0 = Make("Jungle0", forest.transform, 0, 0, 0).AddComponent<Jungle>();
        jungle0.gameObject.AddComponent<Renderer>();
        // The second jungle tile sits 20 units to the right and links back to the first.
        var jungle1 = Make("Jungle1", forest.transform, 20, 0, 0).AddComponent<Jungle>();
        jungle1.gameObject.AddComponent<Renderer>();
        jungle1.JungleIndex = 1;
        jungle1.PreviousJungle = jungle0;
        jungle1.CheckPos = true;

        var milestone = Engine.Prefab(Make("Milestone", null, 0, 0, 0));
        Set(milestone.AddComponent<Milestone>(), "Meter", milestone.AddComponent<TextMesh>());
        Set(Make("Milestones", forest.transform, 0, 0, 0).AddComponent<Milestones>(), "MilestoneRef", milestone.transform);

        BuildChimp(forest.transform, leftBound.transform, rightBound.transform);
    }

    static void BuildChimp(Transform forest, Transform leftBound, Transform rightBound)
    {
        var chimp = Make("Chimp", forest, -1.6f, 0.9f, -2);
        var sparkFinder = Make("SparkFinder", chimp.transform, 0, -0.9f, 0);
        var sparks = Make("SparkSystem", chimp.transform, 0, 0, -0.1f).AddComponent<ParticleSystem>();
        var smoke = Make("SmokeSystem", chimp.transform, 0, 0, -0.1f);
        Set(smoke.AddComponent<SmokeParticleSystem>(), "particles", smoke.AddComponent<ParticleSystem>());
        smoke.SetActive(false);

        // Frame sets per force: force 0 holds hanging, landing and shock frames, 1 to 4 the leaps.
        var forces = new Transform[5];
        for (int force = 0; force < 5; force++)
        {
            forces[force] = Make("Force" + force, chimp.transform, 0, 0, 0).transform;
            // Inclusive start, end pairs: force 0 gets 0, 5-17, 22-34, 100-107, 170-177 and
            // 200-221, 65 frames in all; forces 1 to 4 get 5-11 and 22-28, 14 each.
            int[] ranges = force == 0 ? new[] { 0, 0, 5, 17, 22, 34, 100, 107, 170, 177, 200, 221 } : new[] { 5, 11, 22, 28 };
            for (int r = 0; r < ranges.Length; r += 2)
            {
                for (int index = ranges[r]; index <= ranges[r + 1]; index++)
                {
                    // Each frame object is named by its number, such as "17" under Force0, with an
                    // inactive child g17; all start hidden.
                    var frame = Make(index.ToString(), forces[force], 0, 0, 0);
                    frame.AddComponent<Renderer>();
                    frame.AddComponent<ChimpFrame>();
                    Make("g" + index, frame.transform, 0, 0, -0.01f).SetActive(false);
                    frame.SetActive(false);
                }
            }
        }

        var sound = chimp.AddComponent<AudioSource>();
        Set(chimp.AddComponent<Chimp>(), "ForestParent", forest, "Forces", forces, "SparkFinder", sparkFinder.transform,
            "Sound", sound, "SwingSound", Clip("swing"), "ShockSound", Clip("shock"), "GloveSound", Clip("gloves"),
            "SparkSystem", sparks, "SmokeSystem", smoke.GetComponent<ParticleSystem>());
        // The right bound goes to a field spelled rightbound, since Set needs the exact name.
        Set(chimp.AddComponent<ChimpLocaltor>(), "ForestParent", forest, "leftBound", leftBound, "rightbound", rightBound);
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are relative to it; a null parent makes
    /// a root object.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Buttons sit at z 0 with a 2 by 1 by 1 box collider on the given layer, which is what ray
    /// casts test.
    /// </summary>
    static GameObject Button(string name, Transform parent, float x, float y, int layer)
    {
        var b = Make(name, parent, x, y, 0);
        b.layer = layer;
        b.AddComponent<Renderer>();
        b.AddComponent<Collider>().size = new Vector3(2, 1, 1);
        return b;
    }

    static void Floating(GameObject go, string anchor, float offsetX)
    {
        var ui = go.AddComponent<FloatingUI>();
        ui.OffsetXY = new Vector3(offsetX, 0, 0);
        Set(ui, "anchor", anchor);
    }

    static Texture[] Blanks(int count)
    {
        var textures = new Texture[count];
        for (int i = 0; i < count; i++)
        {
            textures[i] = new Texture { name = "blank" };
        }
        return textures;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>Sets a component's serialized fields, as the inspector does: name, value, name, value...</summary>
    static void Set(Component component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField does not return private fields declared by base classes, so the loop walks
            // up the type chain until one declares the name; a name that no type declares walks
            // past object to null and throws.
            for (var t = component.GetType(); field == null; t = t.BaseType)
            {
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            object value = fields[i + 1];
            // An enum field also accepts a member's name as a string, parsed with Enum.Parse; any
            // other value must already fit the field's type.
            field.SetValue(component, field.FieldType.IsEnum && value is string s ? Enum.Parse(field.FieldType, s) : value);
        }
    }
}
