// Stand-in for XNA's storage device (Microsoft.Xna.Framework.Storage), which no package serves.
// The one device is the folder SavedGames under the user's local application data; it is connected while that
// folder exists. A container is a subfolder of it named after the title.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        readonly string Folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames");

        internal StorageDevice()
        {
            Directory.CreateDirectory(Folder);
        }

        public bool IsConnected
        {
            get { return Directory.Exists(Folder); }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(Folder, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// Does nothing here, whereas XNA's container commits its changes when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
