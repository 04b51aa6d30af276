/*
 * Records how many piles have been removed and which suits they had. The suits go in a fixed
 * eight-slot array, and each slot holds the enum's zero value until it is written.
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
    public class SFoundation
    {
        #region Variables
        // Variables.
        public int RemovedPilesCount;
        public ECardSuit[] RemovedSuits;
        #endregion
        #region Constructors
        public SFoundation()
        {
            RemovedSuits = new ECardSuit[8];
        }
        #endregion
    }
}
