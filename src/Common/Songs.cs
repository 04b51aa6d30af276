/*
 * Loads the background music into a playlist in a fixed order and resets the current position to
 * its start.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace JaltaVia
{
    static class Songs
    {
        public static int CurrentSongIndex;
        public static List<Song> Playlist;
        public static void LoadContent(ContentManager contentManager)
        {
            CurrentSongIndex = 0;
            Playlist = new List<Song>();
            // Assets Song1 through Song6 fill indices 0 to 5, so CurrentSongIndex is valid only
            // within that range.
            for (int SongNumber = 1; SongNumber <= 6; SongNumber++)
            {
                Playlist.Add(contentManager.Load<Song>("Song" + SongNumber.ToString()));
            }
        }
    }
}
