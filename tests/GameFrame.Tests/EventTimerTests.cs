/*
 * Tests Event firing from cause groups, the deferred adds and removes of an EventManager, and
 * Timer behaviour under a TimeManager. Timers advance by 400 ms of game time per Update, scaled by
 * game, scene and timer speed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace GameFrame.Tests
{
    // Events and timers.
    public class EventTimerTests
    {
        static readonly EventCause Yes = delegate { return true; };
        static readonly EventCause No = delegate { return false; };

        /// <summary>
        /// Checks twice, so a result of 2 means the event fired on both checks and 1 means only on
        /// the first.
        /// </summary>
        static int Fires(Event e)
        {
            int fired = 0;
            e.Add_Effect(delegate { fired++; });
            e.Check();
            e.Check();
            return fired;
        }

        [Fact]
        public void Effects_run_when_any_active_group_has_all_its_causes()
        {
            Event either = new Event();
            either.Add_CauseGroup(new CauseGroup(new[] { Yes, No }));
            either.Add_CauseGroup(new CauseGroup(new[] { Yes }));
            // The first group fails on No, but the second passes, which is enough.
            Assert.Equal(2, Fires(either));

            Event only_failing = new Event();
            only_failing.Add_CauseGroup(new CauseGroup(new[] { Yes, No }));
            CauseGroup off = new CauseGroup(new[] { Yes });
            off.IsActive = false;
            only_failing.Add_CauseGroup(off);
            // The inactive group would pass but is not counted, and the active one fails.
            Assert.Equal(0, Fires(only_failing));

            Assert.Equal(2, Fires(new Event()));
            bool first_check = true;
            Event once = new Event();
            // This cause is true on the first check only, so the event fires once.
            once.Add_CauseGroup(new CauseGroup(new EventCause[] { delegate { bool held = first_check; first_check = false; return held; } }));
            Assert.Equal(1, Fires(once));
            Event inactive = new Event();
            inactive.IsActive = false;
            Assert.Equal(0, Fires(inactive));
        }

        [Fact]
        public void Adds_and_removes_of_events_and_effects_apply_after_the_pass()
        {
            EventManager manager = new EventManager();
            Event late = new Event();
            Event first = new Event();
            List<string> ran = new List<string>();
            first.Add_Effect(delegate { ran.Add("first"); late.Add_to_Manager(manager); first.Remove_From_Manager(manager); });
            late.Add_Effect(delegate { ran.Add("late"); });
            first.Add_to_Manager(manager);

            // Trace: the first pass runs no events and then applies the pending add of first. The
            // second pass runs first, which queues the add of late and its own removal, applied
            // after the pass. The third pass runs late.
            manager.Update();
            Assert.Equal(new[] { first }, manager.Events);
            Assert.Empty(ran);
            manager.Update();
            Assert.Equal(new[] { late }, manager.Events);
            manager.Update();
            Assert.Equal(new[] { "first", "late" }, ran);
        }

        static TimeManager Clock(float game_speed)
        {
            TimeData time = new TimeData { Game_Time = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(400)), GameSpeed = game_speed };
            return new TimeManager(time);
        }

        static string Count(TimerAction step, LimitAction action)
        {
            TimeManager manager = Clock(1);
            Timer timer = new Timer(manager) { TimeStep = step, OnLimitReach = action, Limit = TimeSpan.FromSeconds(1) };
            timer.Play();
            // Three ticks of 400 ms give 1200 ms, more than the 1 s limit, so a count-up timer
            // reaches it by the third tick.
            for (int tick = 0; tick < 3; tick++) manager.Update();
            return timer.Time.TotalMilliseconds + (timer.IsActive ? " " + timer.TimeStep : " stopped");
        }

        [Fact]
        public void On_the_limit_a_timer_resets_reverses_stops_or_stops_and_resets()
        {
            // The overshoot is not kept: an ended timer lands on exactly 0 or 1000. For a
            // count-down timer the end is 0, and a reset goes to the limit.
            Assert.Equal("0 CountUp", Count(TimerAction.CountUp, LimitAction.Reset));
            Assert.Equal("1000 CountDown", Count(TimerAction.CountUp, LimitAction.Reverse));
            Assert.Equal("1000 stopped", Count(TimerAction.CountUp, LimitAction.Stop));
            Assert.Equal("0 stopped", Count(TimerAction.CountUp, LimitAction.Stop_and_Reset));
            Assert.Equal("1000 CountDown", Count(TimerAction.CountDown, LimitAction.Reset));
            Assert.Equal("0 CountUp", Count(TimerAction.CountDown, LimitAction.Reverse));
            Assert.Equal("0 stopped", Count(TimerAction.CountDown, LimitAction.Stop));
            Assert.Equal("1000 stopped", Count(TimerAction.CountDown, LimitAction.Stop_and_Reset));
        }

        [Fact]
        public void Time_is_scaled_by_game_scene_and_timer_speed_and_set_within_the_limit()
        {
            TimeManager manager = Clock(0.5f);
            manager.SceneSpeed = 2;
            Timer timer = new Timer(manager) { Speed = 0.5f, Limit = TimeSpan.FromSeconds(10) };
            manager.Update();
            Assert.Equal(TimeSpan.Zero, timer.Get_Time());
            timer.Play();
            manager.Update();
            // 400 ms times game speed 0.5 times scene speed 2 is 400, and the timer's own speed of
            // 0.5 halves that to 200.
            Assert.Equal(400, manager.DeltaTime);
            Assert.Equal(200, timer.Get_Time().TotalMilliseconds);

            // Set_Time clamps, so −1 s becomes zero and 11 s becomes the 10 s limit.
            timer.Set_Time(TimeSpan.FromSeconds(-1));
            Assert.Equal(TimeSpan.Zero, timer.Get_Time());
            timer.Set_Time(TimeSpan.FromSeconds(11));
            Assert.Equal(timer.Get_Limit(), timer.Get_Time());
            timer.TimeStep = TimerAction.CountUp;
            timer.Reset();
            Assert.Equal(TimeSpan.Zero, timer.Get_Time());
            Assert.True(timer.IsActive);
            timer.Set_Time(TimeSpan.FromSeconds(3));
            timer.Stop();
            // Stop both deactivates the timer and sets its time back to zero, unlike the Stop
            // limit action, which kept 1000.
            Assert.Equal(TimeSpan.Zero, timer.Get_Time());
            Assert.False(timer.IsActive);
        }
    }
}
