// Scene Gameplay_Bathroom: the bath of BathroomLevelManager (the diaper off, bubbles, the faucet,
// soap, the duck, sponge, shampoo, the water cup, the shower, the towel and the onesie pick-list),
// its progress bar, and the tutorial hand that shows the first drag.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class BathroomScene
    {
        public static void Build()
        {
            var (menu, holder, home, next) = Common.Activity("Gameplay_Sleep");
            var manager = Obj("LevelManager").Add<BathroomLevelManager>();
            var done = Common.PhaseEvent(manager);
            var items = SleepScene.Items(menu);
            // Local helper that fixes the manager and the item holder, so each call below gives
            // only a name, a start position, whether the item starts shown, and a target position.
            // The period defaults to 0.2, and the soap, sponge, shampoo, cup and towel pass 1.
            ItemDrag Drag(string name, float x, float y, bool shown, float tx, float ty, float period = 0.2f) =>
                SleepScene.Drag(manager, items, name, x, y, shown, tx, ty, period);

            var diaper = Drag("Diaper", 0, -250, true, -700, -350);
            var bubbles = Drag("Bubbles", -700, 250, false, 0, -350);
            var faucet = SleepScene.Tap(manager, items, "ButtonFaucet", -350, 400);
            var soap = Drag("Soap", 700, 350, false, 0, -100, 1f);
            var duck = Drag("Duck", 700, 150, false, 250, -350);
            // The basket starts disabled and joins the duck's targets list after whatever target
            // Drag already put there.
            var basket = Common.Target("DuckBasket", items, -700, 50, 200, 200, 0.2f, manager);
            basket.enabled = false;
            duck.targets.Add(basket);
            var sponge = Drag("Sponge", 700, -50, false, 0, -100, 1f);
            var shampoo = Drag("Shampoo", 700, -250, false, 0, 150, 1f);
            var cup = Drag("WaterCup", -700, -200, false, 0, 150, 1f);
            var shower = SleepScene.Tap(manager, items, "ButtonShower", 350, 400);
            var towel = Drag("Towel", -700, 400, false, 0, -100, 1f);

            var popUps = new List<GameObject>();
            // PickList adds the pop-ups it makes to popUps. Those pop-ups are then appended to
            // menu.disabledObjects.
            var onesie = SleepScene.PickList(menu, "PopUpOnesie", "Onesie", null, done, popUps);
            // The preview lies under the pop-up's AnimationHolder/Body. The three images come out
            // side by side, each 150 × 300 at y 50: the onesie at x 0 and the sleeves at x -150
            // and 150.
            var preview = Ui("Preview", onesie.Child("AnimationHolder/Body").transform, 200, 0, 400, 500).transform;
            manager.onesie = new[] { ("Onesie", 0f), ("SleeveLeft", -150f), ("SleeveRight", 150f) }
                .Select(p => Ui(p.Item1, preview, p.Item2, 50, 150, 300).Image()).ToArray();
            // The pop-up's target is manager.onesie[0], the body image, not a sleeve.
            onesie.GetComponent<PopUpSelectItem>().target = manager.onesie[0];
            menu.disabledObjects = menu.disabledObjects.Concat(popUps).ToArray();

            var progress = Ui("ProgressBar", menu.transform, 0, 480, 600, 40);
            progress.Image("ProgressBar");
            manager.progressBar = progress;
            manager.characterHolder = holder;
            manager.buttonHome = home;
            manager.buttonNext = next;
            manager.diper = diaper.GetComponent<Image>();
            // Three 100 × 100 dirt images on the character holder, at x -80, 0 and 80.
            manager.dirt = Enumerable.Range(0, 3).Select(i => Ui("Dirt" + i, holder, -80 + 80 * i, 0, 100, 100).Image()).ToArray();
            // Three phases of objects. The duck is listed in both the first and the second phase.
            manager.levelConfig = SleepScene.Phases(
                new[] { diaper.gameObject, bubbles.gameObject, faucet, soap.gameObject, duck.gameObject },
                new[] { sponge.gameObject, shampoo.gameObject, cup.gameObject, shower, duck.gameObject },
                new[] { towel.gameObject, onesie });

            // The first drag is the tutorial's step: only the diaper (a nested canvas with its own
            // raycaster) takes input until the diaper is in the bin.
            diaper.gameObject.Add<UnityEngine.Canvas>(c => c.overrideSorting = true);
            // The nested canvas and its raycaster must both be on the diaper for the tutorial's
            // blocking to leave it draggable.
            diaper.gameObject.Add<GraphicRaycaster>();
            // A single Drag step, with positionPoints running from the diaper to its first target.
            var tutorial = Stretch("Tutorial", menu.transform).Add<TutorialController>(t =>
            {
                t.blockEnabled = true;
                t.tutorialSteps = new List<TutorialStep> { new TutorialStep
                {
                    stepDescription = "Drag the diaper to the bin", delay = 0.5f, stepType = TutorialStepType.Drag,
                    pointAtDirection = PointAtDirection.Down, positionPoints = new List<Transform> { diaper.transform, diaper.targets[0].transform },
                } };
            });
            var hand = Ui("Hand", tutorial.transform, 0, 0, 120, 120);
            hand.Image("TutorialHand");
            // Hand animator: Drag lasts 3 and fires InitialPosition at 0 and StartMoving at 0.3.
            // It goes to DragEnd on EndDragTrigger, and DragEnd passes Drag as its fourth
            // argument.
            hand.Animator(new AnimatorController("Tutorial").State("None").State("Click", 1f, 0, "Click").State("Close", 1f, 0, "Close")
                .State("Drag", 3f).Event("Drag", 0f, "InitialPosition").Event("Drag", 0.3f, "StartMoving")
                .State("DragEnd", 0.5f, 0, "Drag").Transition("Drag", "DragEnd", "EndDragTrigger"));
            hand.Add<TutorialAnimEvents>();
            // NextStep runs on the tutorial when the diaper's first target raises
            // event_TargetDone. That same target's transform is the step's second position point.
            diaper.targets[0].event_TargetDone.On(tutorial, "NextStep");
        }

        /// <summary>The resources this scene loads.</summary>
        public static void Register() => SleepScene.Data("Onesie", 4);
    }
}
