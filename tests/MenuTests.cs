/*
 * Drives the game from a cold start and through its menus with the test Game's tap, key and wait
 * commands, then checks the scene reached, the logged activity events, the saved PlayerPrefs and
 * the SoundManager's state. Most tests start from a fresh Game already taken to the main menu by
 * ToMainMenu. Restart followed by ToMainMenu begins a second start, which shows what carries over
 * between starts: the start counter and the sound switch. Every move into an activity passes
 * through LoadingScene, which picks its next scene from GlobalVariables.sceneToLoad and
 * selectedCharacter.
 */
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The start and the menus.</summary>
    public class MenuTests
    {
        [Fact]
        public void StartGoesThroughInitIntroSplashToMainSceneAndCountsStarts()
        {
            // Each boot step has its own timing: Init gives way to Intro within 1.1 s, Intro to
            // Splash 3.1 s after that, and Splash to MainScene 1.5 s later.
            var game = new Game();
            Assert.Equal("Init", game.Scene);
            game.Do("wait 1.1");
            Assert.Equal("Intro", game.Scene);
            game.Do("wait 3.1");
            Assert.Equal("Splash", game.Scene);
            game.Do("wait 1.5");
            Assert.Equal("MainScene", game.Scene);
            Assert.True(game.Logged("[activity] GameStart"));
            // These four objects are still active once MainScene is up, after all three earlier
            // scenes have been left.
            foreach (var kept in new[] { "GlobalVariables", "SoundManager", "AndroidInterface", "GameController" })
                Assert.True(game.Active(kept), kept);
            // The start counter is 1 after the first start and 2 after a Restart and a second run
            // to the menu, so it is read back and raised on each start.
            Assert.Equal(1, PlayerPrefs.GetInt("appStartedNumber"));

            game.Restart();
            game.ToMainMenu();
            Assert.Equal(2, PlayerPrefs.GetInt("appStartedNumber"));
        }

        [Fact]
        public void MainMenuPlaysMusicAndAnActivityButtonGoesThroughTheBabyChoice()
        {
            var game = new Game().ToMainMenu();
            Assert.True(game.Playing(AudioName.GameplayMusic));
            Assert.False(game.Active("ContactUsButton"));

            // Tapping an activity button first plays TransitionShow. The game then spends about
            // 1.1 s in LoadingScene before ChooseBaby appears.
            game.Do("tap ButtonSleep");
            Assert.True(game.Get<Animator>("TransitionScreenHolder/AnimationHolder").GetCurrentAnimatorStateInfo(0).IsName("TransitionShow"));
            game.Do("wait 1.1");
            Assert.Equal("LoadingScene", game.Scene);
            game.Do("wait 1.1");
            Assert.Equal("ChooseBaby", game.Scene);
            // The chosen baby's object name is stored in GlobalVariables.selectedCharacter. A
            // second pass through LoadingScene then opens the activity, where a clone of that baby
            // is active.
            game.Do("tap BabyGirl", "wait 1.1");
            Assert.Equal("BabyGirl", GlobalVariables.selectedCharacter);
            Assert.Equal("LoadingScene", game.Scene);
            game.Do("wait 1.1");
            Assert.Equal("Gameplay_Sleep", game.Scene);
            Assert.True(game.Active("BabyGirl(Clone)"));
        }

        [Fact]
        public void ContactUsShowsOnlyWhenTheActivityTurnsItOn()
        {
            // With the ContactUs option set, the button shows; the previous test shows it hidden
            // under the default options.
            var game = new Game(new Options { ContactUs = true }).ToMainMenu();
            Assert.True(game.Active("ContactUsButton"));
        }

        [Fact]
        public void EscapeInMainSceneAsksToExitAndTheDialogAnswers()
        {
            var game = new Game().ToMainMenu();
            // In MainScene, Escape logs the Quit event and opens the dialog with the exit header.
            // The dialog reports IsOpen through its Animator bool.
            game.Do("key Escape");
            Assert.True(game.Logged("[activity] Quit"));
            Assert.Equal("Exit Game", game.Get<UnityEngine.UI.Text>("PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").text);
            Assert.True(game.Get<Animator>("PopUpDialog").GetBool("IsOpen"));

            // No closes the dialog within 1.3 s without quitting; only a later Escape followed by
            // Yes sets Session.Quit.
            game.Do("tap ButtonNo", "wait 1.3");
            Assert.False(game.Active("PopUpDialog"));

            game.Do("key Escape", "tap ButtonYes");
            Assert.True(game.Session.Quit);
        }

        [Fact]
        public void HomeInAnActivityAsksThenClearsTheBabyAndGoesBackToMainScene()
        {
            var game = new Game().ToMainMenu();
            game.Do("tap ButtonBirthday", "wait 2.5", "tap BabyBoy", "wait 2.5");
            Assert.Equal("Gameplay_Birthday", game.Scene);

            // Inside an activity, a first Escape opens the dialog and a second Escape closes it
            // again.
            game.Do("key Escape");
            Assert.True(game.Active("PopUpDialog"));
            game.Do("key Escape", "wait 1.3");
            Assert.False(game.Active("PopUpDialog"));

            // Tapping Home clears selectedCharacter to an empty string even before Yes is tapped.
            // Yes then returns to MainScene within 2.5 s.
            game.Do("tap ButtonHome");
            Assert.Equal("", GlobalVariables.selectedCharacter);
            game.Do("tap ButtonYes", "wait 2.5");
            Assert.Equal("MainScene", game.Scene);
        }

        [Fact]
        public void EscapeWithAPopUpOpenPressesItsButton()
        {
            var game = new Game().ToMainMenu();
            // With the info message open, Escape answers it, so the message closes instead of an
            // exit dialog opening.
            game.Do("tap InfoButton", "key Escape", "wait 1.3");
            Assert.False(game.Active("PopUpMessage"));
            // With no pop-up open, the first Escape opens the exit dialog and the second answers
            // it, so the game does not quit.
            game.Do("key Escape", "key Escape", "wait 1.3");
            Assert.False(game.Active("PopUpDialog"));
            Assert.False(game.Session.Quit);
        }

        [Fact]
        public void SoundButtonSwitchesMusicAndANewStartReadsTheSwitch()
        {
            var game = new Game().ToMainMenu();
            // One tap switches off both music and sound. It writes both keys as int 0 to the prefs
            // file, in tab-separated type, key and value lines.
            game.Do("tap SoundButton");
            Assert.False(game.Playing(AudioName.GameplayMusic));
            Assert.True(game.Active("SoundOff"));
            Assert.Contains("i\tSoundOn\t0", File.ReadAllLines(PlayerPrefs.FilePath));
            Assert.Contains("i\tMusicOn\t0", File.ReadAllLines(PlayerPrefs.FilePath));

            // After a restart the stored 0 is read back: the music stays silent and SoundOff stays
            // shown until the button is tapped again.
            game.Restart();
            game.ToMainMenu();
            Assert.False(game.Playing(AudioName.GameplayMusic));
            Assert.True(game.Active("SoundOff"));

            game.Do("tap SoundButton");
            Assert.True(game.Playing(AudioName.GameplayMusic));
            Assert.False(game.Active("SoundOff"));
        }

        [Fact]
        public void MenuButtonsSetPopUpTextsOpenLinksAndRefuseAnEmptySceneName()
        {
            var game = new Game().ToMainMenu();
            // Info and Privacy each fill a pop-up's header, and Privacy also fills the dialog's
            // message text before opening it.
            game.Do("tap InfoButton");
            Assert.Equal("Info", game.Get<UnityEngine.UI.Text>("PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").text);
            Assert.True(game.Get<Animator>("PopUpMessage").GetBool("IsOpen"));

            game.Do("tap ButtonOk", "wait 1.3", "tap PrivacyButton");
            Assert.Equal("Privacy Policy", game.Get<UnityEngine.UI.Text>("PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").text);
            Assert.Equal("Do you want to read the privacy policy?",
                game.Get<UnityEngine.UI.Text>("PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").text);
            Assert.True(game.Active("PopUpDialog"));

            game.Do("tap ButtonNo", "wait 1.3", "tap RateButton", "tap ButtonMoreGames", "wait 0.1");
            Assert.Single(Engine.OpenedUrls, u => u.StartsWith("market://"));
            Assert.True(game.Logged("Can't load scene: Level name to set"));
            Assert.Equal("MainScene", game.Scene);
        }

        [Fact]
        public void LoadingSceneGoesToMainSceneOrTheChosenSceneOrTheBabyChoice()
        {
            var game = new Game().ToMainMenu();
            // LoadingScene is loaded directly here, so only its routing is under test and no menu
            // button is involved.
            GlobalVariables.sceneToLoad = "MainScene";
            Application.LoadLevel("LoadingScene");
            game.Do("wait 1.1");
            Assert.Equal("MainScene", game.Scene);

            // A gameplay scene with no baby chosen yet is sent to ChooseBaby instead of the scene
            // asked for.
            GlobalVariables.sceneToLoad = "Gameplay_Lunch";
            Application.LoadLevel("LoadingScene");
            game.Do("wait 1.1");
            Assert.Equal("ChooseBaby", game.Scene);

            // Once a baby is set, the same request reaches Gameplay_Lunch directly.
            GlobalVariables.selectedCharacter = "BabyBoy";
            Application.LoadLevel("LoadingScene");
            game.Do("wait 1.1");
            Assert.Equal("Gameplay_Lunch", game.Scene);
        }

        [Fact]
        public void SoundManagerGatesMusicAndEffectsApartAndStopsWhenOff()
        {
            var game = new Game().ToMainMenu();
            var sound = SoundManager.Instance;
            // musicOn and soundOn are static fields and are set directly here. musicOn at 0 blocks
            // Play_Music but still lets Play_SoundFX through.
            SoundManager.musicOn = 0;
            sound.Play_Music(AudioName.GameplayDisco);
            sound.Play_SoundFX(AudioName.LevelDone);
            Assert.False(game.Playing(AudioName.GameplayDisco));
            Assert.True(game.Playing(AudioName.LevelDone));

            // soundOn at 0 blocks sound effects, and Stop_Audio stops the menu music that was
            // still playing.
            SoundManager.soundOn = 0;
            sound.Play_SoundFX(AudioName.RobotBroken);
            sound.Stop_Audio(AudioName.GameplayMusic);
            Assert.False(game.Playing(AudioName.RobotBroken));
            Assert.False(game.Playing(AudioName.GameplayMusic));
        }

        [Fact]
        public void SingletonsKeepOneInstanceAcrossSceneLoads()
        {
            var game = new Game().ToMainMenu();
            var sound = SoundManager.Instance;
            var android = AndroidInterface.Instance;
            // A second SoundManager is added before the scene change. Afterwards it compares equal
            // to null, which is how Unity reports a destroyed object, and the first instances stay
            // in place.
            var extra = new GameObject("SecondSoundManager").AddComponent<SoundManager>();
            game.Do("tap ButtonLunch", "wait 2.5");
            Assert.Equal("ChooseBaby", game.Scene);
            Assert.Same(sound, SoundManager.Instance);
            Assert.Same(android, AndroidInterface.Instance);
            Assert.True(extra == null);
            Assert.Single(Object.FindObjectsOfType<SoundManager>());
            Assert.Single(Object.FindObjectsOfType<GameController>());
        }
    }
}
