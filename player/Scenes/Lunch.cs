// Scene Gameplay_Lunch: the baby at the table. The table's buttons and items, the pop-up mini games
// (PopUpCooking with MiniGameCooking; PopUpMilk and PopUpMangoMilk with MiniGamePrepareMilk), all
// raising one GameEvent heard by LunchLevelManager, and the targets: the mouth (one target per
// feeding item; items that reset their targets share one), the bowl (its food shows when done) and
// the face (its ItemEffect fades the food smear in; the napkin staying on it fades the smear out).
// Resource: EffectsPool.
using System.Linq;
using UnityEngine;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Builds the Lunch activity: the camera, canvas, Home and Next (to Gameplay_Playroom), a
    /// LunchLevelManager, and targets on the character holder. It also adds a table of tap buttons
    /// and draggable items under AspectFix and three mini-game pop-ups. Targets and tap buttons
    /// call the manager's ActionDoneInPhase directly, while the mini games raise the MiniGameDone
    /// GameEvent, whose listener on the manager makes the same call. The four level phases list, in
    /// order, the buttons, pop-ups and items for porridge, banana, mango milk and juice. Register
    /// separately makes the EffectsPool resource.
    /// </summary>
    public static class LunchScene
    {
        public static void Build()
        {
            var (menu, holder, home, next) = Common.Activity("Gameplay_Playroom");
            var manager = Obj("LevelManager").Add<LunchLevelManager>();
            manager.characterHolder = holder;
            manager.buttonHome = home;
            manager.buttonNext = next;
            // One thought sprite per phase, in phase order: ThoughtPorridge, ThoughtBanana,
            // ThoughtMangoMilk, ThoughtJuice.
            manager.thoughts = new[] { "Porridge", "Banana", "MangoMilk", "Juice" }.Select(t => Sprite("Thought" + t)).ToArray();
            var done = Common.PhaseEvent(manager, "MiniGameDone");
            var popUps = menu.transform.Find("PopUps");

            var mouth = Ui("Mouth", holder, 0, 120, 160, 100);
            // Goal adds a component each time, so Mouth carries three separate target components,
            // each reporting to the manager.
            TargetCondition_FinishAfterPeriodOfTime spoonT = Goal(mouth, manager), bananaT = Goal(mouth, manager), glassT = Goal(mouth, manager);
            // The face target waits 1 second instead of the default 0.2.
            var face = Common.Target("Face", holder, 0, 160, 300, 250, 1f, manager);
            Ui("Smear", face.transform, 0, -40, 200, 100, false).Image("FoodSmear");
            face.effectTriggerEnum = EEffectTriggerEnum.WhileItemStays;
            // The target's effect lives in a separate ItemEffect on the Wipe child and applies
            // FadeOutByAmount to the face object.
            face.targetEffects = Effects(Obj("Wipe", face.transform), Fx(EffectType.FadeOutByAmount, face.gameObject));
            // A second ItemEffect on the face itself, with no target object: FadeIn (delay 0.5 s,
            // 1 s long), FadeOut (no delay, 1 s) and FadeIn (delay 1 s, 1 s).
            Effects(face.gameObject, Fx(EffectType.FadeIn, null, 0.5f, 1f), Fx(EffectType.FadeOut, null, 0f, 1f), Fx(EffectType.FadeIn, null, 1f, 1f));

            var aspectFix = Stretch("AspectFix", menu.transform);
            // At this point the canvas runs TransitionScreenHolder, CharacterHolder, PopUps,
            // UIButtonsHolder. Index 2 slots AspectFix between CharacterHolder and PopUps, so the
            // table draws over the baby but under the pop-ups.
            aspectFix.transform.SetSiblingIndex(2);
            var table = Ui("Table", aspectFix.transform, 0, -380, 1800, 300).transform;
            // A 120 × 120 button that plays the click sound and then reports the action to the
            // manager; only ButtonCook starts active.
            GameObject Tap(string name, Transform parent, float x, float y, bool active) =>
                Ui(name, parent, x, y, 120, 120, active).Button((menu, "ButtonClickSound", null), (manager, "ActionDoneInPhase", null)).gameObject;
            // Wraps Common.Item: draggable, one target, an optional hidden content image 30 above
            // centre, and the item itself starts inactive.
            GameObject Item(string name, Transform parent, float x, float y, TargetConditionBase target, string content = null)
            {
                var item = Common.Item(name, parent, x, y, true, target).gameObject;
                if (content != null) Ui(content, item.transform, 0, 30, 80, 60, false).Image(content);
                item.SetActive(false);
                return item;
            }

            var cook = Tap("ButtonCook", table, -800, 0, true);
            var jar = Ui("Jar", table, -560, 0, 300, 200);
            jar.Animator(new AnimatorController("Jar").State("JarIdle").State("JarSpill"));
            Ui("Poridge", jar.transform).Image("Poridge").enabled = false;
            // The spoon and the bottle below both use spoonT, so either one dropped on the mouth
            // finishes the same target.
            var spoon = Item("Spoon", jar.transform, 100, 0, spoonT, "SpoonFood");
            var milkButton = Tap("ButtonMilk", jar.transform, -100, 0, false);
            var bottle = Item("Bottle", table, -300, 0, spoonT, "BottleMilk");
            var napkin = Item("Napkin", table, 300, 0, face);
            var banana = Item("Banana", table, 450, 0, bananaT);

            // The bowl reports after 0.2 s, and once done its ItemEffect activates BowlFood; the
            // mango-milk item below is the one aimed at it.
            var bowl = Common.Target("Bowl", table, 0, 100, 200, 120, 0.2f, manager);
            var bowlFood = Ui("BowlFood", bowl.transform, 0, 0, 160, 80, false);
            Ui("BowlFoodColor", bowlFood.transform, 0, 0, 160, 80).Image("BowlFood");
            bowl.effectTriggerEnum = EEffectTriggerEnum.OnTargetDone;
            bowl.targetEffects = Effects(bowl.gameObject, Fx(EffectType.Activate, bowlFood));
            var mango = Ui("MangoHolder", table, 620, 0, 200, 200).transform;
            Ui("Mango", mango).Image("Mango");
            var mangoButton = Tap("ButtonMangoMilk", mango, 0, 0, false);
            // Its holder starts inactive, 200 above the mango.
            var mangoMilk = Item("MangoMilk", Ui("MangoMilkHolder", table, 620, 200, 200, 200, false).transform, 0, 0, bowl, "MangoMilkContent");
            var juice = Ui("JuiceHolder", table, 800, 0, 200, 300);
            juice.Animator(new AnimatorController("Juice").State("JuiceIdle").State("Juice_Pour", 4.5f));
            var juiceButton = Tap("ButtonJuice", juice.transform, 0, 0, false);
            var glass = Item("Glass", juice.transform, 0, 150, glassT);

            var cooking = Cooking(popUps, done);
            var milk = Milk("PopUpMilk", popUps, done, "MilkBottle", "WaterJug", "MilkPowder", "BottleTeat", "BottleCap");
            var mangoMilkPopUp = Milk("PopUpMangoMilk", popUps, done, "Blender", "MilkCarton", "MangoCubes", "BlenderLid", "BlenderCap");
            // The three pop-ups are appended after the dialog and message, so the canvas's own
            // entries keep their places.
            menu.disabledObjects = menu.disabledObjects.Concat(new[] { cooking, milk, mangoMilkPopUp }).ToArray();
            // Each later phase ends with the napkin, so the face can be wiped after every food.
            manager.levelConfig = new[]
            {
                Phase(cook, cooking, spoon, milkButton, milk, bottle, napkin),
                Phase(banana, napkin),
                Phase(mangoButton, mangoMilkPopUp, mangoMilk, napkin),
                Phase(juiceButton, glass, napkin),
            };
        }

        /// <summary>The cooking pop-up: the stove knob (turned on, then off) and four items that go
        /// into the pot, each with its own target on the pot.</summary>
        static GameObject Cooking(Transform popUps, GameEvent done)
        {
            var popUp = Common.PopUp("PopUpCooking", popUps);
            var game = Ui("Cooking", popUp.Child("AnimationHolder/Body").transform, 0, 0, 1400, 800).Add<MiniGameCooking>();
            game.actionDoneInPhase = done;
            var pot = Ui("Pot", game.transform, 0, 0, 400, 300);
            pot.Image("Pot");
            // Four pot states, one each for idle, steaming, spoon and mixer.
            game.pot = pot.Animator(new AnimatorController("Pot").State("CornPoridge_Idle").State("CornPoridge_Steaming")
                .State("CornPoridge_Spoon").State("CornPoridge_Mixer"));
            // The knob reports straight to the game with no click sound; it appears twice in the
            // phase below, first to turn the stove on and fourth to turn it off.
            var knob = Ui("StoveKnob", game.transform, 0, -300).Button((game, "ActionDoneInPhase", null)).gameObject;
            // Every call adds a new target to the pot, so the pot ends up with four, one per item;
            // these items are not draggable.
            GameObject Item(string name, float x) => Common.Item(name, game.transform, x, 250, false, Goal(pot, game)).gameObject;
            game.levelConfig = new[] { Phase(knob, Item("MilkJug", -500), Item("CookingSpoon", -250), knob, Item("Butter", 250), Item("Mixer", 500)) };
            return popUp;
        }

        /// <summary>A milk pop-up: four items that go into the vessel; the first fills it as it
        /// stays; the last two share a target.</summary>
        static GameObject Milk(string name, Transform popUps, GameEvent done, string vesselName, params string[] items)
        {
            var popUp = Common.PopUp(name, popUps);
            // The game object's name is the pop-up's name with PopUp swapped out, for example
            // PopUpMilk becomes MiniGameMilk.
            var game = Ui(name.Replace("PopUp", "MiniGame"), popUp.Child("AnimationHolder/Body").transform, 0, 0, 1400, 800).Add<MiniGamePrepareMilk>();
            game.miniGameFinished = done;
            var vessel = Ui(vesselName, game.transform, 0, -50, 300, 400);
            Ui(vesselName + "Fill", vessel.transform, 0, -50, 200, 250, false).Image(vesselName + "Fill");
            // A 1-second target whose WhileItemStays effect on FillEffect fades the vessel in by
            // amount while the first item stays on it.
            var fill = Goal(vessel, game, 1f);
            fill.effectTriggerEnum = EEffectTriggerEnum.WhileItemStays;
            fill.targetEffects = Effects(Obj("FillEffect", vessel.transform), Fx(EffectType.FadeInByAmount, vessel));
            var last = Goal(vessel, game);
            // The third and fourth items share last, so a single target finishes for either; the
            // vessel holds three targets in all.
            var targets = new[] { fill, Goal(vessel, game), last, last };
            // Item i sits at x = -450 + 300·i, that is -450, -150, 150 and 450, and only item 0 is
            // draggable.
            game.levelConfig = new[] { Phase(items.Select((n, i) => Common.Item(n, game.transform, -450 + 300 * i, 250, i == 0, targets[i]).gameObject).ToArray()) };
            return popUp;
        }

        /// <summary>A target component on an existing object; done calls manager.ActionDoneInPhase.</summary>
        static TargetCondition_FinishAfterPeriodOfTime Goal(GameObject on, LevelManagerBase manager, float period = 0.2f)
        {
            // Adds to the object as is, so repeated calls stack target components on the same
            // object.
            var target = on.Add<TargetCondition_FinishAfterPeriodOfTime>();
            target.periodOfTime = period;
            target.event_TargetDone.On(manager, "ActionDoneInPhase");
            return target;
        }

        static Phase Phase(params GameObject[] items) => new Phase { itemsInPhase = items };

        static ItemEffect Effects(GameObject go, params EffectParameters[] effects) => go.Add<ItemEffect>(e => e.effects = effects);

        /// <summary>
        /// Delay and duration default to 0 when not given.
        /// </summary>
        static EffectParameters Fx(EffectType type, GameObject on, float delay = 0f, float duration = 0f) =>
            new EffectParameters { effectType = type, gameObject = on, delay = delay, duration = duration };

        /// <summary>The resources this scene loads: EffectsPool, one entry per Game.Effect_* script in
        /// the order of EffectType (script assets are text assets).</summary>
        public static void Register()
        {
            // Enum.GetNames lists members sorted by value, so each entry matches its EffectType;
            // for example FadeIn gives a TextAsset named Effect_FadeIn.
            Resources.Register("EffectsPool", () => Asset<Game.EffectsPool>("EffectsPool", p =>
                p.effects = System.Enum.GetNames(typeof(EffectType)).Select(n => (Object)new TextAsset { name = "Effect_" + n }).ToList()));
        }
    }
}
