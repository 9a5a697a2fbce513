using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace GameFrame
{
    public class TimeManager
    {
        public bool IsActive;
        public TimeData Time;
        public float SceneSpeed = 1.0f;
        public float DeltaTime;
        public List<Timer> Timers = new List<Timer>();

        public TimeManager(TimeData time_data)
        {
            IsActive = true;
            Time = time_data;
        }

        public void Update()
        {
            if (IsActive)
            {
                // Milliseconds scaled by game speed and scene speed: a 16 ms frame at 0.5 and 2.0
                // gives 16.
                DeltaTime = (float)Time.Game_Time.ElapsedGameTime.TotalMilliseconds;
                DeltaTime *= Time.GameSpeed;
                DeltaTime *= SceneSpeed;
                // Timers are not removed while this loop runs, because changing the list during
                // foreach throws.
                foreach (Timer timer in Timers)
                {
                    if (timer.IsActive)
                        timer.Update(DeltaTime);
                }
            }
        }
    }
    public class Timer
    {
        public bool IsActive;
        public float Speed = 1.0f;
        public TimerAction TimeStep = TimerAction.CountUp;
        public TimeSpan Time = TimeSpan.Zero;
        public LimitAction OnLimitReach = LimitAction.Reset;
        public TimeSpan Limit = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Starts paused; call Play or Resume before it counts.
        /// </summary>
        public Timer(TimeManager time_manager)
        {
            IsActive = false;
            Add_to_Manager(time_manager);
        }

        #region Time Processing
        #region Update
        /// <summary>
        /// Updates the time accordingly with the time speed the way the timer is set to go.
        /// </summary>
        public void Update(float delta_time)
        {
            if (IsActive ==  true)
            {
                // With per-timer Speed 2 a 16 ms delta adds 32 ms.
                delta_time *= Speed;
                TimeSpan time_added = TimeSpan.FromMilliseconds(delta_time);
                //If timer is set to counting down
                if (TimeStep == TimerAction.CountDown)
                {
                    //Countdown the time
                    Time -= time_added;
                    //If time already is 0, then reset the countdown or whatever it is set to do.
                    if (Time < TimeSpan.Zero)
                    {
                        if (OnLimitReach == LimitAction.Reset)
                            Time = Limit;
                        else if (OnLimitReach == LimitAction.Reverse)
                        {
                            Time = TimeSpan.Zero;
                            TimeStep = TimerAction.CountUp;
                        }
                        else if (OnLimitReach == LimitAction.Stop)
                        {
                            Time = TimeSpan.Zero;
                            Pause();
                        }
                        else
                        {
                            // Stop here resets to Limit while counting down.
                            Time = Limit;
                            Stop();
                        }
                    }
                }
                else
                {
                    Time += time_added;
                    // Stop keeps Limit; any other action besides Reset and Reverse zeroes the time
                    // and pauses.
                    if (Time > Limit)
                    {
                        if (OnLimitReach == LimitAction.Reset)
                            Time = TimeSpan.Zero;
                        else if (OnLimitReach == LimitAction.Reverse)
                        {
                            Time = Limit;
                            TimeStep = TimerAction.CountDown;
                        }
                        else if (OnLimitReach == LimitAction.Stop)
                        {
                            Time = Limit;
                            Pause();
                        }
                        else
                        {
                            Time = TimeSpan.Zero;
                            Pause();
                        }
                    }
                }
            }
        }
        #endregion
        #region Manager
        /// <summary>
        /// Adds this timer to the manager specified.
        /// </summary>
        /// <param name="manager">The manager to add to</param>
        public void Add_to_Manager(TimeManager manager)
        {
            if (manager.Timers.Contains(this) == false)
                manager.Timers.Add(this);
        }
        /// <summary>
        /// Removes this timer from the manager specified
        /// </summary>
        /// <param name="manager">The manager to remove from</param>
        public void Remove_From_Manager(TimeManager manager)
        {
            manager.Timers.Remove(this);
        }
        #endregion
        #endregion
        #region Time
        /// <summary>
        /// Set's the time that is currently on the timer
        /// </summary>
        /// <param name="time">The time to set</param>
        public void Set_Time(TimeSpan time)
        {
            Time = time;
            // Clamps to the range from zero to Limit.
            if (Time < TimeSpan.Zero)
                Time = TimeSpan.Zero;
            if (Time > Limit)
                Time = Limit;
        }
        /// <summary>
        /// Gets the current time on the timer
        /// </summary>
        /// <returns>The current time of the timer</returns>
        public TimeSpan Get_Time()
        {
            return Time;
        }
        #endregion
        #region Limit
            /// <summary>
            /// Set's the limit of the timer.  Think of it as the time it will reach first before it resets.
            /// </summary>
            /// <param name="limit"></param>
        public void Set_Limit(TimeSpan limit)
        {
            // Does not clamp the current Time to the new limit.
            Limit = limit;
        }
        /// <summary>
        /// Gets the limit of the time.
        /// </summary>
        /// <returns></returns>
        public TimeSpan Get_Limit()
        {
            return Limit;
        }
        #endregion
        #region Pausing
        /// <summary>
        /// Pauses the timer.
        /// </summary>
        public void Pause()
        {
            IsActive = false;
        }
        /// <summary>
        /// Resumes the timer
        /// </summary>
        public void Resume()
        {
            IsActive = true;
        }
        /// <summary>
        /// Resets the timer without affecting the active state
        /// </summary>
        public void Reset()
        {
            // Counting up restarts at zero and counting down restarts at Limit.
            if (TimeStep == TimerAction.CountUp)
                Set_Time(TimeSpan.FromSeconds(0));
            else
                Set_Time(Limit);
        }
        /// <summary>
        /// Pauses and resets the timer
        /// </summary>
        public void Stop()
        {
            if (TimeStep == TimerAction.CountUp)
                Set_Time(TimeSpan.FromSeconds(0));
            else
                Set_Time(Limit);
            Pause();
        }
        /// <summary>
        /// Resets and resumes the timer
        /// </summary>
        public void Play()
        {
            if (TimeStep == TimerAction.CountUp)
                Set_Time(TimeSpan.FromSeconds(0));
            else
                Set_Time(Limit);
            Resume();
        }
        #endregion
    }
}
