// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, the console's sign-in and marketplace
// service, which MonoGame does not have. Nobody is ever signed in, the guide never opens, the
// marketplace and sign-in calls change nothing, and the game stays a trial unless a test's own
// call sets Guide.SimulateTrialMode to false. The storage selector hands over the one device of
// the Storage stand-in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        private static StorageDevice selectedDevice;

        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// There is one device and nothing to choose, so the selector finishes at once and calls
        /// back before it returns.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            selectedDevice = new StorageDevice();
            IAsyncResult result = Task.FromResult(selectedDevice);
            callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return selectedDevice;
        }
    }

    public class Gamer
    {
        public string Gamertag;

        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive;
        public GamerPrivileges Privileges = new GamerPrivileges();
        public GamerPresence Presence = new GamerPresence();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent;
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode;
    }

    public enum GamerPresenceMode
    {
        None
    }

    /// <summary>
    /// Always empty: nobody signs in here.
    /// </summary>
    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        public SignedInGamerCollection() : base(new List<SignedInGamer>())
        {
        }

        public SignedInGamer this[PlayerIndex player]
        {
            get { return null; }
        }
    }
}
