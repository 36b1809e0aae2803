// Scene Gameplay_Birthday: BirthdayLevelManager with the category buttons (each with its Done
// mark) and their panels of item buttons, the DataHolder contents (hat, glasses and balloon
// sprites, cake prefabs whose candles are blown out by a tap), the accessories put on the baby,
// the misc holder (confetti, disco ball) and the transforms that shrink on wide screens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class BirthdayScene
    {
        static readonly string[] categories = { "Hats", "Cakes", "Glasses", "Balloons", "Misc" };

        static DataHolder Data(string name, IEnumerable<Object> items) =>
            Asset<DataHolder>(name, d => d.items = items.Select(o => new Item { item = o }).ToList());

        /// <summary>A cake: Cake on the root, candle flames whose FlameIdle starts from a random
        /// frame, and a RaycastTarget whose button blows the candles out.</summary>
        static GameObject CakePrefab(string name) => Prefab(() =>
        {
            var go = Ui(name, null, 0, 0, 300, 250);
            go.Image(name);
            var cake = go.Add<Cake>();
            var flame = new AnimatorController("Flame").State("FlameIdle", 1f, 0, "FlameIdle").Behaviour<SMB_StartFromRandomFrame>("FlameIdle")
                .State("BlowCandle", 1f, 0, "FlameOut").State("FlameOut");
            for (int i = 0; i < 3; i++)
            {
                var f = Ui("Flame" + i, go.transform, -80 + 80 * i, 160, 40, 60);
                f.Image("Flame");
                f.Animator(flame);
            }
            var blow = Ui("BlowArea", go.transform, 0, 50, 300, 350);
            blow.Add<RaycastTarget>();
            blow.Add<Button>().onClick.On(cake, "BlowCandles");
            return go;
        });

        public static void Build()
        {
            var (menu, characterHolder, home, next) = Common.Activity("Gameplay_Learn");
            var manager = Obj("LevelManager").Add<BirthdayLevelManager>();
            manager.characterHolder = characterHolder;
            manager.buttonHome = home;
            manager.buttonNext = next;

            // What the picks change, over the baby: hat, cake holder, glasses, balloon.
            var accessories = Ui("Accessories", menu.transform, 0, -100, 400, 600).transform;
            accessories.SetSiblingIndex(2);
            Ui("Hat", accessories, 0, 280, 200, 120).Image();
            Ui("CakeHolder", accessories, -350, -200, 300, 250);
            Ui("Glasses", accessories, 0, 150, 200, 80).Image();
            var balloon = Ui("Balloon", Ui("BalloonHolder", accessories, 250, 150, 150, 300).transform, 0, 0, 150, 300);
            balloon.Image().enabled = false;
            balloon.Animator(new AnimatorController("Balloon").State("BalloonIdle").State("BalloonAway", 2f, 0, "BalloonIdle"));
            manager.accessoriesHolder = accessories;

            var misc = Stretch("MiscHolder", menu.transform).transform;
            misc.SetSiblingIndex(3);
            var confetti = Ui("Confetti", misc, 0, 300, 1600, 400, active: false);
            confetti.Image("Confetti");
            // The first shower of confetti falls once and removes itself.
            var burst = Ui("ConfettiBurst", confetti.transform, 0, 0, 1600, 400);
            burst.Image("ConfettiBurst");
            burst.Add<AutoDestroy>(a => a.delayTime = 3f);
            Ui("DiscoBall", misc, 0, 420, 200, 200, active: false).Image("DiscoBall");
            manager.miscHolder = misc;

            manager.hats = Data("Hats", Enumerable.Range(0, 3).Select(i => Sprite("Hat" + i)));
            manager.cakes = Data("Cakes", Enumerable.Range(0, 2).Select(i => CakePrefab("BirthdayCake" + i)));
            manager.glasses = Data("Glasses", Enumerable.Range(0, 3).Select(i => Sprite("Glasses" + i)));
            manager.baloons = Data("Balloons", Enumerable.Range(0, 3).Select(i => Sprite("Balloon" + i)));

            // The category buttons (with their Done mark) and, in the same order, their panels of
            // item buttons; an item's place among its siblings picks its DataHolder entry.
            var bar = Ui("CategoryBar", menu.transform, -820, 0, 200, 1000).transform;
            var panels = Ui("CategoryPanels", menu.transform, 0, -430, 1400, 200).transform;
            bar.SetSiblingIndex(4);
            panels.SetSiblingIndex(5);
            var holders = new[] { manager.hats, manager.cakes, manager.glasses, manager.baloons };
            var buttons = new GameObject[categories.Length];
            for (int c = 0; c < categories.Length; c++)
            {
                buttons[c] = Ui("Category" + categories[c], bar, 0, 400 - 200 * c, 150, 150);
                buttons[c].Button((manager, "SelectCategory", null));
                Ui("Done", buttons[c].transform, 50, 50, 60, 60, active: false).Image("DoneMark");
                var panel = Ui("Panel" + categories[c], panels, 0, 0, 1400, 200, active: false);
                panel.Animator(Common.PopUpController());
                var names = c < 4 ? holders[c].items.Select(i => i.item.name.Replace("Birthday", "")).ToArray()
                    : new[] { "MiscStop", "MiscConfetti", "MiscDisco" };
                for (int i = 0; i < names.Length; i++)
                {
                    var item = Ui(names[i], panel.transform, -500 + 250 * i, 0, 150, 150);
                    var b = item.Button((manager, "CheckIfCategoryIsDone", null));
                    if (names[i] == "MiscDisco") b.onClick.On(manager, "DiscoBallMusicChange");
                }
            }
            manager.categoriesHolder = panels;
            manager.selectCategoryContentHolder = bar;
            manager.levelConfig = new[] { new Phase { itemsInPhase = buttons } };
            manager.aspectFix = new[] { bar, panels };
        }
    }
}
