/*
 * Holds one menu entry's text, disabled flag and handlers; executing an enabled entry that has a
 * handler plays the selection sound, then runs the handlers.
 */
#region Using directives
#endregion

namespace JaltaVia
{
    class SMenuItem
    {
        public string Text;
        public bool Disabled;

        public delegate void ExecuteEventHandler();
        public event ExecuteEventHandler ExecuteEvent;

        public void Execute()
        {
            // Disabled entries and entries without handlers stay silent and do nothing.
            if (this.Disabled || this.ExecuteEvent == null)
            {
                return;
            }

            // Kept in the shared CGameMenu.LastPlayingSound field, so other menu code can reach
            // the sound.
            CGameMenu.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
            CGameMenu.LastPlayingSound.Play();
            ExecuteEvent();
        }

        public static SMenuItem CreateNew(string Text, ExecuteEventHandler ExecuteMethod, bool Disabled)
        {
            SMenuItem Item = new SMenuItem();
            Item.Text = Text;
            Item.Disabled = Disabled;

            // A null method leaves the event empty, so Execute returns without playing the sound.
            if (ExecuteMethod != null)
            {
                Item.ExecuteEvent += ExecuteMethod;
            }

            return Item;
        }
    }
}
