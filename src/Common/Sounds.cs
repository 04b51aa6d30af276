/*
 * Loads the game's sound effects once and plays the card-action effects through small wrappers,
 * while the menu and congratulation effects stay public for direct use. LoadContent has to run
 * before any Play method, because the fields stay null until then and calling Play on them would
 * throw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace JaltaVia
{
    static class Sounds
    {
        // Variables
        static SoundEffect InvalidAction;
        static SoundEffect SelectCard;
        static SoundEffect DeselectCard;
        static SoundEffect MoveCard;
        static SoundEffect Undo;
        public static SoundEffect MenuSelect;
        public static SoundEffect MenuMove;
        public static SoundEffect Congratulations;
        public static void LoadContent(ContentManager contentManager)
        {
            InvalidAction = contentManager.Load<SoundEffect>("Error");
            SelectCard = contentManager.Load<SoundEffect>("[M]UI_Clicks01");
            DeselectCard = contentManager.Load<SoundEffect>("[M]UI_Clicks02");
            MoveCard = contentManager.Load<SoundEffect>("[M]UI_Misc03");
            Undo = contentManager.Load<SoundEffect>("[M]UI_Misc04");
            MenuMove = contentManager.Load<SoundEffect>("TALSATOR_MenuMove");
            MenuSelect = contentManager.Load<SoundEffect>("TALSATOR_MenuSelect");
            Congratulations = contentManager.Load<SoundEffect>("[M]big applause 2");
        }
        /// <summary>
        /// An invalid action is also felt: it asks Vibration for a 15-frame pulse on the
        /// low-frequency motor, which is skipped when vibration is disabled in the options.
        /// </summary>
        public static void PlayInvalidAction()
        {
            InvalidAction.Play();
            Vibration.CreateDamageVibration();
        }
        public static void PlaySelectCard()
        {
            SelectCard.Play();
        }
        public static void PlayDeselectCard()
        {
            DeselectCard.Play();
        }
        public static void PlayMoveCard()
        {
            MoveCard.Play();
        }
        public static void PlayUndo()
        {
            Undo.Play();
        }
    }
}
