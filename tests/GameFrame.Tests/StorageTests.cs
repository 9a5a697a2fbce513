/*
 * Tests the storage manager's device selection and its save files, driving the scene manager one
 * update at a time. Choosing or losing the general device or a player's profile device raises
 * message boxes, and the answer either asks again or switches that storage off. Once a device is
 * there, objects of a given type are saved to and loaded from named .sav files in the chosen
 * container. This works for general storage or for one player's own storage.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace GameFrame.Tests
{
    /// <summary>
    /// The payload saved and loaded in the file round trips.
    /// </summary>
    public class Progress
    {
        public int Level;
    }

    // Save storage.
    public class StorageTests : StandInTest
    {
        /// <summary>
        /// Each test gets its own game and manager, since xUnit builds a new instance of the class
        /// for every test.
        /// </summary>
        SceneManager Manager = new TestGame(1).Scene_Manager;
        StorageManager Storage;
        Player Player_One;

        public StorageTests()
        {
            Storage = Manager.Storage_Manager;
            Connect(PlayerIndex.One);
            Manager.Player_Manager.Add_Player(Manager.Controller_Manager.Controller_1);
            Player_One = Manager.Player_Manager.Player_1;
            Player_One.WantsProfile = false;
        }

        void Update(int frames = 1)
        {
            // Each call passes one fixed tick to the manager, as one game frame would.
            for (int frame = 0; frame < frames; frame++) Manager.Update(TestGame.Tick);
        }

        [Fact]
        public void The_selector_gives_general_storage_and_a_cancel_warns_until_the_player_goes_on_without()
        {
            // Cancelling the selector over three updates shows the warning twice, and storage
            // stays wanted, so the selector keeps coming back.
            Guide.PicksStorageDevice = false;
            Update(3);
            Assert.Null(Storage.General_Storage);
            Assert.Equal(2, Shown("No Storage Device"));
            Assert.False(Storage.NoGeneralStorage);

            // In this warning, button 0 gives up on general storage.
            Guide.MessageBoxAnswer = 0;
            Update(3);
            Assert.True(Storage.NoGeneralStorage);
            Assert.Equal(3, Shown("No Storage Device"));

            Storage.NoGeneralStorage = false;
            Guide.PicksStorageDevice = true;
            // Clearing the flag brings the selector back, and this time it picks a device.
            Update();
            Assert.NotNull(Storage.General_Storage);
        }

        [Fact]
        public void A_lost_general_device_asks_for_a_new_one_or_goes_on_without()
        {
            Update();
            // A disconnected device already reports no files. The next updates show the lost box
            // once and, with no answer set in this test, reconnect a device.
            Storage.General_Storage.IsConnected = false;
            Assert.False(Storage.File_Exists("slot"));
            Update(3);
            Assert.Equal(1, Shown("Storage Device Lost"));
            Assert.True(Storage.General_Storage.IsConnected);

            // In the lost box, button 1 is the choice to go on without storage.
            Guide.MessageBoxAnswer = 1;
            Storage.General_Storage.IsConnected = false;
            Update(3);
            Assert.Equal(2, Shown("Storage Device Lost"));
            Assert.Null(Storage.General_Storage);
            Assert.True(Storage.NoGeneralStorage);
        }

        [Fact]
        public void A_signed_in_player_gets_a_profile_device_with_its_cancel_and_lost_boxes()
        {
            Gamer.SignedInGamers.Add(new SignedInGamer(PlayerIndex.One, "Ada"));
            Update(2);
            Assert.NotNull(Player_One.Profile_Storage);

            Guide.PicksStorageDevice = false;
            Player_One.Profile_Storage.IsConnected = false;
            // The lost box for the profile device is shown, then the cancelled selector brings the
            // profile warning. Storage stays wanted until button 0 is chosen.
            Update(4);
            Assert.Equal(1, Shown("Storage Device Lost\\W+The profile storage device for Ada"));
            Assert.Equal(1, Shown("disabled for Ada if a storage device for this profile is not selected"));
            Assert.False(Player_One.NoStorage);

            Guide.MessageBoxAnswer = 0;
            Update(3);
            Assert.True(Player_One.NoStorage);
            Assert.Null(Player_One.Profile_Storage);
        }

        [Fact]
        public void Saves_are_written_read_listed_and_deleted_in_the_container()
        {
            Gamer.SignedInGamers.Add(new SignedInGamer(PlayerIndex.One, "Ada"));
            Update(2);
            Storage.Set_Container("Saves");

            Assert.False(Storage.File_Exists("slot"));
            Storage.Save(new Progress { Level = 3 }, typeof(Progress), "slot");
            Assert.True(Storage.File_Exists("slot"));
            Assert.Equal(3, ((Progress)Storage.Load(typeof(Progress), "slot")).Level);
            Storage.Save(new[] { new Progress { Level = 4 }, new Progress { Level = 5 } }, typeof(Progress), new[] { "a", "b" });
            Assert.Equal(new[] { 4, 5 }, Storage.Load(typeof(Progress), new[] { "a", "b" }).Select(p => ((Progress)p).Level));
            // Saves are listed by name plus .sav. The order of the list is not relied on, hence
            // the sort.
            Assert.Equal(new[] { "a.sav", "b.sav", "slot.sav" }, Storage.Get_Files().Select(Path.GetFileName).OrderBy(f => f));
            Storage.Delete_SaveFile("slot");
            Assert.False(Storage.File_Exists("slot"));

            Storage.Save(Player_One, new Progress { Level = 7 }, typeof(Progress), "own");
            Storage.Save(Player_One, new[] { new Progress { Level = 8 } }, typeof(Progress), new[] { "more" });
            Assert.True(Storage.File_Exists(Player_One, "own"));
            // Player files are kept apart from general ones: own exists only in player one's
            // storage.
            Assert.False(Storage.File_Exists("own"));
            Assert.Equal(7, ((Progress)Storage.Load(Player_One, typeof(Progress), "own")).Level);
            Assert.Equal(8, ((Progress)Storage.Load(Player_One, typeof(Progress), new[] { "more" })[0]).Level);
            Assert.Equal(new[] { "more.sav", "own.sav" }, Storage.Get_Files(Player_One).Select(Path.GetFileName).OrderBy(f => f));
            Storage.Delete_SaveFile(Player_One, "own");
            Assert.False(Storage.File_Exists(Player_One, "own"));

            // A missing file loads as null, alone or in its place among several.
            Assert.NotNull(Storage.Load(Player_One, typeof(Progress), "more"));
            Assert.Null(Storage.Load(Player_One, typeof(Progress), "gone"));
            Assert.Equal(new[] { false, true }, Storage.Load(Player_One, typeof(Progress), new[] { "more", "gone" }).Select(d => d == null));
        }
    }
}
