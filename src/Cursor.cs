/*
 * Keeps the shared cursor state, which points at the stock or one pile, plus an angle for its
 * highlight animation. Left and right moves wrap around the piles and pass through the stock only
 * while stock stacks remain. Each move resets the idle counter and the animation. Landing on a
 * pile recomputes ValidMovement through Gameplay.CheckMovement, while landing on the stock clears
 * it.
 */
using System;

namespace JaltaVia
{
    static class Cursor
    {
        public static int FramesWithoutMoving = 0;
        public static ECardLocation Location;
        public static int LocationIndex;
        private static bool PValidMovement = false;
        public static bool ValidMovement
        {
            get
            {
                // With nothing selected, the getter reports false whatever value was last stored.
                if (Gameplay.SelectedCards.Count == 0)
                    return false;
                return PValidMovement;
            }
            set
            {
                PValidMovement = value;
            }
        }

        public static double AnimationAngle = 0;

        public static void ResetAnimation()
        {
            AnimationAngle = 0;
        }

        public static void UpdateAnimation()
        {
            AnimationAngle += Constants.AnimationAngleVelocity;
            // Subtracts one full turn so the angle stays near the 0 to 2π range instead of growing
            // without limit.
            if (AnimationAngle > (2 * Math.PI))
                AnimationAngle -= 2 * Math.PI;
        }

        public static void GoToStock()
        {
            ResetAnimation();
            Location = ECardLocation.Stock;
            ValidMovement = false;
        }

        public static bool IsEmptyPile(int pileIndex)
        {
            // An out-of-range index counts as empty instead of indexing past the pile list.
            if (pileIndex < 0 || pileIndex > Constants.LastPileIndex)
                return true;
            return Gameplay.Piles[pileIndex].Count == 0;
        }

        public static void UpdateValidMovement()
        {
            ValidMovement = Gameplay.CheckMovement(false);
        }

        public static void GoToPile(int pileIndex)
        {
            ResetAnimation();
            Location = ECardLocation.Pile;
            LocationIndex = pileIndex;
            UpdateValidMovement();
        }

        public static void MoveLeft()
        {
            FramesWithoutMoving = 0;
            switch (Location)
            {
                case ECardLocation.Stock:
                    GoToPile(Constants.LastPileIndex);
                    break;
                case ECardLocation.Pile:
                    // From the first pile the cursor wraps to the stock, or straight to the last
                    // pile when no stock remains; MoveRight mirrors this at the last pile.
                    if (LocationIndex == 0)
                    {
                        if (Gameplay.Stocks.Count > 0)
                            GoToStock();
                        else
                            GoToPile(Constants.LastPileIndex);
                    }
                    else
                        GoToPile(LocationIndex - 1);
                    break;
            }
        }

        public static void MoveRight()
        {
            FramesWithoutMoving = 0;
            switch (Location)
            {
                case ECardLocation.Stock:
                    GoToPile(0);
                    break;
                case ECardLocation.Pile:
                    if (LocationIndex == Constants.LastPileIndex)
                    {
                        if (Gameplay.Stocks.Count > 0)
                            GoToStock();
                        else
                            GoToPile(0);
                    }
                    else
                        GoToPile(LocationIndex + 1);
                    break;
            }
        }
    }
}
