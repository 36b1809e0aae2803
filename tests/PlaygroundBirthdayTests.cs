/*
 * Plays the playground and birthday activities through the player's commands and checks sprites,
 * Animator states, Image alpha and logged lines as each step is done. Start takes a fresh game
 * through the menu and baby choice, with 3 s waits for each scene change. In reads the base-layer
 * state of a named Animator. Counted counts the log lines that contain "done in phase", which
 * measures how many picks the level has taken as progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlaygroundBirthdayTests
    {
        static Game Start(string activity) =>
            new Game().ToMainMenu().Do("tap Button" + activity, "wait 3", "tap BabyGirl", "wait 3");

        static bool In(Game game, string name, string state) => game.Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);

        static int Counted(Game game) => game.Log.Count(l => l.Contains("done in phase"));

        [Fact]
        public void PlaygroundBuildsTheCastleThenSwingsAndSlidesToLevelDone()
        {
            var game = Start("Playground");
            Assert.Equal("Gameplay_Playground", game.Scene);
            // The castle's first level stays hidden until the bucket is dropped on CastleSpot;
            // that drop also opens the build pop-up.
            Assert.False(game.Active("Level0"));

            game.Do("drag Bucket CastleSpot", "wait 1");
            Assert.True(game.Active("PopUpCastleBuild"));
            Assert.True(game.Active("Level0"));
            // Picking tower item 2 and tapping Done puts the CastleTower2 sprite on Level1/Tower0
            // and closes the pop-up within 1.5 s.
            game.Do("tap CategoryTower", "tap TowerItem2", "tap ButtonDone", "wait 1.5");
            Assert.False(game.Active("PopUpCastleBuild"));
            Assert.Equal("CastleTower2", game.Get<Image>("Level1/Tower0").sprite.name);

            // After three builds the roof is still transparent while the sand pile is visible. Two
            // more builds, the first after a 2 s wait, show Level3 and bring the roof to full
            // alpha.
            game.Do("drag Bucket CastleSpot", "wait 1", "tap ButtonDone", "wait 1.5",
                "drag Bucket CastleSpot", "wait 1", "tap ButtonDone", "wait 1.5");
            Assert.True(game.Get<Image>("Level2/Roof0").color.a <= 0);
            Assert.True(game.Get<Image>("SandPile/Sand").color.a > 0);
            game.Do("wait 2", "drag Bucket CastleSpot", "wait 1", "tap ButtonDone", "wait 1.5",
                "drag Bucket CastleSpot", "wait 1", "tap ButtonDone", "wait 1.5");
            Assert.True(game.Active("Level3"));
            Assert.True(game.Get<Image>("Level2/Roof0").color.a >= 1);

            // Seating the swing figure starts the Swinging state. The castle-slide figure stays
            // hidden until the 6.5 s wait that follows.
            game.Do("drag FigureSwing SwingSeat", "wait 1");
            Assert.True(In(game, "Swing", "Swinging"));
            Assert.False(game.Active("FigureCastleSlide"));
            // The three slides are done in turn, 2.5 s apart. Ernie must end within 0.01 of
            // SlideEnd before the finish is logged.
            game.Do("wait 6.5", "drag FigureCastleSlide CastleSlideTop", "wait 2.5",
                "drag FigureSideSlide SideSlideTop", "wait 2.5", "drag Ernie ErnieSlideTop", "wait 3");
            Assert.True(Vector3.Distance(game.Find("Ernie").transform.position, game.Find("SlideEnd").transform.position) < 0.01f);
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.True(game.Active("ButtonNext"));
            Assert.False(game.Active("ButtonHome"));
        }

        [Fact]
        public void BirthdayPutsEachPickOnTheBabyToLevelDone()
        {
            var game = Start("Birthday");
            Assert.Equal("Gameplay_Birthday", game.Scene);
            // Balloon1 is tapped 2.2 s after Balloon0 because the first balloon flies away, as the
            // next test shows. The last pick in each category is the one that stays on the baby.
            game.Do("tap CategoryHats", "tap Hat1", "tap CategoryCakes", "tap Cake0", "wait 0.1",
                "tap CategoryGlasses", "tap Glasses2", "tap CategoryBalloons", "tap Balloon0", "wait 2.2", "tap Balloon1");
            Assert.Equal("Hat1", game.Get<Image>("Accessories/Hat").sprite.name);
            Assert.True(game.Active("CakeHolder/BirthdayCake0(Clone)"));
            Assert.Equal("Glasses2", game.Get<Image>("Accessories/Glasses").sprite.name);
            Assert.Equal("Balloon1", game.Get<Image>("BalloonHolder/Balloon").sprite.name);
            Assert.False(game.Logged("[activity] GameFinish"));

            // The level finishes only with the misc disco pick. That pick shows the disco ball and
            // swaps the gameplay music for the disco track.
            game.Do("tap CategoryMisc", "tap MiscDisco");
            Assert.True(game.Active("DiscoBall"));
            Assert.True(game.Playing(AudioName.GameplayDisco));
            Assert.False(game.Playing(AudioName.GameplayMusic));
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.True(game.Active("ButtonNext"));
            Assert.False(game.Active("ButtonHome"));
        }

        [Fact]
        public void TheFirstBalloonFliesAwayUncountedAndEachCategoryCountsOnce()
        {
            var game = Start("Birthday");
            // Three hats add only one counted line. Balloon0 adds none and starts BalloonAway
            // instead.
            game.Do("tap CategoryHats", "tap Hat0", "tap Hat1", "tap Hat2", "tap CategoryBalloons", "tap Balloon0");
            Assert.Equal(1, Counted(game));
            Assert.True(In(game, "Balloon", "BalloonAway"));
            // During the flight the balloon category is not marked done, and the canvas raycaster
            // is off, so no taps get through.
            Assert.False(game.Active("CategoryBalloons/Done"));
            Assert.False(game.Find("Canvas").GetComponent<GraphicRaycaster>().enabled);

            // After the 2.2 s flight the balloon image is hidden. Two more balloon picks then
            // count once in total, making 2, and the last one, Balloon1, is shown.
            game.Do("wait 2.2");
            Assert.False(game.Get<Image>("BalloonHolder/Balloon").enabled);
            game.Do("tap Balloon2", "tap Balloon1");
            Assert.Equal(2, Counted(game));
            Assert.True(game.Active("CategoryBalloons/Done"));
            Assert.True(game.Get<Image>("BalloonHolder/Balloon").enabled);
            Assert.Equal("Balloon1", game.Get<Image>("BalloonHolder/Balloon").sprite.name);
        }

        [Fact]
        public void TheCakeIsBlownOutOnceUntilANewOneIsPut()
        {
            var game = Start("Birthday");
            // The first blow puts the flame out. A second blow leaves it in FlameOut, so a cake is
            // blown out only once.
            game.Do("tap CategoryCakes", "tap Cake1", "wait 0.1", "tap BlowArea", "wait 1.5");
            Assert.True(In(game, "Flame0", "FlameOut"));
            game.Do("tap BlowArea", "wait 0.1");
            Assert.True(In(game, "Flame0", "FlameOut"));

            // A new cake brings a fresh clone whose flame starts in FlameIdle and can be blown
            // again.
            game.Do("tap Cake0", "wait 0.1");
            Assert.True(In(game, "BirthdayCake0(Clone)/Flame0", "FlameIdle"));
            game.Do("tap BlowArea", "wait 0.1");
            Assert.True(In(game, "BirthdayCake0(Clone)/Flame0", "BlowCandle"));
        }
    }
}
