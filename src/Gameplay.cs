/*
 * Runs a ten-pile solitaire game held entirely in static state. StartNewGame shuffles cards into
 * stock groups. Update is called each frame: it first deals opening rounds onto the piles with
 * animation, then handles input, moves, undo and scoring. Moves made here go through
 * StartMovement, which can snapshot the board for undo, queues a CMovingCards animation and can
 * remove the cards from their current list. While an animation is unfinished its destination is
 * locked, and dealing, undo and pile scrolling wait. Each frame also retires finished animations,
 * sends complete 13-card runs to a new foundation and checks for a won game, while Draw renders
 * the same state using the layout helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaVia
{
	static class Gameplay
	{
		/// <summary>
		/// Score given at the start of every game; the Score setter clamps later changes at zero.
		/// </summary>
		const int StartingScore = 500;
		/// <summary>
		/// Length kept from the end of a TimeSpan string: 7 characters gives h:mm:ss, so 01:02:05
		/// becomes 1:02:05.
		/// </summary>
		const int NumberOfCharactersInTime = 7;

		static Random RandomGenerator = new Random();

		public static EGameplayState GameplayState;
		/// <summary>
		/// Template card lists indexed by suit; CreateRandomCardStocks deals clones of these, never
		/// the templates themselves.
		/// </summary>
		public static List<CGameCard>[] OriginalCards;
		public static List<CGameCard> SelectedCards;
		/// <summary>
		/// Undealt cards in groups; the last group is the next one dealt, and RemoveCards drops a
		/// group once it is empty, so Count is the number of groups still to deal.
		/// </summary>
		public static List<List<CGameCard>> Stocks;
		/// <summary>
		/// Snapshot built by CreateUndo and swapped in wholesale by RestoreUndo; only one level of
		/// undo is kept.
		/// </summary>
		public static List<List<CGameCard>> UndoStocks;
		/// <summary>
		/// One list per completed run, added by CheckAndMoveFullSequences; foundation i is drawn at
		/// GetFoundationY(i).
		/// </summary>
		public static List<List<CGameCard>> Foundations;
		public static List<List<CGameCard>> UndoFoundations;
		public static List<CGameCard>[] Piles;
		public static List<CGameCard>[] UndoPiles;
		/// <summary>
		/// Animations in flight; while any is unfinished, its destination counts as locked and
		/// dealing, undo, snapshots and scrolling refuse to run.
		/// </summary>
		public static List<CMovingCards> ListOfMovingCards;
		public static int UndoScore;
		/// <summary>
		/// Frames spent in the Playing state, turned into clock text by GetTimeStringFromFrames.
		/// </summary>
		public static int TimeFrames;
		/// <summary>
		/// Counts down each frame in Update; while above zero, face-up aces in piles are redrawn
		/// translucent on top.
		/// </summary>
		public static int ShowAcesFrames;
		public static bool IsUndoPossible;

		/// <summary>
		/// Opening-deal state: rounds dealt so far, a frame counter, and a gap between rounds that
		/// shrinks by 2 after each round.
		/// </summary>
		public static int PopulatingPilesStockIndex;
		public static int PopulatingPilesCounter;
		public static int PopulatingPilesCounterInterval;

		public static EDifficulty Difficulty;
		/// <summary>
		/// Vertical step after a face-up card in a pile, set per difficulty; downturned cards use
		/// the fixed CardSeparationDownturned instead.
		/// </summary>
		public static int CardSeparation;
		/// <summary>
		/// Top y of every pile; AdjustPilesY lowers it to scroll long piles up and raises it back
		/// toward PilesStartingY.
		/// </summary>
		public static int PilesY;

		/// <summary>
		/// Pile-to-pile moves counted by StartMovement; in trial mode more than 40 brings up the
		/// movement-limit menu.
		/// </summary>
		public static int TrialMovements;

		static int PScore;
		/// <summary>
		/// The setter clamps negatives to zero, so Score -= 2 at a score of 1 leaves 0 rather than
		/// -1.
		/// </summary>
		public static int Score
		{
			set
			{
				PScore = value;
				if (PScore < 0)
					PScore = 0;
			}

			get
			{
				return PScore;
			}
		}

		/// <summary>
		/// Frames left before a held Left or Right repeats; shared by both directions and
		/// decremented in Update.
		/// </summary>
		public static int WaitToRepeatCounter;

		/// <summary>
		/// Costs one point only for pile-to-pile moves; every other origin and destination is free.
		/// </summary>
		public static void ApplyScoreForMovement(ECardLocation origin, ECardLocation destination)
		{
			if (origin == ECardLocation.Pile && destination == ECardLocation.Pile)
				Score--;
		}

		public static void ApplyScoreForSequenceCompleted()
		{
			Score += 100;
		}

		/// <summary>
		/// Applied after RestoreUndo has put back the saved score, so an undo nets the snapshot
		/// score minus 2, clamped at zero.
		/// </summary>
		static void ApplyScoreForUndoPenalization()
		{
			Score -= 2;
		}

		public static void Initialize()
		{
			GameplayState = EGameplayState.NoGame;
		}

		/// <summary>
		/// Difficulty must be set before CreateRandomCardStocks, which reads it to pick the suit
		/// mix. The game then enters PopulatingPiles with stocks full and piles empty, and Update
		/// deals the opening rounds from there.
		/// </summary>
		public static void StartNewGame(EDifficulty difficulty)
		{
			Difficulty = difficulty;
			CreateRandomCardStocks();
			CreateCardPilesAndCardFoundations();

			if (difficulty == EDifficulty.FourSuits)
				CardSeparation = Constants.HardModeCardSeparation;
			else
				CardSeparation = Constants.EasyAndMediumModeCardSeparation;

			TrialMovements = 0;
			TimeFrames = 0;
			ShowAcesFrames = 0;
			Score = StartingScore;
			PilesY = Constants.PilesStartingY;
			SelectedCards = new List<CGameCard>();
			ListOfMovingCards = new List<CMovingCards>();
			InitializeUndo();
			Cursor.GoToPile(4);

			PopulatingPilesStockIndex = 0;
			PopulatingPilesCounter = 0;
			// With 55 and a step of 2, rounds start on counter values 0, 53, 102, 147, 188 and
			// 225; see UpdatePopulatingPiles.
			PopulatingPilesCounterInterval = 55;
			GameplayState = EGameplayState.PopulatingPiles;

			GC.Collect();

			// ResetElapsedTime keeps the game loop from treating the setup time as lag to catch up
			// on.
			Globals.GameInstance.ResetElapsedTime();
		}

		/// <summary>
		/// By difficulty the pool is one suit eight times, two suits four times each, or every suit
		/// twice. Each clone is inserted at a random position, and the pool is then drawn out at
		/// random again into shuffledList. The split below takes 104 cards (5×10 + 4 + 10 + 4×10);
		/// GetRange throws if fewer are present, and extra cards are left in the discarded list.
		/// </summary>
		public static void CreateRandomCardStocks()
		{
			var list = new List<CGameCard>();

			switch (Difficulty)
			{
				case EDifficulty.OneSuit:
					for (int i = 1; i <= 8; i++)
					{
						foreach (var card in OriginalCards[3])
						{
							list.Insert(RandomGenerator.Next(list.Count + 1), card.Clone());
						}
					}
					break;
				case EDifficulty.TwoSuits:
					for (int i = 1; i <= 4; i++)
					{
						foreach (var card in OriginalCards[3])
						{
							list.Insert(RandomGenerator.Next(list.Count + 1), card.Clone());
						}
					}
					for (int i = 1; i <= 4; i++)
					{
						foreach (var card in OriginalCards[2])
						{
							list.Insert(RandomGenerator.Next(list.Count + 1), card.Clone());
						}
					}
					break;
				case EDifficulty.FourSuits:
					for (int i = 0; i < Constants.NumberOfSuits; i++)
					{
						for (int j = 1; j <= 2; j++)
						{
							foreach (var card in OriginalCards[i])
							{
								list.Insert(RandomGenerator.Next(list.Count + 1), card.Clone());
							}
						}
					}
					break;
			}

			var shuffledList = new List<CGameCard>();

			int cardsToCreateCount = list.Count;
			for (int i = 0; i < cardsToCreateCount; i++)
			{
				int currentIndex = RandomGenerator.Next(list.Count);
				shuffledList.Add(list[currentIndex]);
				list.RemoveAt(currentIndex);
			}

			// Groups 0-4 hold ten cards each for the player's Deal; groups 5-10 are dealt while
			// populating, last group first.
			Stocks = new List<List<CGameCard>>();

			for (int i = 1; i <= 5; i++)
			{
				Stocks.Add(new List<CGameCard>());
				Stocks.Last().AddRange(shuffledList.GetRange(0, 10));
				shuffledList.RemoveRange(0, 10);
			}

			// Group 5 holds four cards and is dealt in the last opening round, onto piles 0-3.
			Stocks.Add(new List<CGameCard>());

			for (int i = 1; i <= 4; i++)
			{
				Stocks.Last().Add(shuffledList[0]);
				shuffledList.RemoveAt(0);
			}

			// In group 6, the 7th to 10th cards are downturned. Dealing takes from a group's end
			// to piles 0, 1, 2 and so on, so those four land face-down on piles 0-3. The other six
			// keep the state they were cloned with.
			Stocks.Add(new List<CGameCard>());

			for (int i = 1; i <= 10; i++)
			{
				if (i > 6)
				{
					shuffledList[0].IsDownturned = true;
				}
				Stocks.Last().Add(shuffledList[0]);
				shuffledList.RemoveAt(0);
			}

			// All remaining cards, split into groups 7-10, are downturned; they are dealt first
			// and end up at the bottom of every pile.
			foreach (var card in shuffledList)
			{
				card.IsDownturned = true;
			}

			for (int i = 1; i <= 4; i++)
			{
				Stocks.Add(new List<CGameCard>());
				Stocks.Last().AddRange(shuffledList.GetRange(0, 10));
				shuffledList.RemoveRange(0, 10);
			}
		}

		/// <summary>
		/// Always ten piles; Foundations starts empty and grows as runs complete.
		/// </summary>
		public static void CreateCardPilesAndCardFoundations()
		{
			Piles = new List<CGameCard>[10];
			for (int i = 0; i <= Piles.GetUpperBound(0); i++)
			{
				Piles[i] = new List<CGameCard>();
			}

			Foundations = new List<List<CGameCard>>();
		}

		/// <summary>
		/// Piles sit side by side: pile 2 is at PilesX + 2 × (CardWidth +
		/// HorizontalPileSeparation).
		/// </summary>
		public static int GetPileX(int pileIndex)
		{
			return Constants.PilesX + pileIndex * (Constants.CardWidth + Constants.HorizontalPileSeparation);
		}

		/// <summary>
		/// Foundations stack upward from y = 544, each one StockAndFoundationCardSeparation higher
		/// than the previous.
		/// </summary>
		public static int GetFoundationY(int foundationIndex)
		{
			return 544 - Constants.StockAndFoundationCardSeparation * foundationIndex;
		}

		/// <summary>
		/// Adds one step for each card before cardIndex: a short step for a downturned card and
		/// CardSeparation for a face-up one. For card 2 over a downturned card 0 and a face-up card
		/// 1, the result is PilesY + CardSeparationDownturned + CardSeparation. A cardIndex below 1
		/// gives PilesY, which is also what an empty pile yields through GetLastCardInPileY.
		/// </summary>
		public static int GetCardInPileY(int pileIndex, int cardIndex)
		{
			int result = PilesY;

			var pile = Piles[pileIndex];

			for (int i = 0; i <= cardIndex; i++)
			{
				if (i > 0)
				{
					if (pile[i - 1].IsDownturned)
						result += Constants.CardSeparationDownturned;
					else
						result += CardSeparation;
				}
			}
			return result;
		}

		static int GetLastCardInPileY(int pileIndex)
		{
			return GetCardInPileY(pileIndex, Piles[pileIndex].Count - 1);
		}

		/// <summary>
		/// A location is locked while an unfinished animation is heading to it, so selections and
		/// moves there are refused until the cards land.
		/// </summary>
		static bool IsLocked(ECardLocation location, int locationIndex)
		{
			foreach (var movingCards in ListOfMovingCards)
			{
				if (movingCards.DestinationLocation == location &&
					 movingCards.DestinationIndex == locationIndex &&
					 movingCards.Finished == false)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Shown only during play with no menu open. Over the stock it points at the last stock
		/// card drawn, and over a pile at its last card. Any other location keeps the -1000 start
		/// values, which place it off screen.
		/// </summary>
		static void DrawCursor(SpriteBatch mySpriteBatch)
		{
			if (Globals.Menu.CurrentMenu != ECurrentMenu.None || GameplayState != EGameplayState.Playing)
				return;

			int cardX = -1000;
			int cardY = -1000;

			switch (Cursor.Location)
			{
				case ECardLocation.Stock:
					cardX = Constants.StockX;
					cardY = Constants.StockY + Constants.StockAndFoundationCardSeparation * (Stocks.Count - 1);
					break;
				case ECardLocation.Pile:
					cardX = GetPileX(Cursor.LocationIndex);
					cardY = GetLastCardInPileY(Cursor.LocationIndex);
					break;
			}

			var cursorColor = Cursor.ValidMovement ? new Color(255, 0, 0) : Color.White;
			DrawCustomCursor(mySpriteBatch, cardX, cardY, cursorColor);
		}

		/// <summary>
		/// Centres the cursor sprite across the card, 58 pixels below the card's top; with
		/// animation on, it bobs by CursorAnimationRadius along a sine of Cursor.AnimationAngle.
		/// </summary>
		public static void DrawCustomCursor(SpriteBatch mySpriteBatch, int cardX, int cardY, Color color)
		{
			int cursorX = cardX + (Constants.CardWidth - Textures.Cursor.Width) / 2;
			float cursorY = cardY + 58;
			if (Globals.Options.CursorAnimationEnabled)
				cursorY += (float)(Math.Sin(Cursor.AnimationAngle) * Constants.CursorAnimationRadius);
			mySpriteBatch.Draw(Textures.Cursor, new Vector2(cursorX, cursorY), color);
		}

		public static void DrawCard(SpriteBatch mySpriteBatch, CGameCard card, int x, int y)
		{
			DrawCard(mySpriteBatch, card, x, y, false);
		}

		/// <summary>
		/// The last selected card gets the primary highlight and the rest of the selected run the
		/// secondary one. Alpha 204 of 255 makes the card about 80 percent opaque; the show-aces
		/// overlay uses this.
		/// </summary>
		public static void DrawCard(SpriteBatch mySpriteBatch, CGameCard card, int x, int y, bool transparent)
		{
			var color = Color.White;

			if (card == SelectedCards.LastOrDefault())
				color = Globals.SelectedCardPrimaryColor;
			else if (SelectedCards.Contains(card))
				color = Globals.SelectedCardSecondaryColor;

			if (transparent)
				color.A = 204;

			DrawCardWithCustomColor(mySpriteBatch, card, x, y, color);
		}

		public static void DrawCardWithCustomColor(SpriteBatch mySpriteBatch, CGameCard card, int x, int y, Color color)
		{
			Texture2D texture = card.IsDownturned ? Globals.Options.CardBackTexture : card.Image;
			mySpriteBatch.Draw(texture, new Rectangle(x, y, Constants.CardWidth, Constants.CardHeight), color);
		}

		/// <summary>
		/// Centres each character in a fixed-width cell so digits don't shift as values change:
		/// with characterWidth 20 and a glyph 10 wide, character i starts at X + 20i + 5.
		/// </summary>
		public static void DrawStringMonospaced(SpriteBatch mySpriteBatch, SpriteFont font, string text, Vector2 position, int characterWidth, Color color)
		{
			for (int i = 0; i <= text.Length - 1; i++)
			{
				var charSize = font.MeasureString(text[i].ToString());
				var positionOfChar = new Vector2(position.X + (i * characterWidth) + Convert.ToInt32((characterWidth - charSize.X) / 2f), position.Y);
				mySpriteBatch.DrawString(font, text[i].ToString(), positionOfChar, color);
			}
		}

		/// <summary>
		/// Integer division drops partial seconds: 223,500 frames at 60 fps is 3725 s, whose
		/// TimeSpan text 01:02:05 is trimmed to 1:02:05.
		/// </summary>
		public static string GetTimeStringFromFrames(int timeFrames)
		{
			var result = TimeSpan.FromSeconds(timeFrames / Globals.GameInstance.FramesPerSecond).ToString();
			result = result.Remove(0, result.Length - NumberOfCharactersInTime);
			return result;
		}

		public static string GetTimeStringFromHoursMinutesSeconds(int hours, int minutes, int seconds)
		{
			var result = new TimeSpan(hours, minutes, seconds).ToString();
			result = result.Remove(0, result.Length - NumberOfCharactersInTime);
			return result;
		}

		/// <summary>
		/// The width of "0" becomes the cell width for both score and clock digits. The clock block
		/// is right-aligned so its last digit cell ends at x = 905. Each string is drawn twice,
		/// first a black copy offset by (3, 3) and then the white text over it, giving a drop
		/// shadow.
		/// </summary>
		static void DrawScoreboard(SpriteBatch mySpriteBatch)
		{
			var scoreCharSize = (int)Textures.ScoreboardSpriteFont.MeasureString("0").X;
			var scoreTextWidth = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_Score + "   ").X;
			var timeTextWidth = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_Time + "   ").X;
			var textHeight = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_Score + Texts.Scoreboard_Time + "0").Y;
			var timeString = GetTimeStringFromFrames(TimeFrames);
			var scoreTextPosition = new Vector2(Constants.ScoreboardX, 660 - textHeight + 10);
			var timeTextPosition = new Vector2(905 - scoreCharSize * timeString.Length - timeTextWidth, 660 - textHeight + 10);
			var shadowOffset = new Vector2(3, 3);

			// Shadows
			var shadowColor = Color.Black;
			mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Score, scoreTextPosition + shadowOffset, shadowColor);
			mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Time, timeTextPosition + shadowOffset, shadowColor);
			DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, Score.ToString(), new Vector2(scoreTextPosition.X + scoreTextWidth, scoreTextPosition.Y) + shadowOffset, scoreCharSize, shadowColor);
			DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, timeString, new Vector2(timeTextPosition.X + timeTextWidth, timeTextPosition.Y) + shadowOffset, scoreCharSize, shadowColor);

			// Text
			var color = Color.White;
			mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Score, scoreTextPosition, color);
			mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Time, timeTextPosition, color);
			DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, Score.ToString(), new Vector2(scoreTextPosition.X + scoreTextWidth, scoreTextPosition.Y), scoreCharSize, color);
			DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, timeString, new Vector2(timeTextPosition.X + timeTextWidth, timeTextPosition.Y), scoreCharSize, color);
		}

		/// <summary>
		/// Draws foundations (top card only), then each remaining stock group as a card back, then
		/// piles from top to bottom using the same offsets as GetCardInPileY.
		/// </summary>
		static void DrawCards(SpriteBatch mySpriteBatch)
		{
			// Foundations
			for (int i = 0; i <= Foundations.Count - 1; i++)
			{
				if (Foundations[i].Count > 0)
				{
					DrawCard(mySpriteBatch, Foundations[i].Last(), Constants.FoundationsX, GetFoundationY(i));
				}
			}

			// Stocks
			for (int i = 0; i < Stocks.Count; i++)
			{
				var rect = new Rectangle(Constants.StockX, Constants.StockY + i * Constants.StockAndFoundationCardSeparation, Constants.CardWidth, Constants.CardHeight);
				mySpriteBatch.Draw(Globals.Options.CardBackTexture, rect, Color.White);
			}

			// Piles
			int x;
			for (int i = 0; i <= Piles.GetUpperBound(0); i++)
			{
				var pile = Piles[i];
				int y = PilesY;
				x = GetPileX(i);

				if (pile.Count == 0)
					mySpriteBatch.Draw(Textures.Foundation, new Rectangle(x, y, Constants.CardWidth, Constants.CardHeight), Color.White);

				for (int j = 0; j <= pile.Count - 1; j++)
				{
					if (j > 0)
					{
						if (pile[j - 1].IsDownturned)
							y += Constants.CardSeparationDownturned;
						else
							y += CardSeparation;
					}

					// While ShowAcesFrames runs, face-up aces are skipped here and drawn in the
					// second pass below, translucent over the cards that cover them.
					if (ShowAcesFrames <= 0 || pile[j].Number != 1 || pile[j].IsDownturned)
						DrawCard(mySpriteBatch, pile[j], x, y);
				}

				if (ShowAcesFrames > 0)
				{
					y = PilesY;

					for (int j = 0; j <= pile.Count - 1; j++)
					{
						if (j > 0)
						{
							if (pile[j - 1].IsDownturned)
								y += Constants.CardSeparationDownturned;
							else
								y += CardSeparation;
						}

						if (pile[j].Number == 1 && pile[j].IsDownturned == false)
							DrawCard(mySpriteBatch, pile[j], x, y, true);
					}
				}
			}
		}

		/// <summary>
		/// Draws in this order: table cards, then animations, then cursor, then scoreboard.
		/// </summary>
		public static void Draw(SpriteBatch mySpriteBatch)
		{
			if (GameplayState != EGameplayState.NoGame)
			{
				DrawCards(mySpriteBatch);
				foreach (var movingCards in ListOfMovingCards)
				{
					movingCards.Draw(mySpriteBatch);
				}
				DrawCursor(mySpriteBatch);
				DrawScoreboard(mySpriteBatch);
			}
		}

		/// <summary>
		/// Returns the y of the bottom edge of the pointed card; non-pile locations use StockY and
		/// an empty pile uses PilesY.
		/// </summary>
		public static int GetPileBottom(ECardLocation location, int pileIndex)
		{
			var res = 0;

			if (location != ECardLocation.Pile)
				res = Constants.StockY;
			else if (Piles[pileIndex].Count > 0)
				res = GetCardInPileY(pileIndex, Piles[pileIndex].Count - 1);
			else
				res = PilesY;

			res += Constants.CardHeight;
			return res;
		}

		/// <summary>
		/// Scrolls piles two pixels per frame. They move up when the pointed card's bottom passes y
		/// = 690 and the cursor has rested for half a second. Otherwise they move back down toward
		/// PilesStartingY, and a step that would push the bottom past 690 again is undone. Skipped
		/// while cards move.
		/// </summary>
		public static void AdjustPilesY()
		{
			if (ListOfMovingCards.Count > 0)
				return;

			int updateInterval = Globals.GameInstance.FramesPerSecond / 2;

			if (GetPileBottom(Cursor.Location, Cursor.LocationIndex) > 690)
			{
				if (Cursor.FramesWithoutMoving >= updateInterval)
				{
					PilesY -= 2;
				}
			}
			else
			{
				if (PilesY < Constants.PilesStartingY)
				{
					PilesY += 2;

					if (GetPileBottom(Cursor.Location, Cursor.LocationIndex) > 690)
						PilesY -= 2;
				}
			}
		}

		/// <summary>
		/// Refused while the stock is empty or cards are moving, and replaced by a menu if any pile
		/// is empty. Otherwise each card of the last group goes to pile 0, 1, 2 and so on in turn,
		/// taken from the group's end.
		/// </summary>
		public static void Deal()
		{
			if (Stocks.Count == 0 || ListOfMovingCards.Count != 0)
			{
				Sounds.PlayInvalidAction();
				return;
			}

			foreach (var pile in Piles)
			{
				if (pile.Count == 0)
				{
					Sounds.PlayInvalidAction();
					Input.SetAllPreviousMenuPressed();
					Globals.Menu.LoadCantDealMenu();
					return;
				}
			}

			SelectedCards.Clear();

			var lastStock = Stocks.Last();
			int cardsToDeal = lastStock.Count;

			// The count is read first because each StartMovement removes the card from lastStock,
			// so Last() yields the next card and the group leaves Stocks once empty. Only the
			// first undo snapshot is kept, because CreateUndo returns once a movement is queued,
			// so one undo reverts the whole deal.
			for (int i = 0; i <= cardsToDeal - 1; i++)
			{
				var cardsToMove = new List<CGameCard>();
				cardsToMove.Add(lastStock.Last());
				StartMovement(cardsToMove, ECardLocation.Pile, i, null, true, false, true);
			}

			Sounds.PlayMoveCard();
		}

		/// <summary>
		/// True when every card from cardIndex to the end is face-up and each is one higher than
		/// the next in the same suit, such as 9, 8, 7 of one suit. The last card is never checked,
		/// so a cardIndex at or past it always gives true.
		/// </summary>
		public static bool IsMovableCard(int pileIndex, int cardIndex)
		{
			var pile = Piles[pileIndex];

			for (int i = cardIndex; i <= pile.Count - 2; i++)
			{
				if (pile[i].IsDownturned)
					return false;
				if (pile[i].Suit != pile[i + 1].Suit)
					return false;
				if (pile[i].Number != pile[i + 1].Number + 1)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Scans from the bottom, so the first movable index yields the longest run. Selecting the
		/// run whose last card is already selected deselects it, and selecting any other run while
		/// one is held is refused.
		/// </summary>
		public static void SelectCards()
		{
			var selectCardResults = new List<CGameCard>();

			switch (Cursor.Location)
			{
				case ECardLocation.Pile:
					var pile = Piles[Cursor.LocationIndex];
					if (pile.Count > 0)
					{
						for (int i = 0; i <= pile.Count - 1; i++)
						{
							if (IsMovableCard(Cursor.LocationIndex, i))
							{
								selectCardResults.AddRange(pile.Skip(i));
								break;
							}
						}
					}
					break;
			}

			if (selectCardResults.Count == 0)
			{
				Sounds.PlayInvalidAction();
				return;
			}
			else
			{
				if (SelectedCards.Count == 0)
				{
					SelectedCards = selectCardResults;
					Sounds.PlaySelectCard();
				}
				else if (SelectedCards.Last() == selectCardResults.Last())
				{
					SelectedCards.Clear();
					Sounds.PlayDeselectCard();
				}
				else
				{
					Sounds.PlayInvalidAction();
				}
			}
		}

		/// <summary>
		/// Called with false to test and again with true to act. To an empty pile, a single card
		/// moves at once and a longer run opens a menu to choose how many cards to move. Otherwise
		/// the first selected card one lower than the destination's top card moves with everything
		/// after it, and suits need not match. Holding 9, 8, 7 over a 10 moves all three; over an 8
		/// it moves just the 7.
		/// </summary>
		public static bool CheckMovement(bool perform)
		{
			var listOfCards = new List<CGameCard>();

			if (SelectedCards.Count == 0)
				return false;

			if (IsLocked(Cursor.Location, Cursor.LocationIndex))
				return false;

			switch (Cursor.Location)
			{
				case ECardLocation.Pile:
					if (Piles[Cursor.LocationIndex].Count == 0)
					{
						// Move to empty pile
						listOfCards.AddRange(SelectedCards);
						if (perform)
						{
							if (listOfCards.Count == 1)
							{
								StartMovement(listOfCards, Cursor.Location, Cursor.LocationIndex);
							}
							else
							{
								Input.SetAllPreviousMenuPressed();
								Sounds.MenuSelect.Play();
								Input.SetAllPreviousMenuPressed();
								Globals.Menu.LoadSelectCardsMenu(listOfCards, Cursor.LocationIndex);
							}
						}
						return true;
					}
					else
					{
						var destinationPile = Piles[Cursor.LocationIndex].Last();
						if (!destinationPile.IsDownturned)
						{
							for (int i = 0; i <= SelectedCards.Count - 1; i++)
							{
								if (SelectedCards[i].Number == destinationPile.Number - 1)
								{
									// Move to pile
									listOfCards.AddRange(SelectedCards.Skip(i));
									if (perform)
										StartMovement(listOfCards, Cursor.Location, Cursor.LocationIndex);
									return true;
								}
							}
						}
					}
					break;
			}

			return false;
		}

		public static void StartMovement(List<CGameCard> cardsToMove, ECardLocation destinationLocation, int destinationIndex)
		{
			StartMovement(cardsToMove, destinationLocation, destinationIndex, null, true, true, true);
		}

		/// <summary>
		/// When createUndo is set, the board is snapshotted before anything changes. CMovingCards
		/// is built while the cards are still in their origin lists, and they are removed only
		/// afterwards, when removeCards is set; passing false lets a caller remove a batch itself.
		/// </summary>
		public static void StartMovement(List<CGameCard> cardsToMove,
												 ECardLocation destinationLocation,
												 int destinationIndex,
												 int? destinationCardIndexInInitialization,
												 bool createUndo,
												 bool playSound,
												 bool removeCards)
		{
			if (createUndo)
				CreateUndo();

			// Create moving cards
			var movingCards = new CMovingCards(cardsToMove, destinationLocation, destinationIndex, destinationCardIndexInInitialization);
			ListOfMovingCards.Add(movingCards);

			if (removeCards)
				RemoveCards(cardsToMove);

			// Clears the selection when the moved cards include its last card.
			if (SelectedCards.Count > 0 && cardsToMove.Contains(SelectedCards.Last()))
				SelectedCards.Clear();

			if (movingCards.OriginLocation == ECardLocation.Pile && movingCards.DestinationLocation == ECardLocation.Pile)
				TrialMovements += 1;

			if (playSound)
				Sounds.PlayMoveCard();
		}

		public static void InitializeUndo()
		{
			IsUndoPossible = false;
		}

		/// <summary>
		/// Takes a snapshot only when nothing is moving, so within a batch of StartMovement calls
		/// only the state before the first call is saved. It stores Clone() of every card rather
		/// than the live objects, plus the score.
		/// </summary>
		public static void CreateUndo()
		{
			if (ListOfMovingCards.Count != 0)
				return;

			// Stocks
			UndoStocks = new List<List<CGameCard>>();

			foreach (var item in Stocks)
			{
				var stockList = new List<CGameCard>();
				foreach (var card in item)
				{
					stockList.Add(card.Clone());
				}
				UndoStocks.Add(stockList);
			}

			// Foundations
			UndoFoundations = new List<List<CGameCard>>();
			foreach (var item in Foundations)
			{
				var foundationList = new List<CGameCard>();
				foreach (var card in item)
				{
					foundationList.Add(card.Clone());
				}
				UndoFoundations.Add(foundationList);
			}

			// Piles
			UndoPiles = new List<CGameCard>[Piles.Count()];

			for (int i = 0; i <= Piles.GetUpperBound(0); i++)
			{
				UndoPiles[i] = new List<CGameCard>();
				foreach (var card in Piles[i])
				{
					UndoPiles[i].Add(card.Clone());
				}
			}

			UndoScore = Score;
			IsUndoPossible = true;
		}

		/// <summary>
		/// Ignored while cards move. Replaces the live lists with the snapshot, applies the
		/// penalty, and disables undo until the next snapshot. The selection is cleared because it
		/// refers to card objects no longer on the board.
		/// </summary>
		public static void RestoreUndo()
		{
			if (ListOfMovingCards.Count != 0)
				return;

			if (!IsUndoPossible)
			{
				Sounds.PlayInvalidAction();
				return;
			}

			Stocks = UndoStocks;
			Foundations = UndoFoundations;
			Piles = UndoPiles;
			Score = UndoScore;
			ApplyScoreForUndoPenalization();
			SelectedCards.Clear();

			IsUndoPossible = false;
			Sounds.PlayUndo();
		}

		/// <summary>
		/// Searches stocks from the last group and stops at the first one holding the card,
		/// dropping that group if it becomes empty. The card is also removed from every foundation
		/// and pile.
		/// </summary>
		public static void RemoveCards(List<CGameCard> cardsToRemove)
		{
			foreach (var cardToRemove in cardsToRemove)
			{
				// Stocks
				for (int i = Stocks.Count - 1; i >= 0; i--)
				{
					var stock = Stocks[i];
					var removed = stock.Remove(cardToRemove);

					if (removed)
					{
						if (stock.Count == 0)
							Stocks.Remove(stock);

						break;
					}
				}

				// Foundations
				Foundations.ForEach(x => x.Remove(cardToRemove));

				// Piles
				foreach (var pile in Piles)
				{
					pile.Remove(cardToRemove);
				}
			}
		}

		public static int CountCards()
		{
			int result = 0;

			foreach (var stock in Stocks)
			{
				result += stock.Count;
			}

			foreach (var foundation in Foundations)
			{
				result += foundation.Count;
			}

			for (int i = 0; i <= Piles.GetUpperBound(0); i++)
			{
				result += Piles[i].Count;
			}

			return result;
		}

		/// <summary>
		/// Each frame the counter is compared with rounds dealt × interval. When it is reached, the
		/// last group is dealt one card per pile from pile 0, without undo snapshots or per-card
		/// sounds, and the round number is passed to CMovingCards. Rounds continue while more than
		/// five groups remain, which gives six rounds and leaves six cards on piles 0-3 and five on
		/// piles 4-9.
		/// </summary>
		public static void UpdatePopulatingPiles()
		{
			if (PopulatingPilesCounter >= PopulatingPilesStockIndex * PopulatingPilesCounterInterval && Stocks.Count > 5)
			{
				var stockToInsert = Stocks.Last();
				int cardsToDealCount = stockToInsert.Count;

				for (int i = 0; i <= cardsToDealCount - 1; i++)
				{
					var cardsToMove = new List<CGameCard>();
					cardsToMove.Add(stockToInsert.Last());
					StartMovement(cardsToMove, ECardLocation.Pile, i, PopulatingPilesStockIndex, false, false, true);
				}

				Sounds.PlayMoveCard();

				PopulatingPilesStockIndex++;
				PopulatingPilesCounterInterval -= 2;
			}

			PopulatingPilesCounter++;

			// Finished
			if (ListOfMovingCards.Count == 0)
				GameplayState = EGameplayState.Playing;
		}

		/// <summary>
		/// Looks for a pile whose last 13 cards step down by one in a single suit, such as K to A.
		/// The loop compares each of the top 12 cards with the card beneath it, so at least 13
		/// cards are needed. Only the first matching pile is handled per frame.
		/// </summary>
		static void CheckAndMoveFullSequences()
		{
			for (int i = 0; i <= Constants.LastPileIndex; i++)
			{
				var pile = Piles[i];

				if (pile.Count >= 13)
				{
					bool success = true;

					for (int j = pile.Count - 1; j >= (pile.Count - 1) - 11; j--)
					{
						if (pile[j].Suit != pile[j - 1].Suit || pile[j].Number != pile[j - 1].Number - 1)
						{
							success = false;
							break;
						}
					}

					if (success)
					{
						Foundations.Add(new List<CGameCard>());
						var cardsToRemove = new List<CGameCard>();
						// Each card gets its own animation to the new foundation. Removal waits
						// until after the loop because the indices come from pile.Count, which
						// removing would change.
						for (int j = (pile.Count - 1) - 12; j <= pile.Count - 1; j++)
						{
							var cardsToMove = new List<CGameCard>();
							cardsToMove.Add(pile[j]);
							StartMovement(cardsToMove, ECardLocation.Foundation, Foundations.Count - 1, null, false, false, false);
							cardsToRemove.Add(pile[j]);
						}
						RemoveCards(cardsToRemove);
						Sounds.PlayMoveCard();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Turns face-up the last card of any pile whose last card is downturned, such as after the
		/// cards covering it moved away.
		/// </summary>
		public static void CheckAndUncoverCards()
		{
			for (int i = 0; i <= Constants.LastPileIndex; i++)
			{
				if (Piles[i].Count > 0 && Piles[i].Last().IsDownturned)
				{
					Piles[i].Last().IsDownturned = false;
					continue;
				}
			}
		}

		/// <summary>
		/// Opens the congratulations menu once enough foundations exist, nothing is moving and no
		/// menu is open.
		/// </summary>
		public static void CheckGameCompleted()
		{
			if (ListOfMovingCards.Count == 0 && Foundations.Count >= Constants.NumberOfFoundations && Globals.Menu.CurrentMenu == ECurrentMenu.None)
			{
				Globals.Menu.LoadCongratulationsMenu();
				return;
			}
		}

		/// <summary>
		/// Select, deselect and undo are edge-triggered: each acts only on the frame its button
		/// goes down.
		/// </summary>
		public static void UpdatePlaying()
		{
			TimeFrames++;

			if (Input.PressedState.SelectCard && !Input.PreviousPressedState.SelectCard)
			{
				if (IsLocked(Cursor.Location, Cursor.LocationIndex))
				{
					Sounds.PlayInvalidAction();
				}
				else if (Cursor.Location == ECardLocation.Stock)
				{
					Deal();
				}
				else if (!(Cursor.Location == ECardLocation.Pile && Piles[Cursor.LocationIndex].Count > 0 && Piles[Cursor.LocationIndex].Last().IsDownturned))
				{
					if (SelectedCards.Count > 0)
					{
						// With a selection held, a legal move at the cursor is made; otherwise
						// SelectCards decides, which deselects when the cursor is back on the
						// selected run.
						if (CheckMovement(false))
						{
							CheckMovement(true);
						}
						else
						{
							SelectCards();
						}
					}
					else
					{
						SelectCards();
					}
				}
			}

			if (Input.PressedState.DeselectCard && !Input.PreviousPressedState.DeselectCard && SelectedCards.Count > 0)
			{
				SelectedCards.Clear();
				Sounds.PlayDeselectCard();
			}

			if (Input.PressedState.Undo && !Input.PreviousPressedState.Undo)
			{
				RestoreUndo();
			}

			// Holding ShowAces keeps resetting the timer, so aces stay highlighted while it is
			// held and for ShowAcesMinFrames after release.
			if (Input.PressedState.ShowAces)
				ShowAcesFrames = Constants.ShowAcesMinFrames;

			// The first press moves at once and then waits the long pause; while held, the cursor
			// moves again each time the shared counter hits zero, then waits the short pause.
			if ((Input.PressedState.Left && !Input.PreviousPressedState.Left) ||
				(Input.PressedState.Left && Input.PreviousPressedState.Left && WaitToRepeatCounter == 0))
			{
				WaitToRepeatCounter = Input.PreviousPressedState.Left ? Constants.GameWaitToRepeatKeyShortPause : Constants.GameWaitToRepeatKeyLongPause;
				Cursor.MoveLeft();
			}

			if ((Input.PressedState.Right && !Input.PreviousPressedState.Right) ||
				(Input.PressedState.Right && Input.PreviousPressedState.Right && WaitToRepeatCounter == 0))
			{
				WaitToRepeatCounter = Input.PreviousPressedState.Right ? Constants.GameWaitToRepeatKeyShortPause : Constants.GameWaitToRepeatKeyLongPause;
				Cursor.MoveRight();
			}

			// Runs every playing frame, so a card left on top by a move is turned over on the same
			// frame.
			CheckAndUncoverCards();
		}

		/// <summary>
		/// Finished animations are gathered first and removed after the loop, because removing from
		/// ListOfMovingCards inside the foreach would throw.
		/// </summary>
		public static void UpdateMovingCards()
		{
			var finishedMovements = new List<CMovingCards>();

			foreach (var movingCards in ListOfMovingCards)
			{
				movingCards.Update();

				if (movingCards.Finished)
				{
					finishedMovements.Add(movingCards);
				}
			}

			foreach (var finishedMovement in finishedMovements)
			{
				ListOfMovingCards.Remove(finishedMovement);
			}
		}

		/// <summary>
		/// The repeat and show-aces counters tick down even while a menu is open, but everything
		/// else pauses. Start, or a disconnected controller, opens the main menu. Otherwise the
		/// state step runs, followed by animations, full-run checks, the completion check and
		/// scrolling.
		/// </summary>
		public static void Update()
		{
			if (WaitToRepeatCounter > 0)
				WaitToRepeatCounter--;

			if (ShowAcesFrames > 0)
				ShowAcesFrames--;

			if (Globals.Menu.CurrentMenu != ECurrentMenu.None) return;

			if ((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart) || Input.LastUsedPlayerIndexIsConnected == false)
			{
				Input.SetAllPreviousMenuPressed();
				Globals.Menu.LoadMainMenu();
				Sounds.MenuSelect.Play();
				return;
			}

			switch (GameplayState)
			{
				case EGameplayState.PopulatingPiles:
					UpdatePopulatingPiles();
					break;
				case EGameplayState.Playing:
					UpdatePlaying();
					break;
			}

			UpdateMovingCards();
			CheckAndMoveFullSequences();
			CheckGameCompleted();
			AdjustPilesY();

			// AdjustPilesY reads this to wait until the cursor has rested for half a second.
			Cursor.FramesWithoutMoving++;

			if (Globals.IsTrial)
			{
				// Checked every frame in trial mode; TrialMovements counts only pile-to-pile
				// moves.
				if (TrialMovements > 40)
				{
					Input.SetAllPreviousMenuPressed();
					Globals.Menu.LoadDemoAdForMovementLimitMenu();
				}
			}
		}
	}
}
