/*
 * Runs one timed rumble at a time on the last-used pad; Update counts frames down and stops the
 * motors when the count runs out, and -1 means idle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JaltaVia
{
    static class Vibration
    {
        static PlayerIndex UsedPlayerIndex;
        static int FramesRemaining = -1;
        public static void CreateVibration(float LowFrequencyMotor, float HighFrequencyMotor, int FramesLength)
        {
            if (Globals.Options.VibrationEnabled)
            {
                // Stops a rumble that is still running, possibly on a different pad, before
                // starting the new one.
                if (FramesRemaining >= 0)
                    GamePad.SetVibration(UsedPlayerIndex, 0, 0);
                FramesRemaining = FramesLength;
                UsedPlayerIndex = Input.LastUsedPlayerIndex;
                GamePad.SetVibration(UsedPlayerIndex, LowFrequencyMotor, HighFrequencyMotor);
            }
        }
        public static void Update()
        {
            // With a length of 15, the count reaches 0 on the fifteenth Update and the motors stop
            // on the sixteenth.
            if (FramesRemaining == 0)
                GamePad.SetVibration(UsedPlayerIndex, 0, 0);
            if (FramesRemaining >= 0)
                FramesRemaining--;
        }
        public static void CreateKillVibration()
        {
            CreateVibration(1f, .5f, 60);
        }
        public static void CreateDamageVibration()
        {
            CreateVibration(1f, 0, 15);
        }
    }
}
