// Parts that many scenes share: the menu canvas with its MenuManager, transition and pop-ups,
// pop-up menus, and the Home and Next buttons of the activities.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class Common
    {
        /// <summary>A pop-up's animator: IsOpen moves it between Closed and Open.</summary>
        public static AnimatorController PopUpController() =>
            new AnimatorController("PopUp").State("Closed").State("Open")
                .Transition(null, "Open", "IsOpen", true).Transition(null, "Closed", "IsOpen", false);

        /// <summary>A pop-up menu stretched over parent, with Menu, its animator and
        /// AnimationHolder/Body; it starts active, as MenuManager's disabledObjects expect.</summary>
        public static GameObject PopUp(string name, Transform parent, bool active = true)
        {
            var popUp = Stretch(name, parent, active);
            popUp.Animator(PopUpController());
            popUp.Add<Menu>();
            Stretch("Body", Stretch("AnimationHolder", popUp.transform).transform);
            return popUp;
        }

        /// <summary>A pop-up's header and content texts at the paths MenuManager writes.</summary>
        static void Texts(GameObject popUp, string content)
        {
            var body = popUp.Child("AnimationHolder/Body").transform;
            Ui("TextHeader", Ui("HeaderHolder", body, 0, 300, 600, 100).transform).Text();
            Ui(content, Ui("TextBG", Ui("ContentHolder", body, 0, 0, 600, 400).transform).transform).Text();
        }

        /// <summary>The Canvas with MenuManager: TransitionScreenHolder/AnimationHolder (its
        /// TransitionShow ends in AnimEvents.LoadScene), the dialog and message pop-ups (with
        /// PopUpBattle when battle is set) and an empty UIButtonsHolder.</summary>
        public static MenuManager MenuCanvas(bool battle = false)
        {
            var canvas = Canvas();
            var menu = canvas.Add<MenuManager>();
            var transition = Stretch("AnimationHolder", Stretch("TransitionScreenHolder", canvas.transform).transform);
            transition.Animator(new AnimatorController("Transition").State("TransitionHide").State("TransitionShow")
                .Event("TransitionShow", 1f, "LoadScene"));
            transition.Add<AnimEvents>();

            var popUps = Stretch("PopUps", canvas.transform).transform;
            var dialog = PopUp("PopUpDialog", popUps);
            Texts(dialog, "TextMessage");
            var buttons = Ui("ButtonsHolder", dialog.Child("AnimationHolder/Body").transform, 0, -300, 600, 120).transform;
            Ui("ButtonYes", buttons, -150, 0).Button((menu, "ButtonClickSound", null), (menu, "ClosePopUpMenu", dialog));
            Ui("ButtonNo", buttons, 150, 0).Button((menu, "ButtonClickSound", null), (menu, "ClosePopUpMenu", dialog));

            var message = PopUp("PopUpMessage", popUps);
            Texts(message, "TextHeader");
            Ui("ButtonOk", Ui("ButtonsHolder", message.Child("AnimationHolder/Body").transform, 0, -300, 600, 120).transform)
                .Button((menu, "ButtonClickSound", null), (menu, "ClosePopUpMenu", message));

            var disabled = new System.Collections.Generic.List<GameObject> { dialog, message };
            if (battle)
            {
                var popUp = PopUp("PopUpBattle", popUps);
                Texts(popUp, "TextHeader");
                Ui("ButtonExit", popUp.Child("AnimationHolder/Body").transform, 280, 300)
                    .Button((menu, "ButtonClickSound", null), (menu, "ClosePopUpMenu", popUp));
                disabled.Add(popUp);
            }
            menu.disabledObjects = disabled.ToArray();
            Stretch("UIButtonsHolder", canvas.transform);
            return menu;
        }

        /// <summary>An activity's Home (asks through the dialog to go back to MainScene) and Next
        /// (goes on to nextScene) buttons, in UIButtonsHolder.</summary>
        public static (GameObject home, GameObject next) HomeAndNext(MenuManager menu, string nextScene)
        {
            var holder = menu.transform.Find("UIButtonsHolder");
            var home = Ui("ButtonHome", holder, -800, 450);
            home.Button((menu, "ButtonClickSound", null), (menu, "ButtonHome", null));
            var next = Ui("ButtonNext", holder, 800, -450);
            next.Button((menu, "ButtonClickSound", null), (menu, "LoadAdequateScene", nextScene));
            return (home, next);
        }

        /// <summary>An activity's camera and menu canvas with Home and Next (Next goes on to
        /// nextScene), and a CharacterHolder where the manager puts the baby.</summary>
        public static (MenuManager menu, Transform characterHolder, GameObject home, GameObject next) Activity(string nextScene)
        {
            Camera();
            var menu = MenuCanvas();
            var holder = Ui("CharacterHolder", menu.transform, 0, -100, 400, 600).transform;
            holder.SetSiblingIndex(1);
            var (home, next) = HomeAndNext(menu, nextScene);
            return (menu, holder, home, next);
        }

        /// <summary>A GameEvent that pop-ups raise, heard by a GameEventListener on the manager's
        /// object whose response calls ActionDoneInPhase.</summary>
        public static GameEvent PhaseEvent(LevelManagerBase manager, string name = "ActionDoneInPhase")
        {
            var gameEvent = Asset<GameEvent>(name);
            var listener = manager.gameObject.Add<GameEventListener>();
            listener.Set("gameEvent", gameEvent);
            var response = new UnityEngine.Events.UnityEvent();
            response.On(manager, "ActionDoneInPhase");
            listener.Set("response", response);
            return gameEvent;
        }

        /// <summary>A target that is done after period seconds; done calls manager.ActionDoneInPhase
        /// (when a manager is given).</summary>
        public static TargetCondition_FinishAfterPeriodOfTime Target(string name, Transform parent, float x, float y,
            float w, float h, float period = 0.2f, LevelManagerBase manager = null)
        {
            var target = Ui(name, parent, x, y, w, h).Add<TargetCondition_FinishAfterPeriodOfTime>();
            target.periodOfTime = period;
            if (manager != null) target.event_TargetDone.On(manager, "ActionDoneInPhase");
            return target;
        }

        /// <summary>A draggable UI item (ItemDrag) with an image, handed to targets.</summary>
        public static ItemDrag Item(string name, Transform parent, float x, float y, bool draggable, params TargetConditionBase[] targets)
        {
            var go = Ui(name, parent, x, y, 120, 120);
            go.Image(name);
            var item = go.Add<ItemDrag>();
            item.isDraggable = draggable;
            item.targets = new System.Collections.Generic.List<TargetConditionBase>(targets);
            return item;
        }
    }
}
