// The start: plays the Unity engine's part for the scripts in src/. It builds the splash, "Menu"
// and "GameScene" scenes from the project's own classes, wired as the editor's scenes would wire
// them, reads one command a line from standard input and tells what a person would see and hear
// (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set true by the Application.quitting handler that Main adds; nothing clears it.
    /// </summary>
    static bool quit;
    /// <summary>
    /// What the last report saw: objects switched on or off, and Animator flags.
    /// </summary>
    static readonly Dictionary<object, bool> seen = new Dictionary<object, bool>();

    public static void Main()
    {
        // Subscribed before Start, so a quit from any scene, the splash included, ends the loop.
        Application.quitting += () => quit = true;
        Console.WriteLine(Start());
        string line;
        // quit is checked before the next line is read, so the report of the command that quit is
        // still printed and no further input is taken.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>
    /// Registers the scenes and opens the splash, as the device does at launch.
    /// </summary>
    public static string Start()
    {
        // The splash is a single object holding the Loadind script; each builder goes through
        // Register, so the built state becomes the first report's baseline.
        Register("Splash", () => Obj("Splash").AddComponent<Loadind>());
        Register("Menu", Menu);
        Register("GameScene", GameScene);
        SceneManager.LoadScene("Splash");
        // Run(0) inside Do runs no frames but still ends the current frame, where Engine builds a
        // requested scene and calls Start on new scripts, so the first report already shows the
        // splash after Start.
        return Do("wait 0");
    }

    /// <summary>
    /// Carries out one command and tells what follows from it.
    /// </summary>
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line yields the empty string, which is returned as it is: an empty output line,
        // no frame ended and no report. A null from Command means the command was carried out.
        var error = words.Length == 0 ? "" : Command(words);
        if (error != null)
        {
            return error;
        }
        // Every successful command ends the frame once more before reporting, so objects it
        // destroyed, a scene it requested or scripts it added take effect first; after wait this
        // follows the frames already run.
        Engine.Run(0);
        return Report();
    }

    static string Command(string[] words)
    {
        // Both names are looked up for every command; Find sees only active objects, and the
        // implicit bool in the guards below is false for a missing or destroyed one.
        var a = words.Length > 1 ? GameObject.Find(words[1]) : null;
        var b = words.Length > 2 ? GameObject.Find(words[2]) : null;
        // The last word is tried as a number whatever the command, in the invariant culture so
        // that 0.5 parses with a dot on any machine; for a one-word line it is the command itself
        // and fails.
        var hasNumber = float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
        switch (words[0])
        {
            // wait 1.5 runs Ceiling(1.5 / 0.02 - 0.001) = 75 frames of 0.02 s; wait 0 runs none.
            case "wait" when words.Length == 2 && hasNumber:
                Engine.Run(number);
                return null;
            case "touch" when a && b:
                Contact(a, b, "OnTriggerEnter2D", "OnCollisionStay2D");
                return null;
            case "leave" when a && b:
                Contact(a, b, "OnTriggerExit2D", "OnCollisionExit2D");
                return null;
            case "toggle" when a && a.GetComponent<Toggle>() != null:
                a.GetComponent<Toggle>().isOn = !a.GetComponent<Toggle>().isOn;
                return null;
            case "slide" when a && a.GetComponent<Slider>() != null && words.Length == 3 && hasNumber:
                a.GetComponent<Slider>().value = number;
                return null;
            // A known command whose guard failed, such as touch with a name not on screen, gets
            // this usage line; being non-null, it skips the frame and the report.
            case "wait":
            case "touch":
            case "leave":
            case "toggle":
            case "slide":
                return "use: wait SECONDS | touch A B | leave A B | toggle NAME | slide NAME VALUE, with the names of objects on screen";
        }
        // Any other first word names an object to press; with exactly three words and a numeric
        // third, e.g. "Music AudioVolume 0.5", the number is passed as the single argument, else
        // none.
        return Press(words, words.Length == 3 && hasNumber ? new object[] { number } : new object[0]);
    }

    /// <summary>
    /// A button: calls the public method of that name on the object's scripts, as OnClick does.
    /// </summary>
    static string Press(string[] words, object[] args)
    {
        var target = GameObject.Find(words[0]);
        if (!target)
        {
            return "no object " + words[0] + " on screen in " + Engine.scene;
        }
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            // Scripts are tried in the order they were added, and the first whose own public
            // instance method has that name and parameter count is called; DeclaredOnly keeps
            // inherited members such as StartCoroutine from being pressed.
            var method = words.Length > 1 ? script.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
            if (method != null && method.GetParameters().Length == args.Length)
            {
                method.Invoke(script, args);
                // A PlayerController method whose name ends in BottonDown also starts the step
                // sound, which the report shows as (steps).
                if (script is PlayerController player && words[1].EndsWith("BottonDown"))
                {
                    player.stepAudio.Play();
                }
                return null;
            }
        }
        // E.g. "Player Fly 3" gives "Player has no button Fly 3"; like every error, it is returned
        // before any frame runs.
        return words[0] + " has no button " + string.Join(" ", words.Skip(1));
    }

    /// <summary>
    /// A and B meet or part, each told of the other as the physics engine would.
    /// </summary>
    static void Contact(GameObject a, GameObject b, string trigger, string collision)
    {
        // Trigger messages reach both objects before the collision messages; each side gets the
        // other's Collider2D, which every object made by Obj has, and a Collision2D naming the
        // other object.
        a.SendMessage(trigger, b.GetComponent<Collider2D>());
        b.SendMessage(trigger, a.GetComponent<Collider2D>());
        a.SendMessage(collision, new Collision2D(b));
        b.SendMessage(collision, new Collision2D(a));
    }

    static string Report()
    {
        // The report has a scene line, a texts line, a changes line, a sounds line and, while a
        // Player is on screen, a player line.
        var lines = new List<string> { "scene: " + Engine.scene };
        // Texts come from objects active in the hierarchy, in the order the objects were made.
        var texts = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>());
        lines.Add("texts: " + string.Join(" | ", texts.Select(t => t.gameObject.name + ": " + t.text)));
        // An object remembered last time but no longer in the scene is reported gone; after a
        // scene load Register has already reset the memory, so the old scene's objects are not
        // listed.
        var changes = seen.Keys.OfType<GameObject>().Where(o => !Engine.objects.Contains(o)).Select(o => "gone " + o.name).ToList();
        foreach (var o in Engine.objects)
        {
            // A known object is reported when its activeSelf flipped; a new one, such as a bullet
            // copy, only if it is on. activeSelf is used, so a child under a hidden parent still
            // counts as on.
            if (seen.TryGetValue(o, out var was) ? was != o.activeSelf : o.activeSelf)
            {
                changes.Add((o.activeSelf ? "on " : "off ") + o.name);
            }
            foreach (var flag in o.GetComponents<Animator>().SelectMany(a => a.parameters.Select(p => (a, p.name))))
            {
                // A flag not seen before compares with false, so a newly set true flag is reported
                // and a newly set false one is not.
                if (seen.GetValueOrDefault(flag) != flag.a.GetBool(flag.name))
                {
                    changes.Add(o.name + "." + flag.name + " " + flag.a.GetBool(flag.name));
                }
            }
        }
        lines.Add("changes: " + string.Join(", ", changes));
        var sounds = GameObject.Find("SoundManager")?.GetComponents<AudioSource>() ?? new AudioSource[0];
        // Source i is named by Clip value i, as Sound adds one source per Clip in enum order; e.g.
        // the fourth source, when playing, prints jump.
        lines.Add("sounds: " + string.Join(", ", sounds.Select((s, i) => s.isPlaying ? ((Clip)i).ToString() : null).Where(s => s != null)));
        // Stopping them makes each report list only the sounds started since the previous one.
        sounds.ToList().ForEach(s => s.Stop());
        var hero = GameObject.Find("Player");
        if (hero)
        {
            // Appended to the sounds line; the step source belongs to the Player, not
            // SoundManager, so the Stop above does not reach it.
            lines[lines.Count - 1] += hero.GetComponent<PlayerController>().stepAudio.isPlaying ? " (steps)" : "";
            lines.Add(string.Format(CultureInfo.InvariantCulture, "player: {0:0.00}, {1:0.00}", hero.transform.position.x, hero.transform.position.y));
        }
        // Taken after the report, so the next report compares with what this one showed.
        Remember();
        return string.Join(Environment.NewLine, lines);
    }

    static void Remember()
    {
        // Cleared first, so objects gone since the last call drop out of the memory.
        seen.Clear();
        foreach (var o in Engine.objects)
        {
            seen[o] = o.activeSelf;
            foreach (var a in o.GetComponents<Animator>())
            {
                // The key pairs the Animator itself with the parameter name, so same-named flags
                // on different objects stay apart.
                a.parameters.ToList().ForEach(p => seen[(a, p.name)] = a.GetBool(p.name));
            }
        }
    }

    /// <summary>
    /// The scene's state as built is what the first report compares with.
    /// </summary>
    static void Register(string name, Action build)
    {
        // Engine calls this when it loads the scene, after the previous scene's objects are
        // cleared.
        Engine.scenes[name] = () =>
        {
            build();
            Remember();
        };
    }

    /// <summary>
    /// Every object gets a Collider2D, so Contact always has one to pass; x places an object on the
    /// horizontal line, e.g. Enemy at 20 and KnifeEnemy at -10, either side of Player at 0.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", float x = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.AddComponent<Collider2D>();
        o.transform.position = new Vector3(x, 0, 0);
        return o;
    }

    /// <summary>
    /// Children start hidden unless active is set, as with the flashes, panels and bleeding
    /// effects.
    /// </summary>
    static GameObject Part(string name, GameObject parent, bool active = false)
    {
        var o = Obj(name);
        o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Part(name, parent, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets a script's public field by name, as the editor does for a list of like fields.
    /// </summary>
    static void Wire(object script, string field, object value)
    {
        // GetField looks up a public instance field; a name the script lacks gives null, and the
        // SetValue call then throws.
        script.GetType().GetField(field).SetValue(script, value);
    }

    /// <summary>
    /// One AudioSource for each Clip, in Clip's order, with MusicController and SFXController and
    /// their sliders and vibration toggle.
    /// </summary>
    static void Sound()
    {
        var sounds = Obj("SoundManager");
        sounds.AddComponent<SoundManager>();
        // Only the count matters here: one source per Clip value, so the report's index-to-Clip
        // naming lines up.
        foreach (var clip in Enum.GetValues<Clip>())
        {
            sounds.AddComponent<AudioSource>();
        }
        var music = Obj("Music").AddComponent<MusicController>();
        music.music = new AudioMixer();
        music.MusicSlider = Obj("MusicSlider").AddComponent<Slider>();
        // The sliders and toggle are wired to the controllers in code, as the editor's event lists
        // would be.
        music.MusicSlider.onValueChanged.AddListener(music.AudioVolume);
        var sfx = Obj("SFX").AddComponent<SFXController>();
        sfx.sfx = new AudioMixer();
        sfx.SFXSlider = Obj("SFXSlider").AddComponent<Slider>();
        sfx.SFXSlider.onValueChanged.AddListener(sfx.AudioVolume);
        sfx.vibro = Obj("VibroToggle").AddComponent<Toggle>();
        // The toggle's new value is dropped, as VibroOnOff takes none.
        sfx.vibro.onValueChanged.AddListener(on => sfx.VibroOnOff());
    }

    static void Menu()
    {
        // Both Menu and GameScene build the sound objects, since loading a scene removes all
        // objects of the one before.
        Sound();
        var menu = Obj("Menu").AddComponent<MenuManager>();
        menu.HighScore = Label("HighScore", menu.gameObject);
        menu.LastScore = Label("LastScore", menu.gameObject);
        menu.settings = Obj("SettingsPanel").AddComponent<Animator>();
        menu.info = Obj("InfoPanel").AddComponent<Animator>();
        var button = Obj("PlayButton");
        button.AddComponent<Buttons>().theButton = button.AddComponent<Image>();
    }

    static void GameScene()
    {
        Sound();
        var ground = Obj("Ground", "Ground");
        Obj("Wall", "Wall");
        Obj("Stair", "ReadyToStair");
        Obj("BulletEnd", "BulletEnd");

        var player = Obj("Player", "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var hero = player.AddComponent<PlayerController>();
        hero.stepAudio = player.AddComponent<AudioSource>();
        hero.horizontalSpeed = 0.1f;
        hero.verticalImpuls = 5f;
        hero.Bullet = Obj("Bullet", "Bullet");
        hero.Bullet.AddComponent<BulletController>();
        // Taken out of the scene, the bullet gets no Start or Update and cannot be found; only
        // copies made by Instantiate act, and BulletController is added first so that copies carry
        // it.
        Engine.Prefab(hero.Bullet);
        // Eight hidden children, each wired to the PlayerController field of the same name.
        foreach (var flash in new[] { "fRight", "fUpRight", "fDownRight", "fLeft", "fUpLeft", "fDownLeft", "deadFromKnife", "deadFromSaw" })
        {
            Wire(hero, flash, Part(flash, player));
        }
        // Sent before any Start runs, so the player begins as if standing on the ground.
        player.SendMessage("OnCollisionStay2D", new Collision2D(ground));

        var particles = Obj("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        particles.AddComponent<ParticleSortingLayerFix>();
        Obj("Camera").AddComponent<CameraFollow>().Player = player;

        var wallBlood = Obj("WallBlood");
        wallBlood.AddComponent<ParticleSystem>();
        wallBlood.AddComponent<Renderer>();
        wallBlood.AddComponent<ParticleSortingLayerFixEnemy>();
        var blood = wallBlood.AddComponent<EnemyBlood>();
        blood.bloodL = Part("bloodL", wallBlood);
        blood.bloodR = Part("bloodR", wallBlood);
        // The enemies below hold this prefab itself; a copy's references to objects outside the
        // copied object keep pointing at the originals.
        Engine.Prefab(wallBlood);

        var walker = Obj("Enemy", "Enemy", 20);
        walker.AddComponent<Animator>();
        var enemy1 = walker.AddComponent<EnemyController1>();
        enemy1.Enemy = walker;
        enemy1.blood = Part("EnemyBleeding", walker);
        enemy1.BloofOfTheWall = wallBlood;
        var thrower = Obj("KnifeEnemy", "KnifeEnemy", -10);
        thrower.AddComponent<Animator>();
        var enemy2 = thrower.AddComponent<EnemyController2>();
        enemy2.Enemy = thrower;
        enemy2.blood = Part("KnifeEnemyBleeding", thrower);
        enemy2.BloofOfTheWall = wallBlood;
        enemy2.knifeR = Obj("KnifeR", "Knife");
        enemy2.knifeL = Obj("KnifeL", "Knife");
        // Both knives are prefabs like the bullet, each carrying a KnifeController.
        foreach (var knife in new[] { enemy2.knifeR, enemy2.knifeL })
        {
            knife.AddComponent<KnifeController>();
            Engine.Prefab(knife);
        }

        var box = Obj("Box");
        box.AddComponent<Animator>().enabled = false;
        box.AddComponent<BoxController>();
        var coin = Obj("Coin");
        coin.AddComponent<Coin>().coin = coin;
        var door = Obj("Door", "Door").AddComponent<DoorController>();
        // The door's shown child DoorClosed goes in the field doorOpen; a hidden DoorCoin child
        // gets its own Coin script.
        door.doorOpen = Part("DoorClosed", door.gameObject, true);
        door.coin = Part("DoorCoin", door.gameObject);
        door.coin.AddComponent<Coin>().coin = door.coin;
        var exit = Obj("Exit").AddComponent<ExitDoor>();
        exit.doorOpen = Part("ExitClosed", exit.gameObject, true);

        var hud = Obj("HUD").AddComponent<PanelController>();
        hud.panel = Obj("PausePanel").AddComponent<Animator>();
        hud.magazin = Obj("Magazine").AddComponent<Animator>();
        hud.settings = Obj("SettingsPanel").AddComponent<Animator>();
        // gilse1 to gilse6 are six shown children wired to both the HUD and the player under the
        // same field names, so both scripts hold the same objects.
        for (int i = 1; i <= 6; i++)
        {
            var casing = Part("gilse" + i, hud.gameObject, true);
            Wire(hud, "gilse" + i, casing);
            Wire(hero, "gilse" + i, casing);
        }
        hud.Score = Label("Score", hud.gameObject, "0");
        hud.PlayTime = Label("PlayTime", hud.gameObject, "0:00");
        hud.Life = Label("Life", hud.gameObject);
        hud.GameOverPanel = Part("GameOverPanel", hud.gameObject);
        hud.levelEndPanel = Part("LevelEndPanel", hud.gameObject);
        hud.YourTime = Label("YourTime", hud.levelEndPanel);
        hud.TimeBonus = Label("TimeBonus", hud.levelEndPanel);
        hud.LifeBonus = Label("LifeBonus", hud.levelEndPanel);
        hud.Yourscore = Label("Yourscore", hud.levelEndPanel);
        hud.HTPPanel = Part("HTPPanel", hud.gameObject);
        hud.HTPPTogle = Part("HTPToggle", hud.HTPPanel, true).AddComponent<Toggle>();
        // As with the vibration toggle, the new value is dropped and HowToPlayToggle is called
        // without it.
        hud.HTPPTogle.onValueChanged.AddListener(on => hud.HowToPlayToggle());
    }
}
