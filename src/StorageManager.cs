using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace GameFrame
{
    /// <summary>
    /// Drives the storage device selector and warning boxes from Update, one request at a time,
    /// then saves and loads XML ".sav" files in the container named by Set_Container. Not thread
    /// safe: every call shares the same file, container and data fields.
    /// </summary>
    public class StorageManager
    {
        public bool IsActive;

        private PlayerManager Player_Manager;
        private ControllerManager Controller_Manager;

        /// <summary>
        /// Stays null until the selector returns a device; set back to null when a lost-device box
        /// closes.
        /// </summary>
        public StorageDevice General_Storage;

        /// <summary>
        /// Set when the player answers "Yes" (continue without storage); stops Update from asking
        /// again until a lost-device box clears it.
        /// </summary>
        public bool NoGeneralStorage;
        public bool NoProfileStorage;

        public StorageDevice Current_Storage;
        /// <summary>
        /// Set only here and in the constructor; nothing in this class reads it.
        /// </summary>
        public bool GameSaveRequested;
        public bool GameLoadRequested;
        public bool GeneralStorageRequested;
        public bool ProfileStorageRequested;
        private IAsyncResult GeneralStorageResult;
        private IAsyncResult ProfileStorageResult;
        /// <summary>
        /// While true, no new lost-device box is shown; the box's callback clears it.
        /// </summary>
        public bool StorageLostWarning;

        private FileStream CurrentFile;
        private string FileName;
        private string[] FileNames;
        private StorageContainer Container;
        private string ContainerName;
        /// <summary>
        /// Holds the last object read or written; each load clears it before it reads.
        /// </summary>
        private object Data;
        private Type DataType;

        /// <summary>
        /// The player the next profile warning callback acts on; set before each profile box and by
        /// every per-player call.
        /// </summary>
        public Player CurrentPlayer;
        public Controller CurrentController;
        private List<object> MultipleData = new List<object>();


        public StorageManager(ControllerManager controller_manager, PlayerManager player_manager)
        {
            this.IsActive = true;
            this.Player_Manager = player_manager;
            this.Controller_Manager = controller_manager;
            this.NoGeneralStorage = false;
            this.NoProfileStorage = false;
            this.GameSaveRequested = false;
            this.GeneralStorageRequested = false;
            this.ProfileStorageRequested = false;
            this.StorageLostWarning = false;
        }

        /// <summary>
        /// Call once per frame. The order matters: request general storage, collect its result,
        /// then handle profile storage, and only after that check for lost devices.
        /// </summary>
        public void Update()
        {
            if (IsActive)
            {
                // Attempt To Request The General Storage
                if (General_Storage == null && !ProfileStorageRequested &&
                    !NoGeneralStorage && Player_Manager.Players.Count > 0)
                {
                    // Profile requests are held back until general storage is chosen or refused,
                    // so only one selector runs at a time.
                    Request_General_Storage();
                }

                // This is for cases where there are multiple players
                if (GeneralStorageRequested && !GeneralStorageResult.IsCompleted && CurrentController == null)
                {
                    // Records the first controller that pressed B while the selector is open; it
                    // is not cleared here.
                    CurrentController = Controller_Manager.Pressed_B();
                }

                // If The General Storage Is Requested...
                if (GeneralStorageRequested && GeneralStorageResult.IsCompleted)
                {

                    // Must be called once per request; GeneralStorageRequested is cleared just
                    // below so the result is not ended twice.
                    General_Storage = Guide.EndShowStorageDeviceSelector(GeneralStorageResult);


                    // If Player Clicks Cancel, Give A Warning
                    if (General_Storage == null)
                    {
                        if (Player_Manager.Players.Count > 0)
                        {
                            // Default button 1 means "No" is preselected; the callback treats
                            // button 0 ("Yes") as agreeing to go on without storage.
                            Guide.BeginShowMessageBox(Player_Manager.Player_1.Controller.Index,
                            "No Storage Device", "Some features may be disabled if a general storage device is not selected. Do you wish to continue?",
                                new List<string>() { "Yes", "No" }, 1, MessageBoxIcon.Warning, No_GeneralStorage_Warning, null);
                        }
                        else
                        {
                            if (Controller_Manager.Controllers.Count > 0)
                            {
                                Guide.BeginShowMessageBox(Controller_Manager.Controllers[0].Index,
                                    "No Storage Device", "Some features may be disabled if a general storage device is not selected. Do you wish to continue?",
                                    new List<string>() { "Yes", "No" }, 1, MessageBoxIcon.Warning, No_GeneralStorage_Warning, null);
                            }
                        }

                    }


                    // Cleared even on cancel, so Update asks again next frame unless the warning
                    // callback has set NoGeneralStorage.
                    GeneralStorageRequested = false;
                }


                // If The General Storage Has Been Selected
                // Or There Isnt One
                // We can request profile storage when needed
                if (General_Storage != null || NoGeneralStorage)
                {

                    if (!GeneralStorageRequested)
                    {
                        // At most one profile selector is open at a time: once one player's
                        // request is made, later players wait for the next frames.
                        foreach (Player player in Player_Manager.Players)
                        {
                            // If The Player Is Signed In
                            if (player.SignedIn)
                            {
                                // And The Player Does Not Have A Profile_Storage Yet
                                if (player.Profile_Storage == null && !ProfileStorageRequested &&
                                    !player.NoStorage && !NoProfileStorage)
                                {
                                    // Request It
                                    Request_Profile_Storage(player);
                                }

                                // If It Has Been Requested For This Player And The Result Has Completed
                                if (ProfileStorageRequested && ProfileStorageResult.IsCompleted &&
                                    ProfileStorageResult.AsyncState == player && !player.NoStorage)
                                {
                                    // Store The Storage Device
                                    player.Profile_Storage = Guide.EndShowStorageDeviceSelector(ProfileStorageResult);


                                     // If Player Clicks Cancel, Give A Warning
                                    if (player.Profile_Storage == null)
                                    {
                                        // Shown on the same player's controller so the right
                                        // person answers for their own profile.
                                        Guide.BeginShowMessageBox(player.Controller.Index,
                                            "No Storage Device", "Some features may be disabled for " + player.Profile.Gamertag + 
                                            " if a storage device for this profile is not selected. Do you wish to continue?",
                                            new List<string>() { "Yes", "No" }, 1, MessageBoxIcon.Warning, No_ProfileStorage_Warning, null);
                                    }

                                    // Set before the callback can run so No_ProfileStorage_Warning
                                    // marks the right player.
                                    CurrentPlayer = player;
                                    ProfileStorageRequested = false;
                                }
                            }
                        }
                    }
                }


                // If storage device has been lost


                if (General_Storage != null && !StorageLostWarning
                    && !GeneralStorageRequested && !ProfileStorageRequested)
                {
                    // Checked each frame; the disconnect warning is shown only while no selector
                    // or other warning is open.
                    if (!General_Storage.IsConnected)
                    {

                        if (!NoGeneralStorage)
                        {


                            // Same controller choice as the no-device warning: player one first,
                            // otherwise the first controller.
                            if (Player_Manager.Players.Count > 0)
                            {
                                Guide.BeginShowMessageBox(Player_Manager.Player_1.Controller.Index,
                                "Storage Device Lost", "The general storage device has been disconnected. Some features may be disabled without it. Would you like to select a new general storage device?",
                                new List<string>() { "Yes", "No" }, 0, MessageBoxIcon.Warning, Lost_GeneralStorage_Warning, null);
                            }
                            else
                            {
                                if (Controller_Manager.Controllers.Count > 0)
                                {
                                    Guide.BeginShowMessageBox(Controller_Manager.Controllers[0].Index,
                                        "Storage Device Lost", "The general storage device has been disconnected. Some features may be disabled without it. Would you like to select a new general storage device?",
                                        new List<string>() { "Yes", "No" }, 0, MessageBoxIcon.Warning, Lost_GeneralStorage_Warning, null);
                                }
                            }

                            // Set only when a box was shown, since its callback is what clears it.
                            StorageLostWarning = Player_Manager.Players.Count > 0 || Controller_Manager.Controllers.Count > 0;
                        }
                        else // If the player has already said no, delete stored storage device info to save memory space.
                        {
                            // Reached when the device was kept after the player refused storage;
                            // dropping the reference skips future checks.
                            NoGeneralStorage = true;
                            General_Storage = null;
                        }
                    }


                }

                // Only the first disconnected profile device is reported each frame, so boxes
                // never stack.
                if (!StorageLostWarning && !GeneralStorageRequested && !ProfileStorageRequested && !NoProfileStorage)
                {
                    foreach (Player player in Player_Manager.Players)
                    {
                        if (player.Profile_Storage != null)
                        {
                            if (!player.Profile_Storage.IsConnected)
                            {
                                Guide.BeginShowMessageBox(player.Controller.Index,
                                    "Storage Device Lost", "The profile storage device for " + player.Profile.Gamertag + 
                                    " has been disconnected. Some features may be disabled without it. Would you like to select a new storage device for this profile?",
                                    new List<string>() { "Yes", "No" }, 0, MessageBoxIcon.Warning, Lost_ProfileStorage_Warning, null);
                                CurrentPlayer = player;
                                StorageLostWarning = true;
                                break;
                            }
                        }
                    }
                }
            }
        }



        // This is called when a message box that notices the player has no storage device closes
        public void No_GeneralStorage_Warning(IAsyncResult result)
        {
            // Button 0 is "Yes": the player chose to carry on without general storage.
            if (Guide.EndShowMessageBox(result) == 0)
            {
                NoGeneralStorage = true;
            }
            else
            {
                NoGeneralStorage = false;
            }

        }

        // This is called when a message box that warns the player that storage was lost closes
        public void Lost_GeneralStorage_Warning(IAsyncResult result)
        {
            // On this box button 0 is "Yes, pick a new device"; button 1 ("No") means go on
            // without one.
            if (Guide.EndShowMessageBox(result) == 1)
            {
                NoGeneralStorage = true;
            }
            else
            {
                NoGeneralStorage = false;
            }

            // Clearing the device lets Update show the selector again next frame unless
            // NoGeneralStorage is now set.
            General_Storage = null;
            StorageLostWarning = false;
        }

        // This is called when a message box that noices the player has no storage device closes
        public void No_ProfileStorage_Warning(IAsyncResult result)
        {
            // Only "Yes" is handled; on "No" the profile device stays null and Update requests it
            // again.
            if (Guide.EndShowMessageBox(result) == 0)
            {
                CurrentPlayer.NoStorage = true;
            }


        }

        // This is called when a message box that warns the player that storage was lost closes
        public void Lost_ProfileStorage_Warning(IAsyncResult result)
        {
            // Button 1 ("No") gives up storage for this player; otherwise the null device below
            // brings back the selector.
            if (Guide.EndShowMessageBox(result) == 1)
            {
                CurrentPlayer.NoStorage = true;
            }


            // Uses CurrentPlayer as set when the box opened; a save or load for another player
            // before the box closes changes it.
            CurrentPlayer.Profile_Storage = null;
            StorageLostWarning = false;
        }


        private void Remove_General_Storage()
        {

        }




        /// <summary>
        /// This sets the container that all methods would have to search for.
        /// </summary>
        /// <param name="container_name">The name of the container used in storage</param>
        public void Set_Container(string container_name)
        {
            this.ContainerName = container_name;
        }


        //////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets Every File Within A General Storage Container
        /// </summary>
        /// <returns>An Array Of File Names</returns>
        public string[] Get_Files()
        {
            Current_Storage = General_Storage;

            

            Container = Current_Storage.OpenContainer(ContainerName);
            string[] files = Directory.GetFiles(Container.Path);
            this.Dispose_Container();

            return files;
        }

        /// <summary>
        /// Gets Every File Within A Player Profile Container
        /// </summary>
        /// <param name="player">The Player In Question</param>
        /// <returns>An Array Of File Names</returns>
        public string[] Get_Files(Player player)
        {
            Current_Storage = player.Profile_Storage;


            Container = Current_Storage.OpenContainer(ContainerName);
            string[] files = Directory.GetFiles(Container.Path);
            this.Dispose_Container();

            return files;
        }


        /// <summary>
        /// Saves A Single Object To A File In General Storage
        /// </summary>
        /// <param name="data">The data being saved</param>
        /// <param name="data_type">The data type</param>
        /// <param name="file_name">The file name this data will be saved as</param>
        public void Save(object data, Type data_type, string file_name)
        {
            Current_Storage = General_Storage;

            Saver(data, data_type, file_name);
        }

        /// <summary>
        /// Saves A Single Object To A File In A Player's Profile Storage
        /// </summary>
        /// <param name="player">The player in question</param>
        /// <param name="data">The data being saved</param>
        /// <param name="data_type">The data type</param>
        /// <param name="file_name">The file name this data will be saved as</param>
        public void Save(Player player, object data, Type data_type, string file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;

            Saver(data, data_type, file_name);

        }

        /// <summary>
        /// File names get ".sav" added; e.g. "options" is written to
        /// "&lt;container&gt;/options.sav". Does nothing if there is no device or it is not
        /// connected.
        /// </summary>
        private void Saver(object data, Type data_type, string file_name)
        {
            FileName = file_name;
            Data = data;
            DataType = data_type;

            if (Current_Storage != null)
            {
                if (Current_Storage.IsConnected)
                {



                    Container = Current_Storage.OpenContainer(ContainerName);

                    string filename = Path.Combine(Container.Path, this.FileName + ".sav");

                    // The old file is deleted first, so a failed write leaves no save at all
                    // rather than part of the old one.
                    Delete_File(filename);
                    Create_File(filename);
                    Write_Data();
                    Close_File();

                    Dispose_Container();
                }
            }
        }




        /// <summary>
        /// Loads A Single Object From A File In General Storage
        /// </summary>
        /// <param name="data_type">The data being loaded TO</param>
        /// <param name="file_name">The file name this data will be loaded AS</param>
        public object Load(Type data_type, string file_name)
        {
            Current_Storage = General_Storage;

            return Loader(data_type, file_name);
        }

        /// <summary>
        /// Loads A Single Object From A File In A Player Profile Storage
        /// </summary>
        /// <param name="player">The player in question</param>
        /// <param name="data_type">The data being loaded TO</param>
        /// <param name="file_name">The file name this data will be loaded AS</param>
        public object Load(Player player, Type data_type, string file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;

            return Loader(data_type, file_name);
        }


        /// <summary>
        /// Throws when Current_Storage is null. If the file is missing, returns null.
        /// </summary>
        private object Loader(Type data_type, string file_name)
        {
            FileName = file_name;
            DataType = data_type;
            Data = null;


            if (Current_Storage.IsConnected)
            {

                Container = Current_Storage.OpenContainer(ContainerName);
                string filename = Path.Combine(Container.Path, this.FileName + ".sav");

                if (Open_File(filename))
                {
                    Read_Data();
                    Close_File();
                }

                Dispose_Container();
            }

            return Data;
        }



        /// <summary>
        /// Takes An Object Array Of Data And Saves It To A General Storage
        /// </summary>
        /// <param name="data">The data being saved</param>
        /// <param name="data_type">The data type</param>
        /// <param name="file_name">An array off file names</param>
        public void Save(object data, Type data_type, string[] file_name)
        {
            Current_Storage = General_Storage;

            Saver(data, data_type, file_name);
        }

        /// <summary>
        /// Takes An Object Array Of Data And Saves It To A Player's Profile Storage
        /// </summary>
        /// <param name="player">The player in question</param>
        /// <param name="data">The data being saved</param>
        /// <param name="data_type">The data type</param>
        /// <param name="file_name">An array of file names</param>
        public void Save(Player player, object data, Type data_type, string[] file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;
            
            Saver(data, data_type, file_name);

        }

        /// <summary>
        /// Saves element i of the data array to "&lt;container&gt;/&lt;file_name[i]&gt;.sav", the
        /// same way the one-file Saver writes its file.
        /// </summary>
        private void Saver(object data, Type data_type, string[] file_name)
        {
            FileNames = file_name;
            Data = data;
            DataType = data_type;



            // If Storage Device is connected
            if (Current_Storage.IsConnected)
            {

                Container = Current_Storage.OpenContainer(ContainerName);

                for (int i = 0; i < FileNames.Length; i++)
                {
                    string filename = Path.Combine(Container.Path, FileNames[i] + ".sav");
                    Data = ((Array)data).GetValue(i);
                    Delete_File(filename);
                    Create_File(filename);
                    Write_Data();
                    Close_File();
                }
                Dispose_Container();


            }
        }




        /// <summary>
        /// Takes An Object Array Of Data And Saves It To A General Storage
        /// </summary>
        /// <param name="data_type">The data being loaded TO</param>
        /// <param name="file_name">An array off file names</param>
        public object[] Load(Type data_type, string[] file_name)
        {
            Current_Storage = General_Storage;

            return Loader(data_type, file_name);
        }

        /// <summary>
        /// Takes An Object Array Of Data And Saves It To A Player's Profile Storage
        /// </summary>
        /// <param name="player">The player in question</param>
        /// <param name="data_type">The data being loaded TO</param>
        /// <param name="file_name">An array of file names</param>
        public object[] Load(Player player, Type data_type, string[] file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;

            return Loader(data_type, file_name);
        }

        /// <summary>
        /// Each name is read from "&lt;container&gt;/&lt;name&gt;.sav". A missing file holds null
        /// in its place in the result, which stays in step with file_name.
        /// </summary>
        private object[] Loader(Type data_type, string[] file_name)
        {
            MultipleData.Clear();

            FileNames = file_name;
            DataType = data_type;

            if (Current_Storage.IsConnected)
            {

                Container = Current_Storage.OpenContainer(ContainerName);

                foreach (string name in FileNames)
                {
                    Data = null;

                    if (Open_File(Path.Combine(Container.Path, name + ".sav")))
                    {
                        Read_Data();
                        Close_File();
                    }

                    MultipleData.Add(Data);

                }


                Dispose_Container();
            }

            return MultipleData.ToArray();
        }
        //////////////////////////////////////////////////////////////////////////////



        /// <summary>
        /// Requests The The Storage Device Selector
        /// </summary>
        private void Request_General_Storage()
        {
            // Guide can show only one thing at a time; starting while it is visible would fail, so
            // the request is tried again next frame.
            if (!Guide.IsVisible && !GeneralStorageRequested)
            {
                GeneralStorageRequested = true;
                GeneralStorageResult = Guide.BeginShowStorageDeviceSelector(null, null);
            }
        }

        /// <summary>
        /// Requests The The Storage Device Selector (Profile Storage)
        /// </summary>
        private void Request_Profile_Storage(Player player)
        {
            if (!Guide.IsVisible && !ProfileStorageRequested)
            {
                ProfileStorageRequested = true;
                // Bound to the player's controller so the device is chosen for that profile; the
                // player rides along as the state, so the result goes to that player alone.
                ProfileStorageResult = Guide.BeginShowStorageDeviceSelector(player.Controller.Index, null, player);
            }
        }



        //////////////////////////////////////////////////////////////////////////////


        public bool File_Exists(string file_name)
        {
            // Returns false without opening anything when no general device exists.
            Current_Storage = General_Storage;

            if (General_Storage != null)
            {

                FileName = file_name;


                if (Current_Storage.IsConnected)
                {
                    Container = Current_Storage.OpenContainer(ContainerName);
                    string filename = Path.Combine(Container.Path, this.FileName + ".sav");

                    // Returns true if the file exists
                    if (System.IO.File.Exists(filename))
                    {
                        Dispose_Container();
                        return true;
                    }

                    Dispose_Container();
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the general version, there is no null check; throws if the player has no profile
        /// device.
        /// </summary>
        public bool File_Exists(Player player, string file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;

            FileName = file_name;


            // If Storage Device is connected
            if (Current_Storage.IsConnected)
            {
                Container = Current_Storage.OpenContainer(ContainerName);
                string filename = Path.Combine(Container.Path, this.FileName + ".sav");

                // Returns true if the file exists
                if (System.IO.File.Exists(filename))
                {
                    Dispose_Container();
                    return true;
                }

                Dispose_Container();
                return false;

            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes A Storage File In General Storage
        /// </summary>
        /// <param name="file_name"></param>
        public void Delete_SaveFile(string file_name)
        {
            // Throws if General_Storage is null. Deleting a missing file is not an error.
            Current_Storage = General_Storage;

            FileName = file_name;


            // If Storage Device is connected
            if (Current_Storage.IsConnected)
            {
                Container = Current_Storage.OpenContainer(ContainerName);
                string filename = Path.Combine(Container.Path, this.FileName + ".sav");
                Delete_File(filename);


                Dispose_Container();
            }
        }

        /// <summary>
        /// Deletes A Storage File In A Player's Profile Storage
        /// </summary>
        /// <param name="player">The player in question</param>
        /// <param name="file_name">A file name</param>
        public void Delete_SaveFile(Player player, string file_name)
        {
            Current_Storage = player.Profile_Storage;
            CurrentPlayer = player;

            FileName = file_name;


            // If Storage Device is connected
            if (Current_Storage.IsConnected)
            {


                Container = Current_Storage.OpenContainer(ContainerName);
                string filename = Path.Combine(Container.Path, this.FileName + ".sav");
                Delete_File(filename);


                Dispose_Container();

            }


        }
        



        //////////////////////////////////////////////////////////////////////////////



        /// <summary>
        /// Opens a File
        /// </summary>
        /// <param name="filename">The filename in question</param>
        /// <returns>True if the file was successfuly opened, and false if otherwise</returns>
        private bool Open_File(string filename)
        {
            bool go;

            // checks to see if the file exists first
            if (File.Exists(filename))
            {
                // FileMode.Open on an existing file; a file removed between the check and the open
                // throws here.
                CurrentFile = File.Open(filename, FileMode.Open);
                go = true;
            }
            else
            {
                go = false;
            }

            return go;
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="filename">The filename in question</param>
        private void Delete_File(string filename)
        {
            File.Delete(filename);
        }


        /// <summary>
        /// Creates a file
        /// </summary>
        /// <param name="filename">The filename in question</param>
        private void Create_File(string filename)
        {
            // File.Create overwrites any file already there.
            CurrentFile = File.Create(filename);
        }


        /// <summary>
        /// Closes a file
        /// </summary>
        private void Close_File()
        {
            CurrentFile.Close();
        }


        /// <summary>
        /// Disposes of the container
        /// </summary>
        private void Dispose_Container()
        {
            Container.Dispose();
        }

        /// <summary>
        /// Writes an object to a file
        /// </summary>
        private void Write_Data()
        {
            // A new XmlSerializer per call; DataType must be public and have a parameterless
            // constructor.
            XmlSerializer Serializer = new XmlSerializer(DataType);

            Serializer.Serialize(CurrentFile, Data);
        }

        /// <summary>
        /// Reads an object to a file
        /// </summary>
        private void Read_Data()
        {
            XmlSerializer Serializer = new XmlSerializer(DataType);

            Object deserialized;
            try
            {
                deserialized = Serializer.Deserialize(CurrentFile);
            }
            catch
            {
                // A file that does not read still lets go of the file and its container.
                Close_File();
                Dispose_Container();
                throw;
            }

            // applies the deserialized data onto the desired game-types
            Data = deserialized;
        }

    }
}
