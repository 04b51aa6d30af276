/*
 * Walks through each job of the game on the one MyGame shared through GameFixture, pressing
 * buttons with the GameTest helpers and then checking menus, piles, score, saved files and sound.
 * The tests share static game state and run one at a time, so most begin by setting the state they
 * need with MainMenu or Play. Tests that change trial mode, options, vibration or the exit flag
 * put them back in a finally block, so later tests see the defaults again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace JaltaVia.Tests
{
    // One test for each job of the game.
    public class JobTests : GameTest
    {
        /// <summary>
        /// King down to two of spades, twelve cards; adding an ace of spades completes a full suit
        /// run.
        /// </summary>
        const string FullSpadeRun = "S13 S12 S11 S10 S9 S8 S7 S6 S5 S4 S3 S2";

        /// <summary>
        /// The base constructor sets trial mode back on before each test.
        /// </summary>
        public JobTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void StartShowsMainMenuWithDefaultsFromStorageDevice()
        {
            // These values were captured by the fixture after its three start frames, so later
            // tests cannot change them; in trial mode the second main-menu item is Unlock Full
            // Game.
            Assert.Equal(new[] { "New Game", "Unlock Full Game", "High Scores", "Options", "Help", "Credits", "Exit" }, Fixture.StartMenu);
            Assert.True(MyStorageDevice.Device.IsConnected);
            // The fixture set XDG_DATA_HOME, which LocalApplicationData follows on Linux, so the
            // device's SavedGames folder lies under DataFolder.
            Assert.StartsWith(GameFixture.DataFolder, SaveFile("Options.dat"));
            Assert.Equal("Background16", Fixture.StartOptions.BackgroundFileName);
            Assert.Equal("Back4", Fixture.StartOptions.CardBackFileName);
            Assert.Equal(Constants.TotalVolumeBars, Fixture.StartOptions.SoundVolumeBars);
            Assert.Equal(Constants.TotalVolumeBars, Fixture.StartOptions.MusicVolumeBars);
            // One high-score list for each difficulty, all empty because the data folder is new
            // for each test run.
            Assert.Equal(3, Fixture.StartHighScores.Count);
            Assert.All(Fixture.StartHighScores, list => Assert.Empty(list));
            Assert.Equal("Song1", Fixture.StartSong);
        }

        [Fact]
        public void MenuHighlightWrapsAndRunsItems()
        {
            MainMenu();
            // Up from the first item wraps to index 6, the last of the seven trial-mode items.
            Tap(Up);
            Assert.Equal(6, MenuField<int>("SelectedIndex"));
            Tap(Down);
            Assert.Equal(0, MenuField<int>("SelectedIndex"));
            // Four steps down from index 0 reach Help, which opens on the controls page.
            Tap(Down, 4);
            Tap(A);
            Assert.Equal(ECurrentMenu.HelpControls, Globals.Menu.CurrentMenu);
            Tap(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void NewOneSuitGameDealsByAnimation()
        {
            MainMenu();
            Tap(A);
            Assert.Equal(ECurrentMenu.NewGame, Globals.Menu.CurrentMenu);
            // Pressing Up as many times as the current index moves the highlight to the top item,
            // which the difficulty assert shows is one suit.
            Tap(Up, MenuField<int>("SelectedIndex"));
            Tap(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Assert.Equal(EDifficulty.OneSuit, Gameplay.Difficulty);
            Assert.NotEmpty(Gameplay.ListOfMovingCards);
            // The deal is animated, so frames run until the game reports Playing, with a cap of
            // 2000 frames.
            for (int i = 0; i < 2000 && Gameplay.GameplayState != EGameplayState.Playing; i++)
                Frame(None);
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
            // 54 cards on the piles and 50 in the stocks make 104, all spades in a one-suit game.
            Assert.Equal(new[] { 6, 6, 6, 6, 5, 5, 5, 5, 5, 5 }, Gameplay.Piles.Select(pile => pile.Count));
            Assert.All(Gameplay.Piles, pile => Assert.Equal(pile.Count - 1, pile.Count(card => card.IsDownturned)));
            Assert.All(Gameplay.Piles, pile => Assert.False(pile.Last().IsDownturned));
            Assert.Equal(new[] { 10, 10, 10, 10, 10 }, Gameplay.Stocks.Select(stock => stock.Count));
            Assert.All(Gameplay.Piles.Concat(Gameplay.Stocks).SelectMany(cards => cards), card => Assert.Equal(ECardSuit.S, card.Suit));
            Assert.Equal(500, Gameplay.Score);
            // Once playing, the timer counts one per frame.
            int time = Gameplay.TimeFrames;
            Frame(None);
            Assert.Equal(time + 1, Gameplay.TimeFrames);
        }

        [Fact]
        public void CursorMovesOverPilesAndStockAndRepeatsWhenHeld()
        {
            Play(9, "S1");
            // A nonzero angle lets the next assert show that moving the cursor resets its
            // animation.
            Cursor.AnimationAngle = 1;
            // From the last pile, Right goes to the stock and then wraps to pile 0; Left walks the
            // same way back.
            Tap(Right);
            Assert.Equal(ECardLocation.Stock, Cursor.Location);
            Assert.Equal(0, Cursor.AnimationAngle);
            Tap(Right);
            Assert.Equal((ECardLocation.Pile, 0), (Cursor.Location, Cursor.LocationIndex));
            Tap(Left);
            Assert.Equal(ECardLocation.Stock, Cursor.Location);
            Tap(Left);
            Assert.Equal((ECardLocation.Pile, 9), (Cursor.Location, Cursor.LocationIndex));
            // This tap moves from pile 9 to pile 8; holding Left for 26 frames then ends on pile
            // 6, one step for the first held frame and one repeat.
            Tap(Left);
            for (int i = 0; i < 26; i++)
                Frame(Left);
            Assert.Equal(6, Cursor.LocationIndex);
        }

        [Fact]
        public void SelectTakesTopRunOfOneSuitAndDeselects()
        {
            // The top run stops at the H8, so selecting takes S7 S6 S5, which are the cards after
            // the first two.
            Play(0, "-S9 H8 S7 S6 S5", "S10");
            Tap(A);
            Assert.Equal(Gameplay.Piles[0].Skip(2), Gameplay.SelectedCards);
            Tap(A);
            Assert.Empty(Gameplay.SelectedCards);
            Tap(A);
            Tap(B);
            Assert.Empty(Gameplay.SelectedCards);
            // Two steps right reach an empty pile; selecting there selects nothing and rumbles.
            Tap(Right, 2);
            // -1 is a value the rumble never sets, so any value above zero proves a rumble
            // happened.
            VibrationFrames = -1;
            Tap(A);
            Assert.Empty(Gameplay.SelectedCards);
            Assert.True(VibrationFrames > 0);
        }

        [Fact]
        public void MoveOntoCardOneHigherCostsOnePointAndTurnsUpCardLeft()
        {
            // S5 goes onto H6 even though the suits differ; the face-down D2 left behind turns up,
            // and the move costs one point: 500 - 1 = 499.
            Play(0, "-D2 S5", "H6");
            PlayOnNextPile();
            Settle();
            Assert.Equal("H6 S5", Pile(1));
            Assert.Equal("D2", Pile(0));
            Assert.Equal(499, Gameplay.Score);
        }

        [Fact]
        public void MoveOfSeveralCardsToEmptyPileAsksHowMany()
        {
            Play(0, "S7 S6 S5");
            PlayOnNextPile();
            Assert.Equal(ECurrentMenu.SelectCards, Globals.Menu.CurrentMenu);
            // In the panel that asks how many cards, one Right press and A move two cards, S6 S5,
            // leaving S7.
            Tap(Right);
            Tap(A);
            Settle();
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Assert.Equal("S6 S5", Pile(1));
            Assert.Equal("S7", Pile(0));
        }

        [Fact]
        public void DealGivesEachPileOneCardFromStock()
        {
            // Every pile holds a card, so dealing is allowed.
            Play(0, Enumerable.Repeat("S13", 10).ToArray());
            Tap(Left);
            Assert.Equal(ECardLocation.Stock, Cursor.Location);
            Tap(A);
            // Runs frames until the ten cards have landed.
            for (int i = 0; i < 100 && Gameplay.Piles.Any(pile => pile.Count < 2); i++)
                Frame(None);
            Assert.All(Gameplay.Piles, pile => Assert.Equal(2, pile.Count));
            // One of the five stocks is used up, and dealing costs no points.
            Assert.Equal(4, Gameplay.Stocks.Count);
            Assert.Equal(500, Gameplay.Score);
            // Once all ten cards have landed, the next deal is not held back.
            Tap(A);
            Settle();
            Assert.All(Gameplay.Piles, pile => Assert.Equal(3, pile.Count));
            Assert.Equal(3, Gameplay.Stocks.Count);
        }

        [Fact]
        public void FullSuitRunGoesToFoundationForHundredPoints()
        {
            // The ace goes onto the run's two, which completes king to ace in spades on pile 1.
            Play(0, "S1", "-H3 " + FullSpadeRun);
            PlayOnNextPile();
            Settle();
            // Settle stops once nothing moves, so this frame lets the game see the finished run
            // and start moving it to the foundation before the second Settle.
            Frame(None);
            Settle();
            Assert.Single(Gameplay.Foundations);
            Assert.Equal(13, Gameplay.Foundations[0].Count);
            Assert.Equal("H3", Pile(1));
            // 500 - 1 for the move + 100 for the finished suit = 599; the face-down H3 under the
            // run turns up.
            Assert.Equal(599, Gameplay.Score);
        }

        [Fact]
        public void UndoRestoresPositionBeforeLastMoveOnce()
        {
            Play(0, "S5", "S6");
            PlayOnNextPile();
            Settle();
            Assert.Equal("S6 S5", Pile(1));
            Tap(Back);
            Assert.Equal("S5", Pile(0));
            Assert.Equal("S6", Pile(1));
            // The move took the score to 499 and the undo costs one more point, giving 498.
            Assert.Equal(498, Gameplay.Score);
            // A second undo right after the first changes neither the piles nor the score.
            Tap(Back);
            Assert.Equal("S5", Pile(0));
            Assert.Equal(498, Gameplay.Score);
        }

        [Fact]
        public void ShoulderShowsAcesWhileHeldAndForMinFramesAfter()
        {
            Play(0, "S1 S13");
            // Two held frames leave the counter at its minimum; each frame after release takes one
            // off, so after ShowAcesMinFrames - 1 frames it is 1 and after one more it is 0.
            Frame(Shoulder);
            Frame(Shoulder);
            Assert.Equal(Constants.ShowAcesMinFrames, Gameplay.ShowAcesFrames);
            for (int i = 1; i < Constants.ShowAcesMinFrames; i++)
                Frame(None);
            Assert.Equal(1, Gameplay.ShowAcesFrames);
            Frame(None);
            Assert.Equal(0, Gameplay.ShowAcesFrames);
        }

        [Fact]
        public void WinShowsCongratulationsWithTimeBonusAndSavesHighScore()
        {
            // Deleting the file and reloading empties the lists, so the winning score is sure to
            // be saved.
            File.Delete(SaveFile("HighScores.dat"));
            Globals.LoadHighScores();
            Play(0);
            // Eight full foundations of thirteen cards make a win on the next frame.
            for (int i = 0; i < Constants.NumberOfFoundations; i++)
                Gameplay.Foundations.Add(Cards(FullSpadeRun + " S1"));
            // 100 seconds of play, which the asserts show gives a 7000-point bonus: 500 + 7000 =
            // 7500.
            Gameplay.TimeFrames = 100 * Fixture.Game.FramesPerSecond;
            Frame(None);
            Assert.Equal(ECurrentMenu.Congratulations, Globals.Menu.CurrentMenu);
            Assert.Equal(7000, MenuField<int>("CongratulationsMenuTimeBonus"));
            Assert.Equal(7500, Gameplay.Score);
            Assert.Contains("<Score>7500</Score>", File.ReadAllText(SaveFile("HighScores.dat")));
            Tap(A);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
        }

        [Fact]
        public void HighScoresShowEachDifficultyInTurn()
        {
            // Outside trial mode, the high scores open directly instead of the demo panel.
            Guide.SimulateTrialMode = false;
            try
            {
                MainMenu();
                Assert.DoesNotContain(Texts.MainMenu_UnlockFullGame, MenuTexts());
                RunMainMenuItem(Texts.MainMenu_HighScores);
                Assert.Equal(ECurrentMenu.HighScores, Globals.Menu.CurrentMenu);
                Assert.Equal(0, MenuField<int>("HighScoresMenu_ListToView"));
                // A moves through the three difficulty lists: two presses reach list 2 and a third
                // wraps back to 0.
                Tap(A, 2);
                Assert.Equal(2, MenuField<int>("HighScoresMenu_ListToView"));
                Tap(A);
                Assert.Equal(0, MenuField<int>("HighScoresMenu_ListToView"));
                Tap(B);
                Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void OptionsAreChosenAndSavedForNextStart()
        {
            try
            {
                MainMenu();
                RunMainMenuItem(Texts.MainMenu_Options);
                // These presses pick a background and a card back, hold Left to lower the sound
                // volume, and change music volume, cursor animation and vibration; B leaves and
                // saves.
                Tap(A);
                Assert.Equal(ECurrentMenu.Background, Globals.Menu.CurrentMenu);
                Tap(Right);
                Tap(Up);
                Tap(A);
                Tap(Down);
                Tap(A);
                Assert.Equal(ECurrentMenu.CardBack, Globals.Menu.CurrentMenu);
                Tap(Right);
                Tap(A);
                Tap(Down);
                for (int i = 0; i < 26; i++)
                    Frame(Left);
                Tap(Down);
                Tap(Right);
                Tap(Left);
                Tap(Down);
                Tap(Right);
                Tap(Down);
                Tap(Left);
                Tap(B);
                Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
                // Reading the file back shows that the choices were saved, not only held in
                // memory.
                Globals.LoadOptions();
                Assert.Equal("Background12", Globals.Options.BackgroundFileName);
                Assert.Same(Textures.Backgrounds[1, 2].Texture, Globals.Options.BackgroundTexture);
                Assert.Equal("Back5", Globals.Options.CardBackFileName);
                Assert.Equal(28, Globals.Options.SoundVolumeBars);
                Assert.Equal(29, Globals.Options.MusicVolumeBars);
                Assert.False(Globals.Options.CursorAnimationEnabled);
                Assert.False(Globals.Options.VibrationEnabled);
            }
            finally
            {
                // Removing the saved file and reloading gives the next tests the default options.
                File.Delete(SaveFile("Options.dat"));
                Globals.LoadOptions();
            }
        }

        [Fact]
        public void HelpPagesGoForwardAndBack()
        {
            MainMenu();
            RunMainMenuItem(Texts.MainMenu_Help);
            Assert.Equal(ECurrentMenu.HelpControls, Globals.Menu.CurrentMenu);
            // A goes forward from the controls page to the rules, B goes back, and A on the rules
            // page returns to the main menu.
            Tap(A);
            Assert.Equal(ECurrentMenu.HelpRules, Globals.Menu.CurrentMenu);
            Tap(B);
            Assert.Equal(ECurrentMenu.HelpControls, Globals.Menu.CurrentMenu);
            Tap(A, 2);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void CreditsGoBackWithB()
        {
            MainMenu();
            RunMainMenuItem(Texts.MainMenu_Credits);
            Assert.Equal(ECurrentMenu.Credits, Globals.Menu.CurrentMenu);
            // A leaves the credits open; only B closes them.
            Tap(A);
            Assert.Equal(ECurrentMenu.Credits, Globals.Menu.CurrentMenu);
            Tap(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void StartPausesAndResumesAndLeavingGameAsksFirst()
        {
            Play(0, "S5");
            // Start during play pauses into the main menu, whose first item becomes Continue Game.
            Tap(Start);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(Texts.MainMenu_ContinueGame, MenuTexts()[0]);
            Tap(Start);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Tap(Start);
            // B on the paused main menu resumes the game, and so does A on Continue Game.
            Tap(B);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Tap(Start);
            Tap(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            // Losing the controller pauses the game without any input frame.
            Input.LastUsedPlayerIndexIsConnected = false;
            Gameplay.Update();
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            // With a game in progress, New Game and Exit each ask for confirmation first; B on the
            // exit question keeps the game going.
            RunMainMenuItem(Texts.MainMenu_NewGame);
            Assert.Equal(ECurrentMenu.NewGameConfirmation, Globals.Menu.CurrentMenu);
            Tap(A);
            Assert.Equal(ECurrentMenu.NewGame, Globals.Menu.CurrentMenu);
            RunMainMenuItem(Texts.MainMenu_Exit);
            Assert.Equal(ECurrentMenu.ExitConfirmation, Globals.Menu.CurrentMenu);
            Tap(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
        }

        [Fact]
        public void ExitWaitsForSelectSoundThenClosesWindow()
        {
            // Reflection reads MonoGame's private exit flag, which is set when the game asks to
            // exit.
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo waiting = typeof(CGameMenu).GetField("WaitingSoundToExit", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                MainMenu();
                RunMainMenuItem(Texts.MainMenu_Exit);
                Assert.True((bool)waiting.GetValue(Globals.Menu));
                // The game waits for the select sound to end, so frames run with short sleeps for
                // up to about two seconds.
                for (int i = 0; i < 200 && !(bool)shouldExit.GetValue(Fixture.Game); i++)
                {
                    Thread.Sleep(10);
                    Frame(None);
                }
                Assert.True((bool)shouldExit.GetValue(Fixture.Game));
                Assert.Equal(SoundState.Stopped, CGameMenu.LastPlayingSound.State);
            }
            finally
            {
                // Clearing both flags keeps the shared game from exiting for the tests that
                // follow.
                shouldExit.SetValue(Fixture.Game, false);
                waiting.SetValue(Globals.Menu, false);
            }
        }

        [Fact]
        public void TrialStopsGameAfterFortyMovesAndCannotBuy()
        {
            Play(0, "S5", "S6");
            // At the trial limit, the next move opens the demo panel instead of playing on.
            Gameplay.TrialMovements = Constants.TrialMovementsLimit;
            PlayOnNextPile();
            Assert.Equal(ECurrentMenu.DemoAdForMovementLimit, Globals.Menu.CurrentMenu);
            // Guide's message boxes write to the console, so the can't-buy text shows that buying
            // was tried and refused; the panel stays open.
            Assert.Contains(Texts.CantBuyMessageBox_Text, ConsoleOf(() => Tap(A)));
            Assert.Equal(ECurrentMenu.DemoAdForMovementLimit, Globals.Menu.CurrentMenu);
            // B on the demo panel ends the game and returns to the main menu.
            Tap(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
            Assert.Contains(Texts.CantBuyMessageBox_Text, ConsoleOf(() => RunMainMenuItem(Texts.MainMenu_UnlockFullGame)));
        }

        [Fact]
        public void SongsPlayInTurnWhenOneStops()
        {
            Songs.CurrentSongIndex = 5;
            // Stopping the song at index 5 moves on to index 0, Song1, and stopping again plays
            // Song2, so a stop starts the next song.
            MediaPlayer.Play(Songs.Playlist[5]);
            MediaPlayer.Stop();
            Assert.Equal(0, Songs.CurrentSongIndex);
            Assert.Equal("Song1", MediaPlayer.Queue.ActiveSong.Name);
            MediaPlayer.Stop();
            Assert.Equal("Song2", MediaPlayer.Queue.ActiveSong.Name);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void RemovedStorageDeviceIsReportedAndChosenAgain()
        {
            var device = MyStorageDevice.Device;
            // SaveFile("") is the container folder, and its parent is the device's SavedGames
            // folder; deleting that folder makes IsConnected false.
            Directory.Delete(Path.GetDirectoryName(SaveFile("")), true);
            // The update reports the removal by message box and gets a new device, whose
            // constructor creates the folder again.
            Assert.Contains(Texts.DeviceRemovedMessageBox_Title, ConsoleOf(MyStorageDevice.Update));
            Assert.NotSame(device, MyStorageDevice.Device);
            Assert.True(MyStorageDevice.Device.IsConnected);
        }

        [Fact]
        public void ErrorSoundRumblesControllerOnlyWhenVibrationEnabled()
        {
            try
            {
                Play(0);
                // An empty pile cannot be selected, so A makes the error sound, which sets 15
                // frames of rumble; each Vibration.Update takes one off.
                VibrationFrames = -1;
                Tap(A);
                Assert.Equal(15, VibrationFrames);
                Vibration.Update();
                Assert.Equal(14, VibrationFrames);
                // With vibration off, the error leaves the -1 marker untouched.
                Globals.Options.VibrationEnabled = false;
                VibrationFrames = -1;
                Tap(A);
                Assert.Equal(-1, VibrationFrames);
            }
            finally
            {
                // Vibration is turned back on for the shared game.
                Globals.Options.VibrationEnabled = true;
            }
        }
    }
}
