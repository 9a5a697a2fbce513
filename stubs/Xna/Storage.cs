// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Storage namespace (a device stand-in):
// a storage device is a folder under the stand-in StorageDevice.Root, the general device's being
// Root itself and a player's Root/<PlayerIndex>; a container is a folder inside it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        /// <summary>(stand-in) The folder that holds every device: Storage in the current directory at first.</summary>
        public static string Root { get; set; } = "Storage";

        private string folder;
        /// <summary>Whether the device is plugged in; (stand-in) the setter pulls it out.</summary>
        public bool IsConnected { get; set; }

        internal StorageDevice(PlayerIndex? player)
        {
            folder = player == null ? Root : Path.Combine(Root, player.ToString());
            IsConnected = true;
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(folder, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }
        internal StorageContainer(string path) { Path = path; }
        public void Dispose() { }
    }
}
