/*
 * The engine's part for the start: the scene that the scripts find their objects in (names, tags,
 * layers, children, colliders), the values that the scene gave Configuration, Sprites and
 * AudioPlayer, and the calls the engine makes (Awake on AddComponent, Start, then each frame
 * LateUpdate). Sprites are blank placeholders and clips silent ones, in the counts that the
 * scripts index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.Managers;
using InControl;
using UnityEngine;

public class GameScene
{
    /// <summary>
    /// Each frame of Run advances game time by this step, about 0.0167 s. Engine.AdvanceFrame can
    /// cap it at Time.maximumDeltaTime.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// These are indices into LayerMask.layerNames, which Boot names. Once named,
    /// NameToLayer("Enemy") returns 9, and OverlapArea tests an object with the mask bit 1 &lt;&lt;
    /// 9 = 512.
    /// </summary>
    const int PlayerLayer = 8, EnemyLayer = 9, LadderLayer = 10;

    public GameManager Manager;
    public Configuration Config;
    public Sprites Sprites;
    public AudioPlayer Audio;
    /// <summary>
    /// Run sets this device's InputControl flags. Boot attaches it last, so
    /// InputManager.ActiveDevice returns it.
    /// </summary>
    readonly InputDevice Pad = new InputDevice();
    public GameObject Learn, Credits, Gameplay, PausedIndicator, GameWon, GameLost;
    /// <summary>
    /// These are the six renderers under GameLost, in order. GameManager gets the same list, and
    /// LostDigitsShown reads it back.
    /// </summary>
    public List<GameObject> LostDigits = new List<GameObject>();
    /// <summary>
    /// Run adds one per frame it runs. Program compares this count to know whether the latest
    /// status line is already printed.
    /// </summary>
    public int Frame;

    // A fresh start of the game: the scripts' statics cleared, as a new run of the engine has them.
    public static GameScene Boot()
    {
        // Every static field that can be written, in any type whose namespace starts with
        // "Assets.Logic", is set to null, or to its default for a value type. Const and readonly
        // fields are skipped because they cannot be set this way.
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.Namespace == null || !type.Namespace.StartsWith("Assets.Logic"))
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
            }
        }
        // This must come before Build, because each GameObject adds itself to the scene list on
        // construction. NewScene clears that list, and Reset drops the devices and device
        // managers.
        Engine.NewScene();
        InputManager.Reset();
        // NewScene leaves layerNames untouched, so the project's layer names are set here, before
        // any script calls NameToLayer.
        Engine.NameLayer(PlayerLayer, "Player");
        Engine.NameLayer(EnemyLayer, "Enemy");
        Engine.NameLayer(LadderLayer, "Ladder");

        GameScene scene = new GameScene();
        scene.Build();
        // Build has already run every Awake, since AddComponent calls it at once. Start is sent
        // only after the whole scene exists, AudioPlayer first, then GameManager.
        Engine.SendMessage(scene.Audio, "Start");
        Engine.SendMessage(scene.Manager, "Start");
        InputManager.AttachDevice(scene.Pad);
        return scene;
    }

    void Build()
    {
        GameObject title = Make("Title", null);
        // Only objects made with a renderer can have sprites set on them. The others only group
        // children.
        Make("menucursor", title, true);
        Learn = Make("learn", title);
        Credits = Make("credits", title);
        Make("MessageScroller", title);

        Gameplay = Make("Gameplay", null);
        GameObject player = Make("Player", Gameplay, true);
        player.layer = PlayerLayer;
        // This 14 by 7 box sits centred on the player's position, on the Player layer.
        Box(player, 14f, 7f, 0f);

        GameObject enemies = Container("EnemiesContainer", Gameplay);
        foreach (string tag in new[] { "EnemySub", "EnemyShark", "EnemyJellyfish", "EnemyStingray" })
        {
            // Four tags times three gives twelve enemies, EnemySub0 to EnemyStingray2. Each is on
            // the Enemy layer with a 16 by 8 box.
            for (int i = 0; i < 3; i++)
                Enemy(tag + i, enemies, tag);
        }
        // Made inactive, it is skipped by GameObject.Find and by OverlapArea until a script
        // activates it.
        Enemy("EnemySpecial", Gameplay, "EnemySpecial").SetActive(false);

        // Pool members are named by prefix and index, for example torpedo0, torpedo1, torpedo2.
        Children(Make("PlayerProjectiles", Gameplay), "torpedo", 3, null);
        Children(Make("EnemyProjectilesContainer", Gameplay), "enemyshot", 3, null);
        Children(Make("ExplosionParticles", Gameplay), "explosion", 24, null);
        Children(Make("HitParticles", Gameplay), "hit", 64, null);
        Children(Make("SharkParts", Gameplay), "sharkpart", 8, null);
        Children(Make("DiversContainer", Gameplay), "diver", 4, null);
        Make("watersurface", Gameplay, true);
        GameObject plants = Container("PlantsContainer", Gameplay);
        Children(plants, "plant1-", 4, "DecorPlant1");
        Children(plants, "plant2-", 4, "DecorPlant2");
        Children(Container("BubblesContainer", Gameplay), "bubble", 6, "Bubble");
        GameObject announce = Make("LevelAnnounceContainer", Gameplay);
        Make("leveltext", announce, true);
        Make("levelnumber", announce, true);
        GameObject ladder = Make("LadderContainer", Gameplay);
        ladder.layer = LadderLayer;
        // The box is raised 45 above the object, so with the object at y = 0 the box covers y from
        // 41 to 49.
        Box(ladder, 16f, 8f, 45f);
        Make("ladder", ladder, true);

        Make("AirFull", Gameplay, true);
        Children(Make("DiversRemainingContainer", Gameplay), "diverleft", 6, null);
        Children(Make("ScoreContainer", Gameplay), "scoredigit", 6, null);
        Children(Make("ReserveSubsContainer", Gameplay), "reservesub", 6, null);
        Make("hintRescueAllDivers", Gameplay, true);
        PausedIndicator = Make("pausedIndicator", Gameplay, true);

        GameWon = Make("GameWon", null);
        GameLost = Make("GameLost", null);
        for (int i = 0; i < 6; i++)
            LostDigits.Add(Make("lostdigit" + i, GameLost, true));

        GameObject main = new GameObject("Main");
        // Configuration's Awake runs inside AddComponent, and its values are filled right after.
        // GameManager is added only once Config, Sprites and Audio are complete, so its Awake sees
        // all of them.
        Config = main.AddComponent<Configuration>();
        Configure(Config);
        Sprites = main.AddComponent<Sprites>();
        Draw(Sprites);
        Audio = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        Audio.SoundsList = new List<AudioClip>();
        // Playing finds a sound's clip at index (int)sound, which matches its place here when the
        // enum's values run 0, 1, 2 and onward. A non-looping source stops counting as playing
        // after 0.5 s, or 30 frames, and Tune after 60 s.
        foreach (SoundType sound in Enum.GetValues(typeof(SoundType)))
            Audio.SoundsList.Add(new AudioClip(sound.ToString(), sound == SoundType.Tune ? 60f : 0.5f));
        Manager = main.AddComponent<GameManager>();
        // These are assigned after GameManager's Awake has run, so they are in place from its
        // Start on.
        Manager.goStateTitle = title;
        Manager.goStateGameplay = Gameplay;
        Manager.goGameWon = GameWon;
        Manager.goGameLost = GameLost;
        Manager.olLostEndingScoreDigits = LostDigits;
    }

    static void Configure(Configuration config)
    {
        config.LevelToStartAt = 1;
        // Each per-level array holds twelve entries, one for each level from 1 up.
        config.LevelTotalDiversPer = new[] { 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 6 };
        config.LevelDelayBetweenDiversAppearance = new[] { 12f, 11f, 10f, 9f, 8f, 8f, 7f, 7f, 6f, 6f, 5f, 5f };
        config.LevelDelayBetweenGroupAppearance = new[] { 5f, 5f, 4.5f, 4.5f, 4f, 4f, 3.5f, 3.5f, 3f, 3f, 2.5f, 2.5f };
        config.SubLaneYPositions = new[] { 32f, 16f, 0f, -16f };
        config.DiverMovementSpeed = new Vector2(16f, 0.5f);
        config.DiverAnimSpeed = 6f;
        config.EnemySubSpeed = new Vector2(24f, 0f);
        config.EnemySubAnimSpeed = 4f;
        config.EnemySharkSpeed = new Vector2(32f, 0f);
        config.EnemySharkAnimSpeed = 8f;
        config.EnemyJellyfishSpeed = new Vector2(12f, 0f);
        config.EnemyJellyfishAnimSpeed = 3f;
        config.EnemyStingraySpeed = new Vector2(28f, 0f);
        config.LessThanYDistanceToPlayerForShooting = 4f;
        config.AtLeastXDistanceToPlayerForShooting = 32f;
        config.playerTotalLives = 4;
        config.PlayerAirUseSpeed = 12.5f;
        config.PlayerTimeAllowedOnSurface = 8f;
        config.LadderSpeed = 16f;
        config.DiverWavingSpeed = 4f;
        config.RisingBubblesCount = 6;
        config.RisingBubbleAppearDelay = 12f;
        config.RisingBubbleMoveSpeed = 4f;
        config.WaterSurfaceAnimSpeed = 4f;
    }

    static void Draw(Sprites sprites)
    {
        sprites.Player = Blank("player", 4);
        sprites.EnemySub = Blank("enemysub", 4);
        sprites.EnemyShark = Blank("enemyshark", 12);
        sprites.EnemyJellyfish = Blank("enemyjellyfish", 4);
        sprites.EnemyStingray = Blank("enemystingray", 4);
        sprites.DecorPlant1 = Blank("plant1-", 3);
        sprites.DecorPlant2 = Blank("plant2-", 3);
        sprites.PlayerBullet = Blank("torpedo", 2);
        sprites.EnemyBullet = Blank("enemyshot", 2);
        sprites.Diver = Blank("diver", 12);
        sprites.LevelNumbers = Blank("level", 12);
        sprites.LadderParts = Blank("ladder", 3);
        sprites.SharkParts = Blank("sharkpart", 4);
        sprites.RisingBubbles = Blank("bubble", 1);
        sprites.WaterSurface = Blank("watersurface", 4);
        sprites.ScoreDigits = Blank("digit", 10);
    }

    /// <summary>
    /// Names are prefix plus index, so Blank("digit", 10) gives digit0 to digit9. A sprite's array
    /// position is what LostDigitsShown reports.
    /// </summary>
    static Sprite[] Blank(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
            sprites[i] = new Sprite(name + i);
        return sprites;
    }

    static GameObject Make(string name, GameObject parent, bool withRenderer = false)
    {
        GameObject gameObject = new GameObject(name);
        // Setting parent appends to the parent's child list. Enumeration and
        // GetComponentsInChildren therefore follow creation order.
        if (parent != null)
            gameObject.transform.parent = parent.transform;
        if (withRenderer)
            gameObject.AddComponent<SpriteRenderer>();
        return gameObject;
    }

    static GameObject Container(string name, GameObject parent)
    {
        GameObject container = Make(name, parent);
        container.tag = "Container";
        return container;
    }

    static void Children(GameObject parent, string name, int count, string tag)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject child = Make(name + i, parent, true);
            // A null tag leaves the object "Untagged".
            if (tag != null)
                child.tag = tag;
        }
    }

    static GameObject Enemy(string name, GameObject parent, string tag)
    {
        GameObject enemy = Make(name, parent, true);
        enemy.tag = tag;
        enemy.layer = EnemyLayer;
        Box(enemy, 16f, 8f, 0f);
        return enemy;
    }

    static void Box(GameObject gameObject, float width, float height, float offsetY)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, offsetY);
    }

    // A key (KeyCode name) or a control of the pad (InControl name).
    public static bool IsInputName(string name)
    {
        // Only properties of type InputControl count. DPadX is a OneAxisInputControl, so it is not
        // an input name, and the property lookup is case-sensitive.
        PropertyInfo control = typeof(InputDevice).GetProperty(name);
        return IsKey(name, out KeyCode _) || (control != null && control.PropertyType == typeof(InputControl));
    }

    static bool IsKey(string name, out KeyCode key)
    {
        // TryParse also accepts numbers and comma lists. The round trip turns away any string
        // whose parsed value does not print back as the same text.
        return Enum.TryParse(name, out key) && key.ToString() == name;
    }

    // Runs frames with the named keys and pad controls held, as the engine does: time advances,
    // the input is read, then GameManager.LateUpdate. Unknown names are left out.
    public void Run(int frames, params string[] names)
    {
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string name in names)
        {
            if (IsKey(name, out KeyCode key))
                keys.Add(key);
        }
        foreach (PropertyInfo control in typeof(InputDevice).GetProperties())
        {
            if (control.PropertyType == typeof(InputControl))
                ((InputControl)control.GetValue(Pad)).IsPressed = Array.IndexOf(names, control.Name) >= 0;
        }

        for (int i = 0; i < frames; i++)
        {
            Engine.AdvanceFrame(FrameTime);
            // AdvanceFrame has just moved the previous keys to last frame's set. A key named in
            // two Run calls in a row is therefore seen as held in both, not as newly pressed.
            Engine.SetKeysHeld(keys);
            // The device managers update before LateUpdate, so GameManager reads this frame's
            // input.
            InputManager.Update();
            Engine.SendMessage(Manager, "LateUpdate");
            Frame++;
        }
    }

    public string Screen
    {
        get
        {
            // Checks run in this order, so a won screen wins over everything else. Only each
            // object's own active flag counts.
            if (GameWon.activeSelf)
                return "won";
            if (GameLost.activeSelf)
                return "lost";
            if (Gameplay.activeSelf)
                return PausedIndicator.activeSelf ? "paused" : "gameplay";
            if (Learn.activeSelf)
                return "learn";
            return Credits.activeSelf ? "credits" : "title";
        }
    }

    public bool MusicOn
    {
        get { return Playing(SoundType.Tune); }
    }

    public bool Playing(SoundType sound)
    {
        // Inactive sources are included, and clips are compared by reference against the list
        // Build made.
        foreach (AudioSource source in Audio.gameObject.GetComponentsInChildren<AudioSource>(true))
        {
            if (source.isPlaying && source.clip == Audio.SoundsList[(int)sound])
                return true;
        }
        return false;
    }

    // The six digits that the lost screen's sprites show.
    public string LostDigitsShown
    {
        get
        {
            string digits = "";
            foreach (GameObject digit in LostDigits)
                digits += Array.IndexOf(Sprites.ScoreDigits, digit.GetComponent<SpriteRenderer>().sprite);
            return digits;
        }
    }

    public string Status()
    {
        HUDManager hud = HUDManager.SingleInstance;
        Vector2 player = PlayerManager.SingleInstance.PlayerPosition;
        // The invariant culture keeps "." as the decimal mark. The format {7:0} rounds the
        // position, so x = 12.6 prints as 13.
        string status = string.Format(CultureInfo.InvariantCulture,
            "frame={0} screen={1} level={2} score={3} air={4} divers={5} subs={6} player={7:0},{8:0} music={9}",
            Frame, Screen, LevelManager.SingleInstance.GetCurrentPlayLevel(), hud.DisplayedScore, hud.AirSupply,
            LevelManager.SingleInstance.DiversLeftToRescue, hud.NumberOfReserveSubs, player.x, player.y,
            MusicOn ? "on" : "off");
        // Digits are appended only on the lost screen.
        return Screen == "lost" ? status + " digits=" + LostDigitsShown : status;
    }
}
