// Scene Gameplay_Playroom: the rails (train on layer 0, ramp on layer 1), the plug and its socket,
// the robot (a button with its animator) that opens the plunger pop-up, whose target raises a
// GameEvent heard by PlayroomLevelManager, the bear whose hat goes onto the baby's head, and a
// free-drag toy (PotionDragScript) kept inside the TopLimit, BotLimit, LeftLimit and RightLimit
// objects.
using System.Linq;
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class PlayroomScene
    {
        public static void Build()
        {
            var (menu, holder, home, next) = Common.Activity("Gameplay_Playground");
            var manager = Obj("LevelManager").Add<PlayroomLevelManager>();
            manager.characterHolder = holder;
            manager.buttonHome = home;
            manager.buttonNext = next;
            var room = Stretch("Room", menu.transform).transform;
            room.SetSiblingIndex(1);
            manager.railsAnimator = Ui("Rails", room, 0, 380, 1600, 200).Animator(new AnimatorController("Rails")
                .State("TrainMove", 2f, 0, "TrainMove").State("TrainIdle").State("RampOpen", 1f, 1).State("RampClosed", 1f, 1));

            var plug = Common.Item("Plug", room, -500, -380, true, Common.Target("Socket", room, -800, -100, 120, 120, 0.2f, manager));
            var robot = Ui("Robot", room, -600, 100, 250, 300);
            robot.Animator(new AnimatorController("Robot").State("RobotBroken").State("RobotIdle"));
            robot.Button((menu, "ButtonClickSound", null), (manager, "ActionDoneInPhase", null)).interactable = false;

            var popUp = Common.PopUp("PopUpPlunger", menu.transform.Find("PopUps"));
            menu.disabledObjects = menu.disabledObjects.Append(popUp).ToArray();
            var body = popUp.Child("AnimationHolder/Body").transform;
            var pipe = Common.Target("RobotPipe", body, 0, 0, 200, 200, 0.4f);
            pipe.event_TargetDone.On(Common.PhaseEvent(manager, "RobotFixed"), "Rise");
            pipe.event_TargetDone.On(menu, "ClosePopUpMenu", popUp);
            Common.Item("Plunger", body, -500, 0, true, pipe);

            var bear = Ui("Bear", room, 600, 0, 300, 400);
            bear.Image("Bear");
            bear.Animator(new AnimatorController("Bear").State("BearIdle").State("BearHat"));
            var hatTarget = Common.Target("HatTarget", holder, 0, 260, 200, 120, 0.2f, manager);
            hatTarget.enabled = false;
            var hat = Common.Item("Hat", bear.transform, 0, 220, false, hatTarget);

            var toy = Ui("Toy", room, 300, -300, 150, 150);
            toy.Image("Toy");
            toy.Add<PotionDragScript>(p => { p.draggingSpeed = 10f; p.returnToStartPosition = true; });
            foreach (var (limit, x, y) in new[] { ("TopLimit", 300f, 0f), ("BotLimit", 300f, -450f), ("LeftLimit", -200f, -300f), ("RightLimit", 800f, -300f) })
                Ui(limit, room, x, y, 0, 0);

            manager.levelConfig = new[] { new Phase { itemsInPhase = new[] { plug.gameObject, robot, popUp, hat.gameObject } } };
        }
    }
}
