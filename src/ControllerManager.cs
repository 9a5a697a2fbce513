/*
 * Keeps a list of the gamepads that are currently connected, and answers which connected pad is
 * pressing Start, A or B. The constructor makes one Controller for each of the four player
 * indexes. Each Update polls all four pads and adds or removes those same objects from
 * Controllers. The Pressed methods only scan that list, so they see a pad only after an Update
 * call has found it connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameFrame
{
    public class ControllerManager
    {
        public bool IsActive;
        public Controller Controller_1;
        public Controller Controller_2;
        public Controller Controller_3;
        public Controller Controller_4;
        /// <summary>
        /// Holds only the four objects built in the constructor, each at most once. It is kept in
        /// step with the hardware only by Update.
        /// </summary>
        public List<Controller> Controllers = new List<Controller>();

        public ControllerManager()
        {
            IsActive = true;

            Controller_1 = new Controller(PlayerIndex.One);
            Controller_2 = new Controller(PlayerIndex.Two);
            Controller_3 = new Controller(PlayerIndex.Three);
            Controller_4 = new Controller(PlayerIndex.Four);
        }

        public void Update()
        {
            if (IsActive)
            {
                //Check for controller one
                GamePadState state_1 = GamePad.GetState(PlayerIndex.One);
                // A newly connected pad is appended at the end, so list order follows when each
                // pad connected. For example, if pad three connects before pad one, the list is
                // [Controller_3, Controller_1].
                if (state_1.IsConnected)
                {
                    if (Controllers.Contains(Controller_1) == false)
                        Controllers.Add(Controller_1);
                }
                else
                    Controllers.Remove(Controller_1);

                GamePadState state_2 = GamePad.GetState(PlayerIndex.Two);
                if (state_2.IsConnected)
                {
                    if (Controllers.Contains(Controller_2) == false)
                        Controllers.Add(Controller_2);
                }
                else
                    Controllers.Remove(Controller_2);


                GamePadState state_3 = GamePad.GetState(PlayerIndex.Three);
                if (state_3.IsConnected)
                {
                    if (Controllers.Contains(Controller_3) == false)
                        Controllers.Add(Controller_3);
                }
                else
                    Controllers.Remove(Controller_3);


                GamePadState state_4 = GamePad.GetState(PlayerIndex.Four);
                if (state_4.IsConnected)
                {
                    if (Controllers.Contains(Controller_4) == false)
                        Controllers.Add(Controller_4);
                }
                else
                    Controllers.Remove(Controller_4);
            }
        }

        /// <summary>
        /// Returns the first controller in list order whose Start_Down is true, or null when none
        /// is pressed or the list is empty. If pads three and one both press Start, and the list is
        /// [Controller_3, Controller_1], Controller_3 wins.
        /// </summary>
        public Controller Pressed_Start()
        {
            foreach (Controller controller in Controllers)
            {
                if (controller.Start_Down())
                    return controller;
            }
            return null;
        }
        public Controller Pressed_A()
        {
            foreach (Controller controller in Controllers)
            {
                if (controller.A_Down())
                    return controller;
            }
            return null;
        }
        public Controller Pressed_B()
        {
            foreach (Controller controller in Controllers)
            {
                if (controller.B_Down())
                    return controller;
            }
            return null;
        }
    }
}
