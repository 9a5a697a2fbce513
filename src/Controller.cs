/*
 * Reads one gamepad's live state through XNA's GamePad class and answers yes/no questions about
 * each button, trigger, stick click, D-pad direction and thumbstick direction. Every query calls
 * GamePad.GetState afresh, so nothing is cached between calls, and two queries in the same update
 * can see different snapshots if the pad changes in between. Button queries use the library's own
 * pressed test, while thumbstick queries compare one axis against the shared Dead_Zone threshold.
 * Each query reports the current held or released state, not a change of state, so a caller that
 * wants a single press must keep the previous result itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameFrame
{
    public class Controller
    {
        public bool IsActive = true;

        public PlayerIndex Index;
        /// <summary>
        /// Threshold on a thumbstick axis, whose values run from -1 to 1. A deflection must pass it
        /// strictly before a direction counts as down. It is set only in the constructor, so every
        /// instance uses 0.3.
        /// </summary>
        private float Dead_Zone;

        /// <summary>
        /// Binds the instance to one player slot. Every query polls whichever slot Index holds at
        /// call time, so reassigning the public field redirects all later queries.
        /// </summary>
        public Controller(PlayerIndex index)
        {
            Index = index;
            Dead_Zone = 0.3f;
        }

        /// <summary>
        /// Down and Up are separate polls, not negations of one snapshot. For a digital button they
        /// are exact complements only when the state does not change between the two calls.
        /// </summary>
        public bool Start_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.Start);
        }

        public bool Start_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.Start);
        }

        public bool Back_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.Back);
        }

        public bool Back_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.Back);
        }

        public bool A_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.A);
        }

        public bool A_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.A);
        }

        public bool B_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.B);
        }

        public bool B_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.B);
        }

        public bool X_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.X);
        }

        public bool X_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.X);
        }

        public bool Y_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.Y);
        }

        public bool Y_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.Y);
        }

        public bool LeftShoulder_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.LeftShoulder);
        }

        public bool LeftShoulder_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.LeftShoulder);
        }

        public bool RightShoulder_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.RightShoulder);
        }

        public bool RightShoulder_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.RightShoulder);
        }

        /// <summary>
        /// The trigger is analogue but is read here as a button through IsButtonDown, so the
        /// pressed threshold is the library's own and Dead_Zone plays no part.
        /// </summary>
        public bool LeftTrigger_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.LeftTrigger);
        }

        public bool LeftTrigger_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.LeftTrigger);
        }

        public bool RightTrigger_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.RightTrigger);
        }

        public bool RightTrigger_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.RightTrigger);
        }

        /// <summary>
        /// Stick click, pressing the left thumbstick in, as opposed to a direction of it.
        /// </summary>
        public bool LeftStick_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.LeftStick);
        }

        public bool LeftStick_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.LeftStick);
        }

        /// <summary>
        /// Strict comparison against the negated threshold. With Dead_Zone 0.3, X = -0.5 returns
        /// true, while X = -0.3 or X = -0.1 returns false.
        /// </summary>
        public bool LeftThumbstickLeft_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.X < -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Not a plain negation of LeftThumbstickLeft_Down. At exactly X = -0.3 both methods return
        /// false, since neither -0.3 &lt; -0.3 nor -0.3 &gt; -0.3 holds. At rest (X = 0) this
        /// returns true.
        /// </summary>
        public bool LeftThumbstickLeft_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.X > -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Positive Y means the stick is pushed up, so up tests Y &gt; Dead_Zone while down tests Y
        /// &lt; -Dead_Zone.
        /// </summary>
        public bool LeftThumbstickUp_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.Y > Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also true while the stick is pushed down, since any Y below 0.3 counts as not up.
        /// </summary>
        public bool LeftThumbstickUp_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.Y < Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Right on the left stick is the mirror of left: X = 0.5 gives true, and X = 0.3 gives
        /// false from both this and LeftThumbstickRight_Up.
        /// </summary>
        public bool LeftThumbstickRight_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.X > Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool LeftThumbstickRight_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.X < Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool LeftThumbstickDown_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.Y < -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool LeftThumbstickDown_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Left.Y > -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Right stick click, the counterpart of LeftStick_Down.
        /// </summary>
        public bool RightStick_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.RightStick);
        }

        public bool RightStick_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.RightStick);
        }

        /// <summary>
        /// The right-stick direction methods mirror the left-stick ones axis for axis with the same
        /// Dead_Zone. The boundary rule is the same: at exactly ±0.3, a direction's Down and Up
        /// both return false.
        /// </summary>
        public bool RightThumbstickLeft_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.X < -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickLeft_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.X > -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickUp_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.Y > Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickUp_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.Y < Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickRight_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.X > Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickRight_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.X < Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickDown_Down()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.Y < -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        public bool RightThumbstickDown_Up()
        {
            if (GamePad.GetState(Index).ThumbSticks.Right.Y > -Dead_Zone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// D-pad directions are digital buttons, so unlike the thumbstick directions they do not
        /// use Dead_Zone.
        /// </summary>
        public bool DPadLeft_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.DPadLeft);
        }

        public bool DPadLeft_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.DPadLeft);
        }

        public bool DPadUp_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.DPadUp);
        }

        public bool DPadUp_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.DPadUp);
        }

        public bool DPadRight_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.DPadRight);
        }

        public bool DPadRight_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.DPadRight);
        }

        public bool DPadDown_Down()
        {
            return GamePad.GetState(Index).IsButtonDown(Buttons.DPadDown);
        }

        public bool DPadDown_Up()
        {
            return GamePad.GetState(Index).IsButtonUp(Buttons.DPadDown);
        }
    }
}
