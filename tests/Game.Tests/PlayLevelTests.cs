/*
 * Tests for the match-and-clear level screen, driven through a GameSession. Play starts a level by
 * clicking the main screen's map button and then the panel's exit, Tap presses and releases at a
 * piece's projected screen point, and Quit leaves through the pause and setting screens. The
 * static properties read shared singletons (the model, the board data, the controller), so each
 * assertion sees whatever state the last click or wait left there. Play seeds UnityEngine.Random
 * with the level number, so refills come out the same on every run. Cells are addressed as (x, y)
 * and map to the row-major id y * Column + x.
 */
using System.Collections.Generic;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game3D;
using com.bribevex.Context.UI;
using UnityEngine;
using Xunit;
using Screen = com.bribevex.Context.UI.UIDefine.Name;

namespace Game.Tests
{
    public class PlayLevelTests
    {
        /// <summary>
        /// Scene-path prefixes that helpers and tests extend with child paths. Panel is the
        /// GameFail canvas, which the tests click both as the panel before a level and as the
        /// out-of-moves panel.
        /// </summary>
        const string Hud = "UIRoot/IdiomFillInTheBlankCanvas/IdiomFillInTheBlank/";
        const string Panel = "UIRoot/GameFailCanvas/GameFail/";
        const string Main = "UIRoot/IdiomMainCanvas/IdiomMain/";
        const string Setting = "UIRoot/SettingCanvas/Setting/";
        static IdiomModel Model => Singleton<IdiomModel>.Instance;
        static GameData Data => Singleton<GameData>.Instance;
        static GameController Board => SingletonMonoBehaviour<GameController>.Instance;
        /// <summary>
        /// True while UIModel holds an active instance of that screen; the tests use it to check
        /// which screens are open after a win, a quit or a fail.
        /// </summary>
        static bool Open(Screen name) => Singleton<UIModel>.Instance.GetActiveUI(name) != null;
        /// <summary>
        /// A snapshot of the board: colours joined in element-key order. Two snapshots are equal
        /// only if every cell kept its colour, so comparing them shows whether a reorder or a step
        /// back changed the board.
        /// </summary>
        static string Colors() => string.Join(",", Data.elements.OrderBy(e => e.Key).Select(e => e.Value.Color));
        /// <summary>
        /// Row-major lookup; with the six columns implied by level 1's group ids, At(1, 1) reads id
        /// 7.
        /// </summary>
        static Element At(int x, int y) => Data.GetElementAt(y * Data.Column + x);
        /// <summary>
        /// Returns the first brick, in dictionary order, whose connected group size lies in [min,
        /// max] inclusive, limited to one colour when one is given. First throws if no brick
        /// matches.
        /// </summary>
        static Brick Group(int min, int max, ElementColor? color = null) =>
            Data.elements.Values.OfType<Brick>().First(b => (color ?? b.Color) == b.Color && b.Group.Count() >= min && b.Group.Count() <= max);

        /// <summary>Starts `level` by the map button and the start panel; the refills' random draws are seeded.</summary>
        static GameSession Play(int level, GameSession game = null)
        {
            // Reuses a running session when one is passed, so a test can play several levels in
            // one session.
            game = game ?? GameSession.Start();
            // Seeding before the board is built makes the refill draws repeat for a given level.
            UnityEngine.Random.InitState(level);
            // The level is set before the map button is clicked, so the panel it opens is for this
            // level.
            Model.Level = level;
            game.Click(Main + "Lower/MapButton");
            game.Click(Panel + "BG/Exit");
            // Gives the screen change and board build time to finish before a test reads the
            // board.
            game.Wait(8);
            return game;
        }

        static void Quit(GameSession game)
        {
            // The three clicks must come in this order: pause opens the setting screen, its exit
            // asks for confirmation, and BG1/Exit confirms.
            foreach (string button in new[] { Hud + "Lower/Bg/Pause", Setting + "BG/Exit", Setting + "BG1/Exit" }) game.Click(button);
            game.Wait(6);
        }

        /// <summary>A touch on the piece, as the Player's `tap X Y`.</summary>
        static void Tap(GameSession game, Element element)
        {
            // Projects the piece's world position through the main camera, giving the pixel a real
            // touch would hit.
            var point = Camera.main.WorldToScreenPoint(element.transform.position);
            // The pointer is held down for one frame and then released, so input sees a press
            // followed by a release at the same point.
            EngineHost.SetPointer(point, true);
            EngineHost.RunFrame();
            EngineHost.SetPointer(point, false);
            // Lets the clear, the fall and the refill play out before the caller asserts.
            game.Wait(2);
        }

        /// <summary>
        /// Starting energy is the same in both rows. Without the item a start costs 6 (30 becomes
        /// 24); holding ENERGY_FULL_2HOUR makes the start free, so energy stays at 30.
        /// </summary>
        [Theory]
        [InlineData(false, 24)]
        [InlineData(true, 30)]
        public void StartBuildsTheBoardFromItsData(bool unlimitedEnergy, int energyAfter)
        {
            var game = GameSession.Start();
            if (unlimitedEnergy) Model.AddItem((int)ItemType.ENERGY_FULL_2HOUR, 1);
            Play(1, game);

            Assert.Equal(energyAfter, Model.GetCurrentEnergy());
            Assert.False(Open(Screen.IdiomMain));
            var screen = game.Screen();
            // The seeded level 1 board has a red basic brick at (1, 0), 20 moves and a first
            // target of 10.
            Assert.Contains("Bricks/(1.0, 0.0)/Element  sprite=Brick_Red_Basic", screen);
            Assert.Contains("Upper/Slider/bg/num  text=\"20\"", screen);
            Assert.Contains("Upper/Slider/target2/item0/text  text=\"10\"", screen);
        }

        [Fact]
        public void AGroupClearsForAStepALoneBrickOnlyShakes()
        {
            // Level 3 starts with 30 moves and a first target count of 20 that red clears count
            // against.
            var game = Play(3);
            var lone = Data.elements.Values.OfType<Brick>().First(b => b.Group.Count() == 1);
            Tap(game, lone);
            Assert.Equal(30, Model.StepLeft);
            // The lone brick is still the same object at its id: a single brick is not removed.
            Assert.Same(lone, Data.GetElementAt(lone.Id));

            var red = Group(2, 4, ElementColor.Red);
            int count = red.Group.Count();
            Tap(game, red);
            Assert.Equal(29, Model.StepLeft);
            // A group of 3 red bricks takes the target from 20 to 17 and the step count from 30 to
            // 29.
            Assert.Equal(20 - count, Model.TargetNums[0]);
            // Refill brings the board back to its full 64 pieces.
            Assert.Equal(64, Data.elements.Count);
            Assert.Contains($"target2/item0/text  text=\"{20 - count}\"", game.Screen());
            Assert.Contains($"GameLevel/score  text=\"{Model.CurScore}\"", game.Screen());
        }

        /// <summary>
        /// The seeded level 2 board already shows these three cells as shaped bricks, one per
        /// power-up type. The first tap turns the group into a power-up on the tapped cell, and the
        /// second tap fires it.
        /// </summary>
        [Theory]
        [InlineData(0, 6, BrickShape.Missile, "Missile")]
        [InlineData(4, 0, BrickShape.Bomb, "Bomb")]
        [InlineData(0, 0, BrickShape.Sphere, "Sphere")]
        public void GroupsOfFiveSevenNineBecomePowerUpsThatFire(int x, int y, BrickShape shape, string type)
        {
            var game = Play(2);
            Assert.Equal(shape, ((Brick)At(x, y)).Shape);
            Tap(game, At(x, y));
            var power = (ExplodeAbleElement)At(x, y);
            Assert.StartsWith(type, power.GetType().Name);

            Tap(game, power);
            // Firing empties the cell and leaves a SkillCollider carrying the power-up's skill
            // under the effects layer.
            Assert.Null(At(x, y));
            Assert.Equal(power.GetSkillEffect(), Board.EffectsLayer.GetComponentInChildren<SkillCollider>().skill);
        }

        /// <summary>Level 1 won for one star, then level 2 (two targets) for three on the kept screens.</summary>
        [Fact]
        public void MeetingTheTargetsWinsAndSavesStarsAndNextLevel()
        {
            var game = Play(1);
            // These two taps are the level 1 guide's marked pieces; OK then ends the guide so free
            // taps count.
            Tap(game, At(1, 0));
            Tap(game, At(5, 0));
            game.Click(Hud + "GuideButton/OK");
            for (int i = 0; i < 18 && !Model.isSuc; i++)
            {
                // Each pass picks the brick whose group holds the most red. Lone bricks score -1,
                // so one is picked only when no group remains.
                Tap(game, Data.elements.Values.OfType<Brick>().OrderByDescending(b => b.Group.Count() > 1 ? b.Group.Elements.Count(e => e.Color == ElementColor.Red) : -1).First());
            }
            game.Wait(2);
            // Zero moves and a fixed score of 200 make the result screen deterministic: one star.
            Model.StepLeft = 0;
            Model.CurScore = 200;
            game.Click(Hud + "OverMask/Continue");
            // The view is kept and asserted on again after level 2, because the same GameWin view
            // instance shows that result as well.
            var win = (GameWinUIView)Singleton<UIModel>.Instance.GetActiveUI(Screen.GameWin).UIView;
            Assert.Equal(1, win.Star.Count(star => star.activeSelf));
            game.Click("UIRoot/GameWinCanvas/GameWin/BG/Exit");
            game.Wait(6);
            Assert.True(Open(Screen.IdiomMain));
            Assert.False(Open(Screen.GameWin) || Open(Screen.IdiomFillInTheBlank));

            game.Click(Main + "Lower/MapButton");
            Assert.Contains(Panel + "BG/bg3/Item1", game.Screen());
            game.Click(Panel + "BG/Exit");
            game.Wait(8);
            Assert.Contains("Upper/Slider/target2/item1/text  text=\"15\"", game.Screen());
            // Level 2's targets are 20 and 15; counting each target down directly meets both
            // without playing moves.
            for (int i = 0; i < 20; i++) Model.CheckTarget(2);
            for (int i = 0; i < 15; i++) Model.CheckTarget(3);
            game.Wait(4);
            game.Click(Hud + "OverMask/Continue");
            Assert.Equal(3, win.Star.Count(star => star.activeSelf));
            Assert.Equal(2, win.Items4.Count(item => item.activeSelf));

            // Restart reloads the saved record: the next level is 3, and the stars saved are 1 for
            // level 1 and 3 for level 2.
            game.Restart();
            Assert.Equal(3, Model.Level);
            Assert.Equal(new[] { 1, 3 }, new[] { 1, 2 }.Select(level => ManagerMediator.GameRecord.Role.LevelStarDictionary[level]));
        }

        [Fact]
        public void OutOfMovesGivesFiveMovesOrGameFailRestartsOrQuits()
        {
            // Each pass sets one move left, spends it on a small group to reach out of moves, and
            // answers the dialog with buttons[i].
            var game = Play(2);
            string dialog = "UIRoot/IdiomGetSomethingSuccessCanvas/IdiomGetSomethingSuccess/Panel/";
            string[] buttons = { "Vedio", "Buy", "Ok", "Close", "Close" };
            for (int i = 0; i < buttons.Length; i++)
            {
                // The items added here pay for the next answers: item 1 for Buy (150 becomes the
                // 50 left at the end) and item 11 for Ok.
                if (i == 1) Model.AddItem(1, 150);
                if (i == 2) Model.AddItem(11, 1);
                Model.StepLeft = 1;
                Tap(game, Group(2, 4));
                game.Click(dialog + buttons[i]);
                // The first three answers each grant 5 moves; the two Close answers give none and
                // lead to the fail panel.
                Assert.Equal(i < 3 ? 5 : 0, Model.StepLeft);
                if (i < 3) continue;
                Assert.Contains("FailBG/Text  text=\"第2关\"", game.Screen());
                var button = EngineHost.FindByPath(Panel + (i == 3 ? "FailBG/Restart" : "FailBG/Close"));
                Assert.True(EngineHost.Click(button));
                // A second Restart click is refused, so the level restarts once only.
                if (i == 3) Assert.False(EngineHost.Click(button));
                game.Wait(8);
                if (i == 3)
                {
                    // A restarted level 2 starts fresh: 25 moves and its second target back at 15.
                    Assert.Equal(25, Model.StepLeft);
                    Assert.Contains("target2/item1/text  text=\"15\"", game.Screen());
                }
            }
            // Energy 18 is 30 less two starts of 6, the first play and the restart. Gold 50 is 150
            // less the 100 the Buy took, and item 11 is spent.
            Assert.Equal(new[] { 50, 0, 18 }, new[] { Model.Gold, Model.GetItemsNumById(11), Model.GetCurrentEnergy() });
            Assert.True(Open(Screen.IdiomMain));
            Assert.False(Open(Screen.IdiomFillInTheBlank));
        }

        [Fact]
        public void BoostersChosenOnTheStartPanelReplaceBricks()
        {
            var game = GameSession.Start();
            Model.Level = 7;
            game.Click(Main + "Lower/MapButton");
            // Item0 is clicked once and Item1 twice before the start. The board then holds two
            // Missile or Bomb pieces, and items 12 and 13 read zero.
            game.Click(Panel + "BG/bg4/Item0");
            game.Click(Panel + "BG/bg4/Item1");
            game.Click(Panel + "BG/bg4/Item1");
            game.Click(Panel + "BG/Exit");
            game.Wait(8);

            Assert.Equal(2, Data.elements.Values.Count(e => e is Missile || e is Bomb));
            Assert.Equal(0, Model.GetItemsNumById(12) + Model.GetItemsNumById(13));
        }

        [Fact]
        public void ReorderAndLastStepSpendOneItemEachAnEmptySlotGivesOne()
        {
            var game = GameSession.Start();
            Model.Level = 20;
            // Three stars on levels 1 to 19 plus a save and restart make the main screen's level
            // list reflect them before Level_2 is clicked.
            for (int level = 1; level < 20; level++) ManagerMediator.GameRecord.Role.LevelStarDictionary[level] = 3;
            Model.SaveData();
            game = game.Restart();
            UnityEngine.Random.InitState(3);
            Model.AddItem(3, 2);
            // Level 2 is entered twice, with a quit in between, so the second play runs in the
            // same session.
            for (int play = 0; play < 2; play++)
            {
                if (play > 0) Quit(game);
                game.Click(Main + "SmartScrollView/Viewport/Content/Level/0/Level/Level_2");
                game.Wait(8);
            }
            string board = Colors();
            // Item3 and then Item2 are clicked before the tap. Item 3 drops from 2 to 1, item 10
            // reads 1, no move is spent and the colours change.
            game.Click(Hud + "Lower/Bg/Item3/Icon");
            game.Click(Hud + "Lower/Bg/Item2/Icon");
            Tap(game, At(3, 3));
            Assert.Equal(1, Model.GetItemsNumById(3));
            Assert.Equal(1, Model.GetItemsNumById(10));
            Assert.Equal(30, Model.StepLeft);
            Assert.NotEqual(board, Colors());

            board = Colors();
            Tap(game, Group(2, 4, ElementColor.Red));
            // The first Item4 click leaves item 8 at 1. The second click and the tap spend it, and
            // the board returns to its snapshot from before the red clear.
            game.Click(Hud + "Lower/Bg/Item4/Icon");
            Assert.Equal(1, Model.GetItemsNumById(8));
            game.Click(Hud + "Lower/Bg/Item4/Icon");
            Tap(game, At(3, 3));
            Assert.Equal(0, Model.GetItemsNumById(8));
            // What the step-back prefab's animation (not shipped) ends with.
            Board.GetComponentInChildren<GodSkillCollider>().Destroy();
            game.Wait(2);
            Assert.Equal(board, Colors());
        }

        [Fact]
        public void PauseContinuesTogglesSoundAndVibrationAndExitsTwice()
        {
            var game = Play(2);
            var system = ManagerMediator.GameRecord.System;
            bool sound = system.IsSoundEffectOn, shake = system.IsShakeEffectOn;
            // Sound and Vibration each flip their saved flag once, so both must differ from the
            // values read before the pause.
            game.Click(Hud + "Lower/Bg/Pause");
            game.Click(Setting + "BG/Sound");
            game.Click(Setting + "BG/Vibration");
            Assert.NotEqual(sound, system.IsSoundEffectOn);
            Assert.NotEqual(shake, system.IsShakeEffectOn);
            game.Click(Setting + "BG/Continue");
            // The first pass quits the running level; the second replays level 2 in the same
            // session and quits again.
            for (int exit = 0; exit < 2; exit++)
            {
                if (exit > 0) Play(2, game);
                Quit(game);
                Assert.True(Open(Screen.IdiomMain));
                Assert.False(Open(Screen.IdiomFillInTheBlank));
            }
        }

        [Fact]
        public void TheLevelOneGuideTakesOnlyItsMarkedPiecesStepByStep()
        {
            var game = Play(1);
            // (0, 3) is not a marked piece while the guide runs, so the tap is ignored and no move
            // is spent.
            Tap(game, At(0, 3));
            Assert.Equal(20, Model.StepLeft);
            Tap(game, At(1, 0));
            Assert.Equal(19, Model.StepLeft);
            Assert.Contains("Guide/Desc  text=\"两个或更多相连的同色方块都能消除\"", game.Screen());
            Tap(game, At(5, 0));
            game.Click(Hud + "GuideButton/OK");
            // OK clears GuideInfo, after which (0, 3) is accepted and costs a move: 18 becomes 17.
            Assert.Null(Board.GuideInfo);
            Tap(game, At(0, 3));
            Assert.Equal(17, Model.StepLeft);
        }

        [Fact]
        public void OnlyOrthogonalSameColourBricksGroup()
        {
            Play(1);
            // Each member of a group reports the same sorted id list, so Distinct leaves one entry
            // per group. With six columns, "1|2|7" is (1,0), (2,0) and (1,1), all joined edge to
            // edge.
            var groups = Data.elements.Values.Where(e => e.Group.Count() > 1).Select(e => string.Join("|", e.Group.Elements.Select(m => m.Id).OrderBy(id => id)));
            Assert.Equal(new[] { "1|2|7", "18|24", "27|33|39", "4|5|11" }, groups.Distinct().OrderBy(g => g));
        }

        [Fact]
        public void ClearedCellsTakeThePiecesAboveAndNewBricksFillTheTop()
        {
            var game = Play(3);
            // A column is listed from y = 0 upward over the 8 rows of level 3's board.
            List<Element> Column(int x) => Enumerable.Range(0, 8).Select(y => At(x, y)).ToList();
            var before = Enumerable.Range(0, 8).Select(Column).ToArray();
            var brick = Group(3, 4, ElementColor.Green);
            var cleared = brick.Group.Elements.ToList();
            Tap(game, brick);
            for (int x = 0; x < 8; x++)
            {
                List<Element> kept = before[x].Except(cleared).ToList(), now = Column(x);
                // Survivors keep their order and slide to the lowest indexes of their column.
                Assert.Equal(kept, now.Take(kept.Count));
                // Every cell above the survivors holds a brick that was not in the column before.
                Assert.All(now.Skip(kept.Count), e => Assert.True(e is Brick && !before[x].Contains(e)));
            }
        }

        [Fact]
        public void TargetsCountDownToZeroAndAllMustBeMet()
        {
            Play(2);
            for (int i = 0; i < 20; i++) Model.CheckTarget(2);
            // The first target reaches 0, but success waits until the second target is also met.
            Assert.Equal(new[] { 0, 15 }, Model.TargetNums);
            Assert.False(Model.isSuc);
            for (int i = 0; i < 15; i++) Model.CheckTarget(3);
            Assert.True(Model.isSuc);
        }

        [Fact]
        public void AWinWithMoreMovesThanBricksTurnsEveryBrickIntoAMissile()
        {
            var game = Play(3);
            int bricks = Data.elements.Values.OfType<Brick>().Count();
            // Five more moves than bricks: after the win each leftover move spends one step to
            // turn a brick into a missile, so the 5 with no brick left remain.
            Model.StepLeft = bricks + 5;
            // Level 3's targets 1 and 4 are met by 20 counts each, which ends the level as a win.
            for (int i = 0; i < 20; i++) { Model.CheckTarget(1); Model.CheckTarget(4); }
            game.Wait(12);
            Assert.Equal(5, Model.StepLeft);
        }

        [Fact]
        public void EachStageRefillsWithItsOwnNonBrickTypes()
        {
            var game = GameSession.Start();
            foreach (var (level, type) in new[] { (3, ElementType.Balloon), (4, ElementType.Doll) })
            {
                var stage = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(level);
                (stage.RateNewBrick, stage.GenNotBrickElements, stage.RateNewNotBrick) = (0, new[] { (int)type }, new[] { 100 });
            }
            Play(3, game);
            Tap(game, Group(2, 4));
            Assert.NotEmpty(Data.elements.Values.OfType<Balloon>());
            Quit(game);
            Play(4, game);
            Tap(game, Group(2, 4));
            Assert.NotEmpty(Data.elements.Values.OfType<Doll>());
            // Level 4's refill draws only dolls, so the balloons from level 3 do not carry over.
            Assert.Empty(Data.elements.Values.OfType<Balloon>());
        }

        [Fact]
        public void ASecondDropKeepsThePieceFallingUntilItLands()
        {
            var game = Play(3);
            var brick = Data.elements.Values.OfType<Brick>().First();
            Vector3 start = brick.transform.position;
            // The second DropTo comes 0.1 s into the first fall, while the piece is still moving.
            brick.DropTo(start + Vector3.up);
            game.Wait(0.1f);
            brick.DropTo(start);
            EngineHost.RunFrame();
            // One frame after the second drop the piece still reports Falling, and the status
            // clears only after it lands within the second that follows.
            Assert.True(brick.HaveStatus(ElementStatus.Falling));
            game.Wait(1);
            Assert.False(brick.HaveStatus(ElementStatus.Falling));
        }

        [Fact]
        public void AListenerAddedWhileItsEventRunsLeavesTheOtherListenersRunning()
        {
            // Clear resets the shared state so the router starts with no listeners.
            GameSession.Clear();
            var router = Singleton<EventRouterSingle>.Instance;
            int runs = 0;
            router.Listen(EventName.Game3D_TargetClear, _ => router.Listen(EventName.Game3D_TargetClear, __ => runs += 10));
            router.Listen(EventName.Game3D_TargetClear, _ => runs++);
            router.Trigger(EventName.Game3D_TargetClear);
            // runs is 1: the listener added during Trigger does not run in that same trigger (it
            // would add 10), and the listener after the adding one still runs.
            Assert.Equal(1, runs);
        }

        [Theory]
        [InlineData(300, 0)]
        [InlineData(301, 1)]
        [InlineData(701, 2)]
        [InlineData(1000, 3)]
        public void StarsComeFromTheScoreAgainstTheMaximum(int score, int stars)
        {
            // The maximum is 1000; the rows show 300 giving no star, 301 one, 701 two and 1000
            // three.
            var model = new IdiomModel { CurMaxScore = 1000 };
            model.CalcScore(true, score);
            Assert.Equal(stars, model.CurStar);
        }
    }
}
