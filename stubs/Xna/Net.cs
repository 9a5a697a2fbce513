// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Net namespace: a network session
// service inside this process only. Create opens a session, Find lists the open ones, Join gives
// another NetworkSession on the same session with a new local gamer, and Dispose leaves it;
// packets go from gamer to gamer in memory, and each NetworkSession raises its events in its next
// Update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType { SystemLink, PlayerMatch }
    public enum SendDataOptions { Reliable }
    public enum NetworkSessionState { Lobby, Playing }

    public class NetworkSessionProperties
    {
        private int?[] values = new int?[8];
        public int? this[int index] { get { return values[index]; } set { values[index] = value; } }

        /// <summary>Every property set in the search has the same value here.</summary>
        internal bool Matches(NetworkSessionProperties search)
        {
            for (int i = 0; i < values.Length; i++)
                if (search.values[i] != null && search.values[i] != values[i]) return false;
            return true;
        }
    }

    public class NetworkGamer
    {
        internal Queue<KeyValuePair<NetworkGamer, byte[]>> Inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();
        public string Gamertag { get; internal set; }
        public bool IsHost { get; internal set; }
        public virtual bool IsReady { get; set; }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        internal SharedSession Session;

        public bool IsDataAvailable { get { return Inbox.Count > 0; } }

        /// <summary>
        /// In this stub the options argument is ignored and every packet is queued at once, in send
        /// order, in each other gamer's inbox, while XNA delivers according to the SendDataOptions
        /// given.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            byte[] packet = data.TakeBytes();
            foreach (NetworkGamer gamer in Session.Gamers)
                if (gamer != this) gamer.Inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(this, packet));
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = Inbox.Dequeue();
            data.Fill(packet.Value);
            sender = packet.Key;
            return packet.Value.Length;
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }
        internal byte[] TakeBytes()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }
        internal void Fill(byte[] packet)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(packet, 0, packet.Length);
            stream.Position = 0;
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; private set; }
        internal GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
    }
    /// <summary>
    /// This stub's args carry no gamer, unlike XNA's GamerLeftEventArgs, whose Gamer property names
    /// the gamer who left.
    /// </summary>
    public class GamerLeftEventArgs : EventArgs { }
    public class GameStartedEventArgs : EventArgs { }
    public class GameEndedEventArgs : EventArgs { }
    public class NetworkSessionEndedEventArgs : EventArgs { }

    /// <summary>The one session that every NetworkSession joined to it shares.</summary>
    internal class SharedSession
    {
        internal static List<SharedSession> Open = new List<SharedSession>();
        internal NetworkSessionType Type;
        internal int MaxGamers;
        internal NetworkSessionProperties Properties;
        internal bool Playing;
        internal List<NetworkGamer> Gamers = new List<NetworkGamer>();
        internal List<NetworkSession> Views = new List<NetworkSession>();

        internal void Raise(Action<NetworkSession> raise) { foreach (NetworkSession view in Views) view.Pending.Add(raise); }
    }

    public class AvailableNetworkSession
    {
        internal SharedSession State;
        internal AvailableNetworkSession(SharedSession state) { State = state; }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions) : base(sessions) { }
    }

    public class NetworkSession : IDisposable
    {
        private SharedSession state;
        internal List<Action<NetworkSession>> Pending = new List<Action<NetworkSession>>();

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<GameStartedEventArgs> GameStarted;
        public event EventHandler<GameEndedEventArgs> GameEnded;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get; private set; }
        public bool IsHost { get { return LocalGamers.Any(gamer => gamer.IsHost); } }
        public bool IsEveryoneReady { get { return state.Gamers.All(gamer => gamer.IsReady); } }
        public NetworkSessionState SessionState { get { return state.Playing ? NetworkSessionState.Playing : NetworkSessionState.Lobby; } }

        private NetworkSession(SharedSession state)
        {
            this.state = state;
            LocalNetworkGamer gamer = new LocalNetworkGamer { Session = state, IsHost = state.Gamers.Count == 0 };
            SignedInGamer signedIn = Gamer.SignedInGamers.FirstOrDefault(g => !state.Gamers.Any(other => other.Gamertag == g.Gamertag));
            gamer.Gamertag = signedIn != null ? signedIn.Gamertag : "Gamer " + (state.Gamers.Count + 1);
            LocalGamers = new ReadOnlyCollection<LocalNetworkGamer>(new List<LocalNetworkGamer> { gamer });
            state.Views.Add(this);
            foreach (NetworkGamer present in state.Gamers) Pending.Add(view => view.OnGamerJoined(present));
            state.Gamers.Add(gamer);
            state.Raise(view => view.OnGamerJoined(gamer));
        }

        /// <summary>
        /// The stub ignores maxLocalGamers and privateGamerSlots and does not range-check
        /// maxGamers, while XNA throws ArgumentOutOfRangeException for values outside their allowed
        /// ranges.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            SharedSession state = new SharedSession { Type = sessionType, MaxGamers = maxGamers, Properties = sessionProperties };
            SharedSession.Open.Add(state);
            return new NetworkSession(state);
        }

        /// <summary>
        /// maxLocalGamers is ignored here, and the search only looks through sessions opened in
        /// this process, where XNA searches the network.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(SharedSession.Open
                .Where(state => state.Type == sessionType && state.Gamers.Count < state.MaxGamers && state.Properties.Matches(searchProperties))
                .Select(state => new AvailableNetworkSession(state)).ToList());
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession) { return new NetworkSession(availableSession.State); }

        /// <summary>From the lobby it starts the game; once playing, it does nothing.</summary>
        public void StartGame()
        {
            if (state.Playing) return;
            state.Playing = true;
            state.Raise(view => { if (view.GameStarted != null) view.GameStarted(view, new GameStartedEventArgs()); });
        }

        /// <summary>Leaves the session: the other gamers hear GamerLeft, and a session that nobody is left in closes.</summary>
        public void Dispose()
        {
            state.Views.Remove(this);
            state.Gamers.Remove(LocalGamers[0]);
            if (state.Gamers.Count == 0) SharedSession.Open.Remove(state);
            state.Raise(view => { if (view.GamerLeft != null) view.GamerLeft(view, new GamerLeftEventArgs()); });
        }

        /// <summary>Raises the events that came since the last Update.</summary>
        public void Update()
        {
            Action<NetworkSession>[] pending = Pending.ToArray();
            Pending.Clear();
            foreach (Action<NetworkSession> raise in pending) raise(this);
        }

        private void OnGamerJoined(NetworkGamer gamer) { if (GamerJoined != null) GamerJoined(this, new GamerJoinedEventArgs(gamer)); }
    }
}
