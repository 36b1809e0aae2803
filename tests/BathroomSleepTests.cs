/*
 * Plays the Bathroom and Sleep levels end to end with text commands sent to the player through
 * Game, and checks scene objects, sprites, sounds, log lines and PlayerPrefs. Each test starts a
 * fresh Game and uses To to go from the main menu to an activity and a baby. The full playthroughs
 * end in AssertLevelDone, and the Sleep tests share the SleepToBook command list to reach the
 * bedtime book. The trailing number on a drag is how long the item is held on its target;
 * GameClassTests shows a target counting only after its period.
 */
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BathroomSleepTests
    {
        /// <summary>
        /// Taps the activity's button, then the baby's, e.g. "tap ButtonSleep" and then "tap
        /// BabyGirl", with waits for each scene to load. The returned Game is the same one, so
        /// further Do calls chain onto it.
        /// </summary>
        static Game To(Game game, string activity, string baby) =>
            game.ToMainMenu().Do("tap Button" + activity, "wait 2.5", "tap Baby" + baby, "wait 3");

        /// <summary>
        /// Builds the tap on a pop-up's done button, e.g. Done("PopUpMobile") gives "tap
        /// PopUpMobile/AnimationHolder/Body/ButtonDone".
        /// </summary>
        static string Done(string popUp) => $"tap {popUp}/AnimationHolder/Body/ButtonDone";

        /// <summary>The sleep level from its first drag until the bedtime book is open.</summary>
        static readonly string[] SleepToBook =
        {
            "drag Rattle RattleTarget", Done("PopUpMobile"), "wait 2.2",
            "drag Rattle RattleTarget", "drag Teddy TeddyTarget", Done("PopUpPillow"), "wait 1.5",
            "tap ButtonMusicBox", Done("PopUpMusicBox"), "wait 1.5",
            "drag Bottle BottleTarget", "wait 4.2", "drag Napkin NapkinTarget", "drag Pacifier PacifierTarget",
            Done("PopUpBlanket"), "wait 1.5", "tap ButtonBook", "wait 1",
        };

        /// <summary>
        /// The end-of-level state: still in the level's scene, Next shown and Home hidden, the
        /// level-done sound playing, the finish logged, and no exception raised by game code during
        /// the run.
        /// </summary>
        static void AssertLevelDone(Game game, string scene)
        {
            Assert.Equal(scene, game.Scene);
            Assert.True(game.Active("ButtonNext"));
            Assert.False(game.Active("ButtonHome"));
            Assert.True(game.Playing(AudioName.LevelDone));
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BathroomPlaysToTheEnd()
        {
            var game = To(new Game(), "Bathroom", "Boy");
            var hand = game.Get<Animator>("Hand");
            // Steps 0.02 at a time, at most 200 times (4 seconds), until the tutorial hand reaches
            // DragEnd, so the position check below sees the hand where its drag stops, on
            // DiaperTarget.
            for (int i = 0; i < 200 && !hand.GetCurrentAnimatorStateInfo(0).IsName("DragEnd"); i++) game.Do("wait 0.02");
            Assert.True(Vector3.Distance(game.Find("DiaperTarget").transform.position, hand.transform.position) < 0.01f);
            game.Do("drag Diaper DiaperTarget", "drag Bubbles BubblesTarget", "tap ButtonFaucet", "wait 4.2");
            // After the faucet the hand is back in None, so the tutorial has stopped guiding.
            Assert.True(hand.GetCurrentAnimatorStateInfo(0).IsName("None"));
            Assert.True(game.Active("ProgressBar"));
            game.Do("drag Soap SoapTarget 1.5", "drag Duck DuckTarget", "wait 3.2",
                "drag Sponge SpongeTarget 1.5", "drag Shampoo ShampooTarget 1.5", "drag WaterCup WaterCupTarget 1.5",
                "tap ButtonShower", "wait 5.2", "drag Duck DuckBasket", "drag Towel TowelTarget 1.5", "tap OnesieBoy_2");
            // Tapping OnesieBoy_2 dresses the baby: the Onesie image takes the matching sprite.
            Assert.Equal("OnesieBoy2", game.Get<Image>("Onesie").sprite.name);
            game.Do(Done("PopUpOnesie"));
            AssertLevelDone(game, "Gameplay_Bathroom");
        }

        [Fact]
        public void ATutorialStartedOverGivesBackTheInputItBlocked()
        {
            var game = To(new Game(), "Bathroom", "Boy").Do("wait 1");
            var tutorial = game.Find("Tutorial");
            // With reInitializeOnEnable set, the disable/enable pair restarts the tutorial. The
            // later actions must still register ("Action 2 done in phase 0"), so restarting has to
            // release the input the first run had blocked.
            tutorial.GetComponent<TutorialController>().reInitializeOnEnable = true;
            tutorial.SetActive(false);
            tutorial.SetActive(true);
            game.Do("wait 1", "drag Diaper DiaperTarget", "wait 0.3", "drag Bubbles BubblesTarget", "tap ButtonFaucet");
            Assert.True(game.Logged("Action 2 done in phase 0"));
        }

        [Fact]
        public void SleepPlaysToTheEnd()
        {
            // A 2340-pixel-wide screen, so the level is also played at a wider aspect than the
            // default.
            var game = To(new Game(new Options { Width = 2340 }), "Sleep", "Girl").Do(SleepToBook);
            Assert.True(game.Active("PopUpBook/AnimationHolder/Body/Girl"));
            // Three page turns, each given 1.6 to finish, reach the end of the book, which ends
            // the level.
            game.Do("tap ButtonNextPage", "wait 1.6", "tap ButtonNextPage", "wait 1.6", "tap ButtonNextPage");
            AssertLevelDone(game, "Gameplay_Sleep");
        }

        [Fact]
        public void PickListPutsTheTappedItemOnTheTargetAndMovesTheHighlight()
        {
            var game = To(new Game(), "Sleep", "Boy").Do("drag Rattle RattleTarget");
            Assert.True(game.Active("MobileBoy_0/SelectedImage"));
            // The items stand one under another: the third is 170 pixels below the second.
            game.Do("press 460 465", "release");
            // The press landed on the third item, MobileBoy_2, so the mobile shows its sprite and
            // the highlight moves there from the first item.
            Assert.Equal("MobileBoy2", game.Get<Image>("Mobile").sprite.name);
            Assert.True(game.Active("MobileBoy_2/SelectedImage"));
            Assert.False(game.Active("MobileBoy_0/SelectedImage"));
            game.Do("press 460 635", "release");
            Assert.Equal("MobileBoy1", game.Get<Image>("Mobile").sprite.name);

            var scroll = game.Get<ScrollRect>("ScrollView");
            float top = scroll.verticalNormalizedPosition;
            // Holding ArrowDown for 0.3 scrolls the list down, which lowers
            // verticalNormalizedPosition (1 is the top).
            game.Do("press ArrowDown", "wait 0.3", "release");
            Assert.True(scroll.verticalNormalizedPosition < top);
        }

        [Fact]
        public void VideoItemUnlocksOnlyAfterTheAdAndStaysUnlocked()
        {
            var game = To(new Game(), "Sleep", "Boy").Do("drag Rattle RattleTarget");
            var mobile = game.Get<Image>("Mobile").sprite;
            // The tap lands on the lock drawn over the item, which asks for the ad.
            game.Do("tap MobileBoy_3");
            // The first tap only starts the ad: the item stays locked, the mobile keeps its sprite
            // and nothing is saved yet.
            Assert.True(game.Logged("[activity] PlayAd"));
            Assert.True(game.Active("MobileBoy_3/LockedHolder"));
            Assert.Same(mobile, game.Get<Image>("Mobile").sprite);
            Assert.False(PlayerPrefs.HasKey("MobileBoy_3"));
            // One more frame completes the ad. The unlock is then saved in PlayerPrefs under the
            // item's name, and a second tap uses the item.
            game.Do("wait 0.02");
            Assert.False(game.Active("MobileBoy_3/LockedHolder"));
            Assert.True(PlayerPrefs.HasKey("MobileBoy_3"));
            game.Do("tap MobileBoy_3");
            Assert.Equal("MobileBoy3", game.Get<Image>("Mobile").sprite.name);
            // Restart keeps the PlayerPrefs file, unlike new Game, which deletes it, so the item
            // must still be unlocked in the next run.
            game.Restart();
            To(game, "Sleep", "Boy").Do("drag Rattle RattleTarget");
            Assert.False(game.Active("MobileBoy_3/LockedHolder"));
        }

        [Fact]
        public void BookRefusesTurnsWhileOneIsUnderWayAndEndsAfterTheLastPage()
        {
            var game = To(new Game(), "Sleep", "Boy").Do(SleepToBook);
            var picture = game.Get<Image>("PageImage");
            // The first turn shows BookPage1 within 0.6. The next tap falls while that turn is
            // under way and is refused, so the picture is still BookPage1. The tap made a further
            // 1.0 later turns to BookPage2.
            game.Do("tap ButtonNextPage", "wait 0.6");
            Assert.Equal("BookPage1", picture.sprite.name);
            game.Do("tap ButtonNextPage", "wait 0.6");
            Assert.Equal("BookPage1", picture.sprite.name);
            game.Do("wait 0.4", "tap ButtonNextPage", "wait 1.5");
            Assert.Equal("BookPage2", picture.sprite.name);
            // On the last page ButtonNext appears only after one more tap on ButtonNextPage, and
            // the book pop-up is gone 1.3 after that.
            Assert.False(game.Active("ButtonNext"));
            game.Do("tap ButtonNextPage");
            Assert.True(game.Active("ButtonNext"));
            game.Do("wait 1.3");
            Assert.False(game.Active("PopUpBook"));
        }
    }
}
