// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.GamerServices namespace (the Guide
// and sign-in service). No Guide screen is here, so each is answered by what the player would
// choose: a message box is written to standard output and stays on screen until Guide.IsVisible is
// next read, which sees it and closes it on the stand-in Guide.MessageBoxAnswer (or else its focus
// button), calling its callback after the caller has gone on, as the real Guide's does. The sign-in
// pane likewise, and nobody signs in there. The storage selector answers at once with a device,
// unless the stand-in Guide.PicksStorageDevice is false. The gamers signed in on this machine are
// Gamer.SignedInGamers, signed in and out with Add and Remove.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        /// <summary>The gamers signed in on this machine; (stand-in) Add and Remove sign them in and out.</summary>
        public static List<SignedInGamer> SignedInGamers { get; private set; } = new List<SignedInGamer>();
        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public SignedInGamer(PlayerIndex playerIndex, string gamertag)
        {
            PlayerIndex = playerIndex;
            Gamertag = gamertag;
        }
    }

    public enum MessageBoxIcon { Warning }

    public static class Guide
    {
        private static bool held;
        private static List<Action> onScreen = new List<Action>();

        /// <summary>Whether the Guide is on screen; the screens shown since the last look are answered now. (stand-in) A test holds it open with the setter.</summary>
        public static bool IsVisible
        {
            get
            {
                Action[] closing = onScreen.ToArray();
                onScreen.Clear();
                foreach (Action close in closing) close();
                return held || closing.Length > 0;
            }
            set { held = value; }
        }
        /// <summary>(stand-in) The button the player closes the next message boxes on; null: the focus button.</summary>
        public static int? MessageBoxAnswer { get; set; }
        /// <summary>(stand-in) Whether the player picks a device at the storage selector; false: the player cancels.</summary>
        public static bool PicksStorageDevice { get; set; } = true;

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(MessageBoxAnswer ?? focusButton, state);
            Console.WriteLine("[Guide] " + icon + " box for " + player + ": " + title + " - " + text + " [" + string.Join(" | ", buttons) + "] -> " + result.Answer);
            onScreen.Add(delegate { if (callback != null) callback(result); });
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result) { return (int?)((GuideResult)result).Answer; }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Select(PicksStorageDevice ? new StorageDevice(null) : null, callback, state);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Select(PicksStorageDevice ? new StorageDevice(player) : null, callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result) { return (StorageDevice)((GuideResult)result).Answer; }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("[Guide] sign-in shown with " + paneCount + " pane(s)" + (onlineOnly ? ", online profiles only" : ""));
            onScreen.Add(delegate { });
        }

        private static IAsyncResult Select(object answer, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(answer, state);
            if (callback != null) callback(result);
            return result;
        }

        private class GuideResult : IAsyncResult
        {
            public object Answer { get; private set; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
            public GuideResult(object answer, object state) { Answer = answer; AsyncState = state; }
        }
    }
}
