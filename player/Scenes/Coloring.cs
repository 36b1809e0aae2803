// Scene Gameplay (colouring and puzzle): the Main Camera with SceneController and UndoController,
// the MainMenu panels SceneController finds by path (scenes, episodes, objects and colours panels,
// the button groups), and the resources it loads: SceneObjectsConfig/SceneObjects* with their
// palette and the episodes/Scene*Episode* pictures.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class ColoringScene
    {
        /// <summary>
        /// Scenes is the count of scenes and Episodes the count of episodes per scene. ShopScene is
        /// the scene number Register skips.
        /// </summary>
        const int Scenes = 7, Episodes = 6, ShopScene = 5;

        public static void Build()
        {
            // SceneController and UndoController share the camera object. The draw buttons below
            // call UndoController directly.
            var sc = Camera().Add<SceneController>();
            var undo = sc.gameObject.Add<UndoController>();
            var menu = Common.MenuCanvas();
            var canvas = menu.transform;
            // The shop is the third pop-up: SceneController's back press closes disabledObjects[2].
            var shop = Common.PopUp("PopUpShop", canvas.Find("PopUps"));
            // Listeners run in the order given: the click sound first, then ClosePopUpMenu with
            // the shop itself as the argument.
            Ui("ButtonExit", shop.Child("AnimationHolder/Body").transform, 280, 300).Button((menu, "ButtonClickSound", null), (menu, "ClosePopUpMenu", shop));
            // Append puts the shop after the entries MenuCanvas already gave. It lands at index 2
            // only while there are exactly two of them.
            menu.disabledObjects = menu.disabledObjects.Append(shop).ToArray();
            var main = Stretch("MainMenu", Stretch("Menus", canvas).transform).transform;
            // Every button made here calls sc.ButtonClickSound before its own call. Button also
            // gives it an Image named after the button.
            GameObject Btn(string name, Transform parent, float x, float y, Object target, string method, object arg = null)
            {
                var b = Ui(name, parent, x, y);
                b.Button((sc, "ButtonClickSound", null), (target, method, arg));
                return b;
            }

            // The objects panel (puzzle pieces) and the colours panel, each with its list at child 1/0.
            var panels = Stretch("GamePlayPanelsHolder", main).transform;
            // The objects and colours panels share one position, -840, -40, and one size, 200 ×
            // 800.
            var objects = Ui("ObjectsPanel", panels, -840, -40, 200, 800);
            objects.Animator(new AnimatorController("ObjectsPanel").State("ObjectPanelClosed").State("ObjectPanelOpen").State("ObjectPanelClose"));
            Stretch("Bg", objects.transform).Image("ObjectsPanel");
            Stretch("Content", Ui("MaskHolder", objects.transform, 0, 0, 200, 760).transform).Add<DynamicContentSize>();
            var colors = Ui("ColorsPanel", panels, -840, -40, 200, 800);
            colors.Animator(new AnimatorController("ColorsPanel").State("Idle").State("ColorsPanelOpen").State("ColorsPanelClosed"));
            // The collider is sized to the panel, 200 × 800.
            colors.Add<BoxCollider2D>(c => c.size = new Vector2(200, 800));
            Stretch("Bg", colors.transform).Image("ColorsPanel");
            var mask = Ui("MaskHolder", colors.transform, 0, 0, 200, 760);
            Stretch("ScrollHolder", mask.transform).Add<DynamicContentSize>();
            // The colour list scrolls: ScrollRect sits on the MaskHolder, whose ScrollHolder child
            // resizes through DynamicContentSize.
            mask.Add<ScrollRect>();

            // The button groups (children 0-3), the menu button (4) and the panels button (5).
            var buttons = Stretch("ButtonsHolder", main);
            var holder = Stretch("AnimationHolder", buttons.transform).transform;
            // One controller is shared by all four groups.
            var groupStates = new AnimatorController("ButtonGroup").State("Closed").State("Open").State("Close");
            GameObject Group(string name, bool active = true)
            {
                // All groups are stacked at 840, 20. ConstructButtonGroup and
                // ConstructDrawButtonGroup start inactive, and those two get no buttons here.
                var g = Ui(name, holder, 840, 20, 150, 700, active);
                g.Animator(groupStates);
                return g;
            }
            // The draw buttons are spaced 140 apart, from y 180 down to -240. Undo and redo go to
            // the UndoController, clean and back to sc.
            var draw = Group("DrawButtonGroup");
            Btn("ButtonUndo", draw.transform, 0, 180, undo, "UndoLastStep");
            Btn("ButtonRedo", draw.transform, 0, 40, undo, "RedoLastStep");
            Btn("ButtonClean", draw.transform, 0, -100, sc, "Clean");
            Btn("ButtonBack", draw.transform, 0, -240, sc, "BackButton");
            var construct = Group("ConstructButtonGroup", false);
            var puzzle = Group("PuzzleButtonGroup");
            Btn("ButtonBack", puzzle.transform, 0, -240, sc, "BackButton");
            var constructDraw = Group("ConstructDrawButtonGroup", false);
            var menuButton = Ui("MenuButton", holder, 840, 440);
            Ui("Bg", menuButton.transform).Image("MenuButtonBg");
            // The controller gets all four groups and the icon. Its Button is added afterwards and
            // calls Click after the sound.
            var menuController = menuButton.Add<MenuButtonController>(m =>
            {
                (m.drawButtonGroup, m.constructButtonGroup, m.puzzleButtonGroup, m.constructDrawButtonGroup) = (draw, construct, puzzle, constructDraw);
                m.icon = Ui("Icon", menuButton.transform).Image("MenuIcon").gameObject;
            });
            // MenuButton has no Image of its own, since Bg and Icon are children, so Button adds
            // one named "MenuButton".
            menuButton.Button((sc, "ButtonClickSound", null), (menuController, "Click", null));
            var panelsButton = Ui("PanelsButton", holder, -840, 440);
            Ui("Arrow", panelsButton.transform).Image("Arrow");
            // The panels button passes itself as the argument of ProcessButtonClick.
            panelsButton.Button((sc, "ButtonClickSound", null), (sc, "ProcessButtonClick", panelsButton));

            // The scene and episode choices, each over a background at child 0.
            var selectScene = Stretch("SelectScene", main);
            Stretch("Bg", selectScene.transform).Image("SelectBg0");
            var holderStates = new AnimatorController("SelectButton").State("SelectButtonIdle");
            for (int i = 1; i <= Scenes; i++)
            {
                // The scenes run four to a row and the 1-based i goes to SelectScene. For i = 6,
                // (6 - 1) % 4 = 1, so x is -200 and y is -150; i = 1 to 4 sit at y 150.
                var s = Btn("SceneHolder" + i, selectScene.transform, -600 + 400 * ((i - 1) % 4), i > 4 ? -150 : 150, sc, "SelectScene", i);
                s.Animator(holderStates);
                // Each scene holder has a lock icon, disabled at start.
                Ui("LockIcon", s.transform, 50, 50, 40, 40).Image("LockIcon").enabled = false;
            }
            Btn("ButtonBack", selectScene.transform, -840, 440, sc, "GoToMainMenu");
            var selectEpisode = Stretch("SelectEpisode", main, active: false);
            Stretch("Bg", selectEpisode.transform).Image("SelectBg0");
            var icons = new List<Image>();
            for (int i = 1; i <= Episodes; i++)
            {
                // The episodes run three to a row. For i = 5, (5 - 1) % 3 = 1, so x is 0 and y is
                // -150.
                var e = Btn("EpisodeHolder" + i, selectEpisode.transform, -300 + 300 * ((i - 1) % 3), i > 3 ? -150 : 150, sc, "SelectEpisode", i);
                e.Animator(holderStates);
                // Each icon is the Image that Button added to the holder, so its starting sprite
                // is "EpisodeHolder" plus i.
                icons.Add(e.GetComponent<Image>());
            }
            Btn("ButtonBack", selectEpisode.transform, -840, 440, sc, "GoToScenes");
            // An inactive 1920 × 120 strip across the top of the main menu, at y 480.
            var blocker = Ui("InteractionBlocker", main, 0, 480, 1920, 120, active: false);
            blocker.Image("InteractionBlocker");

            var transition = Stretch("TransitionHolder", canvas);
            transition.Animator(new AnimatorController("Transition").State("EndTransition").State("StartTransition")
                .State("CloseTransition").State("GameplayStartTransition"));
            var sparkles = Obj("SparklesColor");
            sparkles.Add<ParticleSystem>();

            (sc.undoController, sc.colorPaletteConfig, sc.drawSparkles, sc.interactionBlocker) = (undo, Palette(), sparkles, blocker);
            (sc.objectsPanel, sc.objectListPanel, sc.colorsPanel, sc.buttonsHolder, sc.panelsButton) = (objects, objects, colors, buttons, panelsButton);
            (sc.drawButtonGroup, sc.constructButtonGroup, sc.puzzleButtonGroup, sc.constructDrawButtonGroup) = (draw, construct, puzzle, constructDraw);
            (sc.selectScenePanel, sc.selectEpisodePanel, sc.shopPanel, sc.episodeIcons) = (selectScene, selectEpisode, shop, icons);
            // The list runs scene by scene: index i maps to scene i / 6 + 1 and episode i % 6 + 1,
            // so i = 13 gives Scene3Episode2. It includes scene 5's six sprites, though Register
            // adds no episodes for that scene.
            sc.episodeSprites = Enumerable.Range(0, Scenes * Episodes).Select(i => Sprite($"Scene{i / Episodes + 1}Episode{i % Episodes + 1}")).ToList();
            // SelectBg0 is the same sprite the two selection backgrounds were built with.
            sc.bgSprites = new[] { Sprite("SelectBg0"), Sprite("SelectBg1") };
            // The colour icon carries no listener of its own: SceneController gives it SetColor.
            // Both prefabs are made at the canvas's scale, so SetParent keeps their size on a panel.
            sc.iconPrefab = Prefab(() =>
            {
                var icon = Ui("ColorIcon", null, 0, 0, 160, 110);
                icon.transform.localScale = CanvasScale;
                // Button with no arguments adds only an Image named "ColorIcon" and an empty
                // onClick.
                icon.Button();
                // ButtonColor's color is the inner 90 × 90 ColorBlob image, not the button's own
                // Image.
                icon.Add<ButtonColor>(b => b.color = Ui("Color", icon.transform, 0, 0, 90, 90).Image("ColorBlob"));
                return icon;
            });
            sc.objectInterfacePrefab = Prefab(() =>
            {
                var entry = Ui("ObjectEntry", null, 0, 0, 160, 160);
                entry.transform.localScale = CanvasScale;
                entry.Image("ObjectEntry");
                // ButtonObject's icon is the 140 × 140 child GameObject, which has no Image here.
                entry.Add<ButtonObject>(b => b.icon = Ui("Icon", entry.transform, 0, 0, 140, 140));
                return entry;
            });
        }

        /// <summary>
        /// Each call makes a new palette asset, so Build and every SceneObjects resource get
        /// separate instances with equal contents: six colours, with index 2 as the default.
        /// </summary>
        static ColorPalette Palette() => Asset<ColorPalette>("ColorPalette", p =>
        {
            p.colors = new List<Color> { new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.6f, 0f), new Color(1f, 0.9f, 0.2f),
                new Color(0.2f, 0.7f, 0.2f), new Color(0.2f, 0.4f, 0.9f), new Color(0.6f, 0.3f, 0.8f) };
            p.defaultColorIndex = 2;
        });

        /// <summary>The resources this scene loads.</summary>
        public static void Register()
        {
            // Scenes 1 to 7 without 5 give six SceneObjects configs and 6 × 6 = 36 episode
            // pictures. Each is registered as a factory, not a built object.
            for (int s = 1; s <= Scenes; s++)
            {
                if (s == ShopScene) continue;
                Resources.Register("SceneObjectsConfig/SceneObjects" + s, () => Asset<SceneObjects>("SceneObjects", o => o.colorPalette = Palette()));
                for (int e = 1; e <= Episodes; e++)
                {
                    // name is declared inside the loop, so each lambda keeps its own picture's
                    // name.
                    string name = $"Scene{s}Episode{e}";
                    Resources.Register("episodes/" + name, () => Episode(name));
                }
            }
        }

        /// <summary>A picture: a Background and two objects, each with its animation holder (child
        /// 0, holding the parts) and its controls (child 1). The wall also paints its window and
        /// door (ComplexDrawable); the door paints itself its own colour (ColorizeDefault).</summary>
        static GameObject Episode(string name)
        {
            // The episode root sits at the origin. Positions and collider sizes below are in world
            // units, not reference pixels.
            var episode = Obj(name);
            // Part tags every part Drawable, and this line then retags the background as
            // Background.
            Part("Background", episode.transform, 0, 0, 30, 10).tag = "Background";
            var house = Piece("House", episode.transform, -3, -1);
            var wall = Part("Wall", house, 0, 0, 2.4f, 2);
            // The window has no collider. It is listed with the door in the wall's
            // ComplexDrawable.
            var window = Part("Window", house, 0.6f, 0.3f, 0.6f, 0.6f, collider: false);
            var door = Part("Door", house, -0.5f, -0.5f, 0.6f, 1);
            door.Add<ColorizeDefault>(c => c.interactionColor = new Color(0.6f, 0.3f, 0.1f));
            wall.Add<ComplexDrawable>(c => c.objects = new List<GameObject> { window, door });
            var tree = Piece("Tree", episode.transform, 3, -1);
            Part("Crown", tree, 0, 0.6f, 2, 2);
            Part("Trunk", tree, 0, -0.9f, 0.5f, 1.2f);
            return episode;
        }

        /// <summary>
        /// A single static controller is shared by the pieces of every episode. OnClick runs on
        /// layer 1 and passes Empty as its fourth argument.
        /// </summary>
        static readonly AnimatorController pieceStates =
            new AnimatorController("Piece").State("Idle").State("Empty", layer: 1).State("OnClick", 0.5f, 1, "Empty");

        /// <summary>
        /// Returns the Parts transform under AnimationHolder, not the piece, so each Part call adds
        /// under piece/AnimationHolder/Parts. Controls holds an empty Buttons object.
        /// </summary>
        static Transform Piece(string name, Transform episode, float x, float y)
        {
            var piece = Obj(name, episode, x, y).transform;
            var animation = Obj("AnimationHolder", piece);
            animation.Animator(pieceStates);
            Obj("Buttons", Obj("Controls", piece).transform);
            return Obj("Parts", animation.transform).transform;
        }

        /// <summary>
        /// The sprite has the part's own name, and the collider is w × h centred on the part.
        /// </summary>
        static GameObject Part(string name, Transform parent, float x, float y, float w, float h, bool collider = true)
        {
            var part = Obj(name, parent, x, y);
            part.Add<SpriteRenderer>(r => r.sprite = Sprite(name));
            if (collider) part.Add<BoxCollider2D>(c => c.size = new Vector2(w, h));
            part.tag = "Drawable";
            return part;
        }
    }
}
