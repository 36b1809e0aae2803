// Scene Gameplay_Learn: LearnLevelManager with the three mini-game buttons (each with its
// HandTutorial) and their pop-ups: the colouring book (MiniGameColoringBook, its pages, palette,
// colouring UI and the camera's UndoController), the drawing pad (PopUpDrawing on the paint
// stand-in) and find-the-difference (FindTheDifferenceGameManager). Each reports its index through
// one GameEvent_Int that the manager's GameEventListener_Int hears.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Builds the Learn activity: Common.Activity gives the camera, menu canvas, CharacterHolder
    /// and Home and Next (Next loads Gameplay_Bathroom), then a background, a LearnLevelManager
    /// whose only phase holds the three mini-game buttons, and the three pop-ups those buttons
    /// open. ColoringBook, Drawing and FindTheDifference each put a game component in one pop-up.
    /// Each game gets its own miniGameIndex (0, 1, 2) and the same GameEvent_Int asset, which the
    /// GameEventListener_Int on the manager's object is pointed at. The three pop-ups are appended
    /// to the menu's disabledObjects after the dialog and message pop-ups that MenuCanvas already
    /// put there.
    /// </summary>
    public static class LearnScene
    {
        /// <summary>
        /// Colours shared by the colouring palette and the drawing buttons; Yellow is also the
        /// detail's ColorizeDefault interaction colour.
        /// </summary>
        static readonly Color Blue = new Color(0, 0, 1, 1), Green = new Color(0, 1, 0, 1), Yellow = new Color(1, 0.92f, 0.016f, 1);

        public static void Build()
        {
            var (menu, characterHolder, home, next) = Common.Activity("Gameplay_Bathroom");
            var canvas = menu.transform;
            var background = Ui("Background", canvas, 0, -40, 2340, 1160);
            background.Image("LearnBackground");
            // Later UI siblings draw on top, so moving the background to index 0 keeps it behind
            // the character, buttons and pop-ups.
            background.transform.SetAsFirstSibling();
            // This one asset instance is given to the manager's listener and to all three games,
            // so every mini game reports through the same event.
            var done = Asset<GameEvent_Int>("LearnMiniGameDone");
            var manager = Obj("LearnLevelManager").Add<LearnLevelManager>();
            // Only the listener's gameEvent field is set here, by name through Set.
            manager.gameObject.Add<GameEventListener_Int>().Set("gameEvent", done);
            manager.characterHolder = characterHolder;
            manager.buttonHome = home;
            manager.buttonNext = next;

            var popUps = canvas.Find("PopUps");
            var coloring = Common.PopUp("PopUpColoringBook", popUps);
            var drawing = Common.PopUp("PopUpDrawing", popUps);
            var difference = Common.PopUp("PopUpFindTheDifference", popUps);
            var holder = Ui("MiniGamesHolder", canvas, 0, 300, 900, 200).transform;
            // Taking PopUps' index puts the holder just before PopUps, so an open pop-up covers
            // the mini-game buttons. For example, if PopUps sits at index 3, the holder goes to 3
            // and PopUps moves to 4.
            holder.SetSiblingIndex(popUps.GetSiblingIndex());
            var buttons = new List<GameObject>();
            // The buttons sit at x = -300, 0 and 300 in the 900-wide holder; each plays the click
            // sound and then opens its own pop-up through ShowPopUpMenu.
            foreach (var (name, popUp, x) in new[] { ("ButtonColoringBook", coloring, -300f), ("ButtonDrawing", drawing, 0f), ("ButtonFindTheDifference", difference, 300f) })
            {
                var b = Ui(name, holder, x, 0, 200, 200);
                b.Button((menu, "ButtonClickSound", null), (menu, "ShowPopUpMenu", popUp));
                Ui("HandTutorial", b.transform, 60, -60).Image("HandTutorial");
                buttons.Add(b);
            }
            // One phase whose items are the buttons in the order colouring, drawing,
            // find-the-difference, the same order as miniGameIndex 0, 1 and 2 below.
            manager.levelConfig = new[] { new Phase { itemsInPhase = buttons.ToArray() } };
            // MenuCanvas without battle leaves two entries (dialog and message), so the array ends
            // up with five.
            var disabled = new List<GameObject>(menu.disabledObjects) { coloring, drawing, difference };
            menu.disabledObjects = disabled.ToArray();

            ColoringBook(menu, coloring, done);
            Drawing(menu, drawing, done);
            FindTheDifference(difference, done);
        }

        /// <summary>A part of a page: a sprite with a box collider (w × h reference pixels) and a tag.</summary>
        static GameObject Part(string name, Transform parent, float x, float y, float w, float h, string tag = "Untagged")
        {
            // The object and its sprite share the same name, so each part's sprite is looked up by
            // its object name.
            var go = Obj(name, parent, x, y);
            go.tag = tag;
            go.Add<SpriteRenderer>(s => s.sprite = Sprite(name));
            // A width of 0 or less skips the collider; Page passes 0 × 0 for the painted-along
            // part, so only that part has no collider.
            if (w > 0) go.Add<BoxCollider2D>(c => c.size = new Vector2(w, h));
            return go;
        }

        /// <summary>A page: sky, ground, a figure (ComplexDrawable: a painted-along part and a
        /// ColorizeDefault detail) and one more drawable.</summary>
        static GameObject Page(string name, string figure, string along, string detail, string other) => Prefab(() =>
        {
            // Sky, Ground, the figure and the other drawable are tagged Sky, Background and
            // Drawable; the detail and the along part keep Untagged and hang under the figure.
            var page = Obj(name);
            Part("Sky", page.transform, 0, 250, 1100, 300, "Sky");
            Part("Ground", page.transform, 0, -150, 1100, 500, "Background");
            var fig = Part(figure, page.transform, -200, -100, 300, 300, "Drawable");
            var det = Part(detail, fig.transform, 80, 60, 80, 80);
            det.Add<ColorizeDefault>(c => c.interactionColor = Yellow);
            // The along part is made inside the list initializer, so it becomes a child of the
            // figure at local (0, -100), listed before the detail.
            fig.Add<ComplexDrawable>(c => c.objects = new List<GameObject> { Part(along, fig.transform, 0, -100, 0, 0), det });
            Part(other, page.transform, 300, -100, 150, 300, "Drawable");
            return page;
        });

        static void ColoringBook(MenuManager menu, GameObject popUp, GameEvent_Int done)
        {
            var book = Obj("MiniGameColoringBook", popUp.Child("AnimationHolder/Body").transform).Add<MiniGameColoringBook>();
            Obj("EpisodeHolder", book.transform);
            Obj("SparklesColor", book.transform).Add<ParticleSystem>();
            book.miniGameIndex = 0;
            book.miniGameDone = done;
            // Two pages, for example PageHouse: figure House, Door painted along, Window as the
            // detail and Tree as the other drawable.
            book.episodes = new[] { Page("PageHouse", "House", "Door", "Window", "Tree"), Page("PageCar", "Car", "Wheels", "Headlight", "Flower") };
            // The palette order is blue, red, green, yellow.
            book.colorPalette = Asset<ColorPalette>("LearnPalette", p => p.colors = new List<Color> { Blue, Color.red, Green, Yellow });
            // Each colour button holds a ButtonColor whose color field is the inner 80 × 80 drop
            // image, and a click calls that ButtonColor's own OnButtonClick.
            book.colorPrefab = Prefab(() =>
            {
                var go = Ui("ButtonColor", null, 0, 0, 100, 100);
                var b = go.Add<ButtonColor>();
                b.color = Ui("Color", go.transform, 0, 0, 80, 80).Image("ColorDrop");
                go.Button((b, "OnButtonClick", null));
                return go;
            });
            // Camera.main finds the main camera, which Common.Activity made at the start of Build,
            // so the UndoController lives on it.
            book.undoController = UnityEngine.Camera.main.gameObject.Add<UndoController>();
            book.graphicRaycaster = menu.GetComponent<GraphicRaycaster>();

            // The colouring UI takes taps through its own raycaster while the menu canvas's is off.
            var ui = Stretch("ColoringBookUI", menu.transform, active: false);
            // Its own Canvas and GraphicRaycaster let this panel take input on its own; it starts
            // inactive.
            ui.Add<Canvas>();
            ui.Add<GraphicRaycaster>();
            // Setting the bool ShowColors to true moves the panel to ColorsShown, and false moves
            // it to ColorsHidden.
            ui.Animator(new AnimatorController("ColoringBookUI").State("ColorsHidden").State("ColorsShown")
                .Transition(null, "ColorsShown", "ShowColors", true).Transition(null, "ColorsHidden", "ShowColors", false));
            book.coloringBookUI = ui;
            // The colour column sits at the right edge (x 820, 232 wide). Its VerticalLayoutGroup
            // stacks whatever is placed in ColorsContent.
            var colors = Ui("ColorsContent", Ui("Colors", ui.transform, 820, 0, 232, 700).transform);
            colors.Add<VerticalLayoutGroup>();
            book.colorsContentHolder = colors.transform;
            Ui("ButtonToggleColors", ui.transform, 820, 420).Button((menu, "ButtonClickSound", null), (book, "ToggleColors", null));
            Ui("ButtonUndo", ui.transform, -820, -200).Button((menu, "ButtonClickSound", null), (book.undoController, "UndoLastStep", null));
            Ui("ButtonRedo", ui.transform, -820, -350).Button((menu, "ButtonClickSound", null), (book.undoController, "RedoLastStep", null));
            // The calls run in the order listed: click sound, then ClearSteps on the undo history,
            // then ColoringDone on the book.
            Ui("ButtonDone", ui.transform, 820, -420).Button((menu, "ButtonClickSound", null),
                (book.undoController, "ClearSteps", null), (book, "ColoringDone", null));
        }

        static void Drawing(MenuManager menu, GameObject popUp, GameEvent_Int done)
        {
            var body = popUp.Child("AnimationHolder/Body").transform;
            // The PopUpDrawing component goes on the pop-up object itself, not on its Body.
            var pad = popUp.Add<PopUpDrawing>();
            pad.miniGameIndex = 1;
            pad.miniGameDone = done;
            var paint = Ui("PaintCanvas", body, 0, 0, 1024, 760);
            paint.Image("PaintCanvas");
            pad.paintEngine = paint.Add<AdvancedMobilePaint.AdvancedMobilePaint>();
            pad.colorButtonsHolder = Ui("ColorButtons", body, -750, 0, 120, 600).transform;
            // Three colour buttons stacked at y = 200, 0 and -200 in the left-hand holder.
            foreach (var (name, color, y) in new[] { ("ColorRed", Color.red, 200f), ("ColorGreen", Green, 0f), ("ColorBlue", Blue, -200f) })
            {
                var b = Ui(name, pad.colorButtonsHolder, 0, y, 120, 120);
                b.Image(name).color = color;
                // The Selected mark starts active only on the red button, because only that entry
                // equals Color.red.
                Ui("Selected", b.transform, 0, 0, 140, 140, active: color == Color.red).Image("ColorSelected");
                // Each button passes itself as the argument to ChangeDrawingColor.
                b.Button((menu, "ButtonClickSound", null), (pad, "ChangeDrawingColor", b));
            }
            // Four tool buttons down the right side at x 750; each calls the pad method of the
            // same row with no argument.
            foreach (var (name, method, y) in new[] { ("ButtonBrush", "SetVectorBrush", 300f), ("ButtonFill", "SetFloodFill", 100f), ("ButtonClear", "ClearAll", -100f), ("ButtonFinish", "FinishDrawing", -300f) })
                Ui(name, body, 750, y, 150, 150).Button((menu, "ButtonClickSound", null), (pad, method, null));
        }

        static void FindTheDifference(GameObject popUp, GameEvent_Int done)
        {
            var body = popUp.Child("AnimationHolder/Body").transform;
            var game = popUp.Add<FindTheDifferenceGameManager>();
            game.miniGameIndex = 2;
            game.miniGameDone = done;
            // The pictures span x -850 to -50 and 50 to 850, leaving a 100-wide gap between them.
            game.picture1 = Ui("Picture1", body, -450, 0, 800, 600).Image();
            game.picture2 = Ui("Picture2", body, 450, 0, 800, 600).Image();
            game.differencePrefab = Prefab(() =>
            {
                var marker = Ui("Difference", null, 0, 0, 80, 80);
                // The marker's image has zero alpha and its Circle child's image starts disabled,
                // so a placed marker shows nothing at first.
                marker.Image("DifferenceArea").color = new Color(1, 1, 1, 0);
                marker.Add<Difference>();
                Ui("Circle", marker.transform, 0, 0, 100, 100).Image("DifferenceCircle").enabled = false;
                return marker;
            });
            // Centre anchors make anchoredPosition3D an offset from the middle of a picture; the
            // 80 × 80 size matches the marker prefab.
            DifferenceObject At(DifferencePicture picture, float x, float y) => new DifferenceObject
            {
                pictureId = picture, anchoredPosition3D = new Vector3(x, y, 0), sizeDelta = new Vector2(80, 80),
                anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f),
            };
            FindTheDifferenceLevel Level(string name, params DifferenceObject[] differences)
            {
                // Sprites are found by suffix: Level("DifferencesPark") loads DifferencesParkA for
                // picture1 and DifferencesParkB for picture2.
                var level = new FindTheDifferenceLevel { picture1 = Sprite(name + "A"), picture2 = Sprite(name + "B") };
                level.differences.AddRange(differences);
                return level;
            }
            // Two levels, each with two differences, one placed on each picture.
            game.data = Asset<FindTheDifferenceData>("FindTheDifferenceData", d => d.levels = new List<FindTheDifferenceLevel>
            {
                Level("DifferencesPark", At(DifferencePicture.Picture1, -200, 150), At(DifferencePicture.Picture2, 180, -120)),
                Level("DifferencesRoom", At(DifferencePicture.Picture2, -100, -200), At(DifferencePicture.Picture1, 250, 60)),
            });
        }
    }
}
