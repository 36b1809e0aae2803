/*
 * Checks the game classes behind the activities by building small UI fixtures at run time with
 * Build and Common, placing them under MainScene's Canvas, and driving them with the same Game
 * commands as the level tests. DragFixture hooks a counter to the target's event_TargetDone so
 * tests can count completions. The difference test builds a pop-up around a
 * FindTheDifferenceGameManager with its data asset and an int event listener. The effect test
 * calls ExecuteEffect directly. Each test first reaches the main menu so that Canvas and Main
 * Camera exist.
 */
using System.Collections.Generic;
using System.Globalization;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The rules the activities rest on: dragging items onto targets, finding the
    /// differences, and the effect table of ItemEffect_MethodBased.</summary>
    public class GameClassTests
    {
        /// <summary>
        /// Instantiates a copy of the object that make builds (through Build.Prefab) under
        /// MainScene's Canvas, and returns that copy.
        /// </summary>
        static GameObject Place(Game game, System.Func<GameObject> make) =>
            Object.Instantiate(Build.Prefab(make), game.Find("Canvas").transform);

        /// <summary>An item at (-300, 0), its target at (300, 0) and an empty spot, in MainScene.</summary>
        static (ItemDrag item, List<int> done) DragFixture(Game game, float period)
        {
            // A 1000 by 600 root: the target, 200 by 200, at x 300; the item at x -300; and
            // Elsewhere at (0, 250), clear of both, for drops that miss.
            var fixture = Place(game, () =>
            {
                var root = Build.Ui("Fixture", null, 0, 0, 1000, 600);
                var target = Common.Target("Target", root.transform, 300, 0, 200, 200, period);
                Build.Ui("Elsewhere", root.transform, 0, 250, 100, 100);
                Common.Item("Item", root.transform, -300, 0, true, target);
                return root;
            });
            var done = new List<int>();
            // Each event_TargetDone adds one entry, so done.Count is the number of completions.
            fixture.GetComponentInChildren<TargetConditionBase>().event_TargetDone.AddListener(() => done.Add(1));
            return (fixture.GetComponentInChildren<ItemDrag>(), done);
        }

        [Fact]
        public void TargetIsDoneOnlyAfterItsPeriodOnceAndItemsReleasedOffItGoBack()
        {
            var game = new Game().ToMainMenu();
            var (item, done) = DragFixture(game, 0.5f);
            var start = item.transform.position;

            // A drop off the target sends the item back to its start. So does a drop held 0.1 on
            // the target, shorter than the 0.5 period.
            game.Do("drag Item Elsewhere", "wait 1");
            Assert.Empty(done);
            Assert.Equal(start, item.transform.position);

            game.Do("drag Item Target 0.1", "wait 1");
            Assert.Empty(done);
            Assert.Equal(start, item.transform.position);

            // Held 0.6, past the period, the target completes once. The item snaps to it and can
            // no longer be dragged, so the later drag neither moves it nor counts again.
            game.Do("drag Item Target 0.6", "wait 1");
            Assert.Single(done);
            Assert.Equal(game.Find("Target").transform.position, item.transform.position);
            Assert.False(item.isDraggable);

            game.Do("drag Item Elsewhere 0.6", "wait 1");
            Assert.Single(done);
            Assert.Equal(game.Find("Target").transform.position, item.transform.position);
        }

        [Fact]
        public void ItemResetAndResetTargetsMakeTheItemUsableAgain()
        {
            var game = new Game().ToMainMenu();
            var (item, done) = DragFixture(game, 0.1f);
            var start = item.transform.position;
            game.Do("drag Item Target", "wait 1");
            Assert.Single(done);

            // ItemReset returns the item to its start and makes it draggable, but the target stays
            // done, so another drop does not fire. Only after ResetTargets too does a drop count a
            // second time.
            item.ItemReset();
            Assert.Equal(start, item.transform.position);
            Assert.True(item.isDraggable);
            game.Do("drag Item Target", "wait 1");
            Assert.Single(done);

            item.ItemReset();
            item.ResetTargets();
            game.Do("drag Item Target", "wait 1");
            Assert.Equal(2, done.Count);
        }

        [Fact]
        public void FoundDifferenceReportsOnlyAtTheLastDifference()
        {
            var game = new Game().ToMainMenu();
            var reported = new List<int>();
            var popUp = Place(game, () =>
            {
                var root = Common.PopUp("DifferencePopUp", null);
                var body = root.Child("AnimationHolder/Body").transform;
                var manager = Build.Ui("Manager", body).Add<FindTheDifferenceGameManager>();
                // The index the manager reports when every difference is found, expected as the
                // single value in reported.
                manager.miniGameIndex = 2;
                manager.miniGameDone = Build.Asset<GameEvent_Int>("MiniGameDone");
                manager.picture1 = Build.Ui("Picture1", body, -300, 0, 400, 400).Image("Left");
                manager.picture2 = Build.Ui("Picture2", body, 300, 0, 400, 400).Image("Right");
                manager.differencePrefab = Build.Prefab(() =>
                {
                    var marker = Build.Ui("Difference", null, 0, 0, 60, 60);
                    // The marker is transparent and its Found circle is disabled, so the check
                    // below shows that each press turned the circle on.
                    marker.Image("Marker").color = new Color(1, 1, 1, 0);
                    marker.Add<Difference>();
                    Build.Ui("Found", marker.transform, 0, 0, 60, 60).Image("Circle").enabled = false;
                    return marker;
                });
                var level = new FindTheDifferenceLevel { picture1 = Build.Sprite("Left"), picture2 = Build.Sprite("Right") };
                // Three differences at y 50, all 60 by 60: two on Picture1 at x -100 and 100, and
                // one on Picture2 at x 0. One marker per difference is expected below.
                foreach (var (picture, x) in new[] { (DifferencePicture.Picture1, -100f), (DifferencePicture.Picture1, 100f), (DifferencePicture.Picture2, 0f) })
                    level.differences.Add(new DifferenceObject { pictureId = picture, anchoredPosition3D = new Vector3(x, 50, 0), sizeDelta = new Vector2(60, 60) });
                manager.data = Build.Asset<FindTheDifferenceData>("Differences", d => d.levels = new List<FindTheDifferenceLevel> { level });
                // The listener listens on the manager's miniGameDone asset, and reported collects
                // the ints it passes on.
                manager.gameObject.Add<GameEventListener_Int>().Set("gameEvent", manager.miniGameDone);
                return root;
            });
            popUp.GetComponentInChildren<GameEventListener_Int>().AddListener(reported.Add);
            popUp.GetComponent<Menu>().IsOpen = true;

            // The markers are looked up only after the menu is opened.
            var markers = popUp.GetComponentsInChildren<Difference>();
            Assert.Equal(3, markers.Length);
            for (int i = 0; i < markers.Length; i++)
            {
                Assert.Empty(reported);
                // Presses each marker at its screen point. Nothing may be reported before the last
                // one, and after it the index is reported once and the pop-up closes.
                var at = Camera.main.WorldToScreenPoint(markers[i].transform.position);
                game.Do(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", at.x, at.y), "release");
                Assert.True(markers[i].transform.GetChild(0).GetComponent<Image>().enabled);
            }
            Assert.Equal(new[] { 2 }, reported);
            Assert.False(popUp.GetComponent<Menu>().IsOpen);
        }

        [Fact]
        public void MethodBasedEffectRunsTheMethodItsTypeChooses()
        {
            var game = new Game().ToMainMenu();
            GameObject Effect(BasicEffectType type) => Place(game, () =>
            {
                var go = Build.Ui(type.ToString(), null);
                go.Image();
                go.Add<ItemEffect_MethodBased>().effectType = type;
                return go;
            });
            var disable = Effect(BasicEffectType.DisableObject);
            var scaleOut = Effect(BasicEffectType.ScaleOut);

            // DisableObject deactivates its object at once. ScaleOut shrinks its object to zero
            // scale over time but leaves it active.
            disable.GetComponent<ItemEffect_MethodBased>().ExecuteEffect();
            scaleOut.GetComponent<ItemEffect_MethodBased>().ExecuteEffect();
            Assert.False(disable.activeSelf);
            game.Do("wait 2.5");
            Assert.Equal(Vector3.zero, scaleOut.transform.localScale);
            Assert.True(scaleOut.activeSelf);
        }
    }
}
