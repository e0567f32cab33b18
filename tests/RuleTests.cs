using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameEngine;
using GameEngine.DataBase.Promo;
using GameEngine.DataBase.UnityPlayerPrefs;
using GameEngine.DataBase.Values;
using GameEngine.Tweens;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own boxes, desk, prefs file or player, so no test depends on another's
    /// saved state.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Fills every part a Box touches when its number, lock or bomb state is set, so SetNumber
        /// and the Set* calls below have something to draw on.
        /// </summary>
        static Box NewBox(int number)
        {
            var go = new GameObject("box");
            var box = go.AddComponent<Box>();
            box.NumberSprite = new GameObject("n").AddComponent<UISprite>();
            box.Block = new GameObject("lock").AddComponent<UISprite>();
            box.Bomb = new GameObject("bomb");
            box.Alpha = go.AddComponent<AnimatedAlpha>();
            box.SetNumber(number);
            return box;
        }

        static Desk NewDesk(params (int c, int r, Box box)[] boxes)
        {
            var desk = new Desk(150);
            foreach (var b in boxes) desk.Add(b.box, b.c, b.r);
            return desk;
        }

        [Fact]
        public void BoxesExplodeOnTheirRowOrColumnCountLocksNeverBombsAlwaysEachOnce()
        {
            Box a = NewBox(3), b = NewBox(5), locked = NewBox(3), d = NewBox(1), e = NewBox(3), bomb = NewBox(4);
            locked.SetBlocked();
            bomb.SetBomb();
            // Worked case: a (3) sits in row 6 with b and locked, so three boxes. d (1) is alone
            // in row 5. e (3) is in column 3 with locked and d, so a lock still counts toward the
            // total. b (5) matches no count.
            var desk = NewDesk((0, 6, a), (1, 6, b), (3, 6, locked), (3, 5, d), (3, 4, e), (6, 0, bomb));
            // The bomb is always listed, and each box appears once even where a row and a column
            // both match.
            Assert.Equal(new[] { bomb, d, a, e }, desk.FindExplodingBox());
        }

        [Fact]
        public void DeskSavesColumnByColumn()
        {
            Box number = NewBox(4), locked = NewBox(2), broken = NewBox(2), bomb = NewBox(2);
            locked.SetBlocked();
            broken.SetBrokeBlocked();
            bomb.SetBomb();
            var map = new byte[50];
            // With offset 1, a box at (c, r) lands at 1 + c * 7 + r: (0,0) -> 1, (1,0) -> 8, (2,3)
            // -> 18, (6,6) -> 49. Byte 0 and every empty cell stay 0.
            NewDesk((2, 3, number), (0, 0, locked), (6, 6, broken), (1, 0, bomb)).SaveDesk(map, 1);
            Assert.Equal(new byte[] { 0, 8, 9, 4, 10 }, new[] { map[0], map[1], map[8], map[18], map[49] });
            Assert.Equal(4, map.Count(v => v != 0));
        }

        [Fact]
        public void BalanceChoiceWalksCumulativeChances()
        {
            var choice = new BalanceChoice();
            choice.Add(1, 5);
            choice.Add(2, 0);
            choice.Add(3, 3);
            Assert.Equal(8, choice.ChanceTotal);
            // Chances 5, 0, 3 give the ranges 0-4 -> 1 and 5-7 -> 3. A zero chance is never
            // picked, and rolls below 0 or from 8 up give -1.
            Assert.Equal(new[] { -1, 1, 1, 3, 3, -1 }, new[] { -1, 0, 4, 5, 7, 8 }.Select(choice.Choice));

            var balance = Harness.Start(Harness.NewPrefs()).Scene.Game.balance;
            Assert.All(Enumerable.Range(0, 300).Select(i => balance.GetNumber()), n => Assert.InRange(n, 1, 7));
            Assert.Contains(Enumerable.Range(0, 300).Select(i => balance.GetRandom()), n => n == (int)BoxType.Block);
        }

        [Fact]
        public void EventValueCallsNewSubscribersAndChangesOnly()
        {
            var value = new EventValue<int>();
            var seen = new List<string>();
            // A new subscriber is called at once with the current value 0, so setting 0 again adds
            // nothing.
            value.Subscribe((EventValue<int> v) => seen.Add("event " + v.value));
            value.Subscribe((int v) => seen.Add("value " + v));
            value.value = 0;
            value.value = 3;
            Assert.Equal(new[] { "event 0", "value 0", "event 3", "value 3" }, seen);
        }

        [Fact]
        public void SavedValuesLoadOnceAndStoreTheirType()
        {
            PlayerPrefs.FilePath = Harness.NewPrefs();
            PlayerPrefs.SetInt("n", 7);
            var n = new IntUnityPlayerPrefs("n", 1);
            Assert.Equal(7, n.value);
            // The value is read once on construction, so a later write to the prefs is not seen.
            PlayerPrefs.SetInt("n", 8);
            Assert.Equal(7, n.value);
            n.value = 9;
            Assert.Equal(9, PlayerPrefs.GetInt("n"));

            PlayerPrefs.SetInt("b", 5);
            // Any nonzero stored int reads as true.
            Assert.True(new BoolUnityPlayerPrefs("b", false).value);
            new LongUnityPlayerPrefs("l", 0).value = 1L << 40;
            // 1 << 40 is stored as its decimal string.
            Assert.Equal("1099511627776", PlayerPrefs.GetString("l"));
            new EnumUnityPlayerPrefs<BoxType>("e", BoxType.Empty).value = BoxType.Bomb;
            Assert.Equal(BoxType.Bomb, new EnumUnityPlayerPrefs<BoxType>("e", BoxType.Empty).value);
            var date = new DateTime(2026, 1, 2, 3, 4, 5);
            new DateTimeUnityPlayerPrefs("d", DateTime.MinValue).value = date;
            Assert.Equal(date, new DateTimeUnityPlayerPrefs("d", DateTime.MinValue).value);
            new FloatUnityPlayerPrefs("f", 0).value = 0.5f;
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("f"));
            Assert.Equal("x", new StringUnityPlayerPrefs("s", "x").value);
        }

        [Fact]
        public void ProtectedValueReadsZeroOnceChangedByHand()
        {
            PlayerPrefs.FilePath = Harness.NewPrefs();
            Assert.Equal(10, new ProtectedInt16UnityPlayerPrefs("p", 10).value);
            new ProtectedInt16UnityPlayerPrefs("p", 10).value = 300;
            int stored = PlayerPrefs.GetInt("p");
            Assert.NotEqual(300, stored);
            Assert.Equal(300, new ProtectedInt16UnityPlayerPrefs("p", 10).value);
            // One changed bit in the stored form makes the value read as 0 rather than the
            // default.
            PlayerPrefs.SetInt("p", stored + 1);
            Assert.Equal(0, new ProtectedInt16UnityPlayerPrefs("p", 10).value);
        }

        [Fact]
        public void PromoCodesAreActivatedByGroup()
        {
            PlayerPrefs.FilePath = Harness.NewPrefs();
            // Clearing the static code list forces Promo to reload from the prefs file, which
            // shows activation survives a reload.
            var codes = typeof(Promo).GetField("codes", BindingFlags.NonPublic | BindingFlags.Static);
            codes.SetValue(null, null);
            Assert.Equal("public", new PromoCode("WELCOME").group);
            Assert.False(Promo.Find("X-ABC-1").IsActivated);
            Promo.Add(new PromoCode("X-ABC-1"));
            // Codes sharing the middle segment (ABC) count as one group, so activating X-ABC-1
            // covers Y-ABC-2 but not X-DEF-1.
            Assert.True(Promo.Find("Y-ABC-2").IsActivated);
            Assert.False(Promo.Find("X-DEF-1").IsActivated);

            codes.SetValue(null, null);
            Assert.True(Promo.Find("Z-ABC-3").IsActivated);
            Assert.False(Promo.Find("WELCOME").IsActivated);
        }

        static void Run(float seconds)
        {
            // Each frame advances the engine before the animator. Steps are 0.02 s, so the last
            // one may pass the requested time.
            for (float t = 0; t < seconds; t += 0.02f)
            {
                Engine.Frame(0.02f);
                GameAnimator.Update();
            }
        }

        [Fact]
        public void AnimatorRunsByDelayChainsAndStops()
        {
            // Clears frames and animations left by earlier tests so delays start from zero.
            Engine.Quit();
            GameAnimator.Stop();
            var order = new List<string>();
            var target = new GameObject("t").transform;
            GameAnimator.Delay(0.5f, () => order.Add("late"));
            GameAnimator.Delay(0.1f, () => order.Add("early"));
            var move = GameAnimator.Move(target, new Vector3(0, 0), new Vector3(10, 0), 0.2f).SetOnComplete(() => order.Add("moved"));
            move.SetNextAnimation(GameAnimator.Move(target, new Vector3(10, 0), new Vector3(10, 20), 0.1f).SetOnComplete(() => order.Add("next")));
            Run(0.15f);
            Assert.Equal(new[] { "early" }, order);
            // About 0.15 of the 0.2 s move has run, so x is partway between 0 and 10.
            Assert.InRange(target.localPosition.x, 1, 9);
            Run(0.5f);
            // The chained move takes 0.2 + 0.1 s and ends before the 0.5 s delay.
            Assert.Equal(new[] { "early", "moved", "next", "late" }, order);
            Assert.Equal(new Vector3(10, 20), target.localPosition);

            var alpha = new GameObject("a").AddComponent<AnimatedAlpha>();
            GameAnimator.Alpha(alpha, 0, 1, 0.2f).SetOnComplete(() => order.Add("faded in"));
            Run(0.1f);
            // Breaks the running fade, so "faded in" is never logged. Stop then drops the pending
            // "stopped" delay.
            GameAnimator.AlphaAndBreak(alpha, 1, 0, 0.2f);
            Run(0.3f);
            Assert.Equal(0, alpha.alpha);
            GameAnimator.Delay(0.1f, () => order.Add("stopped"));
            GameAnimator.Stop();

            // After a Stop outside Update, each new animation runs once; one queued by a start
            // callback when every waiting one was due still plays.
            GameAnimator.Delay(0, () => order.Add("a"));
            GameAnimator.Delay(0, () => order.Add("b")).SetOnStart(() => GameAnimator.Delay(0, () => order.Add("queued")));
            Run(0.3f);
            Assert.Equal(new[] { "a", "b", "queued" }, order.Skip(4).OrderBy(x => x));
        }

        class Event : IStateMachineEvent { }

        class State : IStateMachineState
        {
            public List<string> Log;
            public StateMachine StateMachine { get; set; }
            /// <summary>
            /// Params is empty after a plain Transit, which leaves the trailing space in "First
            /// enter ".
            /// </summary>
            public void OnEnter() { Log.Add(GetType().Name + " enter " + string.Join(",", StateMachine.Params)); }
            public void Update() { Log.Add(GetType().Name + " update"); }
            public void OnExit() { Log.Add(GetType().Name + " exit"); }
            public void OnEvent(IStateMachineEvent evt) { Log.Add(GetType().Name + " " + evt.GetType().Name); }
        }

        class First : State { }

        class Second : State { }

        [Fact]
        public void StateMachineTransitsByType()
        {
            var log = new List<string>();
            var machine = new StateMachine(null);
            var first = new First { Log = log };
            machine.AddStates(new IStateMachineState[] { first, new Second { Log = log } });
            Assert.Same(machine, first.StateMachine);
            Assert.False(machine.IsStarted);

            machine.Transit<First>();
            machine.Execute();
            machine.Transit<Second, int, string, bool, double>(1, "x", true, 2.5);
            Assert.True(machine.IsStarted);
            machine.SendEvent(new Event());
            machine.Terminate();
            Assert.False(machine.IsStarted);
            Assert.Equal(new[] { "First enter ", "First update", "First exit", "Second enter 1,x,True,2.5", "Second Event", "Second exit" }, log);
        }
    }
}
