/*
 * Card-back choice pairing its texture with its file name.
 */
using Microsoft.Xna.Framework.Graphics;
namespace JaltaVia
{
    struct SCardBack
    {
        public Texture2D Texture;
        public string FileName;
    }
}
