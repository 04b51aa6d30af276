using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using System;

namespace JaltaVia
{
    /// <summary>
    /// Per-frame order: storage, input, cursor, gameplay, menu, vibration.
    /// </summary>
    public class MyGame : Game
    {
        public GraphicsDeviceManager MyGraphicsDeviceManager;
        public SpriteBatch MySpriteBatch;

        private bool IsFirstUpdate = true;

        public int FramesPerSecond;

        private bool PreviousMediaPlayerGameHasControl;
        private bool MediaPlayerGameHasControl = true;
        public MyGame()
        {
            // Set first so Globals helpers can reach the game instance.
            Globals.GameInstance = this;

            MyGraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            MyGraphicsDeviceManager.PreferredBackBufferWidth = Constants.ScreenWidth;
            MyGraphicsDeviceManager.PreferredBackBufferHeight = Constants.ScreenHeight;
            MyGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true;

            // Variable time step with vertical sync; frame counts assume FramesPerSecond.
            IsFixedTimeStep = false;

            // Guide and signed-in gamer lookups rely on this component.
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Select game texts in the right language

            Texts.LoadEnglish(); // Currently English is the fallback language so it has to load always

            // Fixed at 60; high score times are derived from frame counts divided by this.
            FramesPerSecond = 60; // MonoGame's DisplayMode has no RefreshRate

            Globals.Menu = new CGameMenu();
            Globals.Menu.LoadMainMenu();
            Gameplay.Initialize();
        }

        protected override void LoadContent()
        {
            MySpriteBatch = new SpriteBatch(GraphicsDevice);

            // Load textures
            Sounds.LoadContent(Content);
            Songs.LoadContent(Content);
            Textures.LoadContent(Content);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Keeps last frame's value so only a change from lost to regained control restarts
            // music.
            PreviousMediaPlayerGameHasControl = MediaPlayerGameHasControl;
            MediaPlayerGameHasControl = MediaPlayer.GameHasControl;
            // On the first update no song has been started yet, so there is nothing to resume.
            if (!IsFirstUpdate)
            {
                //  Activates music again after we pass from Xbox Dashboard to game, but keeping current playlist position where it was before message appeared
                //  It depends on the device and playlist, but it may happen that some devices does no detect GameHasControl has changed, just read it below.
                if (MediaPlayerGameHasControl && !PreviousMediaPlayerGameHasControl)
                {
                    try { MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]); }
                    catch { }
                }
            }

            // Check if storage device is ready to use and if the game has focus
            if (Guide.IsVisible || !IsActive)
            {           // We want to update vibration, even if storage device is not ready
                Vibration.Update();
            }
            else
            {
                MyStorageDevice.Update();
                if (MyStorageDevice.Device != null)
                {
                    // Options and high scores live on the storage device, so they load only once
                    // it exists, and only once.
                    if (IsFirstUpdate)
                    {            // One update passed since the storage device was recognized
                        Globals.LoadOptions();
                        Globals.LoadHighScores();
                        // With repeating off, a finished song stops and fires MediaStateChanged,
                        // which advances the playlist.
                        MediaPlayer.IsRepeating = false;
                        MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
                        MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaStateChangedEventHandler);
                        IsFirstUpdate = false;
                    }

                    Input.Update();

                    Cursor.UpdateAnimation();

                    Gameplay.Update();

                    Globals.Menu.Update();

                    // Update vibration
                    Vibration.Update();

                    // Firing Exit() will close all MessageBoxes including TrialMode purchasing message, so don't use it in Live/Trial Xbox360
                    // (unfortunately we may use it for WP, so show message menu "You're in trial mode" before attempting to press B)
                    UpdateWindowsAndDebugSpecific();
                }
            }
        }

        /// <summary>
        /// Advances to the next song and wraps; with three songs, index 2 goes back to 0.
        /// </summary>
        void MediaStateChangedEventHandler(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped && MediaPlayer.GameHasControl)
            {
                Songs.CurrentSongIndex++;
                if (Songs.CurrentSongIndex > Songs.Playlist.Count - 1)
                    Songs.CurrentSongIndex = 0;
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            }
        }

        public void UpdateWindowsAndDebugSpecific()
        {

        }

        protected override void Draw(GameTime gameTime)
        {
            // Options and their background texture load only once a device exists, so draw only
            // black until then.
            if (MyStorageDevice.Device == null)
            {
                GraphicsDevice.Clear(Color.Black);
                return;
            }

            GraphicsDevice.Clear(Color.Black);

            // Background first, then gameplay, then the menu drawn on top.
            MySpriteBatch.Begin();

            // Draw background
            MySpriteBatch.Draw(Globals.Options.BackgroundTexture, new Vector2(0, 0), Color.White);

            Gameplay.Draw(MySpriteBatch);

            Globals.Menu.Draw(MySpriteBatch);

            MySpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
