/*
 * Loads every shared image and font once into static fields that the rest of the game reads
 * directly. Besides the fixed assets, it builds the card templates in Gameplay.OriginalCards, one
 * list per suit. It also fills the background and card-back selection grids from numbered asset
 * names. LoadContent must run before any code reads these fields or Gameplay.OriginalCards, since
 * all of them stay null until then.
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
    static class Textures
    {
        public static Texture2D Black;
        public static Texture2D White;
        public static Texture2D Title;
        public static Texture2D Congratulations;
        public static Texture2D Foundation;
        public static Texture2D StockArrows;
        public static Texture2D StockArrowsRed;
        public static Texture2D MenuArrowLeft;
        public static Texture2D MenuArrowRight;
        public static Texture2D Cursor;
        public static Texture2D ButtonA;
        public static Texture2D ButtonB;
        public static Texture2D ButtonX;
        public static Texture2D ButtonY;
        public static Texture2D ButtonA_BN;
        public static Texture2D HelpController;
        public static Texture2D HelpRules;
        public static Texture2D Bullet;
        public static Texture2D SelectedBackground;
        public static Texture2D SelectedCardBack;
        public static SpriteFont MenuSpriteFont;
        public static SpriteFont MenuBoldSpriteFont;
        public static SpriteFont MenuSmallSpriteFont;
        public static SpriteFont MenuSmallBoldSpriteFont;
        public static SpriteFont ScoreboardSpriteFont;
        /// <summary>
        /// These selection grids are indexed [column, row], so the first dimension is the column.
        /// </summary>
        public static SBackground[,] Backgrounds;
        public static SCardBack[,] CardBacks;
        public static void LoadContent(ContentManager contentManager)
        {
            Black = contentManager.Load<Texture2D>("Black");
            White = contentManager.Load<Texture2D>("White");
            Title = contentManager.Load<Texture2D>("Title");
            Congratulations = contentManager.Load<Texture2D>("Congratulations");
            Foundation = contentManager.Load<Texture2D>("Foundation");
            StockArrows = contentManager.Load<Texture2D>("StockArrows");
            StockArrowsRed = contentManager.Load<Texture2D>("StockArrowsRed");
            // The cursor texture comes from the asset named Arrow, not Cursor.
            Cursor = contentManager.Load<Texture2D>("Arrow");
            MenuSpriteFont = contentManager.Load<SpriteFont>("MenuSpriteFont");
            MenuBoldSpriteFont = contentManager.Load<SpriteFont>("MenuBoldSpriteFont");
            MenuSmallSpriteFont = contentManager.Load<SpriteFont>("MenuSmallSpriteFont");
            MenuSmallBoldSpriteFont = contentManager.Load<SpriteFont>("MenuSmallBoldSpriteFont");
            ScoreboardSpriteFont = contentManager.Load<SpriteFont>("ScoreboardSpriteFont");
            HelpController = contentManager.Load<Texture2D>("HelpController");
            HelpRules = contentManager.Load<Texture2D>("HelpRules");
            Bullet = contentManager.Load<Texture2D>("Bullet");
            ButtonA = contentManager.Load<Texture2D>("Controller_A");
            ButtonB = contentManager.Load<Texture2D>("Controller_B");
            ButtonX = contentManager.Load<Texture2D>("Controller_X");
            ButtonY = contentManager.Load<Texture2D>("Controller_Y");
            ButtonA_BN = contentManager.Load<Texture2D>("Controller_A_BN");
            MenuArrowLeft = contentManager.Load<Texture2D>("ArrowLeft");
            MenuArrowRight = contentManager.Load<Texture2D>("ArrowRight");
            SelectedBackground = contentManager.Load<Texture2D>("SelectedBackground");
            SelectedCardBack = contentManager.Load<Texture2D>("SelectedCardBack");
            // This is rebuilt from scratch on each call, replacing any earlier card lists; the
            // array has four slots, one per suit index.
            Gameplay.OriginalCards = new List<CGameCard>[4];
            for (int SuitIndex = 0; SuitIndex < Constants.NumberOfSuits; SuitIndex++)
            {
                Gameplay.OriginalCards[SuitIndex] = new List<CGameCard>();
                for (int CardNumber = Constants.FirstCardRank; CardNumber <= Constants.LastCardRank; CardNumber++)
                {
                    // Asset names join the suit's enum member name with the rank, so suit index 0
                    // at rank 5 loads that member's name followed by 5. Every rank from
                    // FirstCardRank to LastCardRank needs its own asset.
                    Texture2D CardTexture = contentManager.Load<Texture2D>(((ECardSuit)SuitIndex).ToString() + CardNumber.ToString());
                    // Each template card starts face up, since IsDownturned keeps its default of
                    // false.
                    CGameCard Card = new CGameCard(CardNumber, (ECardSuit)SuitIndex, CardTexture);
                    Gameplay.OriginalCards[SuitIndex].Add(Card);
                }
            }
            // The grid is filled row by row with a running counter. Background1 to Background5
            // land in row 0, columns 0 to 4, Background6 starts row 1, and Background20 ends at
            // [4, 3].
            Backgrounds = new SBackground[5, 4];
            int FileNumber = 1;
            for (int RowIndex = 0; RowIndex <= Backgrounds.GetUpperBound(1); RowIndex++)
            {
                for (int ColumnIndex = 0; ColumnIndex <= Backgrounds.GetUpperBound(0); ColumnIndex++)
                {
                    Backgrounds[ColumnIndex, RowIndex].FileName = "Background" + FileNumber;
                    Backgrounds[ColumnIndex, RowIndex].Texture = contentManager.Load<Texture2D>(Backgrounds[ColumnIndex, RowIndex].FileName);
                    // Only the full texture is loaded; the thumbnail field is explicitly left
                    // null.
                    Backgrounds[ColumnIndex, RowIndex].ThumbnailTexture = null;
                    FileNumber++;
                }
            }
            // Card backs use the same row-by-row numbering over seven columns and three rows:
            // Back1 to Back7 fill row 0, Back8 starts row 1, and Back21 ends at [6, 2].
            CardBacks = new SCardBack[7, 3];
            // The counter restarts at 1 because card backs have their own numbered asset series.
            FileNumber = 1;
            for (int RowIndex = 0; RowIndex <= CardBacks.GetUpperBound(1); RowIndex++)
            {
                for (int ColumnIndex = 0; ColumnIndex <= CardBacks.GetUpperBound(0); ColumnIndex++)
                {
                    CardBacks[ColumnIndex, RowIndex].FileName = "Back" + FileNumber;
                    CardBacks[ColumnIndex, RowIndex].Texture = contentManager.Load<Texture2D>(CardBacks[ColumnIndex, RowIndex].FileName);
                    FileNumber++;
                }
            }
        }
    }
}
