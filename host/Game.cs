// The Unity player's part, played on a console: it builds each scene from the scripts in src/,
// fills in what the inspector would, runs frames at a fixed step and turns typed commands into
// touches, taps and keys (see the README). Tests drive the game through Command too.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds no state of its own: scenes, objects, time and input all live in the static Loop, Input
/// and GUI classes, so Start must run before Command, and a later Start begins again from scratch.
/// </summary>
public static class Game
{
    /// <summary>
    /// Seconds per frame. Typed durations become frame counts at this rate, so 1.5 seconds is 75
    /// frames.
    /// </summary>
    public const float step = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        // Reading ends at the end of input or once a script calls Application.Quit, which sets
        // Loop.quit.
        while (!Loop.quit && (line = Console.ReadLine()) != null)
            try
            {
                // Only these errors are caught, and the line is then skipped: a bad number
                // (FormatException), too few words (IndexOutOfRangeException), an unknown key name
                // (ArgumentException), or a move to a name Find cannot see
                // (NullReferenceException). Any other exception ends Main.
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
            {
                Loop.log.WriteLine("cannot run: " + line);
            }
    }

    // Starts the game as the player would: startUpScene first, then frames until the menu is up.
    public static void Start()
    {
        // The invariant culture makes float.Parse and the Show formats use a dot as the decimal
        // sign on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset, together with the cleared registry, lets Start run again without objects, time or
        // scenes left from an earlier run.
        Loop.Reset();
        Loop.scenes.Clear();
        // Each menu scene is one object named after its script. The class is found by name only
        // when the scene loads, and Fill then fills its empty fields.
        foreach (var (scene, script) in new[] {
            ("startUpScene", "StartUpSoundController_Script"), ("mainMenuScene", "MainMenuController_Script"),
            ("levelsScene", "LevelController_Script"), ("loadingScene", "LoadingScript"),
            ("gameOverScene", "GameOverController_Script"), ("settingsSoundMenu", "SettingsController_Script"),
            ("levelModeScene", "LevelModeController_Script"), ("levelScene", "Level") })
            Loop.scenes[scene] = () => Fill(new GameObject(script).AddComponent(script));
        for (var i = 1; i <= 3; i++)
        {
            Loop.scenes["gamePlayEliminationScene0" + i] = () => Gameplay(false);
            Loop.scenes["gamePlaySShooterScene0" + i] = () => Gameplay(true);
        }
        // Load builds startUpScene at once. In the first frame its sound controller's Start asks
        // for mainMenuScene, which is loaded at the end of that frame. The second frame runs the
        // menu's Start and first OnGUI.
        Loop.Load("startUpScene");
        Frames(2, null);
    }

    public static void Command(string line)
    {
        // Empty words are dropped, so extra spaces do no harm. An empty line returns before w[0]
        // is read.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(w[i]);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "tap":
                // GUI.tap keeps the typed top-left coordinates. Loop.Frame clears it after OnGUI,
                // so only the Began frame sees the click.
                GUI.tap = new Vector2(F(1), F(2));
                Frames(1, TouchPhase.Began, F(1), F(2));
                Frames(1, TouchPhase.Ended, F(1), F(2));
                break;
            case "hold":
                Frames(1, TouchPhase.Began, F(1), F(2));
                // For example, "hold 100 200 1" gives 1 Began frame, 50 Stationary frames and 1
                // Ended frame, 52 in all.
                Frames(Count(F(3)), TouchPhase.Stationary, F(1), F(2));
                Frames(1, TouchPhase.Ended, F(1), F(2));
                break;
            case "drag":
                // For example, "drag 500 400 10 0 0.1" gives 5 Moved frames at x 510 to 550, each
                // with a delta of 10,0, and then Ends at 550.
                var moves = Count(F(5));
                Frames(1, TouchPhase.Began, F(1), F(2));
                for (var k = 1; k <= moves; k++)
                    Frames(1, TouchPhase.Moved, F(1) + F(3) * k, F(2) + F(4) * k, F(3), F(4));
                Frames(1, TouchPhase.Ended, F(1) + F(3) * moves, F(2) + F(4) * moves);
                break;
            case "key":
                // The key is down for exactly one frame; clearing it afterwards makes GetKeyDown
                // false again.
                Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                Frames(1, null);
                Input.keysDown.Clear();
                break;
            case "wait":
                Frames(Count(F(1)), null);
                break;
            case "load":
                // Load replaces the scene at once, outside any frame; the extra frame then runs
                // the new scripts' Start.
                Loop.Load(w[1]);
                Frames(1, null);
                break;
            case "move":
                // Find sees only live objects, so an inactive object or a prefab cannot be moved
                // this way.
                GameObject.Find(w[1]).transform.position = new Vector3(F(2), F(3), F(4));
                break;
            case "show":
                Show();
                break;
            case "prefs":
                Loop.log.WriteLine(System.IO.File.Exists(PlayerPrefs.path) ? System.IO.File.ReadAllText(PlayerPrefs.path).TrimEnd() : "(none)");
                break;
            default:
                Loop.log.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Rounds to the nearest frame, so 0.1 s gives 5 frames and anything under half a step gives 0.
    /// </summary>
    static int Count(float seconds) => (int)Math.Round(seconds / step);

    // Runs frames with one finger in the given phase (none where phase is null); positions are
    // typed from the top-left and handed on from the bottom-left, as Unity gives them.
    static void Frames(int count, TouchPhase? phase, float x = 0, float y = 0, float dx = 0, float dy = 0)
    {
        for (var i = 0; i < count && !Loop.quit; i++)
        {
            // With a screen 768 high, a typed y of 100 becomes 668 from the bottom, and dy is
            // negated to match.
            Input.touches = phase is TouchPhase p
                ? new[] { new Touch { phase = p, position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(dx, -dy), deltaTime = step } }
                : new Touch[0];
            Loop.Frame(step);
        }
        // Clearing the touches means a later wait or key command sees no finger.
        Input.touches = new Touch[0];
    }

    static void Show()
    {
        string R(Rect r) => $"{r.x:0.#},{r.y:0.#} {r.width:0.#}x{r.height:0.#}";
        // A maps angles above 180 to negatives, so 350 prints as -10.0.
        string A(float degrees) => (degrees > 180 ? degrees - 360 : degrees).ToString("0.0");
        foreach (var d in GUI.drawn) Loop.log.WriteLine($"{d.kind} {R(d.rect)} \"{d.text}\" {d.name}");
        // The bottom-left pixelInset is flipped to top-left to match GUI.drawn. For example, the
        // fire pad (880,40,110,110) prints as 880,618 110x110.
        foreach (var g in Loop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<GUITexture>()).Where(g => g != null))
            Loop.log.WriteLine($"GUITexture {g.gameObject.name} {R(new Rect(g.pixelInset.x, Screen.height - g.pixelInset.y - g.pixelInset.height, g.pixelInset.width, g.pixelInset.height))} {g.texture.name}");
        var camera = Camera.main;
        if (camera == null) return;
        var eye = camera.transform;
        Loop.log.WriteLine($"camera yaw {A(eye.eulerAngles.y)} pitch {A(eye.eulerAngles.x)} fov {camera.fieldOfView}");
        Loop.log.WriteLine(Physics.Raycast(eye.position, eye.forward, out var hit, Mathf.Infinity)
            ? $"ray hits {hit.transform.gameObject.name} ({hit.transform.tag}) at {(hit.point - eye.position).magnitude:0.0}" : "ray hits nothing");
        // Only objects whose enemy is null are listed; in the packs built below those are the
        // enemy roots, not their body and head colliders.
        foreach (var e in Loop.objects.Where(o => o.activeInHierarchy && o.GetComponent<EnemyController_Script>() is { enemy: null }))
        {
            var d = e.transform.position - eye.position;
            // For example, the first enemy of a pack of 5, at (-7.5, 1, 13.0) seen from the eye at
            // (0, 2, 0), gives yaw -30.0 and pitch 3.8. Pitch is positive below eye level.
            var yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            var pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            Loop.log.WriteLine($"enemy {e.name} yaw {yaw:0.0} pitch {pitch:0.0}");
        }
    }

    // What the inspector would fill in: blank placeholders named after the field they fill.
    static T Fill<T>(T script) where T : Component
    {
        // Only public fields that are still null get filled, so values already set are kept. Each
        // placeholder carries its field's name, which the log shows, for example "sound
        // buttonSound".
        foreach (var f in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
            if (f.FieldType == typeof(GUIStyle))
                f.SetValue(script, new GUIStyle { name = f.Name });
            else if (f.FieldType == typeof(Texture2D[]))
                f.SetValue(script, new[] { new Texture2D { name = f.Name + "[0]" }, new Texture2D { name = f.Name + "[1]" } });
            else if (new[] { typeof(GUISkin), typeof(Texture), typeof(AudioClip) }.Contains(f.FieldType))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                asset.name = f.Name;
                f.SetValue(script, asset);
            }
        return script;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so the offset is taken in the parent's frame.
        // For example, the rifle at 0.3,-0.3,0.5 under the unturned camera at 0,2,0 lies at
        // 0.3,1.7,0.5.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Collider<T>(GameObject go, bool isTrigger = false) where T : Collider, new()
    {
        var c = go.AddComponent<T>();
        c.isTrigger = isTrigger;
        return c;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Once out of Loop.objects the prefab is never started or updated, and Find skips it until
        // Instantiate registers a copy.
        Loop.Asset(prefab);
        return prefab;
    }

    // A pad on screen, placed in pixels from the bottom-left as Unity's pixelInset is.
    static GUITexture Pad(string name, float x, float y, float size, Texture texture)
    {
        var pad = new GameObject(name).AddComponent<GUITexture>();
        pad.pixelInset = new Rect(x, y, size, size);
        pad.texture = texture;
        return pad;
    }

    static void Box(string name, string tag, float x, float y, float z, float sx, float sy, float sz) =>
        Collider<BoxCollider>(Make(name, null, x, y, z, tag)).size = new Vector3(sx, sy, sz);

    // A pack of enemies on an arc 15 m from the camera, 15 degrees apart and centred ahead, head
    // high at the camera's height: the centre ray reaches each within TouchLook's limits.
    static GameObject Pack(string name, int size)
    {
        var pack = new GameObject(name);
        for (var j = 0; j < size; j++)
        {
            // Offsets are centred on the middle index. A pack of 5 stands at -30, -15, 0, 15 and
            // 30 degrees, a pack of 4 at ±7.5 and ±22.5, and a pack of 2 at ±7.5.
            var yaw = (j - (size - 1) / 2f) * 15 * Math.PI / 180;
            var root = Make(name + "_enemy" + (j + 1), pack.transform, 15 * (float)Math.Sin(yaw), 1, 15 * (float)Math.Cos(yaw));
            var enemy = root.AddComponent<EnemyController_Script>();
            // Fire intervals grow by half a second per place (5, 5.5, 6 s and so on), so the
            // enemies of a pack fire at different times.
            enemy.fireInterval = 5 + j * 0.5f;
            var body = Make("body", root.transform, 0, 0, 0, "enemy_bodyCollider");
            Collider<BoxCollider>(body).size = new Vector3(0.8f, 1.6f, 0.5f);
            // Each collider's script points back at the root's script, so a hit on the body or the
            // head counts against the one enemy.
            body.AddComponent<EnemyController_Script>().enemy = enemy;
            var head = Make("head", root.transform, 0, 1.05f, 0, "enemy_headColldier");
            Collider<SphereCollider>(head).radius = 0.3f;
            head.AddComponent<EnemyController_Script>().enemy = enemy;
        }
        return pack;
    }

    static void Gameplay(bool survival)
    {
        // Camera.main, and with it Show, finds the camera by the MainCamera tag.
        var eye = Make("Main Camera", null, 0, 2, 0, "MainCamera");
        eye.AddComponent<Camera>();
        var look = Fill(eye.AddComponent<TouchLook>());
        var rifle = Make("rifle", eye.transform, 0.3f, -0.3f, 0.5f);
        Collider<SphereCollider>(rifle).radius = 0.2f;
        var animation = rifle.AddComponent<Animation>();
        // Only these three states exist; Animation.Play logs that any other name cannot be found.
        foreach (var clip in new[] { "M16_fire", "M16_reload", "M16_fire(rifle_empty)" })
            animation.states[clip] = new AnimationState();
        var player = Fill(rifle.AddComponent<PlayerController_Script>());
        player.gun_Magzine = Make("gun_Magzine", rifle.transform, 0, -0.1f, 0.2f);
        player.magzine_Holder = Make("magzine_Holder", rifle.transform, 0, -0.2f, 0.2f);
        player.muzzleSpot = Make("muzzleSpot", rifle.transform, 0, 0, 0.6f);
        player.playerPointer = Make("playerPointer", null, 0, 0, 0);
        // TouchLook and the player script hold the same GUITexture for each pad. The textures come
        // from element 0 of the arrays that Fill made.
        look.disableFireButton_Rect = player.fireBtnTexture_Normal = Pad("fireButton", 880, 40, 110, player.fireBtnTextures[0]);
        look.disableReloadButton_Rect = player.reloadBtnTexture_Normal = Pad("reloadButton", 760, 40, 90, player.reloadBtnTextures[0]);
        look.disable_Touchlook_Rect = Pad("noLookArea", 0, 600, 1024, new Texture { name = "noLookArea" });
        // The pad is made 1024 square and then cut to 168 high, so it spans the full width from y
        // 600 to the top edge at 768.
        look.disable_Touchlook_Rect.pixelInset.height = 168;
        player.metalPrefab = Prefab("metalHit");
        player.groundPrefab = Prefab("groundHit");
        player.glassPrefab = Prefab("glassHit");
        player.enemyPrefab = Prefab("bloodHit");
        player.muzzleFlashPrefab = Prefab("muzzleFlash");
        player.muzzleSmokePrefab = Prefab("muzzleSmoke");
        var body = Make("playerCollider", eye.transform, 0, 0, 0);
        Collider<SphereCollider>(body);
        body.AddComponent<ResetPlayerStates_Script>();
        Box("ground", "Ground", 0, -0.5f, 0, 200, 1, 200);
        Box("metalWall", "Metal", -20, 2, 12, 2, 4, 2);
        Box("glassPane", "Glass", 20, 2, 12, 2, 4, 2);
        Collider<SphereCollider>(Make("healthKit", null, 6, 0.5f, -6, "healthKit"), true);
        Collider<SphereCollider>(Make("bulletsKit", null, -6, 0.5f, -6, "bulletsKit"), true);
        Fill(new GameObject("PauseController").AddComponent<PauseController_Script>());
        var center = Make("centerCollider", null, 0, 0, 0);
        Pack("enemyPack01", 5);
        if (survival)
        {
            var controller = Fill(new GameObject("GamePlaySSController").AddComponent<GamePlaySSController_Script>());
            controller.centerCollider = center;
            controller.enemyPackLocation = Make("enemyPackLocation", null, 0, 0, 0);
            // This second pack is made live and then turned into an asset, so it and its enemies
            // leave Loop.objects and only copies made by Instantiate run.
            controller.enemyPackToLoad = Pack("enemyPack", 5);
            Loop.Asset(controller.enemyPackToLoad);
            return;
        }
        var elimination = Fill(new GameObject("GamePlayController").AddComponent<GamePlayController_Script>());
        elimination.centerCollider = center;
        // Packs 02 and 03 hold 5 and 4, the others 2: level n then counts 10 + 2n in all.
        for (var k = 2; k <= 11; k++)
        {
            var pack = Pack("enemyPack" + k.ToString("00"), k == 2 ? 5 : k == 3 ? 4 : 2);
            // Inactive packs are not live: their enemies neither Start nor fire, and Find and Show
            // skip them.
            pack.SetActive(false);
            // Each pack is stored by reflection in the public field that carries its own name,
            // enemyPack02 to enemyPack11.
            typeof(GamePlayController_Script).GetField(pack.name).SetValue(elimination, pack);
        }
    }
}
