// Scene Gameplay_Playground: PlaygroundLevelManager with the castle holder (Level0…Level3, each
// with its ItemEffect), the sand pile, the sand bucket that builds each castle level, the castle
// pop-up (PopUpCastleBuild), then the swing and the slides that figures slide down to slideEndPos.
using System.Collections.Generic;
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class PlaygroundScene
    {
        static EffectParameters Fx(EffectType type, float duration = 0.5f, float delay = 0f) =>
            new EffectParameters { effectType = type, duration = duration, delay = delay };

        static ItemEffect Effects(GameObject go, params EffectParameters[] effects)
        {
            var e = go.Add<ItemEffect>();
            e.effects = effects;
            return e;
        }

        static Phase Phase(params Component[] items) => new Phase { itemsInPhase = System.Array.ConvertAll(items, i => i.gameObject) };

        public static void Build()
        {
            var (menu, characterHolder, home, next) = Common.Activity("Gameplay_Birthday");
            var play = Stretch("Playground", menu.transform).transform;
            play.SetSiblingIndex(1);

            // The castle comes before the manager, so the levels' ItemEffect has started when the
            // manager's Start hides them. Level0 is the base, the others hold the parts the pop-up
            // dresses; Level2 is washed away (effect 1) and built again.
            var castle = Ui("CastleHolder", play, -500, -150, 300, 400).transform;
            var levels = new List<UnityEngine.UI.Image>[4];
            string[] parts = { "Base", "Tower", "Roof", "Flag" };
            for (int i = 0; i < 4; i++)
            {
                var level = Ui("Level" + i, castle, 0, -150 + 100 * i, 300, 100);
                levels[i] = new List<UnityEngine.UI.Image>();
                for (int j = 0; j < (i == 0 ? 1 : 2); j++)
                    levels[i].Add(Ui(parts[i] + j, level.transform, i == 0 ? 0 : -100 + 200 * j, 0, i == 0 ? 300 : 100, 100).Image("Castle" + parts[i] + "0"));
                if (i == 2) Effects(level, Fx(EffectType.FadeIn), Fx(EffectType.FadeOut, 0.5f, 0.5f));
                else Effects(level, Fx(EffectType.FadeIn));
            }

            var manager = Obj("LevelManager").Add<PlaygroundLevelManager>();
            manager.characterHolder = characterHolder;
            manager.castleHolder = castle;
            manager.buttonHome = home;
            manager.buttonNext = next;
            manager.thoughts = new[] { Sprite("ThoughtCastle"), Sprite("ThoughtCastleDone"), Sprite("ThoughtSlide") };

            var sandPile = Ui("SandPile", play, -500, -350, 300, 100);
            Ui("Sand", sandPile.transform, 0, 0, 300, 100, active: false).Image("SandPile");
            Effects(sandPile, Fx(EffectType.FadeIn, 1f), Fx(EffectType.FadeOut));
            manager.sandPile = sandPile;

            var castleSpot = Common.Target("CastleSpot", play, -500, -150, 300, 400, 0.3f, manager);
            var bucket = Common.Item("Bucket", play, -850, -400, true, castleSpot);

            // The castle pop-up: category buttons pick the panel of item buttons (each with its
            // ItemImage); the item dresses the castle's base, towers, roofs or flags.
            var popUp = Common.PopUp("PopUpCastleBuild", menu.transform.Find("PopUps"));
            var body = popUp.Child("AnimationHolder/Body").transform;
            var build = body.gameObject.Add<PopUpCastleBuild>();
            build.actionDoneInPhase = Common.PhaseEvent(manager);
            build.categoriesHolder = Ui("CategoriesHolder", body, 0, -250, 1200, 200).transform;
            var categories = Ui("CategoryButtons", body, 0, 350, 1200, 150).transform;
            for (int i = 0; i < 4; i++)
            {
                Ui("Category" + parts[i], categories, -450 + 300 * i, 0, 150, 150).Button((build, "SelectCategory", null));
                var panel = Ui("Panel" + parts[i], build.categoriesHolder, 0, 0, 1200, 200, active: i == 0);
                for (int j = 0; j < 3; j++)
                {
                    var item = Ui(parts[i] + "Item" + j, panel.transform, -300 + 300 * j, 0, 150, 150);
                    item.Button((build, "SelectItem", null));
                    Ui("ItemImage", item.transform, 0, 0, 120, 120).Image("Castle" + parts[i] + j);
                }
            }
            build.castleBase = levels[0][0];
            build.castleTowers = levels[1].ToArray();
            build.castleRoofs = levels[2].ToArray();
            build.decorations = levels[3].ToArray();
            Ui("ButtonDone", body, 700, 350, 150, 150).Button((build, "CastleDone", null));
            var disabled = new List<GameObject>(menu.disabledObjects) { popUp };
            menu.disabledObjects = disabled.ToArray();

            // The swing: its animator swings; the figure put on it shrinks away into the swing.
            var swing = Ui("Swing", play, 450, 150, 300, 400);
            swing.Image("Swing");
            swing.Animator(new AnimatorController("Swing").State("Idle").State("Swinging", 5f, 0, "Idle"));
            var seat = Common.Target("SwingSeat", swing.transform, 0, -100, 200, 150, 0.3f, manager);

            // Figures that slide: their animator plays Action_Slide while the manager moves them.
            var figureController = new AnimatorController("Figure").State("Idle").State("Action_Slide", 1f, 0, "Idle");
            ItemDrag Figure(string name, TargetConditionBase target)
            {
                var figure = Common.Item(name, play, 850, -400, false, target);
                figure.gameObject.SetActive(false);
                Ui("AnimationHolder", figure.transform, 0, 0, 120, 120).Animator(figureController);
                return figure;
            }
            var onSwing = Figure("FigureSwing", seat);
            var shrink = onSwing.gameObject.Add<ItemEffect_MethodBased>();
            shrink.effectType = BasicEffectType.ScaleOut;
            seat.event_TargetDone.On(shrink, "ExecuteEffect");
            var castleSlide = Figure("FigureCastleSlide", Common.Target("CastleSlideTop", play, -250, 150, 150, 150, 0.3f, manager));
            var sideSlide = Figure("FigureSideSlide", Common.Target("SideSlideTop", play, 750, 250, 150, 150, 0.3f, manager));
            var ernie = Figure("Ernie", Common.Target("ErnieSlideTop", play, 150, 300, 150, 150, 0.3f, manager));
            manager.slideEndPos = Ui("SlideEnd", play, 550, -350, 100, 100).transform;

            // Castle phases 0…4: the bucket, then the pop-up; phase 5: the swing and the slides.
            var castlePhase = Phase(bucket, popUp.transform);
            manager.levelConfig = new[] { castlePhase, castlePhase, castlePhase, castlePhase, castlePhase,
                Phase(onSwing, castleSlide, sideSlide, ernie) };
        }
    }
}
