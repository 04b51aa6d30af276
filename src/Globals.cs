/*
 * Holds game-wide state in static fields and stores options and high scores as XML files in the
 * game's storage container. MyGame sets GameInstance in its constructor and, once
 * MyStorageDevice.Device is present, calls LoadOptions and then LoadHighScores; both need
 * GameInstance, and LoadOptions also loads through its Content. Loading falls back to defaults on
 * any exception and saving swallows every failure, so play goes on without storage.
 * AddHighScoreAndSave ranks a finished game into the list for its difficulty and then writes the
 * whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization; 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
namespace JaltaVia
{
    public static class Globals
    {
        /// <summary>
        /// Reads Guide.IsTrialMode on every access, so a purchase made mid-game shows up at once.
        /// </summary>
        public static bool IsTrial
        {
            get { return Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode; }
        }

        public static MyGame GameInstance;
        public static COptions Options;
        /// <summary>
        /// One list per EDifficulty, indexed by (int)difficulty; AddHighScoreAndSave keeps each
        /// list in descending score order.
        /// </summary>
        public static List<List<CHighScore>> HighScores;
        public static CGameMenu Menu;

        public static Color SelectedCardPrimaryColor = new Color(255, 150, 150);
        public static Color SelectedCardSecondaryColor = new Color(255, 200, 200);

        /// <summary>
        /// Block coordinates are whole 40-pixel cells, e.g. (2, 3) gives pixel (80, 120).
        /// </summary>
        public static Vector2 Block2Pixel(int BlockX, int BlockY)
        {
            return new Vector2()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize
            };
        }

        public static Vector2 Block2PixelFloat(float BlockX, float BlockY)
        {
            return new Vector2()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize
            };
        }

        public static Rectangle Block2Rectangle(int BlockX, int BlockY)
        {
            return new Rectangle()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize,
                Width = Constants.BlockSize,
                Height = Constants.BlockSize
            };
        }

        public static int Block2PixelX(int BlockX)
        {
            return BlockX * Constants.BlockSize;
        }

        public static int Block2PixelY(int BlockY)
        {
            return BlockY * Constants.BlockSize;
        }

        /// <summary>
        /// Integer division truncates toward zero, e.g. pixel 79 gives block 1 and pixel -1 gives
        /// block 0.
        /// </summary>
        public static int Pixel2BlockX(int PixelX)
        {
            return PixelX / Constants.BlockSize;
        }

        public static int Pixel2BlockY(int PixelY)
        {
            return PixelY / Constants.BlockSize;
        }

        public static void SerializeToFile(string FileName, object ObjectToSerialize)
        {
            // The lock keeps saves from different threads from writing files at the same time.
            lock (SerializeToFileLock)
            {
                // With no storage device the save is skipped without an error.
                if (MyStorageDevice.Device == null)
                    return;

                // Resets the game's elapsed-time counter so the time spent on storage I/O is not
                // counted as one long frame.
                GameInstance.ResetElapsedTime();

                using (StorageContainer storageContainer =
                     MyStorageDevice.Device.OpenContainer(Texts.GameName))
                {
                    FileName = Path.Combine(storageContainer.Path, FileName);

                    // Create a file.
                    using FileStream stream = File.Create(FileName);

                    // The serializer is built from the object's runtime type, while loading uses
                    // typeof(T); the two must match for a saved file to load back.
                    XmlSerializer serializer = new XmlSerializer(ObjectToSerialize.GetType());
                    serializer.Serialize(stream, ObjectToSerialize);
                }
            }
        }

        private static object SerializeToFileLock = new object();

        /// <summary>
        /// Throws when there is no device or when the file is missing or unreadable; the Load
        /// methods catch this to fall back to defaults.
        /// </summary>
        public static void DeserializeFromFile<T>(string FileName, out T ObjectToDeserialize)
        {
            GameInstance.ResetElapsedTime();

            if (MyStorageDevice.Device == null)
                throw new Exception();
            // Open the file.
            using (StorageContainer storageContainer =
                 MyStorageDevice.Device.OpenContainer(Texts.GameName))
            {
                FileName = Path.Combine(storageContainer.Path, FileName);
                using FileStream stream = File.OpenRead(FileName);

                XmlSerializer serializer = new XmlSerializer(typeof(T));
                ObjectToDeserialize = (T)serializer.Deserialize(stream);
            }
        }

        public static void SaveHighScores()
        {
            // Any failure is ignored and the scores stay only in memory.
            try { SerializeToFile("HighScores.dat", HighScores); }
            catch { }
        }

        public static void SaveOptions()
        {
            try { SerializeToFile("Options.dat", Options); }
            catch { }
        }

        public static void LoadOptions()
        {
            // A missing or unreadable file yields default options.
            try { DeserializeFromFile("Options.dat", out Options); }
            catch { Options = new COptions(); }

            // Textures are not serialized, so they are loaded again from the saved asset names.
            Options.BackgroundTexture = GameInstance.Content.Load<Texture2D>(Options.BackgroundFileName);
            Options.CardBackTexture = GameInstance.Content.Load<Texture2D>(Options.CardBackFileName);

            // Applies the stored volumes, e.g. the default 30 of 30 bars gives 0.5 for sound
            // effects and 0.2 for music.
            SoundEffect.MasterVolume = Options.SoundVolumeFactor;

            MediaPlayer.Volume = Options.MusicVolumeFactor;
        }

        public static void LoadHighScores()
        {
            try { DeserializeFromFile("HighScores.dat", out HighScores); }
            catch
            {
                // The fallback table has one empty list for each of the three EDifficulty values.
                List<List<CHighScore>> hScores = new List<List<CHighScore>>();
                hScores.Add(new List<CHighScore>());
                hScores.Add(new List<CHighScore>());
                hScores.Add(new List<CHighScore>());
                HighScores = hScores;
            }
        }

        /// <summary>
        /// Returns true when the score was added to the table and a save was attempted, false when
        /// the list is full and the score beats no entry.
        /// </summary>
        public static bool AddHighScoreAndSave(int score, int timeFrames, EDifficulty difficulty)
        {
            List<CHighScore> hScores = HighScores[(int)difficulty];

            CHighScore hScore = new CHighScore();
            try
            {
                // Reading the gamertag can throw, for example with no gamer signed in on that
                // index; the catch then names the entry after the player index.
                hScore.Gamertag = Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Gamertag;
            }
            catch
            {
                hScore.Gamertag = "Player " + Input.LastUsedPlayerIndex;
            }
            hScore.Score = score;
            // Integer division drops partial seconds, e.g. 7325 frames at 60 fps gives 122 s,
            // stored as 0 h 2 m 2 s.
            TimeSpan timeHMS = TimeSpan.FromSeconds(timeFrames / GameInstance.FramesPerSecond);
            hScore.TimeHours = timeHMS.Hours;
            hScore.TimeMinutes = timeHMS.Minutes;
            hScore.TimeSeconds = timeHMS.Seconds;

            // Inserts before the first entry with a strictly lower score, so a tie goes after the
            // existing entries with that score.
            for (int i = 0; i < hScores.Count; i++)
            {
                if (hScore.Score > hScores[i].Score)
                {
                    hScores.Insert(i, hScore);
                    // Keeps the list at most MaxHighScoresCount long by dropping the lowest entry.
                    if (hScores.Count > Constants.MaxHighScoresCount)
                        hScores.RemoveAt(hScores.Count - 1);
                    SaveHighScores();
                    return true;
                }
            }
            // A score no higher than any entry is appended only while the list has room.
            if (hScores.Count < Constants.MaxHighScoresCount)
            {
                hScores.Add(hScore);
                SaveHighScores();
                return true;
            }
            return false;
        }
    }
}
