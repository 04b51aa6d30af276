using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
namespace JaltaVia
{
    class Constants
    {
        /// <summary>
        /// Trial games stop allowing moves after this many.
        /// </summary>
        public const int TrialMovementsLimit = 40;

        public const int GameVersionMajor = 1;
        public const int GameVersionMinor = 0;

        /// <summary>
        /// The screen is 32 by 18 blocks of BlockSize pixels.
        /// </summary>
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        public const int BlockSize = 40;     //  each block is 40x40 pixels
        public const int VerticalSafeArea = 60;     //  screens may add black borders of up to this height over and under the video
        /// <summary>
        /// Both volume settings range from 0 to this many bars.
        /// </summary>
        public const int TotalVolumeBars = 30;
        public const float SoundEffectBaseVolume = 0.5f;
        public const float MediaPlayerBaseVolume = 0.2f;
        /// <summary>
        /// Each difficulty keeps its own table capped at this many entries.
        /// </summary>
        public const int MaxHighScoresCount = 10;
        public const int ScoreboardX = 375;

        public const int CardWidth = 86;
        public const int CardHeight =116;
        public const int MenuCardWidth = 92;
        public const int MenuCardHeight = 124;
        public const int StockAndFoundationCardSeparation = 38;
        public const int HardModeCardSeparation = 36;
        public const int EasyAndMediumModeCardSeparation = 22;
        public const int MenuCardSeparation = 22;
        public const int CardSeparationDownturned = 6;
        public const int HorizontalPileSeparation = 11;

        /// <summary>
        /// Eight foundations of ranks 1 to 13 hold 104 cards in all.
        /// </summary>
        public const int NumberOfSuits = 4;
        public const int NumberOfFoundations = 8;
        public const int FirstCardRank = 1;
        public const int LastCardRank = 13;
        public const int LastPileIndex = 9;
        public const int SeparationBetweenStockAndPile = 45;

        public const int StockX = 95;
        public const int StockY = 60;
        public const int PilesX = 226;
        public const int PilesStartingY = 60;
        public const int FoundationsX = 95;

        /// <summary>
        /// A full circle of the cursor and menu animation takes 40 steps of this angle.
        /// </summary>
        public const double AnimationAngleVelocity = Math.PI / 20.0;
        public const double CursorAnimationRadius = 5.0;
        public const double MenuAnimationRadius = 2.0;

        // Used to wait for some time before activating "selection with keyboard speedup"
        // e.g. if one presses arrow keys to move cursor the following and holds it for more
        // than GameWaitToRepeatKeyLongPause * FramesPerSecond frames, it will start to move
        // faster meaning every GameWaitToRepeatKeyShortPause * FramesPerSecond frames it will move.
        public const int GameWaitToRepeatKeyLongPause = 25;
        public const int GameWaitToRepeatKeyShortPause = 10;

        /// <summary>
        /// Menu key repeat steps down from long to medium to short waits, so keep them in
        /// decreasing order.
        /// </summary>
        public const int MenuWaitToRepeatKeyLongPause = 25;
        public const int MenuWaitToRepeatKeyMediumPause = 10;
        public const int MenuWaitToRepeatKeyShortPause = 5;

        // Used to show all aces one by one when a game ends for the winner
        public const int ShowAcesMinFrames = 30;
    }
}
