/*
 * Wraps one XNA network session. The configuration fields feed either Create_Session, or the
 * sequence Find_Sessions, Choose_Session, Join_ChosenSession. Each of those replaces any current
 * session and hooks its events. Update must then run every frame to pump the session, start the
 * game from the lobby, drain incoming data and send the shared writer. Set_ calls only affect
 * sessions created or searched for afterwards.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace GameFrame
{
	public class NetworkManager
	{
		/// <summary>
		/// When false, Update does nothing, so the session is not pumped.
		/// </summary>
		public bool IsActive;

		private NetworkSession Session;
		private NetworkSessionType SessionType;
		private NetworkSessionProperties SessionProperties = new NetworkSessionProperties();

		private AvailableNetworkSessionCollection AvailableSessions;
		private AvailableNetworkSession ChosenSession;

		private int MaximumGamers;
		private int PrivateGamerSlots;
		private int MaximumLocalGamers;

		/// <summary>
		/// One writer and one reader serve every gamer and every frame instead of being allocated
		/// per packet.
		/// </summary>
		private PacketWriter Packet_Writer = new PacketWriter();
		private PacketReader Packet_Reader = new PacketReader();
		public NetworkManager()
		{
			IsActive = true;

			// Defaults are a player-match session of up to 8 gamers with 2 private slots and 1
			// local gamer per machine.
			SessionType = NetworkSessionType.PlayerMatch;
			MaximumGamers = 8;
			PrivateGamerSlots = 2;
			MaximumLocalGamers = 1;
		}
		private void Attach_Session_Events()
		{
			Session.GamerJoined += new EventHandler<GamerJoinedEventArgs>(Gamer_Joined);
			Session.GamerLeft += new EventHandler<GamerLeftEventArgs>(Gamer_Left);
			Session.GameStarted += new EventHandler<GameStartedEventArgs>(Game_Started);
			Session.GameEnded += new EventHandler<GameEndedEventArgs>(Game_Ended);
			Session.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(Session_Ended);
		}
		#region ACTIONS
		private void Gamer_Joined(object sender, GamerJoinedEventArgs e)
		{

		}
		private void Gamer_Left(object sender, GamerLeftEventArgs e)
		{

		}
		private void Game_Started(object sender, GameStartedEventArgs e)
		{

		}
		private void Game_Ended(object sender, GameEndedEventArgs e)
		{

		}
		private void Session_Ended(object sender, NetworkSessionEndedEventArgs e)
		{

		}
		#endregion
		#region MANAGEMENT
		public void Update()
		{
			if (IsActive && Session != null)
			{
				Session.Update();

				// Only the host starts the game, from the lobby, and only once every gamer has
				// marked themselves ready.
				if (Session.IsHost && Session.SessionState == NetworkSessionState.Lobby && Session.IsEveryoneReady) { Session.StartGame(); }

				NetworkGamer gamer;
				foreach (LocalNetworkGamer Local_Gamer in Session.LocalGamers) 
				{
					// Reading until the queue is empty keeps packets from piling up across frames;
					// the sending gamer comes back in gamer.
					while (Local_Gamer.IsDataAvailable)
					{
						Local_Gamer.ReceiveData(Packet_Reader, out gamer);
					}
				}

				foreach (LocalNetworkGamer Local_Gamer in Session.LocalGamers) 
				{ Local_Gamer.SendData(Packet_Writer, SendDataOptions.Reliable); }
			}
		}
		public void Create_Session()
		{
			// Disposing first means a second call leaves the old session instead of keeping two
			// open.
			if (Session != null) { Session.Dispose(); }
			Session = NetworkSession.Create(SessionType, MaximumLocalGamers, MaximumGamers, PrivateGamerSlots, SessionProperties);
			// Events are hooked on the new session object, so handlers added to an earlier session
			// are not carried over.
			Attach_Session_Events();
		}
		public void Join_ChosenSession()
		{
			// ChosenSession must first be set through Choose_Session, normally from what
			// Find_Sessions returned. A session this manager was in is left first.
			if (Session != null) { Session.Dispose(); }
			Session = NetworkSession.Join(ChosenSession);
			Attach_Session_Events();
		}
		/// <summary>
		/// Blocks until the search finishes; the results are kept in AvailableSessions and returned.
		/// </summary>
		public AvailableNetworkSessionCollection Find_Sessions()
		{ AvailableSessions = NetworkSession.Find(SessionType, MaximumLocalGamers, SessionProperties); return AvailableSessions; }
		public void Choose_Session(AvailableNetworkSession session)
		{ ChosenSession = session; }

		/// <summary>
		/// Session must already exist, and the handler is added only to it; a later Create_Session
		/// or Join_ChosenSession makes a session without it.
		/// </summary>
		public void On_GameStart(EventHandler<GameStartedEventArgs> function)
		{ Session.GameStarted += function; }
		#endregion
		#region CONFIGURATION
		public void Set_MaxGamers(int gamer_amount)
		{ MaximumGamers = gamer_amount; }
		public void Set_MaxLocalGamers(int local_gamer_amount)
		{ MaximumLocalGamers = local_gamer_amount; }
		public void Set_PrivateGamerSlots(int gamer_slots)
		{ PrivateGamerSlots = gamer_slots; }
		public void Set_NetworkSessionProperties(NetworkSessionProperties session_properties)
		{ SessionProperties = session_properties; }
		public NetworkSessionProperties Get_NetworkSessionProperties()
		{ return SessionProperties; }
		public NetworkSession Get_Session()
		{ return Session; }
		#endregion
	}
}
