/*
 * Calls small helpers directly on objects built in the test with Build, with a game at the main
 * menu so its managers exist. The checks cover string markup helpers, a seeded list shuffle, a
 * generic singleton, PuzzleSlot, ComplexDrawable, muting, Menu, a random-start state behaviour and
 * log switching. A second test shows that LevelManagerBase counts each item of a phase once, and
 * that ResetLevel allows the counting to start over.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The small public parts, each run once where no scene runs it.</summary>
    public class SmallPartsTests
    {
        [Fact]
        public void SmallPartsDoTheirWork()
        {
            var game = new Game().ToMainMenu();

            // The inner call wraps first, so Bold ends up inside Sized, and Italics ends up inside
            // Colored.
            Assert.Equal("<size=48><b>Hit</b></size>", "Hit".Bold().Sized(48));
            Assert.Equal("<color=Red><i>x</i></color>", "x".Italics().Colored(Colors.Red));
            var a = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
            var b = new List<int>(a);
            // Two equal lists shuffled with the same seed, 7, come out in the same order.
            a.Shuffle(7);
            b.Shuffle(7);
            Assert.Equal(a, b);
            Assert.Same(Singleton<List<int>>.Get(), Singleton<List<int>>.Get());

            var slot = Build.Ui("Slot", null).Add<PuzzleSlot>();
            // With no desiredSprite set and no child, RightSprite is false. It turns true once
            // desiredSprite is set and a child Image built with the same name is added.
            Assert.False(slot.RightSprite());
            slot.desiredSprite = Build.Sprite("Piece");
            Build.Ui("Piece", slot.transform).Image("Piece");
            Assert.True(slot.RightSprite());

            var holder = Build.Obj("AnimationHolder");
            var part = Build.Obj("Wall", holder.transform).Add<SpriteRenderer>();
            var window = Build.Obj("WallWindow", holder.transform).Add<SpriteRenderer>();
            var complex = part.gameObject.Add<ComplexDrawable>();
            // FillList("Wall") picks up the WallWindow renderer under the same holder, so painting
            // colors it and ResetColors turns it back to white. After ClearList, painting no
            // longer reaches it.
            complex.FillList("Wall");
            complex.PaintObjects(Color.red);
            Assert.Equal(Color.red, window.color);
            complex.ResetColors();
            Assert.Equal(Color.white, window.color);
            complex.ClearList();
            complex.PaintObjects(Color.red);
            Assert.Equal(Color.white, window.color);

            // Muting and unmuting switch the global AudioListener.pause on and off.
            SoundManager.Instance.MuteAllSounds();
            Assert.True(AudioListener.pause);
            SoundManager.Instance.UnmuteAllSounds();
            Assert.False(AudioListener.pause);

            var menu = game.Get<Menu>("PopUpMessage");
            menu.gameObject.SetActive(true);
            // ResetObject deactivates the pop-up, and DisableObject deactivates the object it is
            // given by name.
            menu.ResetObject();
            Assert.False(game.Active("PopUpMessage"));
            menu.DisableObject("RateButton");
            Assert.False(game.Active("RateButton"));

            // The random start of a 20 s state lies within it, so the state has not ended a frame later.
            Random.seed = 1;
            var flicker = Build.Obj("Flicker").Animator(new AnimatorController("Flicker").State("Out")
                .State("Flicker", 20f, 0, "Out").Behaviour<SMB_StartFromRandomFrame>("Flicker"));
            flicker.Play("Flicker");
            game.Do("wait 0.04");
            Assert.True(flicker.GetCurrentAnimatorStateInfo(0).IsName("Flicker"));

            // Once DisableLog has run, Debug.Log adds no line to the captured log.
            Object.FindObjectOfType<GlobalVariables>().DisableLog();
            int lines = game.Log.Count;
            Debug.Log("not written");
            Assert.Equal(lines, game.Log.Count);
        }

        [Fact]
        public void ResetLevelStartsTheLevelOverAfterItsEnd()
        {
            var game = new Game().ToMainMenu();
            var level = Build.Obj("Level").Add<LevelManagerBase>();
            // The single phase has one item slot, so only the first action is counted: the second
            // call adds no "Level Action" line.
            level.levelConfig = new[] { new Phase { itemsInPhase = new GameObject[1] } };
            level.ActionDoneInPhase();
            level.ActionDoneInPhase();
            Assert.Single(game.Log, l => l.StartsWith("Level Action"));
            // After ResetLevel the same action is counted again, so the exact line appears twice
            // in total.
            level.ResetLevel();
            level.ActionDoneInPhase();
            Assert.Equal(2, game.Log.FindAll(l => l == "Level Action 0 done in phase 0").Count);
        }
    }
}
