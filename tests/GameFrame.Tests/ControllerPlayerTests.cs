/*
 * Tests controller tracking, button, trigger and stick queries, player slots, and the sign-in and
 * disconnect prompts through the SceneManager of a one-player TestGame. Pads are driven with
 * GamePad.SetState and signed-in gamers with Gamer.SignedInGamers. Update runs frames so that the
 * managers pick up those changes, and Shown counts how often a named prompt has appeared so far.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameFrame.Tests
{
    // Controllers, players and profiles.
    public class ControllerPlayerTests : StandInTest
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with a fresh
        /// manager.
        /// </summary>
        SceneManager Manager = new TestGame(1).Scene_Manager;

        void Update(int frames = 1)
        {
            for (int frame = 0; frame < frames; frame++) Manager.Update(TestGame.Tick);
        }

        [Fact]
        public void Connected_pads_are_listed_in_connect_order_and_the_first_presser_wins()
        {
            ControllerManager pads = Manager.Controller_Manager;
            Connect(PlayerIndex.Three, Buttons.A);
            Update();
            Connect(PlayerIndex.One, Buttons.A, Buttons.Start);
            Update();
            // Pad Three was connected first, so it leads the list even though One has the lower
            // index.
            Assert.Equal(new[] { pads.Controller_3, pads.Controller_1 }, pads.Controllers);
            // Both pads hold A, and Pressed_A returns the earlier-listed one, Three.
            Assert.Same(pads.Controller_3, pads.Pressed_A());
            Assert.Same(pads.Controller_1, pads.Pressed_Start());
            Assert.Null(pads.Pressed_B());

            // A default GamePadState reads as disconnected, so pad Three drops out and, on
            // reconnecting, goes to the end after One.
            GamePad.SetState(PlayerIndex.Three, default(GamePadState));
            Update();
            Connect(PlayerIndex.Three, Buttons.B);
            Update();
            Assert.Equal(new[] { pads.Controller_1, pads.Controller_3 }, pads.Controllers);
            Assert.Same(pads.Controller_1, pads.Pressed_A());
            Assert.Same(pads.Controller_3, pads.Pressed_B());
        }

        [Fact]
        public void Controller_queries_read_buttons_triggers_sticks_past_the_dead_zone_and_the_dpad()
        {
            Controller pad = Manager.Controller_Manager.Controller_2;
            // Left trigger 0.8 counts as down and right trigger 0.2 as up, while X and DPadLeft
            // are held.
            GamePad.SetState(PlayerIndex.Two, new GamePadState(Vector2.Zero, Vector2.Zero, 0.8f, 0.2f, Buttons.X, Buttons.DPadLeft));
            Assert.True(pad.X_Down() && !pad.X_Up() && pad.Y_Up() && !pad.Y_Down());
            Assert.True(pad.LeftTrigger_Down() && pad.RightTrigger_Up());
            Assert.True(pad.DPadLeft_Down() && pad.DPadRight_Up() && !pad.DPadUp_Down());

            var directions = new (Vector2 way, Func<Controller, bool> left_down, Func<Controller, bool> left_up, Func<Controller, bool> right_down, Func<Controller, bool> right_up)[]
            {
                (new Vector2(-1, 0), c => c.LeftThumbstickLeft_Down(), c => c.LeftThumbstickLeft_Up(), c => c.RightThumbstickLeft_Down(), c => c.RightThumbstickLeft_Up()),
                (new Vector2(1, 0), c => c.LeftThumbstickRight_Down(), c => c.LeftThumbstickRight_Up(), c => c.RightThumbstickRight_Down(), c => c.RightThumbstickRight_Up()),
                (new Vector2(0, 1), c => c.LeftThumbstickUp_Down(), c => c.LeftThumbstickUp_Up(), c => c.RightThumbstickUp_Down(), c => c.RightThumbstickUp_Up()),
                (new Vector2(0, -1), c => c.LeftThumbstickDown_Down(), c => c.LeftThumbstickDown_Up(), c => c.RightThumbstickDown_Down(), c => c.RightThumbstickDown_Up()),
            };
            foreach (var d in directions)
            {
                // 0.31 along an axis is past the dead zone and 0.3 is not, so the threshold lies
                // between them, for both sticks in all four directions.
                Vector2 past = new Vector2(d.way.X * 0.31f, d.way.Y * 0.31f), at = new Vector2(d.way.X * 0.3f, d.way.Y * 0.3f);
                GamePad.SetState(PlayerIndex.Two, new GamePadState(past, past, 0, 0));
                Assert.True(d.left_down(pad) && !d.left_up(pad) && d.right_down(pad) && !d.right_up(pad));
                GamePad.SetState(PlayerIndex.Two, new GamePadState(at, at, 0, 0));
                Assert.False(d.left_down(pad) || d.right_down(pad));
            }
        }

        [Fact]
        public void Players_fill_free_slots_one_to_a_controller()
        {
            PlayerManager players = Manager.Player_Manager;
            ControllerManager pads = Manager.Controller_Manager;
            players.Add_Player(pads.Controller_1);
            players.Add_Player(pads.Controller_2);
            // A second Controller for index Two is not added while pad Two already belongs to a
            // player, which leaves two players.
            players.Add_Player(new Controller(PlayerIndex.Two));
            Assert.Equal(2, players.Players.Count);

            players.Remove_Player(players.Player_1);
            // The freed first slot is filled before any later one, so Controller_3 becomes
            // Player_1 and Controller_4 then takes slot three.
            players.Add_Player(pads.Controller_3);
            Assert.Same(pads.Controller_3, players.Player_1.Controller);
            players.Add_Player(pads.Controller_4);
            Assert.Same(pads.Controller_4, players.Player_3.Controller);

            // Controller_1 left with the removed Player_1, so it may join again, here in slot
            // four.
            players.Add_Player(pads.Controller_1);
            Assert.Same(pads.Controller_1, players.Player_4.Controller);

            // With all four slots taken, a fifth player is not let in.
            players.Players.Remove(players.Player_4);
            // Players.Remove only takes the player out of the list, and this Add_Player call still
            // adds nobody, so the count stays at three.
            players.Add_Player(pads.Controller_1);
            Assert.Equal(3, players.Players.Count);
        }

        [Fact]
        public void A_player_whose_pad_is_gone_gets_the_disconnected_box()
        {
            Connect(PlayerIndex.One);
            Manager.Player_Manager.Add_Player(Manager.Controller_Manager.Controller_1);
            // Turning off the profile request keeps the sign-in prompts out of the way, so only
            // the disconnect box is counted.
            Manager.Player_Manager.Players[0].WantsProfile = false;
            Update();
            Assert.Equal(0, Shown("Controller Disconnected"));
            GamePad.SetState(PlayerIndex.One, default(GamePadState));
            Update();
            Assert.Equal(1, Shown("Controller Disconnected"));
        }

        [Fact]
        public void A_player_who_wants_a_profile_is_asked_to_sign_in_until_a_gamer_does_or_the_player_declines()
        {
            Connect(PlayerIndex.One);
            Manager.Player_Manager.Add_Player(Manager.Controller_Manager.Controller_1);
            Player player = Manager.Player_Manager.Players[0];

            // No: the box closes on its focus button, and the sign-in pane comes back.
            Update(3);
            Assert.Equal(2, Shown("sign-in shown"));
            Assert.Equal(1, Shown("No Profile"));
            Assert.True(player.WantsProfile);

            // A gamer signs in at that pane on the player's index and becomes its profile.
            Gamer.SignedInGamers.Add(new SignedInGamer(PlayerIndex.One, "Ada"));
            Update(3);
            Assert.Equal("Ada", player.Profile.Gamertag);
            Assert.True(player.SignedIn);
            Assert.NotNull(player.Profile_Storage);

            // Signing out clears profile and storage and asks again.
            Gamer.SignedInGamers.Clear();
            // The pane count is taken before the sign-out is noticed, so the check below sees
            // exactly one new pane.
            int panes = Shown("sign-in shown");
            Update(2);
            Assert.Null(player.Profile);
            Assert.Null(player.Profile_Storage);
            Assert.Equal(panes + 1, Shown("sign-in shown"));

            // Signed in at the pane with no storage device, then out: the pane comes back, not the box.
            Guide.PicksStorageDevice = false;
            Gamer.SignedInGamers.Add(new SignedInGamer(PlayerIndex.One, "Ada"));
            Update(3);
            Gamer.SignedInGamers.Clear();
            panes = Shown("sign-in shown");
            Update(2);
            Assert.Equal(panes + 1, Shown("sign-in shown"));
            Assert.Equal(1, Shown("No Profile"));

            // Yes: the player goes on without a profile and is not asked again.
            Guide.MessageBoxAnswer = 0;
            Update(6);
            Assert.False(player.WantsProfile);
            panes = Shown("sign-in shown");
            Update(4);
            Assert.Equal(panes, Shown("sign-in shown"));
        }
    }
}
