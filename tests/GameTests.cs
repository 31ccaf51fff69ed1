// Each job of ../shared/JOBS.md, played through host/ as a player would, from the game's start.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a fresh instance for each test, so each one starts the game anew with its own prefs
/// file and an empty log; tests run one at a time because PlayerPrefs.path, Loop.log and GUI.drawn
/// are static and shared.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Everything the game logs lands here: the constructor's start-up text is readable until the
    /// first Run clears it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new GUID gives each test a file of its own, so values saved by one test (sound off,
        // unlocked levels, kills) never reach another.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Loop.log = output;
        Game.Start();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        Loop.log = Console.Out;
    }

    /// <summary>
    /// Clears the log first, so the returned text holds only what these commands logged, in the
    /// order they ran.
    /// </summary>
    string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Game.Command(command);
        return output.ToString();
    }

    /// <summary>
    /// Counts whole lines equal to the given text, allowing a trailing \r; for example, "sound
    /// buttonSound" counts 2 in "sound buttonSound\r\nsound buttonSound" but 0 in "sound
    /// buttonSound2".
    /// </summary>
    static int Count(string text, string line) => Regex.Matches(text, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
    /// <summary>
    /// Matches kind, text and style or texture name exactly against the items GUI.drawn holds.
    /// </summary>
    static bool Drawn(string kind, string text, string name) => GUI.drawn.Any(d => d.kind == kind && d.text == text && d.name == name);
    /// <summary>
    /// First throws when nothing with that name is drawn, so a missing item fails the test.
    /// </summary>
    static GUI.Item Item(string name) => GUI.drawn.First(d => d.name == name);
    /// <summary>
    /// Maps an Euler angle from 0..360 onto -180..180: 350 becomes -10, while 90 stays 90.
    /// </summary>
    static float Signed(float degrees) => degrees > 180 ? degrees - 360 : degrees;

    /// <summary>
    /// A fresh snapshot on every read: active objects whose EnemyController_Script has a null enemy
    /// field; objects without the script fail the pattern and are left out. Loops that read it
    /// again after each kill therefore see the enemies still left.
    /// </summary>
    static GameObject[] Enemies => Loop.objects.Where(o => o.activeInHierarchy && o.GetComponent<EnemyController_Script>() is { enemy: null }).ToArray();

    // Turns the camera by dragging until the centre ray points at the given place.
    void Aim(Vector3 point)
    {
        var eye = Camera.main.transform;
        var d = point - eye.position;
        // Heading of the target in degrees, measured from +z towards +x, minus the current yaw, so
        // only the turn still needed is dragged; a target straight along +x, seen from a yaw of 0,
        // gives 90.
        var yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI - Signed(eye.eulerAngles.y);
        // Negated because a positive x angle pitches down: a target one unit up and one unit
        // ahead, seen from a level view, gives -45.
        var pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI - Signed(eye.eulerAngles.x);
        Run($"drag 400 400 {yaw} {pitch} 0.2");
    }

    /// <summary>
    /// Aims 1.05 above the enemy's origin and holds the fire button at 935,673 for 0.1 s; the
    /// elimination test shows each such shot takes one enemy off the counter.
    /// </summary>
    void HeadShot(GameObject enemy)
    {
        Aim(enemy.transform.position + new Vector3(0, 1.05f, 0));
        Run("hold 935 673 0.1");
    }

    /// <summary>
    /// The unlocked count is stored before 640,329 opens the chooser, so the tapped level is open;
    /// Play(1, 600, 225) enters the first elimination level and Play(3, 600, 505) the first
    /// survival level.
    /// </summary>
    string Play(int unlocked, float x, float y)
    {
        PlayerPrefs.SetInt("unlockedLevelsCounter", unlocked);
        return Run("tap 640 329", $"tap {x} {y}", "wait 0.1");
    }

    /// <summary>
    /// Ammo reads "magazine || reserve", e.g. "30 || 90" when full.
    /// </summary>
    static string Label => GUI.drawn.First(d => d.name == "labelStyle").text;

    [Fact]
    public void Start_KeepsTheSoundPlayerAndOpensTheMenuWithMusic()
    {
        // The start-up log must show the start-up scene, the menu music and then the main menu in
        // that order; removing \r lets the \n pattern match on any line ending.
        var start = output.ToString();
        Assert.Contains("scene startUpScene\nsound menuBGMusic\nscene mainMenuScene", start.Replace("\r", ""));
        var player = UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        Run("tap 640 329");
        // The same sound controller must still exist after moving to the chooser.
        Assert.Same(player, UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script)));
    }

    [Fact]
    public void MainMenu_ButtonsSoundAndOpenTheirScreens_EscapeQuits()
    {
        Assert.Contains("LeadBoltAdding: asked for an ad", Run("wait 0.1"));
        // Tapping play logs exactly two lines: the button sound, then the chooser.
        Assert.Equal(new[] { "sound buttonSound", "scene levelsScene" }, Run("tap 640 329").Trim().Split('\n').Select(l => l.Trim()));
        // Escape from the chooser returns to the main menu, where 640,439 opens the settings.
        Assert.Contains("scene settingsSoundMenu", Run("key Escape", "tap 640 439"));
        // Back at 50,675, then 640,615 opens the store page.
        Assert.Contains("open https://play.google.com/store/apps/developer?id=Example+Developer", Run("tap 50 675", "tap 640 615"));
        Run("key Escape");
        Assert.True(Loop.quit);
    }

    [Fact]
    public void Settings_SoundOffSilencesEverySoundAndIsKeptBetweenRuns()
    {
        // 600,327 toggles sound off, and Escape from settings returns to the main menu.
        Assert.Contains("scene mainMenuScene", Run("tap 640 439", "tap 600 327", "key Escape"));
        Assert.True(Drawn("Box", "", "BGStyle"));
        // With sound off, a whole trip into a level, with firing and six seconds of play, logs no
        // sound at all.
        Assert.DoesNotContain("sound", Run("tap 640 439", "tap 50 675", "tap 640 329", "tap 600 225", "wait 0.1", "hold 935 673 0.5", "wait 6"));
        // Starting again with the same prefs file stands for a relaunch, so the sound-off choice
        // must be read back.
        Game.Start();
        Assert.DoesNotContain("sound", output.ToString());
        Run("tap 640 439");
        Assert.True(Drawn("Button", "", "soundOffButtonStyle"));
        // Turning sound back on starts the music exactly once and plays the button sound once.
        var on = Run("tap 600 327");
        Assert.Equal(1, Count(on, "sound menuBGMusic"));
        Assert.Equal(1, Count(on, "sound buttonSound"));
    }

    [Fact]
    public void ModeChooser_StoresTheModeAndOpensTheLevels_EscapeReturns()
    {
        // Each load starts from the mode screen: 235,275 stores mode 1 and 235,475 mode 2.
        Assert.Contains("scene levelsScene", Run("load levelModeScene", "tap 235 275"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentGameMode"));
        Run("load levelModeScene", "tap 235 475");
        Assert.Equal(2, PlayerPrefs.GetInt("currentGameMode"));
        Assert.Contains("scene mainMenuScene", Run("load levelModeScene", "key Escape"));
    }

    [Fact]
    public void LevelChooser_OpensUnlockedLevelsOnly_ScrollsAndGoesBack()
    {
        Run("tap 640 329");
        // With nothing saved, only elimination level 1 is open, and survival 1 is locked.
        Assert.True(Drawn("Button", "        1", "unlockedlevelButtonStyle"));
        Assert.True(Drawn("Button", "        2", "lockedlevelButtonStyle"));
        Assert.True(Drawn("Button", "        1", "lockedlevelSSButtonStyle"));
        // Tapping locked elimination 2 and locked survival 1 plays the button sound twice.
        Assert.Equal(2, Count(Run("tap 600 300", "tap 600 505"), "sound buttonSound"));
        Assert.True(Drawn("Button", "", "backButtonStyle"));
        Run("drag 600 400 0 -20 0.5");
        // After dragging up 20, the level 10 button is drawn at y 340.
        Assert.Equal(340, GUI.drawn.First(d => d.text == "        10").rect.y);
        Assert.Contains("scene mainMenuScene", Run("key Escape"));
        PlayerPrefs.SetInt("unlockedLevelsCounter", 6);
        Run("tap 640 329");
        // With the counter at 6, survival 2 is open and survival 3 is not.
        Assert.True(Drawn("Button", "        2", "unlockedlevelSSButtonStyle"));
        Assert.True(Drawn("Button", "        3", "lockedlevelSSButtonStyle"));
        Assert.Contains("scene loadingScene", Run("tap 600 580"));
        // Survival levels are numbered from 101 up, so the second one is 102.
        Assert.Equal(102, PlayerPrefs.GetInt("currentLevel"));
        Assert.Contains("scene mainMenuScene", Run("load levelsScene", "tap 50 675"));
    }

    [Fact]
    public void BestKills_TheChooserShowsTheRunThatJustEnded()
    {
        // Two kills, then empty ammo ends the run; 600,300 and 640,329 lead back through the menu
        // to the chooser, which must show 2 under "lableStyle" and store it as the best.
        Play(3, 600, 505);
        HeadShot(Enemies[0]);
        HeadShot(Enemies[0]);
        PlayerController_Script.currentMagzine_bulletsCount = 0;
        PlayerController_Script.totalBullets = 0;
        Run("wait 0.1", "tap 600 300", "tap 640 329");
        Assert.True(Drawn("Label", "2", "lableStyle"));
        Assert.Equal(2, PlayerPrefs.GetInt("maxlevel101Kills"));
    }

    [Fact]
    public void Loading_ShowsItsImageAndOpensTheLevelsScene()
    {
        // Each stored level number must open its own scene: 4, 8 and 10 the three elimination
        // scenes, 103 the third survival scene.
        foreach (var (level, scene) in new[] { (4, "gamePlayEliminationScene01"), (8, "gamePlayEliminationScene02"), (10, "gamePlayEliminationScene03"), (103, "gamePlaySShooterScene03") })
        {
            PlayerPrefs.SetInt("currentLevel", level);
            Assert.Contains("scene " + scene, Run("load loadingScene"));
            Assert.True(Drawn("Texture", "", "loadingText"));
        }
    }

    [Fact]
    public void Elimination_KillingEveryEnemyWins_LostHealthFailsWithTheDeathSound()
    {
        Play(1, 600, 225);
        // The first level starts with 10 enemies; once five are dead, the next frame brings in
        // pack 02.
        Assert.Equal(10, GamePlayController_Script.enemyCounter);
        for (var kills = 0; kills < 5; kills++) HeadShot(Enemies[0]);
        Assert.Equal(5, GamePlayController_Script.enemyCounter);
        Run("wait 0.1");
        Assert.All(Enemies, e => Assert.StartsWith("enemyPack02", e.name));
        while (Enemies.Length > 0) HeadShot(Enemies[0]);
        Run("wait 0.1");
        Assert.True(Drawn("Texture", "", "missionSuccededTexture"));
        // Through the menu and chooser into level 2, which starts with 14 enemies.
        Run("tap 600 300", "tap 640 329", "tap 600 300", "wait 0.1");
        Assert.Equal(14, GamePlayController_Script.enemyCounter);
        // Left idle for 40 seconds, the player is killed: the death sound plays just before the
        // game-over scene.
        var idle = Run("wait 40");
        Assert.Contains("sound playerDeathSound\nscene gameOverScene", idle.Replace("\r", ""));
        Assert.True(Drawn("Texture", "", "missionFailedTexture"));
    }

    [Fact]
    public void Survival_EachWaveKilledBringsTheNext_KillsCountOnUntilAmmoRunsOut()
    {
        Assert.Contains("scene gamePlaySShooterScene01", Play(3, 600, 505));
        // A wave has five enemies: the fifth kill brings the next pack, and the kill count keeps
        // rising across waves.
        for (var kills = 0; kills < 4; kills++) HeadShot(Enemies[0]);
        Aim(Enemies[0].transform.position + new Vector3(0, 1.05f, 0));
        Assert.Contains("instantiate enemyPack(Clone)", Run("hold 935 673 0.1", "wait 0.1"));
        Assert.Equal(5, Enemies.Length);
        HeadShot(Enemies[0]);
        Assert.True(Drawn("Label", "Kills  6", "labelStyle"));
        PlayerController_Script.currentMagzine_bulletsCount = 0;
        PlayerController_Script.totalBullets = 0;
        // Running out of ammo ends survival without the death sound and stores the run's 6 kills.
        var end = Run("wait 0.1");
        Assert.Contains("scene gameOverScene", end);
        Assert.DoesNotContain("playerDeathSound", end);
        Assert.Equal(6, PlayerPrefs.GetInt("currentlevel101Kills"));
        Assert.True(Drawn("Texture", "", "gameOver"));
        Assert.True(Drawn("Label", "6", "labelStyle"));
    }

    [Fact]
    public void Firing_ShootsEveryFifthOfASecondWithFlashSoundAndImpacts_EmptyClicks()
    {
        Play(1, 600, 225);
        Aim(new Vector3(-20, 2, 12));
        // One second of holding fires five shots, each with a sound, a flash and an impact, taking
        // the magazine from 30 to 25.
        var burst = Run("hold 935 673 1");
        Assert.Equal(5, Count(burst, "sound fireButtonSound"));
        Assert.Equal(5, Count(burst, "instantiate muzzleFlash(Clone)"));
        Assert.Equal(5, Count(burst, "instantiate metalHit(Clone)"));
        Assert.Equal("25 || 90", Label);
        Aim(new Vector3(20, 2, 12));
        // The three aim points hit different surfaces: (-20,2,12) gives metal, (20,2,12) glass and
        // (0,0,4) ground.
        Assert.Contains("instantiate glassHit(Clone)", Run("hold 935 673 0.1"));
        Aim(new Vector3(0, 0, 4));
        Assert.Contains("instantiate groundHit(Clone)", Run("hold 935 673 0.1"));
        PlayerController_Script.currentMagzine_bulletsCount = 0;
        // An empty magazine only clicks, even with 90 in reserve: there is no flash and no reload.
        var empty = Run("hold 935 673 0.1");
        Assert.Contains("sound outofAmmoSound", empty);
        Assert.DoesNotContain("muzzleFlash", empty);
    }

    [Fact]
    public void Reload_FillsTheMagazineFromTheReserveAndBlocksFiringFor345Seconds()
    {
        Play(1, 600, 225);
        PlayerController_Script.currentMagzine_bulletsCount = 12;
        // 805,683 reloads: 18 rounds move from the reserve to fill 12 up to 30, leaving 90 - 18 =
        // 72.
        Run("tap 805 683");
        Assert.Equal("30 || 72", Label);
        // During the 3.3 s hold and the second reload tap, only the two reload sounds are logged:
        // no shot fires and no second reload starts.
        var reloading = Run("hold 935 673 3.3", "tap 805 683");
        Assert.Equal(new[] { "sound reloadClipOutSound", "sound reloadClipInSound" }, reloading.Trim().Split('\n').Select(l => l.Trim()));
        Assert.Contains("sound fireButtonSound", Run("wait 0.1", "hold 935 673 0.1"));
        PlayerController_Script.currentMagzine_bulletsCount = 12;
        PlayerController_Script.totalBullets = 5;
        Run("wait 3.5", "tap 805 683");
        // Only what the reserve holds is moved: 12 + 5 = 17, leaving 0.
        Assert.Equal("17 || 0", Label);
    }

    [Fact]
    public void ZoomAndHud_ZoomTogglesTheViewAndTheHealthBarIsTheHealth()
    {
        Play(1, 600, 225);
        // 780,475 toggles the field of view between 30 and 60.
        Run("tap 780 475");
        Assert.Equal(30, Camera.main.fieldOfView);
        Run("tap 780 475");
        Assert.Equal(60, Camera.main.fieldOfView);
        PlayerController_Script.playerHealtBarWidht = 120;
        Run("wait 0.1");
        // The drawn health bar is exactly as wide as the health value.
        Assert.Equal(120, Item("healthBarBGTexture2").rect.width);
    }

    [Fact]
    public void Enemies_BodyHitsCountToThreeHeadKills_LiveOnesFireBackAndShake()
    {
        Play(1, 600, 225);
        var target = GameObject.Find("enemyPack01_enemy3");
        // Aims at the body rather than the head: the first 0.3 s hold must not kill, and the later
        // holds finish the enemy.
        Aim(target.transform.position);
        Run("hold 935 673 0.3");
        Assert.Equal(10, GamePlayController_Script.enemyCounter);
        Run("wait 0.2", "hold 935 673 0.1", "wait 0.2", "hold 935 673 0.1");
        Assert.Null(GameObject.Find("enemyPack01_enemy3"));
        Assert.Equal(9, GamePlayController_Script.enemyCounter);
        HeadShot(Enemies[0]);
        Assert.Equal(8, GamePlayController_Script.enemyCounter);
        var look = (TouchLook)UnityEngine.Object.FindObjectOfType(typeof(TouchLook));
        Assert.Equal(0, look.shake_intensity);
        // Within four seconds, a living enemy hits the player once: health drops from 300 to 290
        // and the camera starts to shake.
        var shot = Run("wait 4");
        Assert.Equal(290, PlayerController_Script.playerHealtBarWidht);
        Assert.Equal(1, Count(shot, "sound playerHitSound"));
        Assert.True(look.shake_intensity > 0);
    }

    [Fact]
    public void Pickups_RestoreHealthAndAmmo()
    {
        Play(1, 600, 225);
        PlayerController_Script.playerHealtBarWidht = 100;
        // Moving the health kit to (0,2,0) sets off the trigger, which logs "Colliding" and
        // restores health from 100 to 300.
        Assert.Contains("Colliding", Run("move healthKit 0 2 0", "wait 0.1"));
        Assert.Equal(300, PlayerController_Script.playerHealtBarWidht);
        PlayerController_Script.currentMagzine_bulletsCount = 3;
        PlayerController_Script.totalBullets = 0;
        // The ammo kit fills both the magazine and the reserve, from 3 and 0.
        Run("move bulletsKit 0 2.2 0", "wait 0.1");
        Assert.Equal("30 || 90", Label);
    }

    [Fact]
    public void TouchLook_DraggingTurnsWithinLimits_ExceptOverTheButtons()
    {
        Play(1, 600, 225);
        var eye = Camera.main.transform;
        Run("drag 50 300 40 0 0.5", "drag 300 200 0 20 0.5");
        Assert.Equal(89.9f, eye.eulerAngles.y, 2);
        Assert.Equal(44.9f, eye.eulerAngles.x, 2);
        Run("drag 900 300 -80 0 0.5", "drag 300 700 0 -20 0.5", "drag 300 700 0 -20 0.5");
        Assert.InRange(Signed(eye.eulerAngles.y), -90, -80);
        Assert.Equal(315.1f, eye.eulerAngles.x, 2);
        var before = eye.eulerAngles;
        Run("drag 935 673 -1 0 0.5", "drag 400 50 20 0 0.5", "drag 805 683 1 0 0.5");
        Assert.Equal(before, eye.eulerAngles);
    }

    [Fact]
    public void Pause_StopsTimeHidesTheHudAndOffersResumeRestartAndMenu()
    {
        Play(1, 600, 225);
        // 960,130 pauses: ten seconds later time is still stopped, health is untouched and an ad
        // has been asked for.
        Assert.Contains("LeadBoltAdding: asked for an ad", Run("tap 960 130", "wait 10"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(300, PlayerController_Script.playerHealtBarWidht);
        Assert.True(Drawn("Box", "", "bgLayerStyle"));
        Assert.DoesNotContain(GUI.drawn, d => d.name == "healthBarBGTexture2");
        // 600,225 resumes at normal speed.
        Run("tap 600 225");
        Assert.Equal(1, Time.timeScale);
        // Escape opens the same menu, where 600,300 restarts through the loading scene.
        Assert.Contains("scene loadingScene", Run("key Escape", "tap 600 300"));
        // From the pause menu, 600,375 goes back to the main menu and restarts its music.
        Assert.Contains("sound menuBGMusic", Run("wait 0.1", "tap 960 130", "tap 600 375"));
        Assert.True(Drawn("Button", "", "playButtonStyle"));
    }

    [Fact]
    public void Results_SuccessUnlocksAndOffersTheNextLevel_RestartAndMenu()
    {
        Play(1, 600, 225);
        // Forcing the counter to 0 wins on the next frame, asks for an ad and raises the unlocked
        // count from 1 to 2.
        GamePlayController_Script.enemyCounter = 0;
        Assert.Contains("LeadBoltAdding: asked for an ad", Run("wait 0.1"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevelsCounter"));
        // 600,375 on the success screen opens level 2.
        Assert.Contains("scene gamePlayEliminationScene02", Run("tap 600 375", "wait 0.1"));
        Assert.Equal(14, GamePlayController_Script.enemyCounter);
        PlayerController_Script.totalBullets = PlayerController_Script.currentMagzine_bulletsCount = 0;
        Run("wait 0.1");
        Assert.True(Drawn("Texture", "", "missionFailedTexture"));
        // A failed level leaves the unlocked count unchanged.
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevelsCounter"));
        // 600,225 on the failure screen restarts the same level.
        Assert.Contains("scene gamePlayEliminationScene02", Run("tap 600 225", "wait 0.1"));
        PlayerController_Script.playerHealtBarWidht = 0;
        // Zero health also fails the level, and 600,300 then returns to the main menu.
        Assert.Contains("scene mainMenuScene", Run("wait 0.1", "tap 600 300"));
    }

    [Fact]
    public void TestRow_ButtonsScrollSidewaysAndPrintTheirNumber()
    {
        Assert.Contains("Testing 0", Run("load levelScene", "tap 170 140"));
        // 170,140 prints 0; after dragging the row 20 to the left, 800,140 prints 9.
        Assert.Contains("Testing 9", Run("drag 300 150 -20 0 1", "tap 800 140"));
    }
}
