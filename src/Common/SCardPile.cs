/*
 * Holds a pile's cards as a public list, which the constructor creates empty so callers can add to
 * it without a null check.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace JaltaVia
{
    public partial class SCardPile
    {
        public List<CGameCard> Cards;
        #region Constructors
        public SCardPile()
        {
            Cards = new List<CGameCard>();
        }
        #endregion
    }
}
