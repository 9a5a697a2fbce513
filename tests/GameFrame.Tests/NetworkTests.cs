/*
 * Tests a host and a guest NetworkManager over the in-process session stub. The host creates a
 * session and the guest finds and joins it; the game starts only once both gamers are ready, and
 * packets then pass between them on Update.
 */
using System;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace GameFrame.Tests
{
    // Network sessions, with two NetworkManagers as two games would use them.
    public class NetworkTests : StandInTest
    {
        static NetworkSessionProperties Properties(int game, int? mode = null)
        {
            NetworkSessionProperties properties = new NetworkSessionProperties();
            properties[0] = game;
            properties[1] = mode;
            return properties;
        }

        [Fact]
        public void A_session_is_created_found_joined_started_once_everyone_is_ready_and_carries_packets()
        {
            // A random game number keeps sessions that other tests left in the process-wide open
            // list from matching.
            int game = new Random().Next();
            NetworkManager host = new NetworkManager(), guest = new NetworkManager();
            host.Set_NetworkSessionProperties(Properties(game, 1));
            host.Set_MaxGamers(2);
            Assert.Null(host.Get_Session());
            host.Create_Session();
            NetworkSession.Create(NetworkSessionType.SystemLink, 1, 8, 0, Properties(game, 1));
            NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 8, 0, Properties(game, 2));

            guest.Set_NetworkSessionProperties(Properties(game, 1));
            AvailableNetworkSessionCollection found = guest.Find_Sessions();
            // Only the host's session is found, because the SystemLink decoy differs in type and
            // the PlayerMatch one in mode.
            Assert.Single(found);
            guest.Choose_Session(found[0]);
            guest.Join_ChosenSession();
            // With MaxGamers 2 the host's session is now full, so Find no longer lists it.
            Assert.Empty(guest.Find_Sessions());

            int started = 0;
            host.On_GameStart(delegate { started++; });
            host.Update();
            host.Update();
            Assert.Equal(0, started);
            host.Get_Session().LocalGamers[0].IsReady = true;
            guest.Get_Session().LocalGamers[0].IsReady = true;
            for (int update = 0; update < 3; update++) host.Update();
            Assert.Equal(1, started);

            LocalNetworkGamer guest_gamer = guest.Get_Session().LocalGamers[0], host_gamer = host.Get_Session().LocalGamers[0];
            // After the start the host has sent the guest a packet; the guest's Update reads it
            // and sends one back, which the host's Update then reads.
            Assert.True(guest_gamer.IsDataAvailable);
            Assert.False(host_gamer.IsDataAvailable);
            guest.Update();
            Assert.False(guest_gamer.IsDataAvailable);
            Assert.True(host_gamer.IsDataAvailable);
            host.Update();
            Assert.False(host_gamer.IsDataAvailable);
        }
    }
}
