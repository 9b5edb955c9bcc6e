// Stand-in for XNA's Microsoft.Xna.Framework.Storage, the console's save device, which MonoGame
// does not have: one device over the folder PuzzleDrop in the user's local data folder
// ($XDG_DATA_HOME, else ~/.local/share); each container is a folder in it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private string sRootPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PuzzleDrop");

        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(sRootPath, titleName)).FullName);
        }

        public void DeleteContainer(string titleName)
        {
            Directory.Delete(System.IO.Path.Combine(sRootPath, titleName), true);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path;

        public StorageContainer(string sPath)
        {
            Path = sPath;
        }

        public void Dispose()
        {
        }
    }
}
