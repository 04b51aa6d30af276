using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaltaVia.Tests
{
    // One MyGame for all tests, started as Program starts it, with its storage device in a folder of the tests.
    public sealed class GameFixture : IDisposable
    {
        /// <summary>
        /// The process id keeps test runs that happen at the same time out of each other's folder.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "JaltaVia.Tests." + Environment.ProcessId);
        public readonly MyGame Game;
        // What the start showed, before any test ran.
        public readonly List<string> StartMenu;
        public readonly COptions StartOptions;
        public readonly List<List<CHighScore>> StartHighScores;
        public readonly string StartSong;

        public GameFixture()
        {
            // On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME, so the storage folder
            // lands under DataFolder. It has to be set before anything asks for that folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Game = new MyGame();
            for (int i = 0; i < 3; i++)
                Game.RunOneFrame();
            StartMenu = GameTest.MenuTexts();
            StartOptions = Copy(Globals.Options);
            StartHighScores = Copy(Globals.HighScores);
            StartSong = MediaPlayer.Queue.ActiveSong?.Name;
        }

        /// <summary>
        /// An XML round trip gives a copy that later changes do not reach. T must be something
        /// XmlSerializer can handle, such as a public type with a parameterless constructor.
        /// </summary>
        static T Copy<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        public void Dispose()
        {
            Game.Dispose();
            // Deletes the whole temporary folder, saved games included.
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    // Drives the game's rules as MyGame.Update does: input state, then Gameplay.Update and Globals.Menu.Update.
    [Collection("Game")]
    public abstract class GameTest
    {
        protected static readonly SInputState None = new SInputState();
        protected static readonly SInputState A = new SInputState { SelectCard = true, MenuA = true, MenuAOrStart = true, AnyMenuPressed = true };
        protected static readonly SInputState B = new SInputState { DeselectCard = true, MenuB = true, MenuBOrBack = true, AnyMenuPressed = true };
        protected static readonly SInputState Back = new SInputState { Undo = true, MenuBack = true, MenuBOrBack = true, AnyMenuPressed = true };
        protected static readonly SInputState Start = new SInputState { MenuStart = true, MenuAOrStart = true, AnyMenuPressed = true };
        protected static readonly SInputState Up = new SInputState { Up = true, MenuUp = true, AnyMenuPressed = true };
        protected static readonly SInputState Down = new SInputState { Down = true, MenuDown = true, AnyMenuPressed = true };
        protected static readonly SInputState Left = new SInputState { Left = true, MenuLeft = true, AnyMenuPressed = true };
        protected static readonly SInputState Right = new SInputState { Right = true, MenuRight = true, AnyMenuPressed = true };
        protected static readonly SInputState Shoulder = new SInputState { ShowAces = true };

        protected readonly GameFixture Fixture;

        protected GameTest(GameFixture fixture)
        {
            Fixture = fixture;
            Guide.SimulateTrialMode = true;
        }

        protected static void Frame(SInputState pressed)
        {
            // Copying the current state to the previous one lets edge checks see a new press. The
            // connection flag stays true because Gameplay.Update opens the main menu without it.
            Input.PreviousPressedState = Input.PressedState;
            Input.PressedState = pressed;
            Input.LastUsedPlayerIndexIsConnected = true;
            Gameplay.Update();
            Globals.Menu.Update();
        }

        // Presses and releases a button.
        protected static void Tap(SInputState pressed, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Frame(pressed);
                // The release frame is needed because actions fire only on the press edge.
                Frame(None);
            }
        }

        // Selects the run on the cursor's pile and plays it on the next pile.
        protected static void PlayOnNextPile()
        {
            Tap(A);
            Tap(Right);
            Tap(A);
        }

        // Runs frames until no card moves.
        protected static void Settle()
        {
            // The 2000-frame cap ends the loop even if a movement never finishes, so cards may
            // still be moving afterwards.
            for (int i = 0; i < 2000 && Gameplay.ListOfMovingCards.Count > 0; i++)
                Frame(None);
        }

        protected static T MenuField<T>(string name)
        {
            // Reads a private field by name, so renaming it breaks this at run time.
            return (T)typeof(CGameMenu).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.Menu);
        }

        public static List<string> MenuTexts()
        {
            return MenuField<List<SMenuItem>>("MenuItems").Select(item => item.Text).ToList();
        }

        // Runs the main-menu item with this text, from a fresh main menu.
        protected static void RunMainMenuItem(string text)
        {
            Globals.Menu.LoadMainMenu();
            Tap(Down, MenuTexts().IndexOf(text));
            Tap(A);
        }

        // Cards by name, bottom first: "S12" is the queen of spades, "-S12" the same face down.
        protected static List<CGameCard> Cards(string cards)
        {
            var result = new List<CGameCard>();
            foreach (string name in cards.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string face = name.TrimStart('-');
                var suit = Enum.Parse<ECardSuit>(face.Substring(0, 1));
                // The first letter must be an ECardSuit name. The number is a 1-based index into
                // that suit's list.
                CGameCard card = Gameplay.OriginalCards[(int)suit][int.Parse(face.Substring(1)) - 1].Clone();
                card.IsDownturned = name.StartsWith("-");
                result.Add(card);
            }
            return result;
        }

        // A one-suit game being played, with these piles (the rest empty), five stocks and the cursor on a pile.
        protected static void Play(int cursorPile, params string[] piles)
        {
            Gameplay.StartNewGame(EDifficulty.OneSuit);
            Globals.Menu.DisableMenu();
            // StartNewGame leaves eleven stocks. Dropping the six start stocks leaves five for
            // Deal. Setting Playing skips the opening deal.
            Gameplay.Stocks.RemoveRange(5, Gameplay.Stocks.Count - 5);
            for (int i = 0; i < 10; i++)
                Gameplay.Piles[i] = i < piles.Length ? Cards(piles[i]) : new List<CGameCard>();
            Gameplay.GameplayState = EGameplayState.Playing;
            Cursor.GoToPile(cursorPile);
        }

        // Shows the main menu with no game.
        protected static void MainMenu()
        {
            Gameplay.GameplayState = EGameplayState.NoGame;
            Globals.Menu.LoadMainMenu();
        }

        // What an action writes to the console (the gamer services' message boxes).
        protected static string ConsoleOf(Action action)
        {
            var writer = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a throwing action does not leave the console redirected.
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        // Frames of rumble left, set by the game's call to vibrate the controller.
        protected static int VibrationFrames
        {
            get { return (int)VibrationField.GetValue(null); }
            set { VibrationField.SetValue(null, value); }
        }

        static readonly FieldInfo VibrationField = typeof(Vibration).GetField("FramesRemaining", BindingFlags.NonPublic | BindingFlags.Static);

        protected static string SaveFile(string name)
        {
            return Path.Combine(MyStorageDevice.Device.OpenContainer(Texts.GameName).Path, name);
        }

        protected static string Pile(int index)
        {
            // Uses the same format Cards reads, so results can be compared with the strings used
            // to build the piles.
            return string.Join(" ", Gameplay.Piles[index].Select(card => (card.IsDownturned ? "-" : "") + card.Suit + card.Number));
        }
    }
}
