// One test a job, played through the start's scenes and commands as a person would play them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The engine's state is static, so these tests run one after another, each from cleared
/// PlayerPrefs and a new launch, with the scripts' static fields as a new process has them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Captures everything written to the console once the constructor redirects output here, so
    /// checks can search its accumulated text for lines such as "[device] vibrates" or "[ads]
    /// banner removed" that never appear in a single command's report.
    /// </summary>
    readonly StringWriter device = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one. The order matters:
    /// prefs and time scale are reset and output is redirected before the statics are wiped, and
    /// Program.Start comes last so the launch sees all of that.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Console.SetOut(device);
        // Collects every static field, public or not, of every type in the assembly that holds
        // PlayerController.
        var statics = typeof(PlayerController).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
        // Readonly and const fields are skipped because they cannot be assigned through reflection
        // this way, so they keep whatever values they already hold.
        foreach (var field in statics.Where(f => !f.IsInitOnly && !f.IsLiteral))
        {
            // Activator.CreateInstance on a value type yields its default (0, false or a zeroed
            // struct). Reference-typed fields are set to null rather than to any initializer
            // value.
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        Program.Start();
    }

    /// <summary>
    /// Runs one command line through Program.Do and returns its report. Forms used here include
    /// "wait seconds", "Target Method", "touch A B", "leave A B", "slide Name value" and "toggle
    /// Name"; reports are searched for parts such as "scene:", "sounds:", "texts:" and "on Name".
    /// </summary>
    static string Do(string line)
    {
        return Program.Do(line);
    }

    /// <summary>
    /// Last picks the newest object with the name, so after a reload or a respawn the current
    /// instance wins. It throws InvalidOperationException when no object has that name.
    /// </summary>
    static GameObject Obj(string name)
    {
        return Engine.objects.Last(o => o.name == name);
    }

    static bool Shown(string name)
    {
        // Returns false instead of throwing when no such object exists, so it also works for
        // objects that have been destroyed.
        return Engine.objects.Any(o => o.name == name && o.activeInHierarchy);
    }

    static string Label(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    static bool Flag(string name, string flag)
    {
        return Obj(name).GetComponent<Animator>().GetBool(flag);
    }

    static float Mixer(string name, string parameter)
    {
        var mixer = name == "Music" ? Obj(name).GetComponent<MusicController>().music : Obj(name).GetComponent<SFXController>().sfx;
        mixer.GetFloat(parameter, out var value);
        return value;
    }

    static void AssertAt(float x, float y, GameObject o)
    {
        // Compares to three decimal places, which absorbs float drift from repeated per-step
        // movement. z is not checked.
        Assert.Equal(x, o.transform.position.x, 3);
        Assert.Equal(y, o.transform.position.y, 3);
    }

    /// <summary>
    /// From the splash through the menu into a new game, past the how-to-play panel.
    /// </summary>
    static void Play()
    {
        // 1.5 s is exactly when the splash hands over to the menu. StartNewGame then loads the
        // game scene, and OkBTN closes the how-to-play panel, which otherwise holds time at zero.
        Do("wait 1.5");
        Do("Menu StartNewGame");
        Do("HUD OkBTN");
    }

    /// <summary>
    /// Presses the aim buttons and fire, with that muzzle flash and the shot sound, lets the
    /// bullet fly five physics steps and lets go.
    /// </summary>
    static GameObject Shot(string flash, params string[] aim)
    {
        // Aim buttons are pressed before fire because the flash and the bullet's path are chosen
        // at the moment of firing.
        foreach (var button in aim)
        {
            Do("Player " + button);
        }
        // The report must contain "on " plus the flash name, meaning that flash object was
        // switched on by the press itself.
        var report = Do("Player FireBottomDown");
        Assert.Contains("on " + flash, report);
        Assert.Contains("sounds: shot", report);
        // Five physics steps of 0.02 s; the bullet positions asserted by callers are where it is
        // after those steps.
        Do("wait 0.1");
        Do("Player StopFiere");
        Assert.False(Shown(flash));
        Do("Player Stop");
        return Obj("Bullet");
    }

    /// <summary>
    /// The enemy walks its speed each physics step, and turns at a wall, back and again.
    /// </summary>
    static void WalksAndTurnsAtWalls(string enemy, float speed)
    {
        // Each leg flips the sign of the expected motion. With speed 0.1 the first leg moves x by
        // +0.5, the second by -0.5 and the third by +0.5. A negative speed starts the enemy
        // leftwards, with GoRight false.
        foreach (var way in new[] { 1, -1, 1 })
        {
            var x = Obj(enemy).transform.position.x;
            Do("wait 0.1");
            Assert.Equal(x + 5 * way * speed, Obj(enemy).transform.position.x, 3);
            Assert.Equal(way * speed > 0, Flag(enemy, "GoRight"));
            // Touching a wall is what reverses the walk for the next leg.
            Do("touch " + enemy + " Wall");
        }
    }

    /// <summary>
    /// A hit that leaves no life: the enemy stops with its death sound and one wall blood, and is
    /// gone a second later for 250 points.
    /// </summary>
    static void DiesOnTheNextHit(string enemy, string deadFlag)
    {
        // A fire press comes first so that a Bullet object exists for the touch.
        Do("Player FireBottomDown");
        Do("touch " + enemy + " Bullet");
        // The death sound arrives within one physics step of the fatal touch.
        Assert.Contains("sounds: enemyDead3", Do("wait 0.02"));
        var x = Obj(enemy).transform.position.x;
        Do("wait 0.5");
        // Exact equality: a dead enemy does not move at all.
        Assert.Equal(x, Obj(enemy).transform.position.x);
        Assert.True(Flag(enemy, deadFlag));
        Do("wait 0.6");
        Assert.False(Shown(enemy));
        // Exactly one WallBlood must exist, so a second kill in the same scene would break this
        // helper. The "250" also assumes the score was 0 before the kill.
        Assert.Single(Engine.objects, o => o.name == "WallBlood");
        Assert.Equal("250", Label("Score"));
    }

    /// <summary>
    /// Two fire-and-touch pairs take both lives. The 1.1 s wait exceeds the time a dead enemy takes
    /// to disappear.
    /// </summary>
    static void Kill(string enemy)
    {
        Do("Player FireBottomDown");
        Do("touch " + enemy + " Bullet");
        Do("Player FireBottomDown");
        Do("touch " + enemy + " Bullet");
        Do("wait 1.1");
    }

    [Fact]
    public void SplashMovesOnToTheMenuAfterOneAndAHalfSeconds()
    {
        // 1.48 s is still the splash and 0.02 s more reaches 1.5 s, so the switch falls on that
        // boundary.
        Assert.Contains("scene: Splash", Do("wait 1.48"));
        Assert.Contains("scene: Menu", Do("wait 0.02"));
    }

    [Fact]
    public void MenuShowsTheSavedScores()
    {
        Assert.Contains("texts: HighScore: High Score: 0 | LastScore: Last Score: 0", Do("wait 1.5"));
        PlayerPrefs.SetFloat("HighScore", 9000);
        PlayerPrefs.SetFloat("LastScore", 1200);
        // Relaunches without the constructor's reset, so the menu reads the scores just saved to
        // prefs.
        Program.Start();
        Assert.Contains("texts: HighScore: High Score: 9000 | LastScore: Last Score: 1200", Do("wait 1.5"));
    }

    [Fact]
    public void NewGameFromTheMenuOrTheHudStartsWithThreeLives()
    {
        Do("wait 1.5");
        // The sources are fetched before the scene change. Clip values index the SoundManager's
        // AudioSource components, so btnnorm names one particular source.
        var sounds = Obj("SoundManager").GetComponents<AudioSource>();
        var report = Do("Menu StartNewGame");
        Assert.True(sounds[(int)Clip.btnnorm].isPlaying);
        Assert.Contains("scene: GameScene", report);
        Assert.Contains("Life: 3", report);
        Do("HUD OkBTN");
        // A saved life count of 1 must be overwritten, because a new game from the HUD restarts at
        // 3 lives.
        PlayerPrefs.SetInt("Life", 1);
        // Fetched again because the reload leaves a newer SoundManager, which Obj returns.
        sounds = Obj("SoundManager").GetComponents<AudioSource>();
        Do("HUD StartNewGame");
        Assert.True(sounds[(int)Clip.btnnorm].isPlaying);
        Assert.Contains("[ads] banner removed", device.ToString());
        // The panel returns because its "don't show again" pref was never set.
        Assert.True(Shown("HTPPanel"));
        Assert.Equal("3", Label("Life"));
    }

    [Fact]
    public void SettingsAndInfoPanelsOpenAndClose()
    {
        Do("wait 1.5");
        // Every open and close button plays btnsettings and sets or clears the panel's animator
        // flag.
        Assert.Contains("sounds: btnsettings", Do("Menu OnClickSettings"));
        Assert.True(Flag("SettingsPanel", "SettingsOn"));
        Assert.Contains("sounds: btnsettings", Do("Menu OnClickCloseSettings"));
        Assert.False(Flag("SettingsPanel", "SettingsOn"));
        Assert.Contains("sounds: btnsettings", Do("Menu OnClickInfo"));
        Assert.True(Flag("InfoPanel", "InfoOn"));
        Assert.Contains("sounds: btnsettings", Do("Menu OnClickCloseInfo"));
        Assert.False(Flag("InfoPanel", "InfoOn"));
        Do("Menu StartNewGame");
        Assert.Contains("sounds: btnsettings", Do("HUD OnClickSettings"));
        Assert.True(Flag("SettingsPanel", "SettingsOn"));
        Assert.Contains("sounds: btnsettings", Do("HUD OnClickCloseSettings"));
        Assert.False(Flag("SettingsPanel", "SettingsOn"));
    }

    [Fact]
    public void LinksOpenTheirAddressesAndQuitQuits()
    {
        Do("wait 1.5");
        foreach (var link in new[] { "Instagram", "FreeSound", "Music", "SFX", "SFX1", "SFX2", "SFX3", "Email" })
        {
            Do("Menu " + link);
        }
        Do("Menu StartNewGame");
        Do("HUD Instagram");
        Do("HUD PlayMarket");
        // Keeps only the "[device] opens " lines (15 characters of prefix) and strips the prefix,
        // leaving the addresses in the order the buttons were pressed.
        var opened = device.ToString().Split('\n').Where(l => l.StartsWith("[device] opens ")).Select(l => l.Substring(15).Trim());
        Assert.Equal(new[]
        {
            "https://www.instagram.com/examplestudio/",
            "https://freesound.org/",
            "https://freesound.org/people/sound_author1/",
            "https://freesound.org/people/sound_author2/",
            "https://freesound.org/people/sound_author3/sounds/349182/",
            "https://freesound.org/people/sound_author4/sounds/137490/",
            "https://freesound.org/people/sound_author5/sounds/204020/",
            "mailto:studio@mail.example",
            "https://www.instagram.com/examplestudio/",
            "https://play.google.com/store/apps/details?id=com.examplestudio.shooterdemo"
        }, opened);
        Do("HUD StartMenu");
        var quits = false;
        // Subscribes before QuitGame so the quitting event can be observed.
        Application.quitting += () => quits = true;
        Assert.Contains("sounds: btnnorm", Do("Menu QuitGame"));
        Assert.True(quits);
    }

    [Fact]
    public void VolumesAreSetAndRestoredAndAShotVibratesOnlyWhileVibrationIsOn()
    {
        Do("wait 1.5");
        // Moving a slider writes its mixer parameter straight away.
        Do("slide MusicSlider -20");
        Do("slide SFXSlider -10");
        Assert.Equal(-20f, Mixer("Music", "MusicVolume"));
        Assert.Equal(-10f, Mixer("SFX", "SFXVolume"));
        Do("toggle VibroToggle");
        Do("Menu StartNewGame");
        Do("HUD OkBTN");
        // After the scene change, the new scene's mixers and toggle are restored from what was
        // saved.
        Assert.Equal(-20f, Mixer("Music", "MusicVolume"));
        Assert.Equal(-10f, Mixer("SFX", "SFXVolume"));
        Assert.True(Obj("VibroToggle").GetComponent<Toggle>().isOn);
        Do("Player FireBottomDown");
        Assert.Contains("[device] vibrates", device.ToString());
        // Turning vibration off stores 0 under "Vibro".
        Do("toggle VibroToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("Vibro"));
        // Marks the current end of the output so only text written after this point is searched.
        var before = device.ToString().Length;
        Do("Player FireBottomDown");
        Assert.DoesNotContain("[device] vibrates", device.ToString().Substring(before));
    }

    [Fact]
    public void RunningMovesTheHeroEachStepWithStepsAndTheCameraLeadsTheWayItFaces()
    {
        Play();
        // Steps play while running and stop with Stop. One second of running left moves the hero
        // from 0 to -5, which is 5 units a second or 0.1 a step.
        Assert.Contains("(steps)", Do("Player LeftBottonDown"));
        Do("wait 1");
        Assert.True(Flag("Player", "runLeft"));
        Assert.DoesNotContain("(steps)", Do("Player Stop"));
        AssertAt(-5f, 0f, Obj("Player"));
        Do("wait 3");
        AssertAt(-5f, 0f, Obj("Player"));
        // While idle the camera settles 2 units ahead of the hero in the way it faces: -5 facing
        // left gives -7.
        Assert.Equal(-7f, Obj("Camera").transform.position.x, 1);
        Do("Player RightBottonDown");
        Do("wait 2");
        Assert.True(Flag("Player", "runright"));
        Assert.False(Flag("Player", "runLeft"));
        Do("Player Stop");
        // The runright flag clears one step after Stop, not at the press itself.
        Do("wait 0.02");
        Assert.False(Flag("Player", "runright"));
        Do("wait 3");
        // Two seconds right from -5 ends at 5.
        AssertAt(5f, 0f, Obj("Player"));
        Assert.Equal(7f, Obj("Camera").transform.position.x, 1);
    }

    [Fact]
    public void FireShootsOneBulletAPressTheWayTheHeroAims()
    {
        Play();
        var hero = Obj("Player").GetComponent<PlayerController>();
        var body = Obj("Player").GetComponent<Rigidbody2D>();
        Do("Player RightBottonDown");
        // These presses shoot nothing: firing while running either way, or while off the ground.
        // None of them uses a round, since 5 are left after the first real shot.
        Do("Player FireBottomDown");
        Do("Player Stop");
        Do("Player LeftBottonDown");
        Do("Player FireBottomDown");
        Do("Player RightBottonDown");
        Do("Player Stop");
        Do("leave Player Ground");
        Do("Player FireBottomDown");
        Do("touch Player Ground");
        Assert.False(Shown("Bullet"));
        // Standing at the origin with up-right aim, the bullet is at (5.1, 5.28) after five steps.
        // The sixth-round indicator gilse6 goes off.
        AssertAt(5.1f, 5.28f, Shot("fUpRight", "UpBottomDown"));
        Assert.Single(Engine.objects, o => o.name == "Bullet");
        Assert.Equal(5, hero.bullets);
        Assert.False(Shown("gilse6"));
        // After the up-right shot the body is left with horizontal velocity -1. A level shot to
        // either side leaves it at 0.
        Assert.Equal(-1f, body.velocity.x);
        AssertAt(-5.5f, 0.28f, Shot("fLeft", "LeftBottonDown", "Stop"));
        Assert.True(Flag("Player", "FireLeft"));
        Assert.Equal(0f, body.velocity.x);
        // Six shots in total empty the six-round magazine.
        AssertAt(5.1f, -4.72f, Shot("fDownRight", "RightBottonDown", "Stop", "DownBottomDown"));
        AssertAt(-5.1f, 5.28f, Shot("fUpLeft", "LeftBottonDown", "Stop", "UpBottomDown"));
        AssertAt(5.5f, 0.28f, Shot("fRight", "RightBottonDown", "Stop"));
        Assert.True(Flag("Player", "FireRight"));
        AssertAt(-5.1f, -4.72f, Shot("fDownLeft", "LeftBottonDown", "Stop", "DownBottomDown"));
        Assert.Equal(0f, body.velocity.x);
        // Half a second on, the fire flags are clear, the last-round indicator gilse1 is off and
        // the Magazine animator shows empty.
        Do("wait 0.5");
        Assert.False(Flag("Player", "FireRight") || Flag("Player", "FireLeft"));
        Assert.False(Shown("gilse1"));
        Assert.True(Flag("Magazine", "empty"));
        Do("wait 0.35");
        // A press on an empty magazine plays nobullets and spawns no bullet.
        Assert.Contains("sounds: nobullets", Do("Player FireBottomDown"));
        Assert.False(Shown("Bullet"));
    }

    [Fact]
    public void ReloadWhileHeldAddsARoundEachStepUpToSixButNotWhileRunningOrAiming()
    {
        Play();
        var hero = Obj("Player").GetComponent<PlayerController>();
        Do("Player FireBottomDown");
        Do("Player FireBottomDown");
        Do("Player FireBottomDown");
        // Reload held while running, and then while aiming up, adds nothing: the count stays at 3.
        Do("Player RightBottonDown");
        Do("Player OnBottomReLoad");
        Do("wait 1");
        Do("Player Stop");
        Do("Player UpBottomDown");
        Do("wait 1");
        Assert.Equal(3, hero.bullets);
        Do("Player Stop");
        // Once the hero stands still, reload1 sounds within 0.44 s but the round only lands at 0.5
        // s, giving 4 and lighting gilse4.
        Assert.Contains("sounds: reload1", Do("wait 0.44"));
        Assert.Equal(3, hero.bullets);
        Do("wait 0.06");
        Assert.Equal(4, hero.bullets);
        Assert.True(Shown("gilse4"));
        // Three more seconds would allow more rounds, but the count stops at 6.
        Do("wait 3");
        Assert.Equal(6, hero.bullets);
        Assert.True(Shown("gilse6"));
        Do("Player OnBottomReLoadUp");
        // After reload is released, firing works again and takes one round.
        Do("Player FireBottomDown");
        Do("wait 1");
        Assert.Equal(5, hero.bullets);
    }

    [Fact]
    public void JumpOnlyFromTheGroundAndClimbAStair()
    {
        Play();
        var body = Obj("Player").GetComponent<Rigidbody2D>();
        // A jump from the ground plays jump and sets upward velocity to 5.
        Assert.Contains("sounds: jump", Do("Player OnClickJump"));
        Assert.Equal(5f, body.velocity.y);
        // Off the ground, jump does nothing and leaves the velocity unchanged.
        Do("leave Player Ground");
        Assert.DoesNotContain("jump", Do("Player OnClickJump"));
        Assert.Equal(5f, body.velocity.y);
        // On a stair, firing still works but jump does nothing. After 1 s the hero is at height
        // 3.75.
        Do("touch Player Stair");
        Assert.Contains("sounds: shot", Do("Player FireBottomDown"));
        Assert.DoesNotContain("jump", Do("Player OnClickJump"));
        Do("wait 1");
        AssertAt(0f, 3.75f, Obj("Player"));
        Assert.Equal(5f, body.velocity.y);
        Do("Player OnClickJump");
        Do("wait 0.2");
        // Jump followed by UpStairStrop on the stair ends at height 5.25.
        Do("Player UpStairStrop");
        Do("wait 0.5");
        AssertAt(0f, 5.25f, Obj("Player"));
        // Leaving the stair in mid-air blocks jumping until the ground is touched again.
        Do("leave Player Stair");
        Assert.DoesNotContain("jump", Do("Player OnClickJump"));
        Do("touch Player Ground");
        Assert.Contains("sounds: jump", Do("Player OnClickJump"));
    }

    [Fact]
    public void BulletGoesOnHittingAnEnemyOrTheGroundOnLeavingBulletEndOrAfterItsTime()
    {
        Play();
        Do("Player FireBottomDown");
        // A wall does not remove the bullet. It lasts until somewhere between 0.34 and 0.36 s
        // after firing.
        Do("touch Bullet Wall");
        Do("wait 0.34");
        Assert.True(Shown("Bullet"));
        Do("wait 0.02");
        Assert.False(Shown("Bullet"));
        // An enemy, the ground, or leaving BulletEnd each removes the bullet at once.
        foreach (var end in new[] { "touch Bullet Enemy", "touch Bullet Ground", "leave Bullet BulletEnd" })
        {
            Do("Player FireBottomDown");
            Do(end);
            Assert.False(Shown("Bullet"));
        }
    }

    [Fact]
    public void WalkingEnemyStartsNearTheHeroTurnsAtAWallBleedsAndDiesOnTheSecondHit()
    {
        Play();
        var enemy = Obj("Enemy");
        var speed = enemy.GetComponent<EnemyController1>().speedX;
        // The enemy stands at (20, 0) until the hero runs 1.2 s right to x = 6, after which it
        // walks.
        Do("wait 1");
        AssertAt(20f, 0f, enemy);
        Do("Player RightBottonDown");
        Do("wait 1.2");
        Do("Player Stop");
        WalksAndTurnsAtWalls("Enemy", speed);
        Do("Player FireBottomDown");
        // A first hit shows bleeding for about half a second and leaves the enemy alive.
        Do("touch Enemy Bullet");
        Assert.True(Shown("EnemyBleeding"));
        Do("wait 0.5");
        Assert.False(Shown("EnemyBleeding"));
        Assert.True(Shown("Enemy"));
        DiesOnTheNextHit("Enemy", "IsDead");
        // Facing right at the kill shows bloodL. The WallBlood is drawn on the Enemy sorting layer
        // at order 1.
        Assert.True(Shown("bloodL"));
        Assert.False(Shown("bloodR"));
        Assert.Equal("Enemy", Obj("WallBlood").GetComponent<Renderer>().sortingLayerName);
        Assert.Equal(1, Obj("WallBlood").GetComponent<Renderer>().sortingOrder);

        Do("HUD StartNewGame");
        Do("HUD OkBTN");
        Do("Player RightBottonDown");
        Do("wait 1.2");
        // Pressing left and then Stop leaves the hero facing left, and that kill shows bloodR
        // instead.
        Do("Player LeftBottonDown");
        Do("Player Stop");
        Kill("Enemy");
        Assert.True(Shown("bloodR"));
        Assert.False(Shown("bloodL"));
    }

    [Fact]
    public void KnifeThrowerWalksTurnsThrowsTheWayItWalksBleedsAndDiesAndItsKnifeKills()
    {
        Play();
        var thrower = Obj("KnifeEnemy");
        var speed = thrower.GetComponent<EnemyController2>().speedX;
        WalksAndTurnsAtWalls("KnifeEnemy", speed);
        // After the three legs the thrower walks against its speed's sign. With a negative speed
        // it walks right and throws KnifeR, which moves +1 over five steps.
        var knife = speed < 0 ? "KnifeR" : "KnifeL";
        // Counting the 0.3 s already waited, no knife appears by 3.2 s but one does by 3.24 s.
        Do("wait 2.9");
        Assert.False(Shown(knife));
        Do("wait 0.04");
        var x = Obj(knife).transform.position.x;
        Do("wait 0.1");
        Assert.Equal(x + (speed < 0 ? 1f : -1f), Obj(knife).transform.position.x, 3);
        // The knife stays up about 2 s: shown at 1.86 s after its first move and gone 0.04 s
        // later.
        Do("wait 1.86");
        Assert.True(Shown(knife));
        Do("wait 0.04");
        Assert.False(Shown(knife));
        Do("wait 1.3");
        // A knife touching the hero hides that knife, shows deadFromKnife, sets KnifeMurder and
        // stops time.
        Do("touch Player " + knife);
        Assert.False(Shown(knife));
        Assert.True(Shown("deadFromKnife"));
        Assert.True(Flag("Player", "KnifeMurder"));
        Assert.Equal(0f, Time.timeScale);

        // 1.6 s of death sequence restarts the scene with the how-to-play panel, which OK closes.
        Do("wait 1.6");
        Do("HUD OkBTN");
        // Times the kill below to land while the next throw is still pending.
        Do("wait 1.5");
        Do("Player FireBottomDown");
        Do("touch KnifeEnemy Bullet");
        // The thrower's bleeding is still shown 4.4 s after the hit and is gone 0.2 s later.
        Do("wait 4.4");
        Assert.True(Shown("KnifeEnemyBleeding"));
        Do("wait 0.2");
        Assert.False(Shown("KnifeEnemyBleeding"));
        DiesOnTheNextHit("KnifeEnemy", "IsDead2");
        // A kill with a throw pending leaves no knife shown.
        Assert.False(Shown("KnifeR") || Shown("KnifeL"));
    }

    [Fact]
    public void DeathCostsALifeAndTheLastOneEndsTheGame()
    {
        // Presetting "HTPPanel" to 1 means the panel should not reappear after each death.
        PlayerPrefs.SetInt("HTPPanel", 1);
        Play();
        Do("touch Player Enemy");
        Assert.True(Shown("deadFromSaw"));
        Assert.Equal(0f, Time.timeScale);
        // 1.6 s after a death the life count drops, the banner is removed and time runs again.
        Assert.Contains("Life: 2", Do("wait 1.6"));
        Assert.Contains("[ads] banner removed", device.ToString());
        Assert.False(Shown("deadFromSaw"));
        Assert.Equal(1f, Time.timeScale);
        Do("touch Player Enemy");
        Assert.Contains("Life: 1", Do("wait 1.6"));
        Assert.False(Shown("GameOverPanel"));
        Do("touch Player KnifeEnemy");
        Do("wait 1.6");
        // Losing the last life shows GameOverPanel, and the pause button no longer sets paused.
        Assert.Equal("0", Label("Life"));
        Assert.True(Shown("GameOverPanel"));
        Assert.Contains("banner removed", device.ToString());
        Do("HUD OnClickPause");
        Assert.False(Flag("PausePanel", "paused"));
    }

    [Fact]
    public void BoxBreaksOnABulletAndIsGoneASecondLater()
    {
        Play();
        Do("Player FireBottomDown");
        // Only the first hit plays boxbreak and enables the box's animator; a second hit is
        // silent.
        Assert.Contains("sounds: boxbreak", Do("touch Box Bullet"));
        Assert.True(Obj("Box").GetComponent<Animator>().enabled);
        Do("Player FireBottomDown");
        Assert.DoesNotContain("boxbreak", Do("touch Box Bullet"));
        // The box is still there at 0.98 s and gone at 1.0 s.
        Do("wait 0.98");
        Assert.True(Shown("Box"));
        Do("wait 0.02");
        Assert.False(Shown("Box"));
    }

    [Fact]
    public void CoinIsWorthFiveHundredPoints()
    {
        Play();
        // The coin disappears on touch, but the score label only updates one step later.
        Assert.Contains("sounds: coin_collect", Do("touch Coin Player"));
        Assert.False(Shown("Coin"));
        Do("wait 0.02");
        Assert.Equal("500", Label("Score"));
    }

    [Fact]
    public void UpAtADoorRevealsItsCoinAndAwayFromItDoesNothing()
    {
        Play();
        // Stepping away before pressing up opens nothing, and touching without pressing up opens
        // nothing either.
        Do("touch Door Player");
        Do("leave Door Player");
        Do("Player UpBottomDown");
        Do("wait 0.1");
        Do("Player Stop");
        Assert.True(Shown("DoorClosed"));
        Assert.False(Shown("DoorCoin"));
        Do("touch Door Player");
        Do("wait 0.02");
        Assert.False(Shown("DoorCoin"));
        // Up while touching the door hides DoorClosed and reveals DoorCoin, which is worth 500
        // like a coin.
        Do("Player UpBottomDown");
        Do("wait 0.02");
        Assert.False(Shown("DoorClosed"));
        Assert.True(Shown("DoorCoin"));
        Do("touch DoorCoin Player");
        Do("wait 0.1");
        Assert.False(Shown("DoorCoin"));
        Assert.Equal("500", Label("Score"));
    }

    [Fact]
    public void ExitShowsTheLevelEndBonusesAndSavesANewHighScore()
    {
        Play();
        // As with the door, the exit needs contact at the moment up is held.
        Do("touch Exit Player");
        Do("leave Exit Player");
        Do("Player UpBottomDown");
        Do("wait 1.1");
        Do("Player Stop");
        Assert.False(Shown("LevelEndPanel"));
        Do("touch Coin Player");
        Do("touch Exit Player");
        Do("wait 0.02");
        Assert.True(Shown("ExitClosed"));
        Do("Player UpBottomDown");
        Do("wait 1.04");
        Assert.False(Shown("ExitClosed"));
        Assert.True(Shown("LevelEndPanel"));
        // 500 from the coin + 59786 time bonus + 3000 life bonus = 63286, which beats the saved 0
        // and is reported as a new high score. Time stops on this panel.
        Assert.Equal("Time Bonus: 59786", Label("TimeBonus"));
        Assert.Equal("Life Bonus: 3000", Label("LifeBonus"));
        Assert.Equal("NEW HIGH SCORE:  63286 !!!", Label("Yourscore"));
        Assert.Equal("Your Time:  0:2", Label("YourTime"));
        Assert.Contains("[ads] banner removed", device.ToString());
        Assert.Equal(0f, Time.timeScale);
        Do("HUD StartMenu");
        // The menu shows the saved high score, and time is back to 1.
        Assert.Contains("High Score: 63286", Do("wait 0.02"));
        Assert.Equal(1f, Time.timeScale);

        Do("Menu StartNewGame");
        Do("HUD OkBTN");
        Do("touch Exit Player");
        Do("Player UpBottomDown");
        Do("wait 1.04");
        // With no coin, 62898 - 3000 implies a time bonus of 59898, above the first run's 59786
        // for a shorter run. It falls below the high score, so it is saved only as the last score.
        Assert.Equal("YOUR SCORE:  62898", Label("Yourscore"));
        Do("HUD StartMenu");
        Assert.Contains("High Score: 63286 | LastScore: Last Score: 62898", Do("wait 0.02"));
    }

    [Fact]
    public void HudShowsTheClockAndTheScore()
    {
        Play();
        // After 9.6 s of play the clock reads 0:10. After 64 s in total it reads 1:04, with
        // seconds padded to two digits.
        Do("wait 9.6");
        Assert.Equal("0:10", Label("PlayTime"));
        Do("wait 54.4");
        Assert.Equal("1:04", Label("PlayTime"));
        Do("touch Coin Player");
        Do("wait 0.02");
        Assert.Equal("500", Label("Score"));
    }

    [Fact]
    public void PauseAndResumeStopAndRestartTheGame()
    {
        Play();
        // While paused, a held run moves nothing and the clock stays at 0:00. Running resumes at 5
        // units a second after unpausing.
        Do("Player RightBottonDown");
        Assert.Contains("sounds: btnsettings", Do("HUD OnClickPause"));
        Assert.True(Flag("PausePanel", "paused"));
        Do("wait 1");
        AssertAt(0f, 0f, Obj("Player"));
        Assert.Equal("0:00", Label("PlayTime"));
        Do("HUD OnClickPause");
        Assert.False(Flag("PausePanel", "paused"));
        Do("wait 1");
        AssertAt(5f, 0f, Obj("Player"));
        Do("HUD OnClickPause");
        Assert.True(Flag("PausePanel", "paused"));
        // Resume plays btnsettings and clears paused, just as a second pause press does.
        Assert.Contains("sounds: btnsettings", Do("HUD OnClickResume"));
        Assert.False(Flag("PausePanel", "paused"));
        Do("wait 1");
        AssertAt(10f, 0f, Obj("Player"));
        Do("HUD OnClickPause");
        Assert.True(Flag("PausePanel", "paused"));
    }

    [Fact]
    public void HowToPlayPanelStopsTimeUntilOkAndOnceTickedStaysAway()
    {
        Do("wait 1.5");
        Assert.Contains("on HTPPanel", Do("Menu StartNewGame"));
        // While the panel is up, a held run moves nothing.
        Do("Player RightBottonDown");
        Do("wait 1");
        AssertAt(0f, 0f, Obj("Player"));
        // Each toggle writes the pref: on, then off back to 0, then on again, which keeps the
        // panel away from the next game.
        Do("toggle HTPToggle");
        Do("toggle HTPToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("HTPPanel"));
        Do("toggle HTPToggle");
        Do("HUD OkBTN");
        Assert.False(Shown("HTPPanel"));
        Do("wait 1");
        AssertAt(5f, 0f, Obj("Player"));
        // The restarted game skips the panel and time runs normally.
        Do("HUD StartNewGame");
        Assert.False(Shown("HTPPanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ResetClearsTheSavedDataAndTheMenuButtonGoesBack()
    {
        Play();
        Do("slide MusicSlider -20");
        // ResetPP clears saved values: the music volume reads back as 0 and lives as 0.
        Do("HUD ResetPP");
        Assert.Equal(0f, PlayerPrefs.GetFloat("VolumeValueMusic"));
        Assert.Equal(0, PlayerPrefs.GetInt("Life"));
        // Fetched before StartMenu so the check reads the source that was playing during the
        // switch.
        var sounds = Obj("SoundManager").GetComponents<AudioSource>();
        Assert.Contains("scene: Menu", Do("HUD StartMenu"));
        Assert.True(sounds[(int)Clip.btnnorm].isPlaying);
        Assert.Contains("[ads] initialized", device.ToString());
        Assert.Contains("[ads] banner removed", device.ToString());
    }

    [Fact]
    public void SceneStartSetsTheButtonThresholdTheParticleLayerAndTheCamera()
    {
        Do("wait 1.5");
        // The menu's play button gets a hit-test alpha threshold of 0.5.
        Assert.Equal(0.5f, Obj("PlayButton").GetComponent<Image>().alphaHitTestMinimumThreshold);
        Do("Menu StartNewGame");
        Assert.Equal("Player", Obj("Particles").GetComponent<Renderer>().sortingLayerName);
        Assert.Equal(-1, Obj("Particles").GetComponent<Renderer>().sortingOrder);
        // Facing right, the new game's camera starts at (2, 1).
        AssertAt(2f, 1f, Obj("Camera"));
        Do("HUD OkBTN");
        // Facing left before a restart carries into the next game, whose camera starts at (-2, 1).
        Do("Player LeftBottonDown");
        Do("Player Stop");
        Do("wait 0.02");
        Do("HUD StartNewGame");
        AssertAt(-2f, 1f, Obj("Camera"));
    }
}
