/*
 * Runs the game's overlay menus: one CGameMenu keeps the screen being shown in CurrentMenu, reacts
 * to edge-detected presses from Input in Update, and paints the matching panel in Draw. Each
 * Load…Menu method switches CurrentMenu and sizes the panel, with PanelWidth in pixels and
 * PanelBlockHeight in blocks. List screens also fill MenuItems, whose delegates call back into the
 * event handlers at the end of the class. Draw only reads the state that Update and the Load
 * methods leave behind. Choices made here change shared state in Globals and Gameplay, such as
 * options, high scores, the gameplay state and the shared key-repeat counter. While CurrentMenu is
 * None, Update and Draw return without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace JaltaVia
{
    /// <summary>
    /// The per-screen selection fields below outlive screen changes. Reopening New Game, Background
    /// or Card Back therefore starts on the earlier choice rather than the first entry.
    /// </summary>
    public class CGameMenu
    {
        //Menu Items
        private List<SMenuItem> MenuItems = new List<SMenuItem>();

        //Const
        const int ShadowDistance = 5;
        /// <summary>
        /// Pixel gap between a button icon and its label. DrawButtonWithString and
        /// GetButtonWithStringWidth both use it, so the measured width of a button matches its
        /// drawn width.
        /// </summary>
        const int SeparationBetweenButtonAndText = 10;
        /// <summary>
        /// Background thumbnails are always drawn scaled to this 160x90 pixel box, whatever the
        /// source texture size. A grid of 3 columns therefore needs 3*160 + 2*40 = 560 pixels of
        /// panel width.
        /// </summary>
        const int BackgroundThumbnailWidth = 160;
        const int BackgroundThumbnailHeight = 90;
        /// <summary>
        /// Gap in pixels between neighbouring thumbnails on both axes. The background grid and the
        /// card back grid both use it, in Draw and in the Load methods that size their panels.
        /// </summary>
        const int ThumbnailSeparation = 40;

        //Variables
        Color ShadowColor = new Color(50, 50, 50);
        Color TextColor = Color.LightBlue;
        Color TextColor2 = new Color(221, 255, 150);
        Color TextColorDisabled = Color.Gray;
        Color HelpTagsTextColor = new Color(255, 200, 0);
        /// <summary>
        /// Black panel with alpha 220 out of 255, so the game board still shows faintly behind any
        /// menu.
        /// </summary>
        Color PanelColor = new Color(Color.Black, 220);
        /// <summary>
        /// Row offset, in blocks, of the first list item below PanelBlockY. Every Load method that
        /// fills MenuItems sets it to 0.
        /// </summary>
        int MenuItemsBlockY = 0;
        /// <summary>
        /// Top row of the panel in blocks. Draw recomputes it every frame from PanelBlockHeight, so
        /// Load methods only set the height.
        /// </summary>
        int PanelBlockY = 0;
        int PanelBlockHeight = 0;
        /// <summary>
        /// Content width in pixels. Draw adds one block of margin on each side when it builds the
        /// panel rectangle.
        /// </summary>
        int PanelWidth = 0;
        /// <summary>
        /// Pixel Y of the title image, drawn on the Main and New Game screens when no game is
        /// running.
        /// </summary>
        int TitleY = 85;
        /// <summary>
        /// Index into MenuItems shared by every list screen. Each Load method either sets it or,
        /// for Options called with resetSelectedIndex false, keeps it so the cursor returns to the
        /// row the player left.
        /// </summary>
        int SelectedIndex = 0;
        public ECurrentMenu MenuBeforeHiding;
        public ECurrentMenu MenuBeforeOptions;
        /// <summary>
        /// None means no menu. Update and Draw return at once, and DisableMenu sets this value.
        /// </summary>
        public ECurrentMenu CurrentMenu = ECurrentMenu.None;
        /// <summary>
        /// Frames left before a held Left or Right repeats a volume step. Update lowers it by one
        /// per frame while Options is open.
        /// </summary>
        int MenuWaitToRepeatKeyCounter = 0;
        /// <summary>
        /// Static handle to the sound started by the exit confirmation. Update polls its state so
        /// the game exits only after that sound has finished.
        /// </summary>
        public static SoundEffectInstance LastPlayingSound = null;
        /// <summary>
        /// Once true, Update does nothing but wait for LastPlayingSound to stop and then exits the
        /// game. No code here sets it back to false.
        /// </summary>
        bool WaitingSoundToExit = false;
        /// <summary>
        /// Phase in radians of the side-to-side sway of the selected row. UpdateAnimation keeps it
        /// inside 0 to 2π.
        /// </summary>
        double AnimationAngle = 0;
        //Variables que guardan el estado de los menus
        int LoadNewGameMenu_LastSelectedIndex = 0;
        /// <summary>
        /// Width in pixels of the longest Options label that has a value beside it. Draw starts the
        /// value column one block to the right of it.
        /// </summary>
        int LongestOptionWithValueStringWidth = 0;
        /// <summary>
        /// Index into Globals.HighScores. Draw also casts it to EDifficulty, so list order must
        /// follow the EDifficulty values.
        /// </summary>
        int HighScoresMenu_ListToView = 0;
        /// <summary>
        /// Column and row of the highlighted background in the Textures.Backgrounds grid. The first
        /// index is x (column), the second is y (row).
        /// </summary>
        int BackgroundMenuSelectedX = 0;
        int BackgroundMenuSelectedY = 0;
        int CardBackMenuSelectedX = 0;
        int CardBackMenuSelectedY = 0;
        /// <summary>
        /// Run of cards offered for a move. Column n stands for the cards from index n to the end
        /// of this list, which is what Skip(n) yields in Update and Draw.
        /// </summary>
        List<CGameCard> SelectCardsMenuAvailableCards = null;
        int SelectCardsMenuSelectedColumn = 0;
        /// <summary>
        /// Leftmost of the 4 columns drawn at once. Update slides it so the selected column stays
        /// inside the visible window.
        /// </summary>
        int SelectCardsMenuFirstVisibleColumn = 0;
        int SelectCardsMenuDestinationPileIndex = 0;
        /// <summary>
        /// Set from Globals.AddHighScoreAndSave in LoadCongratulationsMenu. It adds a notice row
        /// and makes the panel two blocks taller.
        /// </summary>
        bool CongratulationsMenuNewHighScore = false;
        /// <summary>
        /// Time bonus already added to Gameplay.Score, kept only so Draw can show it as its own
        /// line.
        /// </summary>
        int CongratulationsMenuTimeBonus = 0;

        /// <summary>
        /// Advances the sway phase by a fixed step each frame and wraps it after a full turn. For
        /// example, with a step of 0.1, 6.25 becomes 6.35 and then 6.35 − 2π ≈ 0.067, so the value
        /// never grows and Math.Sin keeps full precision.
        /// </summary>
        public void UpdateAnimation()
        {
            //animacion de la barra seleccionada
            AnimationAngle += Constants.AnimationAngleVelocity;
            if (AnimationAngle > (Math.PI * 2.0))
            {
                AnimationAngle -= (Math.PI * 2.0);
            }
        }

        /// <summary>
        /// Handles one frame of menu input. Every branch acts on a press edge (pressed now, not
        /// pressed in PreviousPressedState), so holding a button fires once. Most actions return
        /// right away, so a frame performs at most one action.
        /// </summary>
        public void Update()
        {
            UpdateAnimation();

            // After an exit has been chosen, all other input is ignored until the sound stops.
            if (WaitingSoundToExit)
            {
                // A null, disposed or stopped instance all count as finished. Exiting from the
                // main menu with no game running starts no new sound, so it usually exits on the
                // next frame.
                if (LastPlayingSound == null || LastPlayingSound.IsDisposed || LastPlayingSound.State == SoundState.Stopped)
                {
                    //limpiar la pantalla antes de salir, para que el juego no muestre un error
                    Globals.GameInstance.GraphicsDevice.Clear(Color.Black);
                    Globals.GameInstance.GraphicsDevice.Present();
                    //salir del juego
                    Globals.GameInstance.Exit();
                }
                return;
            }

            // Nothing to handle while hidden. This also stops the switch below from indexing an
            // empty MenuItems.
            if (CurrentMenu == ECurrentMenu.None) return;

            if (MenuItems.Count > 0)
            {
                //este bloque de codigo es compartido por los menus con lista
                if (CurrentMenu == ECurrentMenu.Main || CurrentMenu == ECurrentMenu.Options || CurrentMenu == ECurrentMenu.NewGame)
                {
                    // Move menu selection up and down
                    if (!Input.PressedState.MenuLeft && !Input.PressedState.MenuRight)
                    {
                        //arriba
                        if (Input.PressedState.MenuUp && !Input.PreviousPressedState.MenuUp)
                        {
                            // Moves up with wrap-around and steps over at most one disabled
                            // neighbour. With 4 items and index 0: 0 becomes −1, which wraps to 3;
                            // if item 3 is disabled the index becomes 2. The second wrap check
                            // covers stepping over a disabled item 0.
                            SelectedIndex--;
                            if (SelectedIndex < 0)
                            {
                                SelectedIndex = MenuItems.Count - 1;
                            }
                            // Only one disabled item is skipped, so the next item is assumed to be
                            // enabled.
                            if (MenuItems[SelectedIndex].Disabled)
                            {
                                SelectedIndex--;
                            }
                            if (SelectedIndex < 0)
                            {
                                SelectedIndex = MenuItems.Count - 1;
                            }
                            // The return keeps an A press in this same frame from executing the
                            // row that was just reached.
                            Sounds.MenuMove.Play();
                            return;
                        }
                        //abajo
                        if (Input.PressedState.MenuDown && !Input.PreviousPressedState.MenuDown)
                        {
                            // Mirror of the up case. From the last index, + 1 wraps to 0, and if
                            // item 0 is disabled the index moves on to 1.
                            SelectedIndex++;
                            if (SelectedIndex > MenuItems.Count - 1)
                            {
                                SelectedIndex = 0;
                            }
                            if (MenuItems[SelectedIndex].Disabled)
                            {
                                SelectedIndex++;
                            }
                            if (SelectedIndex > MenuItems.Count - 1)
                            {
                                SelectedIndex = 0;
                            }
                            Sounds.MenuMove.Play();
                            return;
                        }
                    }
                }
            }

            switch (CurrentMenu)
            {
                case ECurrentMenu.None:
                    return;
                // The main menu calls SetMainMenuAccordingToIsTrial every frame, so the unlock
                // entry disappears as soon as a purchase makes the game no longer a trial. That
                // call also recomputes the panel size.
                case ECurrentMenu.Main:
                    {
                        //comprobar si se ha activado la version de prueba o la version completa
                        SetMainMenuAccordingToIsTrial();

                        //start
                        if ((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart) || (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
                        {
                            // Start or B only resume a game that exists. With no game running they
                            // do nothing on this screen.
                            if (Gameplay.GameplayState != EGameplayState.NoGame)
                            {
                                Sounds.MenuSelect.Play();
                                MainMenu_ContinueGameEventHandler();
                            }
                        }
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // Runs the highlighted row's delegate. The handlers usually call a
                            // Load method or DisableMenu, which replaces the current screen.
                            MenuItems[SelectedIndex].Execute();
                            return;
                        }
                        break;
                    }
                case ECurrentMenu.NewGame:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // Saved before Execute because the difficulty handlers start the game
                            // and hide the menu. The next LoadNewGameMenu reads this value back.
                            LoadNewGameMenu_LastSelectedIndex = SelectedIndex;
                            MenuItems[SelectedIndex].Execute();
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.NewGameConfirmation:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            Sounds.MenuSelect.Play();
                            // Confirming only opens the difficulty list. The running game stays in
                            // place until a difficulty handler calls Gameplay.StartNewGame.
                            LoadNewGameMenu();
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.ExitConfirmation:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // A separate instance is created because a plain Play call returns
                            // nothing whose state can be polled. Update watches this instance to
                            // know when to exit.
                            LastPlayingSound = Sounds.MenuSelect.CreateInstance();
                            LastPlayingSound.Play();
                            WaitingSoundToExit = true;
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.Congratulations:
                    {
                        //a o back
                        if ((Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA) || (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
                        {
                            Sounds.MenuSelect.Play();
                            // The state is set to NoGame before LoadMainMenu on purpose:
                            // LoadMainMenu adds Continue Game only while a game exists, so the
                            // finished game cannot be resumed.
                            Gameplay.GameplayState = EGameplayState.NoGame;
                            LoadMainMenu();
                            return;
                        }
                        break;
                    }
                case ECurrentMenu.CantDeal:
                    {
                        //a o back
                        if ((Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA) || (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
                        {
                            Sounds.MenuSelect.Play();
                            // Dismissing the notice hides the menu and leaves the current game as
                            // it was.
                            DisableMenu();
                            return;
                        }
                        break;
                    }
                case ECurrentMenu.Options:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // Options rows 2 and 3 are created with a null delegate. They are
                            // changed with Left and Right below instead of with A.
                            MenuItems[SelectedIndex].Execute();
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            // Leaving Options always saves the settings before returning to the
                            // main menu.
                            OptionsMenu_BackAndSaveEventHandler();
                            return;
                        }
                        //cierto comportamiento para los controles de volumen y siguiente para las otras opciones
                        if (MenuWaitToRepeatKeyCounter > 0) MenuWaitToRepeatKeyCounter--;
                        // These case numbers are positions in the list built by LoadOptionsMenu: 2
                        // sound, 3 music, 4 cursor animation, 5 vibration. Draw uses the same
                        // indices, so reordering that list means changing both places.
                        switch (SelectedIndex)
                        {
                            case 2: //sonido
                            case 3: //musica
                                {
                                    //izquierda
                                    if (Input.PressedState.MenuLeft)
                                    {
                                        // A fresh press steps at once and waits LongPause frames.
                                        // While the key stays held, a step fires each time the
                                        // counter reaches 0 and then waits ShortPause frames, so
                                        // steps come every ShortPause frames after the first
                                        // delay.
                                        if (!Input.PreviousPressedState.MenuLeft || (Input.PreviousPressedState.MenuLeft && MenuWaitToRepeatKeyCounter == 0))
                                        {
                                            if (!Input.PreviousPressedState.MenuLeft)
                                                MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyLongPause;
                                            else
                                                MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyShortPause;
                                            // Volume is clamped to 0 … TotalVolumeBars. At the
                                            // limit no step happens and no sound plays, but the
                                            // volumes are still reapplied.
                                            if (SelectedIndex == 2 && Globals.Options.SoundVolumeBars > 0)
                                            {
                                                Globals.Options.SoundVolumeBars--;
                                                Sounds.MenuMove.Play();
                                            }
                                            if (SelectedIndex == 3 && Globals.Options.MusicVolumeBars > 0)
                                            {
                                                Globals.Options.MusicVolumeBars--;
                                                Sounds.MenuMove.Play();
                                            }
                                            // Applies both volumes at once through the global
                                            // SoundEffect master volume and the MediaPlayer
                                            // volume. SoundVolumeFactor and MusicVolumeFactor are
                                            // read from the saved options.
                                            SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                            MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                                            return;
                                        }
                                    }
                                    //derecha
                                    if (Input.PressedState.MenuRight)
                                    {
                                        // Mirror of Left, raising the selected volume up to
                                        // TotalVolumeBars.
                                        if (!Input.PreviousPressedState.MenuRight || (Input.PreviousPressedState.MenuRight && MenuWaitToRepeatKeyCounter == 0))
                                        {
                                            if (!Input.PreviousPressedState.MenuRight)
                                                MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyLongPause;
                                            else
                                                MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyShortPause;
                                            if (SelectedIndex == 2 && Globals.Options.SoundVolumeBars < Constants.TotalVolumeBars)
                                            {
                                                Globals.Options.SoundVolumeBars++;
                                                Sounds.MenuMove.Play();
                                            }
                                            if (SelectedIndex == 3 && Globals.Options.MusicVolumeBars < Constants.TotalVolumeBars)
                                            {
                                                Globals.Options.MusicVolumeBars++;
                                                Sounds.MenuMove.Play();
                                            }
                                            SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                            MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                                            return;
                                        }
                                    }
                                    break;
                                }
                            // On the on/off rows, either horizontal press flips the setting. The
                            // change matches what the row's A delegate does.
                            case 4: //animacion del cursor
                                if ((Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft) || (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight))
                                {
                                    Sounds.MenuSelect.Play();
                                    Globals.Options.CursorAnimationEnabled = !Globals.Options.CursorAnimationEnabled;
                                    return;
                                }
                                break;
                            case 5: //vibracion
                                if ((Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft) || (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight))
                                {
                                    Sounds.MenuSelect.Play();
                                    Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
                                    return;
                                }
                                break;
                        }
                        break;
                    }
                case ECurrentMenu.SelectCards:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // The menu is hidden before the move starts. The moved run is a new
                            // list built from the selected column to the end; for cards [a, b, c,
                            // d] and column 1 it holds b, c, d and goes to pile
                            // SelectCardsMenuDestinationPileIndex.
                            Sounds.MenuSelect.Play();
                            DisableMenu();
                            Gameplay.StartMovement(new List<CGameCard>(SelectCardsMenuAvailableCards.Skip(SelectCardsMenuSelectedColumn)), ECardLocation.Pile, SelectCardsMenuDestinationPileIndex);
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            DisableMenu();
                            return;
                        }
                        //izquierda
                        if ((Input.PressedState.Left && !Input.PreviousPressedState.Left) || (Input.PressedState.Left && Input.PreviousPressedState.Left && Gameplay.WaitToRepeatCounter == 0))
                        {
                            // Left and Right here use the game's direction inputs and
                            // Gameplay.WaitToRepeatCounter, not the menu ones. A held press
                            // repeats only when that counter reads 0, after the same
                            // long-then-short pause scheme as the volume rows.
                            if (!Input.PreviousPressedState.Left)
                                Gameplay.WaitToRepeatCounter = Constants.GameWaitToRepeatKeyLongPause;
                            else
                                Gameplay.WaitToRepeatCounter = Constants.GameWaitToRepeatKeyShortPause;
                            // Moving left past the window's first column scrolls it. With
                            // FirstVisible 2 and selected 2, Left gives selected 1, which equals 2
                            // − 1, so FirstVisible becomes 1.
                            if (SelectCardsMenuSelectedColumn > 0)
                            {
                                SelectCardsMenuSelectedColumn--;
                                if (SelectCardsMenuSelectedColumn == SelectCardsMenuFirstVisibleColumn - 1)
                                {
                                    SelectCardsMenuFirstVisibleColumn--;
                                }
                            }
                            return;
                        }
                        //derecha
                        if ((Input.PressedState.Right && !Input.PreviousPressedState.Right) || (Input.PressedState.Right && Input.PreviousPressedState.Right && Gameplay.WaitToRepeatCounter == 0))
                        {
                            if (!Input.PreviousPressedState.Right)
                                Gameplay.WaitToRepeatCounter = Constants.GameWaitToRepeatKeyLongPause;
                            else
                                Gameplay.WaitToRepeatCounter = Constants.GameWaitToRepeatKeyShortPause;
                            // Stops at the last card. With FirstVisible 0, moving from column 3 to
                            // 4 gives 0 + 4, so the window scrolls to show columns 1 to 4.
                            if (SelectCardsMenuSelectedColumn < SelectCardsMenuAvailableCards.Count - 1)
                            {
                                SelectCardsMenuSelectedColumn++;
                                if (SelectCardsMenuSelectedColumn == SelectCardsMenuFirstVisibleColumn + 4)
                                {
                                    SelectCardsMenuFirstVisibleColumn++;
                                }
                            }
                        }
                        break;
                    }
                case ECurrentMenu.Background:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            Sounds.MenuSelect.Play();
                            // Both the texture and its file name are stored. The file name is what
                            // the saved options can refer to later.
                            Globals.Options.BackgroundTexture = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].Texture;
                            Globals.Options.BackgroundFileName = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].FileName;
                            // False keeps SelectedIndex, so the cursor stays on the background row
                            // of Options.
                            LoadOptionsMenu(false);
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadOptionsMenu(false);
                            return;
                        }
                        //izquierda
                        if (Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft)
                        {
                            // Grid moves stop at the edges without wrapping. The move sound plays
                            // only when the selection actually changes.
                            if (BackgroundMenuSelectedX > 0)
                            {
                                Sounds.MenuMove.Play();
                                BackgroundMenuSelectedX--;
                                return;
                            }
                        }
                        //derecha
                        if (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight)
                        {
                            // GetUpperBound(0) is the last column index and GetUpperBound(1) the
                            // last row index, matching how Draw lays out the grid.
                            if (BackgroundMenuSelectedX < Textures.Backgrounds.GetUpperBound(0))
                            {
                                Sounds.MenuMove.Play();
                                BackgroundMenuSelectedX++;
                                return;
                            }
                        }
                        //arriba
                        if (Input.PressedState.MenuUp && !Input.PreviousPressedState.MenuUp)
                        {
                            if (BackgroundMenuSelectedY > 0)
                            {
                                Sounds.MenuMove.Play();
                                BackgroundMenuSelectedY--;
                                return;
                            }
                        }
                        //abajo
                        if (Input.PressedState.MenuDown && !Input.PreviousPressedState.MenuDown)
                        {
                            if (BackgroundMenuSelectedY < Textures.Backgrounds.GetUpperBound(1))
                            {
                                Sounds.MenuMove.Play();
                                BackgroundMenuSelectedY++;
                                return;
                            }
                        }
                        break;
                    }
                case ECurrentMenu.CardBack:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // Same scheme as the background picker, applied to Textures.CardBacks
                            // and the card back options.
                            Sounds.MenuSelect.Play();
                            Globals.Options.CardBackTexture = Textures.CardBacks[CardBackMenuSelectedX, CardBackMenuSelectedY].Texture;
                            Globals.Options.CardBackFileName = Textures.CardBacks[CardBackMenuSelectedX, CardBackMenuSelectedY].FileName;
                            LoadOptionsMenu(false);
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadOptionsMenu(false);
                            return;
                        }
                        //izquierda
                        if (Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft)
                        {
                            if (CardBackMenuSelectedX > 0)
                            {
                                Sounds.MenuMove.Play();
                                CardBackMenuSelectedX--;
                                return;
                            }
                        }
                        //derecha
                        if (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight)
                        {
                            if (CardBackMenuSelectedX < Textures.CardBacks.GetUpperBound(0))
                            {
                                Sounds.MenuMove.Play();
                                CardBackMenuSelectedX++;
                                return;
                            }
                        }
                        //arriba
                        if (Input.PressedState.MenuUp && !Input.PreviousPressedState.MenuUp)
                        {
                            if (CardBackMenuSelectedY > 0)
                            {
                                Sounds.MenuMove.Play();
                                CardBackMenuSelectedY--;
                                return;
                            }
                        }
                        //abajo
                        if (Input.PressedState.MenuDown && !Input.PreviousPressedState.MenuDown)
                        {
                            if (CardBackMenuSelectedY < Textures.CardBacks.GetUpperBound(1))
                            {
                                Sounds.MenuMove.Play();
                                CardBackMenuSelectedY++;
                                return;
                            }
                        }
                        break;
                    }
                // Credits only reacts to back, which returns to the main menu.
                case ECurrentMenu.Credits:
                    {
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.HighScores:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            // Each A shows the next difficulty's list and wraps after the last
                            // one. With 3 lists the views go 0 → 1 → 2 → 0.
                            Sounds.MenuSelect.Play();
                            HighScoresMenu_ListToView++;
                            if (HighScoresMenu_ListToView > (Globals.HighScores.Count - 1))
                            {
                                HighScoresMenu_ListToView = 0;
                            }
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.HelpControls:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            Sounds.MenuSelect.Play();
                            // The two help pages chain: A moves on from controls to rules, and B
                            // goes back from rules to controls.
                            LoadHelpRulesMenu();
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.HelpRules:
                    {
                        //a
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                            return;
                        }
                        //back
                        if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
                        {
                            Sounds.MenuSelect.Play();
                            LoadHelpControlsMenu();
                        }
                        break;
                    }
                case ECurrentMenu.DemoAdForHighScores:
                    {
                        //si no es la version de prueba, no mostrar este menu y salta al menu principal
                        if (!Globals.IsTrial)
                        {
                            // When the game is no longer a trial, this notice is skipped on the
                            // next frame and the high score list is not opened automatically.
                            LoadMainMenu();
                            return;
                        }
                        //a (desbloquear el juego)
                        if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                        {
                            Sounds.MenuSelect.Play();
                            ShowBuy();
                            return;
                        }
                        //b (no hacer nada)
                        if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
                        {
                            // This screen and the next react to MenuB only, not to MenuBOrBack as
                            // the other screens do.
                            Sounds.MenuSelect.Play();
                            LoadMainMenu();
                        }
                        break;
                    }
                case ECurrentMenu.DemoAdForMovementLimit:
                    //si no es la version de prueba, no mostrar este menu
                    if (!Globals.IsTrial)
                    {
                        // Once the game is no longer a trial, the limit notice closes and play
                        // continues.
                        DisableMenu();
                        return;
                    }
                    //a (desbloquear el juego)
                    if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        ShowBuy();
                        return;
                    }
                    //b (volver al menu principal)
                    if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
                    {
                        Sounds.MenuSelect.Play();
                        // Returning to the menu here ends the game. NoGame is set first so the
                        // main menu is built without Continue Game.
                        Gameplay.GameplayState = EGameplayState.NoGame;
                        LoadMainMenu();
                    }
                    break;
            }
        }

        /// <summary>
        /// Location is a struct copy, so the 3 pixel drop stays local. The shadow is drawn first
        /// and offset by ShadowDistance on both axes, so the real text lands on top of it.
        /// </summary>
        public void DrawStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.Y += 3;
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location, TextColor);
        }

        /// <summary>
        /// Same as DrawStringWithShadow, but each character goes through
        /// Gameplay.DrawStringMonospaced in NumberWidth-wide cells. This lets digits line up in
        /// columns.
        /// </summary>
        public void DrawStringWithShadowMonospaced(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
        {
            Location.Y += 3;
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), NumberWidth, ShadowColor);
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location, NumberWidth, TextColor);
        }

        public void DrawStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.Y += 3;
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location, TextColor);
        }

        /// <summary>
        /// Moves X left by half the measured width so the string's centre sits on Location.X. The
        /// width is rounded to whole pixels.
        /// </summary>
        public void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.X -= Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X / 2.0f);
            DrawStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        /// <summary>
        /// The small fonts get no 3 pixel drop. Their shadow distance is scaled by 20/24, giving 5
        /// × 20 / 24 ≈ 4.17 pixels.
        /// </summary>
        public void DrawSmallStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location + new Vector2(ShadowDistance * 20f / 24f, ShadowDistance * 20f / 24f), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location, TextColor);
        }

        public void DrawSmallStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location + new Vector2(ShadowDistance * 20f / 24f, ShadowDistance * 20f / 24f), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location, TextColor);
        }

        public void DrawSmallStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.X -= Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString(Text).X / 2.0f);
            DrawSmallStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        /// <summary>
        /// Drops the bullet 11 pixels so it sits on the same line as small text drawn at the same
        /// Location.
        /// </summary>
        public void DrawSmallBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            Location.Y += 11;
            MySpriteBatch.Draw(Textures.Bullet, Location + new Vector2(ShadowDistance * 20f / 24f, ShadowDistance * 20f / 24f), ShadowColor);
            MySpriteBatch.Draw(Textures.Bullet, Location, BulletColor);
        }

        /// <summary>
        /// Returns the widest string's measured width in whole pixels, using the regular menu font.
        /// With no strings it returns 0. An empty string adds nothing, so a call with the empty
        /// string and one text gives that text's width.
        /// </summary>
        public int GetLongestStringWidth(params string[] Texts)
        {
            float Width = 0;
            foreach (string Text in Texts)
            {
                if (Textures.MenuSpriteFont.MeasureString(Text).X > Width)
                {
                    Width = Textures.MenuSpriteFont.MeasureString(Text).X;
                }
            }
            return Convert.ToInt32(Width);
        }

        /// <summary>
        /// Only ButtonA has a greyed-out texture. Other buttons keep their texture when disabled,
        /// and only their label turns gray. The label starts the button's width plus
        /// SeparationBetweenButtonAndText to the right.
        /// </summary>
        public void DrawButtonWithString(SpriteBatch MySpriteBatch, Texture2D ButtonTexture, string Text, bool Disabled, Vector2 Location)
        {
            if (ButtonTexture == Textures.ButtonA)
            {
                if (Disabled)
                {
                    ButtonTexture = Textures.ButtonA_BN;
                }
            }

            MySpriteBatch.Draw(ButtonTexture, Location, Color.White);
            DrawStringWithShadow(MySpriteBatch, Text, Location + new Vector2(ButtonTexture.Width + SeparationBetweenButtonAndText, 0), Disabled ? TextColorDisabled : Color.White);
        }

        /// <summary>
        /// Width in pixels of a button plus label, counted with ButtonA's width and the regular
        /// font. Callers use it to centre or right-align buttons before drawing them.
        /// </summary>
        public int GetButtonWithStringWidth(string Text)
        {
            return Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X) + SeparationBetweenButtonAndText + Textures.ButtonA.Width;
        }

        /// <summary>
        /// Paints the current screen over the game. It draws the shared dark panel first, then list
        /// rows, then the layout for that screen, and finally the two-button footer that several
        /// dialogs share.
        /// </summary>
        public void Draw(SpriteBatch MySpriteBatch)
        {
            if (CurrentMenu == ECurrentMenu.None)
            {
                return;
            }
            //set PanelBlockY
            PanelBlockY = (18 - PanelBlockHeight) / 2;
            // With no game running, Main and New Game use fixed rows, so the list sits below the
            // title image drawn at TitleY.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                if (CurrentMenu == ECurrentMenu.Main)
                {
                    PanelBlockY = 8;
                }
                if (CurrentMenu == ECurrentMenu.NewGame)
                {
                    PanelBlockY = 9;
                }
            }
            //draw background color
            Rectangle myRectangle = new Rectangle((Constants.ScreenWidth - (PanelWidth + Constants.BlockSize * 2)) / 2, Globals.Block2PixelY(PanelBlockY) - Constants.BlockSize / 2, PanelWidth + Constants.BlockSize * 2, PanelBlockHeight * Constants.BlockSize + Constants.BlockSize);
            MySpriteBatch.Draw(Textures.White, myRectangle, PanelColor);
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                if (CurrentMenu == ECurrentMenu.Main || CurrentMenu == ECurrentMenu.NewGame)
                {
                    //draw Title
                    MySpriteBatch.Draw(Textures.Title, new Vector2((Constants.ScreenWidth - Textures.Title.Width) / 2, TitleY), Color.White);
                }
            }

            for (int ItemIndex = 0; ItemIndex < MenuItems.Count; ItemIndex++)
            {
                //check item block Y
                int MenuItemBlockY = PanelBlockY + MenuItemsBlockY + ItemIndex;

                Color MyColor = Color.White;
                // Selected rows turn gold, but the disabled check comes after it, so a disabled
                // row stays gray even when selected.
                if (ItemIndex == SelectedIndex)
                {
                    MyColor = new Color(255, 200, 0);
                }
                if (MenuItems[ItemIndex].Disabled)
                {
                    MyColor = TextColorDisabled;
                }

                //center the item name
                string ItemName = MenuItems[ItemIndex].Text;
                // Centring measures with the bold font for the selected row, because that row is
                // drawn in bold below and is wider.
                Vector2 ItemPosition = new Vector2((Constants.ScreenWidth - Convert.ToInt32((ItemIndex == SelectedIndex ? Textures.MenuBoldSpriteFont : Textures.MenuSpriteFont).MeasureString(ItemName).X)) / 2, Globals.Block2PixelY(MenuItemBlockY));

                //for some menus, use left alignment and lower width
                if (CurrentMenu == ECurrentMenu.Options)
                {
                    // Options rows are left-aligned one block inside the panel, so the value
                    // column can line up to their right.
                    ItemPosition.X = myRectangle.Left + Constants.BlockSize;
                }

                //animacion de la barra seleccionada
                if (ItemIndex == SelectedIndex)
                {
                    // The selected row sways sideways by up to ±MenuAnimationRadius pixels,
                    // following the sine of AnimationAngle.
                    ItemPosition.X += (float)(Math.Sin(AnimationAngle) * Constants.MenuAnimationRadius);
                }
                if (ItemIndex == SelectedIndex)
                {
                    DrawStringWithShadowBold(MySpriteBatch, ItemName, ItemPosition, MyColor);
                }
                else
                {
                    DrawStringWithShadow(MySpriteBatch, ItemName, ItemPosition, MyColor);
                }

                //custom drawing for each item
                if (CurrentMenu == ECurrentMenu.Options)
                {
                    // The value column starts two blocks in from the panel edge plus the longest
                    // label width, which leaves one block of space after the longest label.
                    int x = (myRectangle.X + Constants.BlockSize * 2) + LongestOptionWithValueStringWidth;
                    //volumen de sonido
                    if (ItemIndex == 2 || ItemIndex == 3)
                    {
                        // Each volume bar is a bold "I" placed one regular "I" width apart. Bars
                        // up to the current level are green and the rest are gray; a level of 3
                        // lights bars 1 to 3.
                        int NarrowCharacterWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
                        for (int j = 1; j <= Constants.TotalVolumeBars; j++)
                        {
                            Color BarColor;
                            if (ItemIndex == 2)
                            {
                                BarColor = j <= Globals.Options.SoundVolumeBars ? Color.LightGreen : TextColorDisabled;
                            }
                            else
                            {
                                BarColor = j <= Globals.Options.MusicVolumeBars ? Color.LightGreen : TextColorDisabled;
                            }
                            DrawStringWithShadowBold(MySpriteBatch, "I", new Vector2(x + (j - 1) * NarrowCharacterWidth, Globals.Block2PixelY(MenuItemBlockY)), BarColor);
                        }
                    }
                    //animacion del puntero
                    if (ItemIndex == 4)
                    {
                        DrawStringWithShadow(MySpriteBatch, Globals.Options.CursorAnimationEnabled ? Texts.OptionsMenu_Enabled : Texts.OptionsMenu_Disabled, new Vector2(x, Globals.Block2PixelY(MenuItemBlockY)), Color.White);
                    }
                    //vibracion
                    if (ItemIndex == 5)
                    {
                        DrawStringWithShadow(MySpriteBatch, Globals.Options.VibrationEnabled ? Texts.OptionsMenu_Enabled : Texts.OptionsMenu_Disabled, new Vector2(x, Globals.Block2PixelY(MenuItemBlockY)), Color.White);
                    }
                }
            }
            //custom drawing for no-list menus
            if (CurrentMenu == ECurrentMenu.Background)
            {
                // Draws the background grid row by row, falling back to the full texture when a
                // background has no thumbnail. The selection frame is then placed over the chosen
                // thumbnail and shifted back by half the size difference so that it is centred on
                // it.
                for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
                {
                    for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
                    {
                        Texture2D ThumbnailTexture = Textures.Backgrounds[x, y].ThumbnailTexture != null ? Textures.Backgrounds[x, y].ThumbnailTexture : Textures.Backgrounds[x, y].Texture;
                        // Thumbnail x = panel left + one block + column × (160 + 40). Column 2
                        // therefore starts 400 pixels past the inner margin.
                        MySpriteBatch.Draw(ThumbnailTexture, new Rectangle(myRectangle.X + Constants.BlockSize + x * (BackgroundThumbnailWidth + ThumbnailSeparation), myRectangle.Y + Constants.BlockSize + y * (BackgroundThumbnailHeight + ThumbnailSeparation), BackgroundThumbnailWidth, BackgroundThumbnailHeight), Color.White);
                    }
                }
                //imagen de fondo seleccionada
                MySpriteBatch.Draw(Textures.SelectedBackground, new Vector2((myRectangle.X + Constants.BlockSize + BackgroundMenuSelectedX * (BackgroundThumbnailWidth + ThumbnailSeparation)) - (Textures.SelectedBackground.Width - BackgroundThumbnailWidth) / 2, (myRectangle.Y + Constants.BlockSize + BackgroundMenuSelectedY * (BackgroundThumbnailHeight + ThumbnailSeparation)) - (Textures.SelectedBackground.Height - BackgroundThumbnailHeight) / 2), Color.White);
            }
            if (CurrentMenu == ECurrentMenu.CardBack)
            {
                int CardBackWidth = Constants.MenuCardWidth;
                int CardBackHeight = Constants.MenuCardHeight;
                // The whole card back grid, frame included, is drawn 10 pixels higher than the
                // panel margin would place it.
                int CardBacksOffsetY = 10;
                for (int x = 0; x <= Textures.CardBacks.GetUpperBound(0); x++)
                {
                    for (int y = 0; y <= Textures.CardBacks.GetUpperBound(1); y++)
                    {
                        MySpriteBatch.Draw(Textures.CardBacks[x, y].Texture, new Rectangle(myRectangle.X + Constants.BlockSize + x * (CardBackWidth + ThumbnailSeparation), myRectangle.Y + Constants.BlockSize + y * (CardBackHeight + ThumbnailSeparation) - CardBacksOffsetY, CardBackWidth, CardBackHeight), Color.White);
                    }
                }
                //reverso seleccionado
                MySpriteBatch.Draw(Textures.SelectedCardBack, new Vector2((myRectangle.X + Constants.BlockSize + CardBackMenuSelectedX * (CardBackWidth + ThumbnailSeparation)) - (Textures.SelectedCardBack.Width - CardBackWidth) / 2, (myRectangle.Y + Constants.BlockSize + CardBackMenuSelectedY * (CardBackHeight + ThumbnailSeparation)) - (Textures.SelectedCardBack.Height - CardBackHeight) / 2 - CardBacksOffsetY), Color.White);
            }
            if (CurrentMenu == ECurrentMenu.HighScores)
            {
                //draw the high scores
                CHighScore MyHighScoreRow;
                Color MyTextColor = TextColor;
                // All numbers in this table are laid out in cells as wide as a measured "0", so
                // ranks, scores and times line up when drawn monospaced.
                int NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
                int TimeHeaderWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.TimeUsed).X;
                int ScoreHeaderWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.Score).X;
                int HeaderX = myRectangle.X + Constants.BlockSize;
                // NumberX starts one digit left of the margin, and rank strings are right-aligned
                // to NumberX + 3 digits. The gamertag column starts two digits and one block past
                // NumberX.
                int NumberX = myRectangle.X + Constants.BlockSize - NumberWidth;
                int GamertagX = NumberX + NumberWidth * 2 + Constants.BlockSize;
                // The score column sits at a fixed 320 pixels from the panel's right edge. The
                // time header is right-aligned one block inside that edge.
                int ScoreX = myRectangle.Right - 320;
                int TimeX = myRectangle.Right - Constants.BlockSize - TimeHeaderWidth;
                // Globals.HighScores holds one list per difficulty, indexed by the same number
                // that is cast to EDifficulty below.
                List<CHighScore> ListToView = Globals.HighScores[HighScoresMenu_ListToView];
                String MyString;
                MyString = Texts.HighScoresMenu_HighScores.ToUpper();
                // The title is the high scores heading followed by the difficulty name, both in
                // upper case.
                switch ((EDifficulty)HighScoresMenu_ListToView)
                {
                    case EDifficulty.OneSuit:
                        MyString += Texts.HighScoresMenu_DifficultyOne.ToUpper();
                        break;
                    case EDifficulty.TwoSuits:
                        MyString += Texts.HighScoresMenu_DifficultyTwo.ToUpper();
                        break;
                    case EDifficulty.FourSuits:
                        MyString += Texts.HighScoresMenu_DifficultyFour.ToUpper();
                        break;
                }
                DrawStringWithShadowBold(MySpriteBatch, MyString, new Vector2(HeaderX, Globals.Block2PixelY(PanelBlockY)), MyTextColor);
                DrawStringWithShadow(MySpriteBatch, Texts.Gamertag, new Vector2(GamertagX, Globals.Block2PixelY(PanelBlockY + 1)), MyTextColor);
                DrawStringWithShadow(MySpriteBatch, Texts.Score, new Vector2(ScoreX, Globals.Block2PixelY(PanelBlockY + 1)), MyTextColor);
                DrawStringWithShadow(MySpriteBatch, Texts.TimeUsed, new Vector2(TimeX, Globals.Block2PixelY(PanelBlockY + 1)), MyTextColor);
                // Always draws MaxHighScoresCount rank numbers. Rows beyond the stored entries
                // show only their number.
                for (int i = 0; i <= Constants.MaxHighScoresCount - 1; i++)
                {
                    int y = Globals.Block2PixelY(PanelBlockY + 2 + i);
                    int NumberRightPoint = NumberX + NumberWidth * 3;
                    // Rank text is right-aligned so the dots line up. For "1." (length 2) x =
                    // NumberRightPoint − 2 digits, and for "10." (length 3) it starts one digit
                    // further left.
                    MyString = (i + 1) + ".";
                    DrawStringWithShadowMonospaced(MySpriteBatch, MyString, new Vector2(NumberRightPoint - NumberWidth * MyString.Length, y), MyTextColor, NumberWidth);
                    if (i < ListToView.Count)
                    {
                        MyHighScoreRow = ListToView[i];
                        string Gamertag = MyHighScoreRow.Gamertag;
                        // Gamertags are cut to 20 characters to stay clear of the score column.
                        if (Gamertag.Length > 20)
                        {
                            Gamertag = Gamertag.Substring(0, 20);
                        }
                        int Score = MyHighScoreRow.Score;
                        string TimeOfGame = Gameplay.GetTimeStringFromHoursMinutesSeconds(MyHighScoreRow.TimeHours, MyHighScoreRow.TimeMinutes, MyHighScoreRow.TimeSeconds);
                        DrawStringWithShadow(MySpriteBatch, Gamertag, new Vector2(GamertagX, y), TextColor2);
                        // Scores are right-aligned to the end of the score header. A 4-digit score
                        // starts 4 digit widths before ScoreX + ScoreHeaderWidth.
                        DrawStringWithShadowMonospaced(MySpriteBatch, Score.ToString(), new Vector2(ScoreX + ScoreHeaderWidth - Score.ToString().Length * NumberWidth, y), TextColor2, NumberWidth);
                        // Times are centred under the time header: x = TimeX + (header width −
                        // characters × digit width) / 2.
                        DrawStringWithShadowMonospaced(MySpriteBatch, TimeOfGame, new Vector2(TimeX + (TimeHeaderWidth - TimeOfGame.Length * NumberWidth) / 2, y), TextColor2, NumberWidth);
                    }
                }
                // The A label names the list that the next A press shows: one suit leads to two,
                // two to four, and four back to one, matching the wrap in Update.
                string ToView = Texts.HighScoresMenu_View;
                switch ((EDifficulty)HighScoresMenu_ListToView)
                {
                    case EDifficulty.OneSuit:
                        ToView += Texts.HighScoresMenu_DifficultyTwo;
                        break;
                    case EDifficulty.TwoSuits:
                        ToView += Texts.HighScoresMenu_DifficultyFour;
                        break;
                    case EDifficulty.FourSuits:
                        ToView += Texts.HighScoresMenu_DifficultyOne;
                        break;
                }
                string Back = Texts.Back;
                // The footer buttons sit on the panel's last row, each inset 120 pixels from its
                // side; the B button is right-aligned by its measured width.
                int y2 = Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1);
                int BackWidth = GetButtonWithStringWidth(Back);
                int x2 = 120;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, ToView, false, new Vector2(myRectangle.X + x2, y2));
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, Back, false, new Vector2((myRectangle.Right - x2) - BackWidth, y2));
            }
            if (CurrentMenu == ECurrentMenu.HelpControls)
            {
                // The controller picture is centred horizontally and raised 50 pixels above the
                // vertical centre of the screen.
                int xPoint = (Constants.ScreenWidth - Textures.HelpController.Width) / 2;
                int yPoint = ((Constants.ScreenHeight - Textures.HelpController.Height) / 2 - 5) - 45;
                MySpriteBatch.Draw(Textures.HelpController, new Vector2(xPoint, yPoint), Color.White);
                // Label anchors are pixel offsets into the controller picture. Each label is
                // centred on its anchor's X.
                Vector2 LocationLeftStick = new Vector2(xPoint + 86, yPoint + 107 - 35);
                Vector2 LocationBack = new Vector2(xPoint + 210, yPoint + 63 - 35);
                Vector2 LocationStart = new Vector2(xPoint + 302, yPoint + 107 - 35);
                Vector2 LocationA = new Vector2(xPoint + 464, yPoint + 107 - 35);
                Vector2 LocationB = new Vector2(xPoint + 555, yPoint + 63 - 35);
                // The D-pad label's anchor Y is adjusted by the small font's line height, so the
                // text ends at a fixed spot below the picture.
                Vector2 LocationDPad = new Vector2(xPoint + 263 + 5, yPoint + (35 - Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString("H").Y)) + 432);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_StickAndDPAD, LocationLeftStick, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_Back, LocationBack, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_Start, LocationStart, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_A, LocationA, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_B, LocationB, HelpTagsTextColor);
                // Both the stick and the D-pad get the same label text, which is placed twice.
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpController_StickAndDPAD, LocationDPad, HelpTagsTextColor);
                string NextPage = Texts.NextPage;
                string Back = Texts.Back;
                int y = Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1);
                int BackWidth = GetButtonWithStringWidth(Back);
                int x = 120;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, NextPage, false, new Vector2(myRectangle.X + x, y));
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, Back, false, new Vector2((myRectangle.Right - x) - BackWidth, y));
            }
            if (CurrentMenu == ECurrentMenu.HelpRules)
            {
                // The rules text is laid out in 25 pixel rows counted by BlockNumber, starting one
                // row below the panel top.
                int BlockHeight = 25;
                int yPoint = myRectangle.Y + BlockHeight;
                int BlockNumber = 0;
                int xPointIndent = 5;
                // Bulleted lines get three leading spaces so their text starts past the bullet,
                // which is drawn 5 pixels in. Follow-on lines without a bullet start at the
                // margin.
                string IndentString = "   ";
                DrawSmallStringWithShadowBold(MySpriteBatch, Texts.HelpRulesMainTitle, new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor2);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[0], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[1], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[2], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[3], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleFoundations, new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor2);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[4], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[5], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[6], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleTableauPiles, new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor2);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[7], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[8], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[9], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[10], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[11], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[12], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[13], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleStock, new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor2);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[14], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(myRectangle.X + Constants.BlockSize + xPointIndent, yPoint + BlockNumber * BlockHeight), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, IndentString + Texts.HelpRulesLines[15], new Vector2(myRectangle.X + Constants.BlockSize, yPoint + BlockNumber * BlockHeight), TextColor);
                BlockNumber += 1;
                // The layout picture sits 25 pixels inside the panel's right edge, and its labels
                // are placed from pixel offsets into it.
                int xPoint = myRectangle.Right - Textures.HelpRules.Width - 25;
                yPoint = myRectangle.Y + 81 - 5;
                MySpriteBatch.Draw(Textures.HelpRules, new Vector2(xPoint, yPoint), Color.White);
                Vector2 StockLocation = new Vector2(xPoint + 41, yPoint + 1 - 30);
                // The foundations and tableau labels sit just below the picture, with their Y
                // adjusted by the small font's line height.
                Vector2 FoundationsLocation = new Vector2(xPoint + 41, yPoint + 233 + (30 - Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString("H").Y)));
                Vector2 TableausLocation = new Vector2(xPoint + 296, yPoint + 233 + (30 - Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString("H").Y)));
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpRulesTitleStock, StockLocation, HelpTagsTextColor);
                // Unlike the other two, this label is not centred on its own text. It is moved
                // left by half the stock title's measured width plus one pixel.
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleFoundations, FoundationsLocation - new Vector2(Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString(Texts.HelpRulesTitleStock).X) / 2 + 1, 0), HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpRulesTitleTableauPiles, TableausLocation, HelpTagsTextColor);
            }
            // Footer shared by the dialog-like screens. Each case may draw its message on the
            // first panel row and picks the A and B labels.
            if (CurrentMenu == ECurrentMenu.NewGameConfirmation || CurrentMenu == ECurrentMenu.ExitConfirmation || CurrentMenu == ECurrentMenu.DemoAdForMovementLimit || CurrentMenu == ECurrentMenu.DemoAdForHighScores || CurrentMenu == ECurrentMenu.Background || CurrentMenu == ECurrentMenu.CardBack || CurrentMenu == ECurrentMenu.SelectCards || CurrentMenu == ECurrentMenu.HelpRules)
            {
                int MinWidth = 100;
                string MyString1 = "";
                string MyString2 = "";
                switch (CurrentMenu)
                {
                    case ECurrentMenu.NewGameConfirmation:
                    case ECurrentMenu.ExitConfirmation:
                        DrawStringWithShadow(MySpriteBatch, Texts.QuitGameQuestion, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        MyString1 = Texts.Yes;
                        MyString2 = Texts.No;
                        break;
                    case ECurrentMenu.Background:
                    case ECurrentMenu.CardBack:
                        MyString1 = Texts.Select;
                        MyString2 = Texts.Back;
                        break;
                    case ECurrentMenu.SelectCards:
                        DrawStringWithShadow(MySpriteBatch, Texts.SelectCardsMenu_Text, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        MyString1 = Texts.Move;
                        MyString2 = Texts.Cancel;
                        break;
                    case ECurrentMenu.HelpRules:
                        MyString1 = Texts.MainMenu;
                        MyString2 = Texts.PreviousPage;
                        break;
                    case ECurrentMenu.DemoAdForHighScores:
                        DrawStringWithShadow(MySpriteBatch, Texts.HighScoresDemoNotice1, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        MyString1 = Texts.UnlockFullGame;
                        MyString2 = Texts.Back;
                        break;
                    case ECurrentMenu.DemoAdForMovementLimit:
                        DrawStringWithShadow(MySpriteBatch, Texts.DemoNotice1, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        DrawStringWithShadow(MySpriteBatch, Texts.DemoNotice2, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY + 1)), TextColor);
                        MyString1 = Texts.UnlockFullGame;
                        MyString2 = Texts.ReturnToMainMenu;
                        break;
                }
                // The buttons go on the panel's last row.
                int HeightPoint = PanelBlockY + PanelBlockHeight - 1;
                int ButtonAWidth = GetButtonWithStringWidth(MyString1);
                int ButtonBWidth = GetButtonWithStringWidth(MyString2);
                // The two buttons are centred as a pair with a MinWidth gap between them: A starts
                // BoxWidth / 2 from the left edge, B ends BoxWidth / 2 from the right edge, and
                // the space between them works out to exactly 100 pixels.
                int BoxWidth = myRectangle.Width - ButtonAWidth - ButtonBWidth - MinWidth;
                int WPoint = myRectangle.X + BoxWidth / 2;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, MyString1, false, new Vector2(WPoint, Globals.Block2PixelY(HeightPoint)));
                WPoint = myRectangle.Right - BoxWidth / 2 - ButtonBWidth;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, MyString2, false, new Vector2(WPoint, Globals.Block2PixelY(HeightPoint)));
            }
            if (CurrentMenu == ECurrentMenu.Credits)
            {
                // Credits go down one block row per line, skipping one empty row between the
                // sections.
                int ActualBlock = PanelBlockY;
                //general title
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleGeneral, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor2);
                ActualBlock += 1;
                //general credit
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGeneral1, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 2;
                //graphics title
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleGraphics, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor2);
                ActualBlock += 1;
                //graphics credit
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics1, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics2, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics3, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics4, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics5, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                ActualBlock += 2;
                //music title
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleMusic, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor2);
                ActualBlock += 1;
                //music credit
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditMusic1, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                //Back button
                int BackWidth = GetButtonWithStringWidth(Texts.Back);
                // The single Back button is centred: x = panel left + (panel width − button width)
                // / 2.
                int BoxWidth = myRectangle.Width - BackWidth;
                int Wpoint = myRectangle.X + BoxWidth / 2;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(Wpoint, Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1)));
            }
            if (CurrentMenu == ECurrentMenu.Congratulations)
            {
                //congratulations
                int NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
                // The played time is formatted from the frame counter.
                string TimeOfGame = Gameplay.GetTimeStringFromFrames(Gameplay.TimeFrames);
                MySpriteBatch.Draw(Textures.Congratulations, new Vector2(myRectangle.Left + Constants.BlockSize, myRectangle.Top + Constants.BlockSize), Color.White);
                // The Congratulations image fills the panel top. The time, bonus and final score
                // rows start three blocks down, with each value right-aligned one block inside the
                // panel.
                int ActualBlock = PanelBlockY + 3;
                DrawStringWithShadow(MySpriteBatch, Texts.CongratulationsMenu_TimeUsed, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                DrawStringWithShadowMonospaced(MySpriteBatch, TimeOfGame, new Vector2(myRectangle.Right - Constants.BlockSize - NumberWidth * TimeOfGame.Length, Globals.Block2PixelY(ActualBlock)), TextColor, NumberWidth);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CongratulationsMenu_TimeBonus, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                DrawStringWithShadowMonospaced(MySpriteBatch, CongratulationsMenuTimeBonus.ToString(), new Vector2(myRectangle.Right - Constants.BlockSize - NumberWidth * CongratulationsMenuTimeBonus.ToString().Length, Globals.Block2PixelY(ActualBlock)), TextColor, NumberWidth);
                ActualBlock += 1;
                DrawStringWithShadow(MySpriteBatch, Texts.CongratulationsMenu_FinalScore, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                // Gameplay.Score already includes the time bonus, which LoadCongratulationsMenu
                // added.
                DrawStringWithShadowMonospaced(MySpriteBatch, Gameplay.Score.ToString(), new Vector2(myRectangle.Right - Constants.BlockSize - NumberWidth * Gameplay.Score.ToString().Length, Globals.Block2PixelY(ActualBlock)), TextColor, NumberWidth);
                ActualBlock += 2;
                // The notice adds two rows, matching the taller panel that LoadCongratulationsMenu
                // sets when a high score was made.
                if (CongratulationsMenuNewHighScore)
                {
                    DrawStringWithShadow(MySpriteBatch, Texts.NewHighScoreNotice, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(ActualBlock)), TextColor);
                    ActualBlock += 2;
                }
                // The return button is centred under whatever rows came before it.
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, Texts.ReturnToMainMenu, false, new Vector2(myRectangle.Left + (myRectangle.Width - GetButtonWithStringWidth(Texts.ReturnToMainMenu)) / 2, Globals.Block2PixelY(ActualBlock)));
            }
            if (CurrentMenu == ECurrentMenu.CantDeal)
            {
                // Message on the first row, with a single centred Continue button on the last row.
                DrawStringWithShadow(MySpriteBatch, Texts.CantDealMenu_Text, new Vector2(myRectangle.Left + Constants.BlockSize, Globals.Block2PixelY(PanelBlockY)), TextColor);
                int BackWidth = GetButtonWithStringWidth(Texts.Continue);
                int BoxWidth = myRectangle.Width - BackWidth;
                int Wpoint = myRectangle.X + BoxWidth / 2;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, Texts.Continue, false, new Vector2(Wpoint, Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1)));
            }
            if (CurrentMenu == ECurrentMenu.SelectCards)
            {
                //left arrow: 28 pixeles a la derecha del borde izquierdo
                if (SelectCardsMenuFirstVisibleColumn > 0)
                {
                    // The arrows show only when more columns lie beyond the 4-column window on
                    // that side. Both are vertically centred, using the right arrow's height for
                    // both.
                    MySpriteBatch.Draw(Textures.MenuArrowLeft, new Vector2(myRectangle.Left + 28, myRectangle.Top + (myRectangle.Height - Textures.MenuArrowRight.Height) / 2), TextColor);
                }
                //right arrow: 28pixeles a la izquierda del derecho
                if (SelectCardsMenuFirstVisibleColumn < SelectCardsMenuAvailableCards.Count - 4)
                {
                    MySpriteBatch.Draw(Textures.MenuArrowRight, new Vector2(myRectangle.Right - 28 - Textures.MenuArrowRight.Width, myRectangle.Top + (myRectangle.Height - Textures.MenuArrowRight.Height) / 2), TextColor);
                }
                // The four column slots sit 108 pixels apart, starting half of (panel width − 410)
                // in from the left edge.
                int y = Globals.Block2PixelY(PanelBlockY + 2);
                int CardPaddingWidth = 108;
                int AvailableWidth = myRectangle.Width - 344 - 66;
                int FirstX = myRectangle.Left + AvailableWidth / 2;
                int x = 0;
                for (int ColumnShownIndex = 0; ColumnShownIndex < 4; ColumnShownIndex++)
                {
                    int ColumnIndex = SelectCardsMenuFirstVisibleColumn + ColumnShownIndex;
                    // Column n draws the cards from index n to the end. When fewer than 4 columns
                    // exist, Skip past the end gives an empty list, so that slot draws nothing.
                    List<CGameCard> ColumnOfCards = new List<CGameCard>(SelectCardsMenuAvailableCards.Skip(ColumnIndex));
                    x = FirstX + ColumnShownIndex * CardPaddingWidth;
                    Color MyColor = Color.White;
                    if (ColumnIndex == SelectCardsMenuSelectedColumn)
                    {
                        MyColor = Globals.SelectedCardPrimaryColor;
                    }
                    for (int CardIndex = 0; CardIndex <= ColumnOfCards.Count - 1; CardIndex++)
                    {
                        // Cards in a column are stacked MenuCardSeparation pixels apart. After the
                        // loop, y holds the last card's position, which is where the cursor is
                        // drawn.
                        y = Globals.Block2PixelY(PanelBlockY + 2) + CardIndex * Constants.MenuCardSeparation;
                        Gameplay.DrawCardWithCustomColor(MySpriteBatch, ColumnOfCards[CardIndex], x, y, MyColor);
                    }
                    if (ColumnIndex == SelectCardsMenuSelectedColumn)
                    {
                        Gameplay.DrawCustomCursor(MySpriteBatch, x, y, Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the menu. The per-screen fields keep their values for the next Load call.
        /// </summary>
        public void DisableMenu()
        {
            CurrentMenu = ECurrentMenu.None;
        }

        /// <summary>
        /// Drops the unlock entry once the game is no longer a trial, then sizes the panel to the
        /// remaining rows. Update calls it every frame on the main menu, and LoadMainMenu calls it
        /// once.
        /// </summary>
        private void SetMainMenuAccordingToIsTrial()
        {
            //si no es la version de prueba, eliminar el menu de desbloquear el juego
            if (Globals.IsTrial == false)
            {
                for (int i = 0; i <= MenuItems.Count - 1; i++)
                {
                    // The entry is found by its text, and at most one is removed. Rows after it
                    // shift up by one index.
                    if (MenuItems[i].Text == Texts.MainMenu_UnlockFullGame)
                    {
                        // If the removed row was selected, the selection resets to the initial
                        // row.
                        MenuItems.RemoveAt(i);
                        if (SelectedIndex == i)
                        {
                            SetMainMenuInitialSelectedIndex();
                        }
                        break;
                    }
                }
            }

            // Panel width is the widest label in the regular font and the height is one block per
            // row.
            PanelWidth = 0;
            foreach (SMenuItem Item in MenuItems)
            {
                if (Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Item.Text).X) > PanelWidth)
                {
                    PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Item.Text).X);
                }
            }
            PanelBlockHeight = MenuItems.Count;
        }

        /// <summary>
        /// Selects the first row, or the second if the first is disabled. MenuItems must hold at
        /// least two rows when the first is disabled.
        /// </summary>
        private void SetMainMenuInitialSelectedIndex()
        {
            SelectedIndex = 0;
            if (MenuItems[SelectedIndex].Disabled)
            {
                SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Rebuilds the main list. Continue Game is added only while a game exists, so the
        /// positions of all other rows shift by one depending on the gameplay state; handlers are
        /// bound by delegate, not by index.
        /// </summary>
        public void LoadMainMenu()
        {
            CurrentMenu = ECurrentMenu.Main;
            MenuItems.Clear();
            if (Gameplay.GameplayState != EGameplayState.NoGame)
            {
                MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_ContinueGame, new SMenuItem.ExecuteEventHandler(MainMenu_ContinueGameEventHandler), false));
            }
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_NewGame, new SMenuItem.ExecuteEventHandler(MainMenu_NewGameEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_UnlockFullGame, new SMenuItem.ExecuteEventHandler(MainMenu_UnlockFullGameEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_HighScores, new SMenuItem.ExecuteEventHandler(MainMenu_HighScoresEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Options, new SMenuItem.ExecuteEventHandler(MainMenu_OptionsEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Help, new SMenuItem.ExecuteEventHandler(MainMenu_HelpEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Credits, new SMenuItem.ExecuteEventHandler(MainMenu_CreditsEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Exit, new SMenuItem.ExecuteEventHandler(MainMenu_ExitEventHandler), false));
            // Trimming must come before choosing the initial row, so the index is picked from the
            // final list.
            SetMainMenuAccordingToIsTrial();
            SetMainMenuInitialSelectedIndex();
            MenuItemsBlockY = 0;
        }

        /// <summary>
        /// Builds the three difficulty rows and restores the last chosen one, then sizes the panel
        /// to the widest label and the row count.
        /// </summary>
        public void LoadNewGameMenu()
        {
            CurrentMenu = ECurrentMenu.NewGame;
            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.NewGameMenu_DifficultyOne, new SMenuItem.ExecuteEventHandler(NewGameMenu_OneEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.NewGameMenu_DifficultyTwo, new SMenuItem.ExecuteEventHandler(NewGameMenu_TwoEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.NewGameMenu_DifficultyFour, new SMenuItem.ExecuteEventHandler(NewGameMenu_FourEventHandler), false));
            SelectedIndex = LoadNewGameMenu_LastSelectedIndex;
            PanelWidth = 0;
            foreach (SMenuItem Item in MenuItems)
            {
                if (Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Item.Text).X) > PanelWidth)
                {
                    PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Item.Text).X);
                }
            }
            PanelBlockHeight = MenuItems.Count;
            MenuItemsBlockY = 0;
        }

        /// <summary>
        /// Records the screen that was open before Options in MenuBeforeOptions. Returning from the
        /// background or card back pickers passes false, so the cursor stays on the row the player
        /// came from.
        /// </summary>
        public void LoadOptionsMenu(bool resetSelectedIndex)
        {
            MenuBeforeOptions = CurrentMenu;
            CurrentMenu = ECurrentMenu.Options;
            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_SelectBackground, new SMenuItem.ExecuteEventHandler(OptionsMenu_SelectBackgroundEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_SelectCardBack, new SMenuItem.ExecuteEventHandler(OptionsMenu_SelectCardBackEventHandler), false));
            // The volume rows have no delegate. Update handles them by index with Left and Right.
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_SoundVolume, null, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_MusicVolume, null, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_CursorAnimation, new SMenuItem.ExecuteEventHandler(OptionsMenu_CursorAnimationEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_Vibration, new SMenuItem.ExecuteEventHandler(OptionsMenu_VibrationEventHandler), false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_Back, new SMenuItem.ExecuteEventHandler(OptionsMenu_BackAndSaveEventHandler), false));
            PanelBlockHeight = MenuItems.Count;
            MenuItemsBlockY = 0;
            if (resetSelectedIndex)
            {
                SelectedIndex = 0;
            }
            // Only the labels that show a value decide the value column. Panel width = one block +
            // that width + room for TotalVolumeBars "I" characters, which with Draw's margins
            // leaves one block to the right of the bars.
            LongestOptionWithValueStringWidth = GetLongestStringWidth(Texts.OptionsMenu_SoundVolume, Texts.OptionsMenu_MusicVolume, Texts.OptionsMenu_Vibration, Texts.OptionsMenu_CursorAnimation);
            PanelWidth = Constants.BlockSize + LongestOptionWithValueStringWidth + Constants.TotalVolumeBars * Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
        }

        /// <summary>
        /// Fixed-size screens set their panel size directly and empty MenuItems. The high scores
        /// view also resets to the first difficulty list.
        /// </summary>
        public void LoadHighScoresMenu()
        {
            CurrentMenu = ECurrentMenu.HighScores;
            MenuItems.Clear();
            PanelBlockHeight = 14;
            PanelWidth = 840;
            HighScoresMenu_ListToView = 0;
        }

        public void LoadHelpControlsMenu()
        {
            CurrentMenu = ECurrentMenu.HelpControls;
            MenuItems.Clear();
            PanelBlockHeight = 13;
            PanelWidth = 680;
        }

        public void LoadHelpRulesMenu()
        {
            CurrentMenu = ECurrentMenu.HelpRules;
            MenuItems.Clear();
            PanelBlockHeight = 14;
            PanelWidth = 1020;
        }

        public void LoadCreditsMenu()
        {
            CurrentMenu = ECurrentMenu.Credits;
            MenuItems.Clear();
            PanelBlockHeight = 14;
            PanelWidth = GetLongestStringWidth(Texts.CreditsMenu_TitleGeneral, Texts.CreditsMenu_TitleGraphics, Texts.CreditsMenu_TitleMusic, Texts.CreditsMenu_CreditGeneral1, Texts.CreditsMenu_CreditGraphics1, Texts.CreditsMenu_CreditGraphics2, Texts.CreditsMenu_CreditGraphics3, Texts.CreditsMenu_CreditGraphics4, Texts.CreditsMenu_CreditGraphics5, Texts.CreditsMenu_CreditMusic1);
        }

        public void LoadBackgroundMenu()
        {
            CurrentMenu = ECurrentMenu.Background;
            MenuItems.Clear();
            // Height in blocks covers all thumbnail rows and the gaps between them, plus two
            // blocks of margin. Width for a 3-column grid is 3 × 160 + 2 × 40 = 560 pixels.
            PanelBlockHeight = (BackgroundThumbnailHeight * (Textures.Backgrounds.GetUpperBound(1) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(1)) / Constants.BlockSize + 2;
            PanelWidth = BackgroundThumbnailWidth * (Textures.Backgrounds.GetUpperBound(0) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(0);
            for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
            {
                for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
                {
                    // Preselects the thumbnail whose texture is the same object as the current
                    // background. If none matches, the earlier selection is kept.
                    if (Textures.Backgrounds[x, y].Texture == Globals.Options.BackgroundTexture)
                    {
                        BackgroundMenuSelectedX = x;
                        BackgroundMenuSelectedY = y;
                    }
                }
            }
        }

        public void LoadCardBackMenu()
        {
            CurrentMenu = ECurrentMenu.CardBack;
            MenuItems.Clear();
            int CardBackWidth = Constants.MenuCardWidth;
            int CardBackHeight = Constants.MenuCardHeight;
            // Same sizing and preselection as the background picker, using the menu card size for
            // each cell.
            PanelWidth = CardBackWidth * (Textures.CardBacks.GetUpperBound(0) + 1) + ThumbnailSeparation * Textures.CardBacks.GetUpperBound(0);
            PanelBlockHeight = (CardBackHeight * (Textures.CardBacks.GetUpperBound(1) + 1) + ThumbnailSeparation * Textures.CardBacks.GetUpperBound(1)) / Constants.BlockSize + 2;
            for (int x = 0; x <= Textures.CardBacks.GetUpperBound(0); x++)
            {
                for (int y = 0; y <= Textures.CardBacks.GetUpperBound(1); y++)
                {
                    if ((Textures.CardBacks[x, y].Texture == Globals.Options.CardBackTexture))
                    {
                        CardBackMenuSelectedX = x;
                        CardBackMenuSelectedY = y;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, and starts at column 0 with
        /// the window at the left.
        /// </summary>
        public void LoadSelectCardsMenu(List<CGameCard> availableCards, int destinationPileIndex)
        {
            CurrentMenu = ECurrentMenu.SelectCards;
            SelectCardsMenuAvailableCards = availableCards;
            SelectCardsMenuDestinationPileIndex = destinationPileIndex;
            SelectCardsMenuSelectedColumn = 0;
            SelectCardsMenuFirstVisibleColumn = 0;
            MenuItems.Clear();
            PanelWidth = 500;
            // Height in blocks covers one full card plus a MenuCardSeparation step for each
            // further card, rounded down to blocks, plus one block, plus four more for the message
            // and button rows.
            PanelBlockHeight = ((Constants.CardHeight + Constants.MenuCardSeparation * (SelectCardsMenuAvailableCards.Count - 1)) / Constants.BlockSize + 1) + 4;
        }

        public void LoadDemoAdForMovementLimitMenu()
        {
            CurrentMenu = ECurrentMenu.DemoAdForMovementLimit;
            MenuItems.Clear();
            PanelBlockHeight = 4;
            PanelWidth = GetLongestStringWidth(Texts.DemoNotice1, Texts.DemoNotice2);
        }

        public void LoadDemoAdForHighScoresMenu()
        {
            CurrentMenu = ECurrentMenu.DemoAdForHighScores;
            MenuItems.Clear();
            PanelBlockHeight = 3;
            // Passing the empty string next to the notice makes the width equal to the notice's
            // measured width.
            PanelWidth = GetLongestStringWidth(Texts.HighScoresDemoNotice1, "");
        }

        /// <summary>
        /// One method serves both the new-game and the exit confirmation. Both show the same
        /// question, so the width is measured from it.
        /// </summary>
        public void LoadConfirmationMenu(ECurrentMenu menu)
        {
            CurrentMenu = menu;
            MenuItems.Clear();
            PanelBlockHeight = 3;
            PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        public void LoadCantDealMenu()
        {
            CurrentMenu = ECurrentMenu.CantDeal;
            MenuItems.Clear();
            PanelBlockHeight = 3;
            PanelWidth = GetLongestStringWidth(Texts.CantDealMenu_Text, "");
        }

        /// <summary>
        /// Call once per win: each call adds the time bonus to Gameplay.Score again and records a
        /// high score.
        /// </summary>
        public void LoadCongratulationsMenu()
        {
            CurrentMenu = ECurrentMenu.Congratulations;
            //calcular el bonus de tiempo
            try
            {
                CongratulationsMenuTimeBonus = 0;
                // The integer bonus is 700000 divided by the whole seconds played. With
                // FramesPerSecond 60, 36000 frames gives 600 seconds and a bonus of 700000 / 600 =
                // 1166. If the division throws, for example when less than a second has passed and
                // the divisor is 0, the bonus stays 0 because it was reset first.
                CongratulationsMenuTimeBonus = 700000 / (Gameplay.TimeFrames / Globals.GameInstance.FramesPerSecond);
            }
            catch
            { }
            Gameplay.Score += CongratulationsMenuTimeBonus;
            //calcular conseguido
            CongratulationsMenuNewHighScore = Globals.AddHighScoreAndSave(Gameplay.Score, Gameplay.TimeFrames, Gameplay.Difficulty);
            MenuItems.Clear();
            if (CongratulationsMenuNewHighScore)
            {
                PanelBlockHeight = 10;
            }
            else
            {
                PanelBlockHeight = 8;
            }
            PanelWidth = Textures.Congratulations.Width;
            // Plays the congratulations sound once, when the screen opens.
            Sounds.Congratulations.Play();
        }

        /// <summary>
        /// Trial players see the unlock notice instead of the high score list.
        /// </summary>
        void MainMenu_HighScoresEventHandler()
        {
            if (Globals.IsTrial)
            {
                LoadDemoAdForHighScoresMenu();
            }
            else
            {
                LoadHighScoresMenu();
            }
        }

        void MainMenu_ContinueGameEventHandler()
        {
            DisableMenu();
        }

        /// <summary>
        /// With a game running, a confirmation is shown first; otherwise the difficulty list opens
        /// directly.
        /// </summary>
        void MainMenu_NewGameEventHandler()
        {
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                LoadNewGameMenu();
            }
            else
            {
                LoadConfirmationMenu(ECurrentMenu.NewGameConfirmation);
            }
        }

        /// <summary>
        /// Each difficulty row starts its game and hides the menu.
        /// </summary>
        void NewGameMenu_OneEventHandler()
        {
            Gameplay.StartNewGame(EDifficulty.OneSuit);
            DisableMenu();
        }

        void NewGameMenu_TwoEventHandler()
        {
            Gameplay.StartNewGame(EDifficulty.TwoSuits);
            DisableMenu();
        }

        void NewGameMenu_FourEventHandler()
        {
            Gameplay.StartNewGame(EDifficulty.FourSuits);
            DisableMenu();
        }

        void MainMenu_HelpEventHandler()
        {
            LoadHelpControlsMenu();
        }

        void MainMenu_CreditsEventHandler()
        {
            LoadCreditsMenu();
        }

        void MainMenu_OptionsEventHandler()
        {
            LoadOptionsMenu(true);
        }

        /// <summary>
        /// With no game running, exit needs no confirmation. Setting the flag makes Update exit as
        /// soon as LastPlayingSound is null, disposed or stopped.
        /// </summary>
        void MainMenu_ExitEventHandler()
        {
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                WaitingSoundToExit = true;
            }
            else
            {
                LoadConfirmationMenu(ECurrentMenu.ExitConfirmation);
            }
        }

        void MainMenu_UnlockFullGameEventHandler()
        {
            ShowBuy();
        }

        /// <summary>
        /// Returns true at once when the game is not a trial. Otherwise it opens the marketplace
        /// for the last-used controller's gamer when that gamer may buy content. Any refusal or
        /// exception leads to an error message box, and the method returns false.
        /// </summary>
        bool ShowBuy()
        {
            //abrir el dialogo de compra si el juego es la version de prueba
            if (Globals.IsTrial == false)
            {
                return true;
            }
            bool CanBuy = true;
            try
            {
                // Any exception while reading the gamer or the privileges lands in the catch and
                // counts as unable to buy.
                if (Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Privileges.AllowPurchaseContent == true)
                {
                    //abrir el dialogo de compra
                    Guide.ShowMarketplace(Input.LastUsedPlayerIndex);
                }
                else
                {
                    CanBuy = false;
                }
            }
            catch
            {
                CanBuy = false;
            }
            //si hay un error al intentar abrir el dialogo de compra, mostrar un mensaje de error
            if (CanBuy == false)
            {
                // The message box is shown asynchronously with a single OK button and no callback,
                // so the menu keeps running behind it.
                Guide.BeginShowMessageBox(Texts.CantBuyMessageBox_Title, Texts.CantBuyMessageBox_Text, new[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
            }
            return CanBuy;
        }

        void OptionsMenu_SelectBackgroundEventHandler()
        {
            LoadBackgroundMenu();
        }

        void OptionsMenu_SelectCardBackEventHandler()
        {
            LoadCardBackMenu();
        }

        /// <summary>
        /// A on the on/off rows flips the option, the same effect as Left or Right in Update.
        /// </summary>
        void OptionsMenu_VibrationEventHandler()
        {
            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
        }

        void OptionsMenu_CursorAnimationEventHandler()
        {
            Globals.Options.CursorAnimationEnabled = !Globals.Options.CursorAnimationEnabled;
        }

        /// <summary>
        /// Options are saved every time the player leaves the Options screen, by A on Back or by
        /// the back button.
        /// </summary>
        void OptionsMenu_BackAndSaveEventHandler()
        {
            Globals.SaveOptions();
            LoadMainMenu();
        }
    }

}
