/*
 * Checks the rules that the game's jobs rest on, each from a small position set up with Play or
 * with direct calls to Globals. Every test runs frames through the GameTest helpers, then asserts
 * on piles, selection, score, menus or the saved high scores and options. Tests that change trial
 * mode or saved files put them back in a finally block so the shared game keeps its defaults.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace JaltaVia.Tests
{
    // The rules that the jobs rest on: selection, moves, scoring, undo, dealing, the trial, high scores, storage.
    public class RuleTests : GameTest
    {
        public RuleTests(GameFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// "S7 H6 S5" breaks on suit and "S7 S5" on rank, so only the last card, at index 2 or 1,
        /// is selected.
        /// </summary>
        [Theory]
        [InlineData("S7 H6 S5", 2)]
        [InlineData("S7 S5", 1)]
        public void SelectionStopsWhereSuitOrRankBreaks(string pile, int firstSelected)
        {
            Play(0, pile);
            Tap(A);
            Assert.Equal(Gameplay.Piles[0].Skip(firstSelected), Gameplay.SelectedCards);
        }

        [Fact]
        public void SelectingAnotherPileThatCannotTakeSelectionKeepsItWithError()
        {
            Play(0, "S5", "H7");
            Tap(A);
            Tap(Right);
            VibrationFrames = -1;
            // H7 is not one above S5, so choosing pile 1 rumbles, moves nothing and keeps S5
            // selected.
            Tap(A);
            Assert.True(VibrationFrames > 0);
            Assert.Equal("S5", Pile(0));
            Assert.Equal("H7", Pile(1));
            Assert.Equal(Gameplay.Piles[0], Gameplay.SelectedCards);
        }

        [Fact]
        public void OnlyPartOfRunThatFitsDestinationMoves()
        {
            // H6 takes only a five, so of the run S7 S6 S5 just S5 moves.
            Play(0, "S7 S6 S5", "H6");
            PlayOnNextPile();
            Settle();
            Assert.Equal("S7 S6", Pile(0));
            Assert.Equal("H6 S5", Pile(1));
        }

        [Fact]
        public void OneCardMovesToEmptyPileAtOnce()
        {
            Play(0, "S5");
            PlayOnNextPile();
            // A single card needs no choice of count, so no panel opens.
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Settle();
            Assert.Equal("S5", Pile(1));
        }

        [Fact]
        public void CancelInSelectCardsPanelMovesNothing()
        {
            Play(0, "S7 S6 S5");
            PlayOnNextPile();
            // B in the count panel moves nothing and returns to play.
            Tap(B);
            Settle();
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Assert.Equal("S7 S6 S5", Pile(0));
            Assert.Empty(Gameplay.Piles[1]);
        }

        [Fact]
        public void KingToAceRunOfMixedSuitsStaysInPile()
        {
            // H7 breaks the suit, so the king-to-ace run stays on the pile; the frame lets the
            // game check the pile even though nothing moves.
            Play(0, "S13 S12 S11 S10 S9 S8 H7 S6 S5 S4 S3 S2 S1");
            Frame(None);
            Settle();
            Assert.Empty(Gameplay.Foundations);
            Assert.Equal(13, Gameplay.Piles[0].Count);
        }

        [Fact]
        public void ScoreNeverGoesBelowZero()
        {
            Play(0, "S5", "S6");
            // The move would cost one point, but the score stays at 0.
            Gameplay.Score = 0;
            PlayOnNextPile();
            Settle();
            Assert.Equal(0, Gameplay.Score);
        }

        [Fact]
        public void WinInUnderOneSecondGivesNoTimeBonus()
        {
            Play(0);
            for (int i = 0; i < Constants.NumberOfFoundations; i++)
                Gameplay.Foundations.Add(Cards("S13"));
            Frame(None);
            Assert.Equal(ECurrentMenu.Congratulations, Globals.Menu.CurrentMenu);
            Assert.Equal(0, MenuField<int>("CongratulationsMenuTimeBonus"));
            Assert.Equal(500, Gameplay.Score);
        }

        [Fact]
        public void UndoOfDealTakesBackAllTenCards()
        {
            Play(0, Enumerable.Repeat("S13", 10).ToArray());
            Cursor.GoToStock();
            Tap(A);
            Settle();
            // Undoing a deal puts all ten cards back in their stock and costs the undo point, 500
            // - 1 - 1 = 498.
            Tap(Back);
            Assert.All(Gameplay.Piles, pile => Assert.Equal("S13", string.Join(" ", pile.Select(card => "S" + card.Number))));
            Assert.Equal(5, Gameplay.Stocks.Count);
            Assert.Equal(498, Gameplay.Score);
        }

        [Fact]
        public void UndoWaitsWhileCardsMove()
        {
            Play(0, "S5", "S6");
            PlayOnNextPile();
            // Back pressed while the cards fly is ignored: the move ends and undo is still
            // possible.
            Tap(Back);
            Settle();
            Assert.Equal("S6 S5", Pile(1));
            Assert.True(Gameplay.IsUndoPossible);
        }

        [Fact]
        public void DealWithEmptyPileShowsCantDealAndDealsNothing()
        {
            Play(0, "S13");
            Cursor.GoToStock();
            // Pile 1 is empty, so dealing opens the CantDeal panel and no card moves; A closes it.
            Tap(A);
            Assert.Equal(ECurrentMenu.CantDeal, Globals.Menu.CurrentMenu);
            Assert.Empty(Gameplay.ListOfMovingCards);
            Assert.Equal(5, Gameplay.Stocks.Count);
            Tap(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void DealWithNoStockLeftIsAnError()
        {
            Play(0, Enumerable.Repeat("S13", 10).ToArray());
            // One stock is left; dealing it leaves none, and another deal is an error that rumbles
            // and changes no pile.
            Gameplay.Stocks.RemoveRange(1, 4);
            Cursor.GoToStock();
            Tap(A);
            Settle();
            Assert.Empty(Gameplay.Stocks);
            VibrationFrames = -1;
            Tap(A);
            Assert.True(VibrationFrames > 0);
            Assert.All(Gameplay.Piles, pile => Assert.Equal(2, pile.Count));
        }

        [Fact]
        public void CursorWrapsBetweenEndPilesWhenNoStockIsLeft()
        {
            Play(9, "S1");
            // With no stock, the cursor wraps between pile 9 and pile 0 and skips the stock.
            Gameplay.Stocks.Clear();
            Tap(Right);
            Assert.Equal((ECardLocation.Pile, 0), (Cursor.Location, Cursor.LocationIndex));
            Tap(Left);
            Assert.Equal((ECardLocation.Pile, 9), (Cursor.Location, Cursor.LocationIndex));
        }

        /// <summary>
        /// A count equal to the limit still plays on in trial mode, and a count above the limit
        /// plays on in the full game.
        /// </summary>
        [Theory]
        [InlineData(true, Constants.TrialMovementsLimit)]
        [InlineData(false, Constants.TrialMovementsLimit + 1)]
        public void GameGoesOnUnderTrialLimitOrInFullGame(bool trial, int movements)
        {
            Guide.SimulateTrialMode = trial;
            try
            {
                Play(0, "S5");
                Gameplay.TrialMovements = movements;
                Frame(None);
                Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void HighScoresInTrialShowDemoNotice()
        {
            MainMenu();
            RunMainMenuItem(Texts.MainMenu_HighScores);
            Assert.Equal(ECurrentMenu.DemoAdForHighScores, Globals.Menu.CurrentMenu);
            Assert.Contains(Texts.CantBuyMessageBox_Text, ConsoleOf(() => Tap(A)));
            Tap(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void DemoPanelsCloseOnceGameIsFull()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                Play(0, "S5");
                // In the full game, each demo panel closes on the next frame: the movement panel
                // returns to play and the high-score panel returns to the main menu.
                Globals.Menu.LoadDemoAdForMovementLimitMenu();
                Frame(None);
                Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
                Globals.Menu.LoadDemoAdForHighScoresMenu();
                Frame(None);
                Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void HighScoreListIsSortedAndKeepsTenBest()
        {
            File.Delete(SaveFile("HighScores.dat"));
            Globals.LoadHighScores();
            // 3661 seconds are 1 hour, 1 minute and 1 second.
            int frames = 3661 * Fixture.Game.FramesPerSecond;
            Assert.True(Globals.AddHighScoreAndSave(100, frames, EDifficulty.TwoSuits));
            Assert.True(Globals.AddHighScoreAndSave(300, frames, EDifficulty.TwoSuits));
            Assert.True(Globals.AddHighScoreAndSave(200, frames, EDifficulty.TwoSuits));
            // Seven scores of 50 fill the list to ten; one more 50 does not get in because the
            // list is already full, but 250 does and pushes one 50 out.
            for (int i = 0; i < 7; i++)
                Globals.AddHighScoreAndSave(50, frames, EDifficulty.TwoSuits);
            Assert.False(Globals.AddHighScoreAndSave(50, frames, EDifficulty.TwoSuits));
            Assert.True(Globals.AddHighScoreAndSave(250, frames, EDifficulty.TwoSuits));
            var list = Globals.HighScores[(int)EDifficulty.TwoSuits];
            Assert.Equal(new[] { 300, 250, 200, 100, 50, 50, 50, 50, 50, 50 }, list.Select(score => score.Score));
            Assert.Empty(Globals.HighScores[(int)EDifficulty.OneSuit]);
            Assert.Equal(("Player One", 1, 1, 1), (list[0].Gamertag, list[0].TimeHours, list[0].TimeMinutes, list[0].TimeSeconds));
            Globals.LoadHighScores();
            Assert.Equal(10, Globals.HighScores[(int)EDifficulty.TwoSuits].Count);
        }

        [Fact]
        public void UnreadableFilesGiveDefaults()
        {
            try
            {
                // A cut-off options file and an empty high-score file both load as defaults.
                File.WriteAllText(SaveFile("Options.dat"), "<COptions><SoundVolumeBars>x");
                File.WriteAllText(SaveFile("HighScores.dat"), "");
                Globals.LoadOptions();
                Globals.LoadHighScores();
                Assert.Equal("Background16", Globals.Options.BackgroundFileName);
                Assert.Equal(Constants.TotalVolumeBars, Globals.Options.SoundVolumeBars);
                Assert.Equal(3, Globals.HighScores.Count);
                Assert.All(Globals.HighScores, list => Assert.Empty(list));
                // The unreadable file is closed, so the options can be saved over it.
                Globals.Options.SoundVolumeBars = 7;
                Globals.SaveOptions();
                Globals.LoadOptions();
                Assert.Equal(7, Globals.Options.SoundVolumeBars);
            }
            finally
            {
                File.Delete(SaveFile("Options.dat"));
                Globals.LoadOptions();
            }
        }
    }
}
