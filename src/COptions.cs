/*
 * User settings saved as XML by Globals.SaveOptions; both textures are XmlIgnore'd, so
 * Globals.LoadOptions reloads them from the stored file names.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
namespace JaltaVia
{
    [Serializable]
    public class COptions
    {
        public bool VibrationEnabled = true;
        public bool CursorAnimationEnabled = true;

        [XmlIgnore]
        public Texture2D CardBackTexture;
        public string CardBackFileName = "Back4";

        [XmlIgnore]
        public Texture2D BackgroundTexture;
        public string BackgroundFileName = "Background16";


        public int SoundVolumeBars = Constants.TotalVolumeBars;
        /// <summary>
        /// Scales the base volume by the share of bars set, e.g. 15 of 30 bars gives 0.5 * 0.5 =
        /// 0.25; the music factor works the same way, so 15 bars gives 0.1.
        /// </summary>
        public float SoundVolumeFactor { get { return Constants.SoundEffectBaseVolume * ((float)SoundVolumeBars / Constants.TotalVolumeBars); } }

        public int MusicVolumeBars = Constants.TotalVolumeBars;
        public float MusicVolumeFactor { get { return Constants.MediaPlayerBaseVolume * (float)MusicVolumeBars / Constants.TotalVolumeBars; } }
    }
}
