// Gameplay, the colouring and puzzle scene: pick a scene and an episode, place the pieces,
// colour, undo, redo, clean, and go back; then the puzzle's rules, FindObjectRoot and
// GetAspectRatio.
using System.Globalization;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ColoringTests
    {
        /// <summary>
        /// The path from a puzzle object's root to its colourable parts, e.g. "House/" + Part +
        /// "Wall".
        /// </summary>
        const string Part = "AnimationHolder/Parts/";

        /// <summary>From the start to Scene1Episode1 with its puzzle set up.</summary>
        static Game ToPuzzle(Options options = null) =>
            new Game(options).ToMainMenu().Do("tap ButtonColoring", "wait 3", "tap BabyGirl", "wait 6.5",
                "tap SceneHolder1", "wait 1", "tap EpisodeHolder1", "wait 4");

        /// <summary>
        /// The SceneController sits on the Main Camera object.
        /// </summary>
        static SceneController Controller(Game game) => game.Get<SceneController>("Main Camera");
        static Color ColorOf(Game game, string path) => game.Get<SpriteRenderer>(path).color;
        /// <summary>
        /// The animator's current state as text, compared below with state names such as "Open" and
        /// "Close".
        /// </summary>
        static string Anim(Game game, string name) => game.Get<Animator>(name).Describe();

        /// <summary>The screen pixels "x y" dx world units right of an object.</summary>
        static string Pixels(Game game, string name, float dx = 0)
        {
            // Converts the object's world position to screen pixels. The dx offset uses
            // Screen.height / 10 pixels per world unit, e.g. 108 pixels at a height of 1080.
            // InvariantCulture keeps '.' as the decimal separator in the command whatever the
            // machine's culture is.
            var at = Camera.main.WorldToScreenPoint(game.Find(name).transform.position);
            return (at.x + dx * Screen.height / 10f).ToString(CultureInfo.InvariantCulture) + " " + at.y.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Drags the first offered piece and drops it dx world units right of target.</summary>
        static void Drop(Game game, string target, float dx) =>
            game.Do("press ObjectEntry(Clone)", "move " + Pixels(game, target, dx), "release");

        [Fact]
        public void PickPlaceColourAndGoBack()
        {
            var game = ToPuzzle();
            // Before a piece is placed, its place shows in black.
            Assert.Equal(Color.black, ColorOf(game, "House/" + Part + "Wall"));
            // The first piece offered is the house, so dropping it on Tree places nothing and no
            // House(Clone) is made.
            game.Do("drag ObjectEntry(Clone) Tree");
            Assert.Null(game.Find("House(Clone)"));
            game.Do("drag ObjectEntry(Clone) House", "drag ObjectEntry(Clone) Tree", "wait 2");
            Assert.True(game.Logged("Puzzle solved!"));
            Assert.True(game.Active("DrawButtonGroup"));
            Assert.False(game.Active("PuzzleButtonGroup"));

            var palette = Controller(game).palette;
            // The press on Wall colours Wall and Window together with palette[2]. The tap on the
            // first ColorIcon picks palette[0], which the press on the placed crown then uses.
            // Door keeps its brown.
            game.Do("press Wall", "release", "tap ColorIcon(Clone)", "press " + Pixels(game, "Tree(Clone)/" + Part + "Crown"), "release");
            Assert.Equal(palette[2], ColorOf(game, "House(Clone)/" + Part + "Wall"));
            Assert.Equal(palette[2], ColorOf(game, "House(Clone)/" + Part + "Window"));
            Assert.Equal(new Color(0.6f, 0.3f, 0.1f), ColorOf(game, "House(Clone)/" + Part + "Door"));
            Assert.Equal(palette[0], ColorOf(game, "Tree(Clone)/" + Part + "Crown"));

            // Undo takes back only the last colouring, the crown. Redo puts it back. Clean turns
            // every part white, including the door's starting brown.
            game.Do("tap ButtonUndo");
            Assert.Equal(Color.white, ColorOf(game, "Tree(Clone)/" + Part + "Crown"));
            game.Do("tap ButtonRedo");
            Assert.Equal(palette[0], ColorOf(game, "Tree(Clone)/" + Part + "Crown"));
            game.Do("tap ButtonClean");
            Assert.Equal(Color.white, ColorOf(game, "Tree(Clone)/" + Part + "Crown"));
            Assert.Equal(Color.white, ColorOf(game, "House(Clone)/" + Part + "Door"));

            // MenuButton toggles the draw buttons' animator between Open and Close.
            game.Do("tap MenuButton");
            Assert.Equal("Open", Anim(game, "DrawButtonGroup"));
            game.Do("tap MenuButton", "wait 1.5");
            Assert.Equal("Close", Anim(game, "DrawButtonGroup"));

            // Each Escape backs out one level with a click sound: from the episode to episode
            // selection, then to scene selection, then to MainScene.
            game.Do("key Escape");
            Assert.True(game.Playing(AudioName.ButtonClick));
            game.Do("wait 2");
            Assert.True(game.Active("SelectEpisode"));
            game.Do("key Escape", "wait 1");
            Assert.True(game.Active("SelectScene"));
            Assert.False(game.Active("SelectEpisode"));
            game.Do("key Escape", "wait 4");
            Assert.Equal("MainScene", game.Scene);
        }

        [Fact]
        public void AnotherEpisodeReplacesTheFirst()
        {
            var game = ToPuzzle().Do("drag ObjectEntry(Clone) House", "drag ObjectEntry(Clone) Tree", "wait 2.5", "press Crown", "release");
            var oldCrown = game.Get<SpriteRenderer>("Tree(Clone)/" + Part + "Crown");
            var coloured = oldCrown.color;
            // After the switch, Undo leaves the old episode's crown as coloured, and the first
            // episode's clone is gone.
            game.Do("tap ButtonBack", "wait 2", "tap EpisodeHolder2", "wait 4", "tap ButtonUndo");
            Assert.Null(game.Find("Scene1Episode1(Clone)"));
            Assert.NotNull(game.Find("Scene1Episode2(Clone)"));
            Assert.Equal(coloured, oldCrown.color);
        }

        [Fact]
        public void EscapeGoesBackAfterTheShop()
        {
            var game = new Game().ToMainMenu().Do("tap ButtonColoring", "wait 3", "tap BabyGirl", "wait 6.5",
                "tap SceneHolder5", "wait 1", "key Escape", "wait 1");
            // SceneHolder5 opens the shop, and Escape closes it first (Closed) instead of leaving
            // the screen. Escape then goes back normally from an episode list.
            Assert.Equal("Closed", Anim(game, "PopUpShop"));
            game.Do("tap SceneHolder1", "wait 1", "key Escape", "wait 1");
            Assert.True(game.Active("SelectScene"));
            game.Do("key Escape", "wait 4");
            Assert.Equal("MainScene", game.Scene);
        }

        [Fact]
        public void PieceCountsOnlyWithinOffset()
        {
            var game = ToPuzzle();
            // A drop just beyond puzzleTargetOffset to the right of House is refused. One just
            // inside it snaps the piece exactly onto the target and counts one hit.
            float offset = Controller(game).puzzleTargetOffset;
            Drop(game, "House", offset + 0.05f);
            Assert.Null(game.Find("House(Clone)"));
            Drop(game, "House", offset - 0.05f);
            Assert.Equal(game.Find("House").transform.position, game.Find("House(Clone)").transform.position);
            Assert.Equal(1, Controller(game).puzzleHits);

            // At 4:3 the place is wider: a drop that misses at 16:9 counts.
            game = ToPuzzle(new Options { Width = 1440, Height = 1080 });
            Drop(game, "House", offset + 0.05f);
            Assert.NotNull(game.Find("House(Clone)"));
        }

        [Fact]
        public void PuzzleSolvedOnlyAtLastPiece()
        {
            var game = ToPuzzle();
            // A press on empty screen and then a correct drop of the house leave one piece
            // unplaced.
            game.Do("press 1500 300", "release", "drag ObjectEntry(Clone) House");
            // A press on a placed piece moves nothing onto a place and counts nothing.
            game.Do("press Wall", "release", "wait 2");
            Assert.False(game.Logged("Puzzle solved!"));
            Assert.True(game.Active("PuzzleButtonGroup"));
            // Only the tree's drop, the last piece, solves the puzzle and switches the mode from
            // Puzzle to Draw.
            Assert.Equal(SceneController.SceneMode.Puzzle, Controller(game).mode);
            game.Do("drag ObjectEntry(Clone) Tree", "wait 2");
            Assert.True(game.Logged("Puzzle solved!"));
            Assert.Equal(SceneController.SceneMode.Draw, Controller(game).mode);
        }

        [Fact]
        public void ObjectRootIsTheObjectNotTheEpisode()
        {
            var game = ToPuzzle();
            var house = game.Find("House");
            // FindObjectRoot climbs from a part such as Wall to House and stops below the episode.
            // Called on House it returns House, and called on the episode it returns the episode
            // itself.
            Assert.Same(house, SceneController.FindObjectRoot(game.Find("Wall").transform));
            Assert.Same(house, SceneController.FindObjectRoot(house.transform));
            var episode = house.transform.parent.gameObject;
            Assert.Same(episode, SceneController.FindObjectRoot(episode.transform));
        }

        [Fact]
        public void AspectRatios()
        {
            // The Game is made only for its world, so a GameObject can be created and given a
            // SceneController outside any scene.
            new Game();
            var controller = new GameObject("Controller").AddComponent<SceneController>();
            // Each expected pair is the width and height divided by their greatest common divisor:
            // 1920 and 1080 share 120 (16:9), 1440 and 1080 share 360 (4:3), and 2340 and 1080
            // share 180 (13:6).
            Assert.Equal(new Vector2(16, 9), controller.GetAspectRatio(1920, 1080));
            Assert.Equal(new Vector2(4, 3), controller.GetAspectRatio(1440, 1080));
            Assert.Equal(new Vector2(13, 6), controller.GetAspectRatio(2340, 1080));
        }
    }
}
