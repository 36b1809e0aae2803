// Scene Gameplay_Sleep: the bedroom of SleepLevelManager (the rattle, the mobile, pillow and
// blanket pick-lists, the teddy, the music box, the bottle, the napkin, the pacifier and the
// bedtime book), and the pick-list pop-up (PopUpSelectItem with ItemState buttons from
// ContentData and ScrollNavButtons arrows) that the bathroom shares.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Builds the sleep scene and holds the helpers it shares. Data, Phases, Drag, Tap, Items and
    /// PickList are internal so that other scene builders in the assembly can call them.
    /// </summary>
    public static class SleepScene
    {
        /// <summary>
        /// The manager is made first so that every drag, tap and pick-list below can be bound to it
        /// and to the single done event.
        /// </summary>
        public static void Build()
        {
            var (menu, holder, home, next) = Common.Activity("Gameplay_Lunch");
            var manager = Obj("LevelManager").Add<SleepLevelManager>();
            // One GameEvent serves the pick-lists, the music box's Done button and the book, so
            // finishing any of them reports to the same manager.
            var done = Common.PhaseEvent(manager);
            var items = Items(menu);
            var room = Stretch("Room", items);
            room.Image("Room");
            Image Picture(string name, float x, float y) => Ui(name, items, x, y, 300, 200).Image(name);
            // The local Drag shadows the static method of the same name. The call is qualified
            // with SleepScene so it reaches the static overload instead of calling itself.
            ItemDrag Drag(string name, float x, float y, bool shown, float tx, float ty) => SleepScene.Drag(manager, items, name, x, y, shown, tx, ty);

            // Only the rattle is built shown. The other drags start inactive until the manager
            // brings them in.
            var rattle = Drag("Rattle", 595, -105, true, 120, -50);
            var teddy = Drag("Teddy", -700, -250, false, -300, -250);
            var bottle = Drag("Bottle", 700, 250, false, 0, 50);
            var napkin = Drag("Napkin", 700, -300, false, 0, 0);
            var pacifier = Drag("Pacifier", -700, 250, false, 0, 80);
            var musicButton = Tap(manager, items, "ButtonMusicBox", -500, 400);
            var bookButton = Tap(manager, items, "ButtonBook", 500, 400);

            // Gathers every pop-up. PickList appends its own, and the music box and the book are
            // added by hand, so that all of them join menu.disabledObjects in one step.
            var popUps = new List<GameObject>();
            var mobile = PickList(menu, "PopUpMobile", "Mobile", Picture("Mobile", 0, 420), done, popUps);
            var pillow = PickList(menu, "PopUpPillow", "Pillow", Picture("Pillow", -150, 100), done, popUps);
            var blanket = PickList(menu, "PopUpBlanket", "Blanket", Picture("Blanket", 0, -350), done, popUps);
            var musicBox = Common.PopUp("PopUpMusicBox", menu.transform.Find("PopUps"));
            // The music box's Done both raises the shared phase event and closes its own pop-up.
            Ui("ButtonDone", musicBox.Child("AnimationHolder/Body").transform, 0, -300)
                .Button((done, "Rise", null), (menu, "ClosePopUpMenu", musicBox));
            popUps.Add(musicBox);
            // The book is added last, so popUps.Last() in the phase list is the book. Appending
            // another pop-up after it would change which pop-up the third phase gets.
            popUps.Add(Book(menu, done));
            menu.disabledObjects = menu.disabledObjects.Concat(popUps).ToArray();

            manager.characterHolder = holder;
            manager.buttonHome = home;
            manager.buttonNext = next;
            manager.thoughts = new[] { Sprite("ThoughtSleep") };
            // Each of these objects must carry an Image with a sprite already set, because the
            // next line reads that sprite's name.
            manager.imagesToReplace = new[] { bookButton, musicButton, room, rattle.gameObject, teddy.gameObject, pacifier.gameObject }
                .Select(o => o.GetComponent<Image>()).ToArray();
            // This is a parallel array. Entry i swaps imagesToReplace[i] for the sprite named
            // after its current sprite plus "Girl", for example "Room" becomes "RoomGirl".
            manager.replacementSprites = manager.imagesToReplace.Select(i => Sprite(i.sprite.name + "Girl")).ToArray();
            // There are three phases in order. The rattle appears in the first two.
            manager.levelConfig = Phases(
                new[] { rattle.gameObject, mobile },
                new[] { rattle.gameObject, teddy.gameObject, pillow, musicButton, musicBox, bottle.gameObject },
                new[] { napkin.gameObject, pacifier.gameObject, blanket, bookButton, popUps.Last() });
        }

        /// <summary>The resources this scene loads.</summary>
        public static void Register()
        {
            // Mobile has four items and item 3 is locked behind a video. Pillow and Blanket keep
            // the default of -1, which matches no index, so none of their items are locked.
            Data("Mobile", 4, 3);
            Data("Pillow", 4);
            Data("Blanket", 4);
        }

        /// <summary>ContentData/{prefix}Boy and …Girl: n item sprites, the one at locked behind a video.</summary>
        internal static void Data(string prefix, int n, int locked = -1)
        {
            // For each baby this registers a factory under ContentData/{prefix}{baby}. For
            // example, Data("Mobile", 4, 3) gives ContentData/MobileBoy with sprites MobileBoy0 to
            // MobileBoy3, and the last of these is marked Video.
            foreach (var baby in new[] { "Boy", "Girl" })
                Resources.Register("ContentData/" + prefix + baby, () => Asset<DataHolder>(prefix + baby, d => d.items =
                    Enumerable.Range(0, n).Select(i => new Item
                    {
                        item = Sprite(prefix + baby + i),
                        lockedType = i == locked ? ItemState.StateOfItemEnum.Video : ItemState.StateOfItemEnum.Normal,
                    }).ToList()));
        }

        /// <summary>
        /// Each inner array becomes one Phase, in the order given.
        /// </summary>
        internal static Phase[] Phases(params GameObject[][] phases) => phases.Select(p => new Phase { itemsInPhase = p }).ToArray();

        /// <summary>An ItemDrag (shown and draggable, or hidden until ItemReset) with its target, whose
        /// done calls manager.ActionDoneInPhase.</summary>
        internal static ItemDrag Drag(LevelManagerBase manager, Transform parent, string name, float x, float y, bool shown,
            float tx, float ty, float period = 0.2f)
        {
            // The target is a 200×200 object named name + "Target" at (tx, ty). It is built with
            // the given period and reports to the manager.
            var item = Common.Item(name, parent, x, y, shown, Common.Target(name + "Target", parent, tx, ty, 200, 200, period, manager));
            // The object's active state follows shown, so hidden drags are inactive when the scene
            // starts.
            item.gameObject.SetActive(shown);
            return item;
        }

        /// <summary>A button that calls manager.ActionDoneInPhase, off until the manager turns it on.</summary>
        internal static GameObject Tap(LevelManagerBase manager, Transform parent, string name, float x, float y)
        {
            var go = Ui(name, parent, x, y, 150, 150);
            go.Button((manager, "ActionDoneInPhase", null)).interactable = false;
            return go;
        }

        /// <summary>The ItemsHolder for a level's items, under the canvas after the CharacterHolder.</summary>
        internal static Transform Items(MenuManager menu)
        {
            var items = Stretch("ItemsHolder", menu.transform).transform;
            // Later siblings draw over earlier ones, so index 2 decides what the items cover and
            // what covers them.
            items.SetSiblingIndex(2);
            return items;
        }

        /// <summary>A pick-list pop-up: PopUpSelectItem fills ScrollView/Content with ItemState buttons
        /// from ContentData/{prefix}Boy or …Girl; the arrows scroll the list while held; Done ends the pick.</summary>
        internal static GameObject PickList(MenuManager menu, string name, string prefix, Image target, GameEvent done, List<GameObject> popUps)
        {
            var popUp = Common.PopUp(name, menu.transform.Find("PopUps"));
            var body = popUp.Child("AnimationHolder/Body").transform;
            // The list sits left of centre at x -500, its arrows at -250 beside it, and Done at
            // the right.
            var scroll = Ui("ScrollView", body, -500, 0, 320, 700).Add<ScrollRect>();
            var content = Ui("Content", scroll.transform, 0, 0, 300, 700);
            // The layout stacks the item buttons with 10 units of padding at the top and bottom
            // and 20 units between buttons.
            content.Add<VerticalLayoutGroup>(v => { v.padding.top = v.padding.bottom = 10; v.spacing = 20; });
            // The ScrollRect moves only the RectTransform given as its content.
            scroll.content = (RectTransform)content.transform;
            var nav = Ui("ScrollNav", body, -250, 0, 100, 700).Add<ScrollNavButtons>();
            // Pointer down starts ScrollUp or ScrollDown on the nav, and pointer up calls
            // StopScrolling, so the list moves only while an arrow is held.
            foreach (var (arrow, y, method) in new[] { ("ArrowUp", 300f, "ScrollUp"), ("ArrowDown", -300f, "ScrollDown") })
            {
                var trigger = Ui(arrow, nav.transform, 0, y);
                trigger.Image(arrow);
                // Item1 of each pair is the trigger type and Item2 is the nav method it calls.
                trigger.Add<EventTrigger>().triggers.AddRange(new[] { (EventTriggerType.PointerDown, method), (EventTriggerType.PointerUp, "StopScrolling") }
                    .Select(t => { var e = new EventTrigger.Entry { eventID = t.Item1 }; e.callback.On(nav, t.Item2); return e; }));
            }
            // The prefix selects which ContentData list fills the pop-up, and target is the
            // picture that the chosen item dresses.
            var select = popUp.Add<PopUpSelectItem>(p =>
            {
                p.ItemsNamePrefix = prefix;
                p.contentHolder = content.transform;
                p.target = target;
                p.buttonPrefab = ItemButton();
                p.actionDoneInPhase = done;
            });
            Ui("ButtonDone", body, 500, -350).Button((select, "SelectionDone", null));
            popUps.Add(popUp);
            return popUp;
        }

        /// <summary>A pick-list button: its ItemImage, the SelectedImage highlight and the LockedHolder
        /// button with its VideoIconImage.</summary>
        static GameObject ItemButton() => Prefab(() =>
        {
            // The button has no parent because it is built as a prefab root.
            var item = Ui("ItemButton", null, 0, 0, 150, 150);
            item.Button();
            item.Add<ItemState>();
            Ui("ItemImage", item.transform, 0, 0, 130, 130).Image();
            // SelectedImage and VideoIconImage are created inactive.
            Ui("SelectedImage", item.transform, 0, 0, 150, 150, false).Image("SelectedImage");
            // LockedHolder is a second button the full size of the item, laid over it.
            var locked = Ui("LockedHolder", item.transform, 0, 0, 150, 150);
            locked.Button();
            Ui("VideoIconImage", locked.transform, 40, 40, 60, 60, false).Image("VideoIconImage");
            return item;
        });

        /// <summary>The bedtime book: a pop-up whose Body holds the Boy and Girl covers (children 0
        /// and 1, which the manager shows), the page animator, picture and texts, and MiniGameReadBook.</summary>
        static GameObject Book(MenuManager menu, GameEvent done)
        {
            var popUp = Common.PopUp("PopUpBook", menu.transform.Find("PopUps"));
            Stretch("Background", popUp.transform).Image("BookBackground");
            // The background is moved to the first sibling so it draws behind the AnimationHolder
            // and everything else in the pop-up.
            popUp.transform.Find("Background").SetAsFirstSibling();
            var body = popUp.Child("AnimationHolder/Body").transform;
            Ui("Boy", body, -300, 250, 200, 200, false).Image("BookBoy");
            Ui("Girl", body, -300, 250, 200, 200, false).Image("BookGirl");
            // The NextPage state plays for 1.5 seconds and then returns to Idle.
            Ui("Book", body, 0, 0, 1200, 800).Animator(new AnimatorController("Book").State("Idle").State("NextPage", 1.5f, 0, "Idle"));
            var book = body.gameObject.Add<MiniGameReadBook>();
            book.image = Ui("PageImage", body, -300, 0, 400, 400).Image();
            book.textLeft = Ui("TextLeft", body, -300, -250, 400, 100).Text();
            book.textRight = Ui("TextRight", body, 300, 0, 400, 400).Text();
            // There are three pages. In each pair the first text goes to the left and the second
            // to the right, and page i shows the sprite BookPage{i}.
            book.pages = new[] { ("The moon is up.", "The stars come out one by one."), ("The owl says good night.", "The sheep lie down in the grass."),
                ("The little bear yawns.", "Now it is time to sleep.") }
                .Select((p, i) => new Page { image = Sprite("BookPage" + i), textLeft = p.Item1, textRight = p.Item2 }).ToArray();
            book.actionDoneInPhase = done;
            Ui("ButtonNextPage", body, 500, -300).Button((book, "NextPage", null));
            return popUp;
        }
    }
}
