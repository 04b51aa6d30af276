/*
 * Animates a group of cards sliding from where they are now to a pile or foundation, then adds
 * them to it. The constructor finds the screen start, either the top stock or the top moved card's
 * place in a pile, and the screen end. During dealing, a non-null index instead fixes the start at
 * the stock and the end at a face-down slot. Update advances a 60-frame eased slide that Draw
 * renders, and the last frame calls FinishMovement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JaltaVia
{
    class CMovingCards
    {
        List<CGameCard> CardsBeingMoved;
        Vector2 OriginVector;
        Vector2 DestinationVector;
        Vector2 CurrentVector;
        public ECardLocation OriginLocation;
        public ECardLocation DestinationLocation;
        public int DestinationIndex;
        public bool Finished = false;
        /// <summary>
        /// A float, so that CurrentFrame / 60 gives fractional progress rather than integer
        /// division.
        /// </summary>
        float CurrentFrame;

        public CMovingCards(List<CGameCard> cardsToMove, ECardLocation destinationLocation, int destinationIndex, int? destinationCardIndexInInitialization)
        {
            DestinationLocation = destinationLocation;
            DestinationIndex = destinationIndex;
            CardsBeingMoved = cardsToMove;
            if (destinationCardIndexInInitialization == null)
            {
                //determines from where it is being moved
                bool foundOrigin = false;
                // Only the topmost stock stack can be the source. Its Y steps down one
                // StockAndFoundationCardSeparation per stack below it, so with three stacks the
                // origin is StockY plus two separations.
                if (Gameplay.Stocks.Count > 0 && Gameplay.Stocks.Last().Contains(cardsToMove.First()))
                {
                    OriginVector.X = Constants.StockX;
                    OriginVector.Y = Constants.StockY + Constants.StockAndFoundationCardSeparation * (Gameplay.Stocks.Count - 1);
                    OriginLocation = ECardLocation.Stock;
                    foundOrigin = true;
                }
                if (!foundOrigin)
                {
                    for (int i = 0; i <= 9; i++)
                    {
                        List<CGameCard> thisPile = Gameplay.Piles[i];
                        if (thisPile.Count > 0)
                        {
                            for (int j = 0; j <= thisPile.Count - 1; j++)
                            {
                                // Compares by reference with the first moved card, so the group
                                // lifts from where its top card sits. The break leaves only the
                                // inner loop.
                                if (thisPile[j] == (cardsToMove.First()))
                                {
                                    OriginVector.X = Gameplay.GetPileX(i);
                                    OriginVector.Y = Gameplay.GetCardInPileY(i, j);
                                    OriginLocation = ECardLocation.Pile;
                                    foundOrigin = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                //determines where it is being moved to
                switch (destinationLocation)
                {
                    case ECardLocation.Foundation:
                        DestinationVector.X = Constants.FoundationsX;
                        DestinationVector.Y = Gameplay.GetFoundationY(DestinationIndex);
                        break;
                    case ECardLocation.Pile:
                        DestinationVector.X = Gameplay.GetPileX(DestinationIndex);
                        List<CGameCard> pile = Gameplay.Piles[destinationIndex];
                        // An empty pile takes cards at its top row. Otherwise they land one
                        // CardSeparation below the last card, the same offset Draw uses between
                        // moved cards.
                        if (pile.Count == 0)
                            DestinationVector.Y = Gameplay.PilesY;
                        else
                            DestinationVector.Y = Gameplay.GetCardInPileY(DestinationIndex, pile.Count - 1) + Gameplay.CardSeparation;
                        break;
                }
            }
            else
            {
                OriginLocation = ECardLocation.Stock;
                OriginVector.X = Constants.StockX;
                OriginVector.Y = Constants.StockY + Constants.StockAndFoundationCardSeparation * (Gameplay.Stocks.Count - 1);
                DestinationVector.X = Gameplay.GetPileX(DestinationIndex);
                // While dealing, the slot is given directly: index 3 lands at PilesY plus three
                // CardSeparationDownturned steps.
                DestinationVector.Y = Gameplay.PilesY + Constants.CardSeparationDownturned * destinationCardIndexInInitialization.Value;
            }

            CurrentVector = OriginVector;
        }

        public void Update()
        {
            if (Finished)
                return;
            CurrentFrame++;
            // SmoothStep eases in and out: at frame 30 progress is 0.5 and the cards are midway;
            // at frame 60 it is 1 and they reach the destination exactly.
            CurrentVector = Vector2.SmoothStep(OriginVector, DestinationVector, CurrentFrame / 60);
            if (CurrentFrame >= 60)
                FinishMovement();
        }

        public void Draw(SpriteBatch mySpriteBatch)
        {
            for (int i = 0; i <= CardsBeingMoved.Count - 1; i++)
            {
                Gameplay.DrawCard(mySpriteBatch, CardsBeingMoved[i], Convert.ToInt32(CurrentVector.X), Convert.ToInt32(CurrentVector.Y) + i * Gameplay.CardSeparation);
            }
        }

        private void FinishMovement()
        {
            switch (DestinationLocation)
            {
                case ECardLocation.Pile:
                    Gameplay.Piles[DestinationIndex].AddRange(CardsBeingMoved);
                    break;
                case ECardLocation.Foundation:
                    Gameplay.Foundations[DestinationIndex].AddRange(CardsBeingMoved);
                    // A run whose first card is numbered 1 reaching a foundation counts as a
                    // completed sequence.
                    if (CardsBeingMoved.First().Number == 1)
                        Gameplay.ApplyScoreForSequenceCompleted();
                    break;
            }
            // Dealt cards earn nothing; movement scoring applies outside the PopulatingPiles
            // state.
            if (Gameplay.GameplayState != EGameplayState.PopulatingPiles)
                Gameplay.ApplyScoreForMovement(OriginLocation, DestinationLocation);
            Finished = true;
            // The piles have just changed, so the cursor's stored validity is recomputed after the
            // cards are in place.
            Cursor.UpdateValidMovement();
        }
    }
}
