/*
 * Represents one playing card. Its rank, suit and texture are fixed at construction, while its
 * face-down flag stays writable, and its colour is worked out from the suit. Clone gives a copy
 * whose flag can change apart from the original.
 */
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
    public class CGameCard
    {
        #region Variables
        // Variables
        private int PNumber;
        private ECardSuit PSuit;
        private Texture2D PImage;
        public bool IsDownturned;
        #endregion
        #region Properties
        public int Number
        {
            get { return PNumber; }
            private set { PNumber = value; }
        }
        public ECardSuit Suit
        {
            get { return PSuit; }
            private set { PSuit = value; }
        }
        public Texture2D Image
        {
            get { return PImage; }
            private set { PImage = value; }
        }
        /// <summary>
        /// Every suit other than C and S reports Red; only C and S report Black.
        /// </summary>
        public ECardColor Color
        {
            get 
            {
                if ((Suit != ECardSuit.C) && (Suit != ECardSuit.S))
                    return ECardColor.Red;
                return ECardColor.Black;
            }
        }
        #endregion
        #region Constructors
        public CGameCard(int number, ECardSuit suit, Texture2D image)
        {
            Number = number;
            Suit = suit;
            Image = image;
        }
        #endregion
        #region Methods
        #region Clone
        /// <summary>
        /// MemberwiseClone copies the fields shallowly: the copy gets its own IsDownturned but
        /// shares the same Texture2D object as the original.
        /// </summary>
        public CGameCard Clone()
        {
            return (CGameCard)this.MemberwiseClone();
        }
        #endregion
        #endregion
    }
}
