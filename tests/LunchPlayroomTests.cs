// The lunch and playroom activities played through the player's commands, then the rules they
// rest on: each Game.Effect_* through ItemEffect, and PotionDragScript's limits and glide back.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LunchPlayroomTests
    {
        /// <summary>
        /// Starts a fresh game at the main menu, taps the activity button and then the baby,
        /// waiting 4 s after each tap. MenuTests shows each of these scene changes taking about 2.2
        /// s through LoadingScene.
        /// </summary>
        static Game Activity(string button, string baby) =>
            new Game().ToMainMenu().Do("tap " + button, "wait 4", "tap " + baby, "wait 4");

        /// <summary>
        /// Fades in these tests work on the Image color's alpha: 0 is invisible and 1 is fully
        /// shown.
        /// </summary>
        static float Alpha(Game game, string name) => game.Get<Image>(name).color.a;
        /// <summary>
        /// The layer defaults to the base layer 0. Rails also plays a second layer, 1, which holds
        /// the ramp states.
        /// </summary>
        static bool Is(Game game, string animator, string state, int layer = 0) =>
            game.Get<Animator>(animator).GetCurrentAnimatorStateInfo(layer).IsName(state);

        [Fact]
        public void LunchRunsItsMiniGamesAndFoodFadesToLevelDone()
        {
            var game = Activity("ButtonLunch", "BabyGirl");
            Assert.Equal("Gameplay_Lunch", game.Scene);
            // The baby's first wish is porridge, shown as the Thought sprite.
            Assert.Equal("ThoughtPorridge", game.Get<Image>("Thought").sprite.name);
            // The stove knob is tapped twice, around a 3 s wait: once before the milk and spoon go
            // in and once before the butter and mixer. The 5.5 s wait lets the pot reach its mixer
            // state and the cooking pop-up close.
            game.Do("tap ButtonCook", "wait 1.5", "tap StoveKnob", "drag MilkJug Pot", "drag CookingSpoon Pot", "wait 3",
                "tap StoveKnob", "drag Butter Pot", "drag Mixer Pot", "wait 5.5");
            Assert.True(Is(game, "Pot", "CornPoridge_Mixer"));
            Assert.False(game.Active("PopUpCooking"));
            Assert.True(game.Get<Image>("Poridge").enabled);

            // The water jug drag has to fill MilkBottleFill to nearly full alpha, above 0.99,
            // before powder, teat and cap are added.
            game.Do("drag Spoon Mouth", "wait 3", "tap ButtonMilk", "wait 1.5", "drag WaterJug MilkBottle 1.2");
            Assert.True(Alpha(game, "MilkBottleFill") > 0.99f);
            game.Do("drag MilkPowder MilkBottle", "drag BottleTeat MilkBottle", "drag BottleCap MilkBottle", "wait 1.5",
                "drag Bottle Mouth", "wait 2");
            Assert.False(game.Active("PopUpMilk"));
            // Once the bottle is drunk, the Thought sprite is cleared and a smear shows at full
            // alpha. Wiping it with the napkin takes it below 0.05 and brings up the banana wish.
            Assert.Null(game.Get<Image>("Thought").sprite);
            Assert.True(game.Active("Smear") && Alpha(game, "Smear") >= 1f);
            game.Do("drag Napkin Face 1.2");
            Assert.True(Alpha(game, "Smear") < 0.05f);
            Assert.Equal("ThoughtBanana", game.Get<Image>("Thought").sprite.name);

            game.Do("drag Banana Mouth", "wait 2.5", "drag Napkin Face 1.2", "tap ButtonMangoMilk", "wait 1.5",
                "drag MilkCarton Blender 1.2", "drag MangoCubes Blender", "drag BlenderLid Blender", "drag BlenderCap Blender", "wait 1.5",
                "drag MangoMilk Bowl", "wait 2");
            Assert.True(game.Active("BowlFood"));
            // The mango milk leaves a fresh smear at full alpha, so each food here is followed by
            // a napkin wipe.
            Assert.True(Alpha(game, "Smear") >= 1f);
            game.Do("drag Napkin Face 1.2", "tap ButtonJuice", "wait 4.6", "drag Glass Mouth", "wait 3.6");
            // Drinking the juice alone does not finish the level. The finish is logged only after
            // the last smear is wiped.
            Assert.False(game.Logged("[activity] GameFinish"));
            game.Do("drag Napkin Face 1.2");
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.True(game.Active("ButtonNext") && !game.Active("ButtonHome"));
            Assert.True(game.Playing(AudioName.LevelDone));
            // Beyond the finish, the whole run must write no error or warning lines.
            Assert.DoesNotContain(game.Log, l => l.Contains("[error]") || l.Contains("[warning]"));
        }

        [Fact]
        public void PlayroomFixesTheRobotPutsTheHatOnAndTheToyGlidesBack()
        {
            // The extra 4 s wait lets the playroom settle with the ramp still in RampClosed on
            // layer 1.
            var game = Activity("ButtonPlayroom", "BabyBoy").Do("wait 4");
            Assert.True(Is(game, "Rails", "RampClosed", 1));
            // Plugging in starts TrainIdle on layer 0 and opens the ramp on layer 1 at the same
            // time, and the broken-robot sound plays.
            game.Do("drag Plug Socket");
            Assert.True(Is(game, "Rails", "TrainIdle") && Is(game, "Rails", "RampOpen", 1));
            Assert.True(game.Playing(AudioName.RobotBroken));
            // A tap right after plugging in leaves the plunger pop-up closed. The tap made 4 s
            // later leads into the plunger drag, after which the pop-up is gone and the robot is
            // idle.
            game.Do("tap Robot");
            Assert.False(game.Active("PopUpPlunger"));
            game.Do("wait 4", "tap Robot", "wait 1", "drag Plunger RobotPipe", "wait 1.5");
            Assert.False(game.Active("PopUpPlunger"));
            Assert.True(Is(game, "Robot", "RobotIdle"));

            var toy = game.Find("Toy").transform;
            // The local start position is kept so that the glide back after release can be checked
            // against it.
            Vector2 start = toy.localPosition;
            // Moving the pointer to 1919, 1079, past the top-right corner, clamps the toy to
            // RightLimit's x and TopLimit's y, to 2 decimal places, while the bear is in BearHat.
            game.Do("wait 4.5", "press Toy", "move 1919 1079", "wait 1");
            Assert.True(Is(game, "Bear", "BearHat"));
            Assert.Equal(game.Find("RightLimit").transform.position.x, toy.position.x, 2);
            Assert.Equal(game.Find("TopLimit").transform.position.y, toy.position.y, 2);
            game.Do("release", "wait 2", "drag Hat HatTarget");
            // Two seconds after release the toy is back at its start. The hat dropped on HatTarget
            // sits exactly on it, the bear is idle again and the level finishes.
            Assert.Equal(start, (Vector2)toy.localPosition);
            Assert.Equal((Vector2)game.Find("HatTarget").transform.position, (Vector2)game.Find("Hat").transform.position);
            Assert.True(Is(game, "Bear", "BearIdle"));
            Assert.True(game.Logged("[activity] GameFinish"));
            Assert.True(game.Active("ButtonNext") && !game.Active("ButtonHome"));
        }

        [Fact]
        public void EachEffectDoesItsWorkThroughItemEffect()
        {
            var game = new Game().ToMainMenu();
            // Builds a UI object with an Image, a uniform scale and the given active state. Parts
            // that the effects must show or grow therefore start inactive or at scale 0.
            GameObject Part(string name, bool active = true, float scale = 1f)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.AddComponent<Image>();
                go.transform.localScale = Vector3.one * scale;
                go.SetActive(active);
                return go;
            }
            var anim = Part("Anim", false);
            // The Animator gets Idle and Wave states on an inactive object, so the effect has to
            // activate it before Wave can play.
            anim.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController("A").State("Idle").State("Wave");
            var particles = Part("Particles").AddComponent<ParticleSystem>();
            // One part per EffectType, in its order; the sound has none.
            var parts = new[] { Part("Shown", false), Part("Hidden"), Part("FadeIn", false), Part("ByIn"), Part("FadeOut"), Part("ByOut"),
                anim, particles.gameObject, null, Part("Grow", scale: 0f), Part("Shrink") };
            // The holder stays inactive while ItemEffect is added and filled. Unity runs Awake and
            // OnEnable only on activation, so the component sees the filled effects array.
            var holder = new GameObject("Effects");
            holder.SetActive(false);
            var effects = holder.AddComponent<ItemEffect>();
            // Every EffectType gets one entry whose part sits at the type's own index. All entries
            // share 0.5 s, 0.25, true, "Wave" and LevelDone.
            effects.effects = Enum.GetValues(typeof(EffectType)).Cast<EffectType>().Select(t => new EffectParameters
            {
                effectType = t, gameObject = parts[(int)t], duration = 0.5f, normalizedValue = 0.25f,
                boolValue = true, stringValue = "Wave", audioName = AudioName.LevelDone,
            }).ToArray();
            holder.SetActive(true);
            game.Do("wait 0.1");
            effects.ExecuteAllEffects();
            float A(int i) => parts[i].GetComponent<Image>().color.a;
            // Right after ExecuteAllEffects, the by-value fades have already moved: ByIn to the
            // normalized value 0.25 and ByOut to 1 − 0.25 = 0.75.
            Assert.Equal(0.25f, A(3), 3);
            Assert.Equal(0.75f, A(5), 3);
            // 0.8 s is longer than the 0.5 s duration. By then Shown is active, Hidden is
            // inactive, FadeIn is fully opaque, FadeOut is at zero, Grow has reached scale 1 and
            // Shrink scale 0.
            game.Do("wait 0.8");
            Assert.True(parts[0].activeSelf && !parts[1].activeSelf);
            Assert.True(parts[2].activeSelf && A(2) >= 1f && A(4) <= 0f);
            Assert.True(anim.activeSelf && anim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wave"));
            Assert.True(particles.isPlaying && game.Playing(AudioName.LevelDone));
            Assert.Equal(Vector3.one, parts[9].transform.localScale);
            Assert.Equal(Vector3.zero, parts[10].transform.localScale);
        }

        [Fact]
        public void FreeDragToyKeepsInsideItsLimitsAndGlidesBackOnlyWhenSet()
        {
            var game = Activity("ButtonPlayroom", "BabyGirl");
            var toy = game.Find("Toy").transform;
            // Moving to 0, 0, past the bottom-left corner, clamps the toy to LeftLimit's x and
            // BotLimit's y.
            game.Do("press Toy", "move 0 0", "wait 1");
            Assert.Equal(game.Find("LeftLimit").transform.position.x, toy.position.x, 2);
            Assert.Equal(game.Find("BotLimit").transform.position.y, toy.position.y, 2);
            // With returnToStartPosition off before release, the toy stays where it was dropped
            // instead of gliding back as it does in the playroom test.
            toy.GetComponent<PotionDragScript>().returnToStartPosition = false;
            Vector2 dropped = toy.position;
            game.Do("release", "wait 2");
            Assert.Equal(dropped, (Vector2)toy.position);
        }
    }
}
