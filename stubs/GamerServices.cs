// Stand-in for XNA's Xbox LIVE gamer services (Microsoft.Xna.Framework.GamerServices), which no package serves.
// Nobody is signed in, the game is unpaid (trial mode), message boxes are written to the console and close at
// once, the storage device selector gives the one storage device, and the marketplace is not available.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public static class Guide
    {
        // The billing answer: unpaid. Only a test's own call may set it false.
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        // No dialog stays open: each completes at once.
        public static bool IsVisible
        {
            get { return false; }
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return Complete<int?>(focusButton, callback, state);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(int sizeInBytes, int directoryCount, AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("The marketplace is not available.");
        }

        static IAsyncResult Complete<T>(T value, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<T>(state);
            source.SetResult(value);
            callback?.Invoke(source.Task);
            return source.Task;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; }
        public GamerPrivileges Privileges { get; }
    }

    public class SignedInGamerCollection
    {
        // Nobody is signed in.
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The controller stand-in starts with the gamer services.
            Game.Components.Add(new Input.VirtualGamePad(Game));
        }
    }
}
