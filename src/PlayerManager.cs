/*
 * Tracks up to four local players, each tied to a controller, and manages their gamer profile
 * sign-in through the Guide. Update runs the steps in a fixed order: it warns about any player's
 * pad that has disconnected, then finishes a pending sign-in, then syncs every player's SignedIn
 * flag with Gamer.SignedInGamers, and finally opens the sign-in panel for the first player who
 * wants a profile. A sign-in spans several frames. Load_Profile sets GettingProfile, and a later
 * Check_New_SignIns acts only once the Guide has closed. Setting NoProfileSelect skips both
 * sign-in steps but still syncs profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace GameFrame
{
    public class PlayerManager
    {
        public bool IsActive;
        public List<Player> Players = new List<Player>();
        public int LastPlayerCount = 0;
        public Player Player_1 = null;
        public Player Player_2 = null;
        public Player Player_3 = null;
        public Player Player_4 = null;
        /// <summary>
        /// PlayerSigningIn and LastPlayerCount are set together by Load_Profile. Check_New_SignIns
        /// reads them later to see whether the sign-in added anyone.
        /// </summary>
        public Player PlayerSigningIn = null;
        public Player SignedIn = null;
        public bool NewSignIn = false;
        public bool GettingProfile = false;
        public bool NoProfileSelect = false;

        public PlayerManager()
        {
            IsActive = true;
        }

        public void Update()
        {
            if (IsActive)
            {
                //Controllers
                Check_For_Controllers();

                //Profiles
                if (!NoProfileSelect)
                    Check_New_SignIns();
                foreach (Player player in Players)
                    Get_Profile(player);
                if (!NoProfileSelect)
                    Load_Profile();
            }
        }
        #region Controllers
        public void Check_For_Controllers()
        {
            foreach (Player player in Players)
            {
                // Only the first disconnected player gets a message, because of the break. The
                // Guide check stops a second box from opening while one is shown. Later frames
                // warn again once it closes, for as long as the pad stays disconnected.
                if (GamePad.GetState(player.Controller.Index).IsConnected == false && Guide.IsVisible == false)
                {
                    Guide.BeginShowMessageBox(player.Controller.Index, "Controller Disconnected", "Please reconnect controller " + player.Controller.Index + " to continue",
                        new List<string> { "ok" }, 0, MessageBoxIcon.Warning, new AsyncCallback(Disconnect_Warning), null);
                    break;
                }
            }
        }
        public void Disconnect_Warning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }
        #endregion
        #region Profiles
        public void Check_New_SignIns()
        {
            if (GettingProfile == true && Guide.IsVisible == false)
            {
                // An unchanged signed-in count means nobody signed in through the panel. For
                // example, if the count was 1 when the panel opened and is still 1 now, and the
                // player has no storage, they are asked whether to go on without a profile.
                // GettingProfile is cleared either way, so the check runs once per sign-in.
                if (Gamer.SignedInGamers.Count == LastPlayerCount)
                {
                    if (PlayerSigningIn.Profile_Storage == null)
                        Guide.BeginShowMessageBox(PlayerSigningIn.Controller.Index, "No Profile", "Some features may be disabled for Controller " + PlayerSigningIn.Controller.Index +
                        " if a profile is not selected for it. Do you wish to continue?", new String[] { "Yes", "No" }, 1, MessageBoxIcon.Warning, new AsyncCallback(No_Profile_Warning), null);
                }
                GettingProfile = false;
            }
        }
        public void No_Profile_Warning(IAsyncResult result)
        {
            // Button 0 is Yes: the player stops wanting a profile, and Load_Profile skips them.
            // Any other result leaves WantsProfile true, so the sign-in panel opens again on a
            // later frame.
            if (Guide.EndShowMessageBox(result) == 0)
                PlayerSigningIn.WantsProfile = false;
        }
        /// <summary>
        /// Matches the player's controller index against each signed-in gamer's PlayerIndex.
        /// </summary>
        public void Get_Profile(Player player)
        {
            bool sign_in = false;
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (player.Controller.Index.Equals(gamer.PlayerIndex))
                {
                    player.Profile = gamer;
                    sign_in = true;
                    break;
                }
            }
            if (sign_in == true)
                player.SignedIn = true;
            else
            {
                // When a signed-in player signs out, their profile and storage are cleared and
                // WantsProfile is set true again. Because of this, Load_Profile offers them
                // sign-in once more.
                if (player.SignedIn == true)
                {
                    player.WantsProfile = true;
                    player.Profile_Storage = null;
                    player.NoStorage = false;
                    player.Profile = null;
                }
                player.SignedIn = false;
            }
        }
        public void Load_Profile()
        {
            bool get_profile = false;
            // Picks only the first matching player in list order, so only one sign-in is handled
            // at a time.
            foreach (Player player in Players)
            {
                if (player.WantsProfile == true)
                    if (player.SignedIn == false)
                    {
                        get_profile = true;
                        PlayerSigningIn = player;
                        LastPlayerCount = Gamer.SignedInGamers.Count;
                        break;
                    }
            }
            if (get_profile)
            {
                if (Guide.IsVisible == false)
                {
                    // Opens a one-pane sign-in panel that also accepts profiles that are not
                    // online. It opens only when no other Guide screen is up.
                    Guide.ShowSignIn(1, false);
                    GettingProfile = true;
                }
            }
        }
        #endregion
        #region Add / Remove
        public void Add_Player(Controller controller)
        {
            bool already = false;
            foreach (Player player in Players)
                if (player.Controller.Index.Equals(controller.Index))
                    already = true;
            if (already == false)
            {
                // Fills the lowest empty slot, but always appends to Players, so list order can
                // differ from slot order. For example, with Player_1 removed and Player_2 still
                // set, a new controller becomes Player_1 but sits after Player_2 in the list. With
                // all four slots taken, nothing is added.
                if (Player_1 == null)
                {
                    Players.Add(new Player(controller));
                    Players[Players.Count - 1].WantsProfile = true;
                    Player_1 = Players[Players.Count - 1];
                }
                else if (Player_2 == null)
                {
                    Players.Add(new Player(controller));
                    Players[Players.Count - 1].WantsProfile = true;
                    Player_2 = Players[Players.Count - 1];
                }
                else if (Player_3 == null)
                {
                    Players.Add(new Player(controller));
                    Players[Players.Count - 1].WantsProfile = true;
                    Player_3 = Players[Players.Count - 1];
                }
                else if (Player_4 == null)
                {
                    Players.Add(new Player(controller));
                    Players[Players.Count - 1].WantsProfile = true;
                    Player_4 = Players[Players.Count - 1];
                }
            }
        }
        public void Remove_Player(Player player)
        {
            // Clears every slot that refers to this exact object. A player that is not held
            // anywhere leaves all state unchanged.
            if (player.Equals(Player_1))
                Player_1 = null;
            if (player.Equals(Player_2))
                Player_2 = null;
            if (player.Equals(Player_3))
                Player_3 = null;
            if (player.Equals(Player_4))
                Player_4 = null;
            if (Players.Contains(player))
                Players.Remove(player);
        }
        #endregion
    }
    public class Player
    {
        public Controller Controller;
        public SignedInGamer Profile;
        public StorageDevice Profile_Storage;
        public bool NoStorage;
        public bool SignedIn;
        public bool WantsProfile;
        public Player(Controller controller)
        {
            Controller = controller;
            SignedIn = false;
            WantsProfile = true;
            Profile_Storage = null;
            NoStorage = false;
        }
    }
}
