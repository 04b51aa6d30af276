/*
 * Background choice pairing a full texture, its thumbnail and file name.
 */
using Microsoft.Xna.Framework.Graphics;
namespace JaltaVia
{
    struct SBackground
    {
        public Texture2D Texture;
        public Texture2D ThumbnailTexture;
        public string FileName;
    }
}
