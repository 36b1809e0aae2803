/*
 * Plays the Learn level, where three mini-games (the colouring book, drawing and find the
 * difference) must be finished before the level ends. ToLearn goes from the main menu to
 * Gameplay_Learn with the girl, OpenBook opens the colouring book, and Tap presses and releases on
 * a named object. The colouring tests follow undo and redo steps through colours and through the
 * "Add step" and "Redo last step" log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LearnTests
    {
        /// <summary>
        /// Blue is the colour a tap on the figure gives in these tests; Redo restores it.
        /// </summary>
        static readonly Color White = Color.white, Blue = new Color(0, 0, 1, 1);

        static Game ToLearn() => new Game().ToMainMenu().Do("tap ButtonLearn", "wait 4", "tap BabyGirl", "wait 4");

        static Game OpenBook(Game game) => game.Do("tap ButtonColoringBook", "wait 1.5");

        static Game Tap(Game game, string part) => game.Do("press " + part, "release");

        static Color ColorOf(Game game, string part) => game.Get<SpriteRenderer>(part).color;

        /// <summary>The loaded page's figure (ComplexDrawable) and its ColorizeDefault detail.</summary>
        static (string figure, string along, string detail) Parts(Game game)
        {
            // along is the figure's first entry in objects, coloured together with the figure.
            // detail is a ColorizeDefault child that takes its own interactionColor.
            var figure = game.Find("EpisodeHolder").GetComponentInChildren<ComplexDrawable>();
            return (figure.name, figure.objects[0].name, figure.GetComponentInChildren<ColorizeDefault>().name);
        }

        [Fact]
        public void EachMiniGameReportsDoneAndTheThirdEndsTheLevel()
        {
            var game = OpenBook(ToLearn());
            Assert.Equal("Gameplay_Learn", game.Scene);
            Assert.True(game.Active("BabyGirl(Clone)"));
            // The colours stand in a column at the right: the second from the top is red.
            game.Do("press 1780 590", "release");
            // After the red pick, a tap on Ground paints it red.
            Tap(game, "Ground");
            Assert.Equal(Color.red, ColorOf(game, "Ground"));
            // Done closes the book. In the drawing game, green and Fill set the paint canvas to a
            // green flood fill, with drawing on and the pop-up closed.
            game.Do("tap ButtonDone", "wait 1.5", "tap ButtonDrawing", "wait 1", "tap ColorGreen", "tap ButtonFill");
            Assert.False(game.Active("PopUpColoringBook"));
            var paint = game.Get<AdvancedMobilePaint.AdvancedMobilePaint>("PaintCanvas");
            Assert.True(paint.drawEnabled);
            Assert.Equal(AdvancedMobilePaint.BrushMode.FloodFill, paint.brushMode);
            Assert.Equal(new Color(0, 1, 0, 1), paint.paintColor);
            // Finding both differences logs the finish at once, but ButtonNext appears only 1.5
            // later, when the pop-up and the hand tutorial are gone.
            game.Do("tap ButtonFinish", "wait 1.5", "tap ButtonFindTheDifference", "wait 1",
                "tap Picture1/Difference(Clone)", "tap Picture2/Difference(Clone)");
            Assert.True(game.Get<Image>("Picture2/Difference(Clone)/Circle").enabled);
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.False(game.Active("ButtonNext"));
            game.Do("wait 1.5");
            Assert.True(game.Active("ButtonNext"));
            Assert.False(game.Active("ButtonHome"));
            Assert.False(game.Active("PopUpFindTheDifference"));
            Assert.False(game.Active("HandTutorial"));
            Assert.True(game.Playing(AudioName.LevelDone));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void UndoAndRedoRestoreColoursInBothDirections()
        {
            var game = OpenBook(ToLearn());
            var (figure, along, detail) = Parts(game);
            // One tap on the figure colours the figure, along and detail, and one undo whitens all
            // three, so the tap made a single step. Redo gives back blue and the detail's
            // interactionColor.
            Tap(game, figure).Do("tap ButtonUndo");
            Assert.Equal(new[] { White, White, White }, new[] { ColorOf(game, figure), ColorOf(game, along), ColorOf(game, detail) });
            game.Do("tap ButtonRedo");
            Assert.Equal(Blue, ColorOf(game, figure));
            Assert.Equal(Blue, ColorOf(game, along));
            Assert.Equal(game.Get<ColorizeDefault>(detail).interactionColor, ColorOf(game, detail));

            // A ColorizeDefault part records its own step on the camera's UndoController.
            game.Do("tap ButtonUndo");
            Tap(game, detail);
            Assert.Equal(game.Get<ColorizeDefault>(detail).interactionColor, ColorOf(game, detail));
            game.Do("tap ButtonUndo");
            Assert.Equal(White, ColorOf(game, detail));
            game.Do("tap ButtonRedo");
            Assert.Equal(game.Get<ColorizeDefault>(detail).interactionColor, ColorOf(game, detail));
        }

        [Fact]
        public void AColourTapRecordsAStepOnlyWhenTheColourChanges()
        {
            var game = OpenBook(ToLearn());
            var (_, _, detail) = Parts(game);
            // Sky stays white after a tap, and repeated taps on Ground and on the detail change
            // nothing the second time. So only two steps are recorded, and two undos whiten both.
            Tap(game, "Sky");
            Assert.Equal(White, ColorOf(game, "Sky"));
            Tap(game, "Ground");
            Tap(game, "Ground");
            Tap(game, detail);
            Tap(game, detail);
            Assert.Equal(2, game.Log.Count(l => l.StartsWith("Add step")));
            game.Do("tap ButtonUndo", "tap ButtonUndo");
            Assert.Equal(White, ColorOf(game, detail));
            Assert.Equal(White, ColorOf(game, "Ground"));
        }

        [Fact]
        public void DoneClearsTheStepsOfTheClosedPage()
        {
            var game = OpenBook(ToLearn());
            // The page is closed with Done after an undo and a new colouring. After it reopens,
            // Redo has nothing to replay (no "Redo last step") and Undo raises nothing, with
            // Ground white.
            Tap(game, "Ground").Do("tap ButtonUndo");
            Tap(game, "Ground").Do("tap ButtonDone", "wait 1.5");
            OpenBook(game).Do("tap ButtonRedo", "tap ButtonUndo");
            Assert.False(game.Logged("Redo last step"));
            Assert.Equal(White, ColorOf(game, "Ground"));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void AMiniGameIsCountedOnceHoweverOftenItReports()
        {
            var game = ToLearn().Do("tap ButtonDrawing", "wait 1", "tap ButtonFinish", "wait 1.5",
                "tap ButtonDrawing", "wait 1", "tap ButtonFinish", "wait 1.5",
                "tap ButtonFindTheDifference", "wait 1", "tap Picture1/Difference(Clone)", "tap Picture2/Difference(Clone)", "wait 1.5");
            // Drawing finished twice plus find the difference logs three reports, yet the level
            // does not end, because the colouring book is still undone. The hand tutorial moves to
            // ButtonColoringBook, and Done there ends the level.
            Assert.Equal(3, game.Log.Count(l => l.StartsWith("Learn mini game doned")));
            Assert.False(game.Logged("GameFinish"));
            Assert.False(game.Active("ButtonFindTheDifference/HandTutorial"));
            Assert.True(game.Active("ButtonColoringBook/HandTutorial"));
            OpenBook(game).Do("tap ButtonDone", "wait 1.5");
            Assert.True(game.Logged("[activity] GameFinish"));
        }
    }
}
