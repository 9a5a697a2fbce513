// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Input namespace (a device stand-in):
// there are no pads here, so GamePad.GetState answers with the state last put in a player's hands
// through the stand-in GamePad.SetState; a pad never given is disconnected.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftStick = 64, RightStick = 128, LeftShoulder = 256, RightShoulder = 512,
        A = 4096, B = 8192, X = 16384, Y = 32768, LeftTrigger = 8388608, RightTrigger = 4194304
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; private set; }
        public Vector2 Right { get; private set; }
        internal GamePadThumbSticks(Vector2 left, Vector2 right) : this() { Left = left; Right = right; }
    }

    public struct GamePadState
    {
        private Buttons down;
        public bool IsConnected { get; private set; }
        public GamePadThumbSticks ThumbSticks { get; private set; }

        /// <summary>A connected pad with the listed buttons down; a trigger pulled past half way is down too.</summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons) : this()
        {
            IsConnected = true;
            ThumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            foreach (Buttons button in buttons) down |= button;
            if (leftTrigger > 0.5f) down |= Buttons.LeftTrigger;
            if (rightTrigger > 0.5f) down |= Buttons.RightTrigger;
        }

        public bool IsButtonDown(Buttons button) { return (down & button) == button; }
        public bool IsButtonUp(Buttons button) { return !IsButtonDown(button); }
    }

    public static class GamePad
    {
        private static Dictionary<PlayerIndex, GamePadState> pads = new Dictionary<PlayerIndex, GamePadState>();

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state;
            pads.TryGetValue(playerIndex, out state);
            return state;
        }

        /// <summary>(stand-in) Puts a pad in that player's hands; default(GamePadState) pulls it out.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state) { pads[playerIndex] = state; }
    }
}
