/*
 * Keeps a storage device selected through a per-frame state machine over the Guide. It asks for a
 * device while none is held, drops the device and warns when it is unplugged, and collects the
 * player's choice when the asynchronous selector finishes, so Update must be polled.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace JaltaVia
{
    static class MyStorageDevice
    {
        public static StorageDevice Device = null;
        static bool StartRequestStorageDevice = false;
        static bool NowRequestingStorageDevice = false;
        static IAsyncResult StorageDeviceSelectorResult;
        public static void Update()
        {
            // Device handling.
            if (Device == null)
                StartRequestStorageDevice = true;
            if ((Device != null) && (!Device.IsConnected) && (!Guide.IsVisible))
            {
                Guide.BeginShowMessageBox(Texts.DeviceRemovedMessageBox_Title, Texts.DeviceRemovedMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                Device = null;
                StartRequestStorageDevice = true;
            }
            if ((StartRequestStorageDevice) && (!NowRequestingStorageDevice) && (!Guide.IsVisible))
            {
                NowRequestingStorageDevice = true;
                // Requests room for 204800 bytes in one directory, and opens the selector only
                // while no other Guide UI is visible.
                StorageDeviceSelectorResult = Guide.BeginShowStorageDeviceSelector(204800, 1, null, null);
            }
            if ((NowRequestingStorageDevice) && (StorageDeviceSelectorResult.IsCompleted))
            {
                Device = Guide.EndShowStorageDeviceSelector(StorageDeviceSelectorResult);
                NowRequestingStorageDevice = false;
                // A cancelled selection leaves StartRequestStorageDevice set, so once the message
                // box closes the selector opens again, repeating until a device is chosen.
                if (Device == null)
                {
                    Guide.BeginShowMessageBox(Texts.DeviceMessageBox_Title, Texts.DeviceMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                }
                else
                    StartRequestStorageDevice = false;
            }
        }
    }
}
