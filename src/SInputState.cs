namespace JaltaVia
{
    /// <summary>
    /// A new instance has every action false; flags describe a single frame.
    /// </summary>
    public struct SInputState
    {
        // These first fields are "Gameplay" actions
        // not context-sensitive

        public bool Up;
        public bool Down;
        public bool Left;
        public bool Right;

        public bool SelectCard;    // available when the user holds one or more cards
        public bool DeselectCard;  // available when the user holds one or more cards
        public bool Deal;

        public bool MoveToFoundation; // Keyboard input and Xbox360 only, user can press RB to move selected cards to foundation if it's possible
        public bool Undo; // Xbox360 only
        public bool ShowAces;   // Keyboard input and Xbox360 only, user can press RB to show all aces one by one when a game ends for the winner

        // These fields are "user interface" actions
        // some are available in context-sensitive situations
        // and some may be shared with other actions,
        // Start may act as A and Back may act as B, for example

        // MenuUp etc are also used as "Gameplay" actions
        // Again, the usage is context-sensitive

        public bool MenuUp;
        public bool MenuDown;
        public bool MenuLeft;
        public bool MenuRight;

        public bool MenuA;
        public bool MenuB;
        public bool MenuX;
        public bool MenuStart;
        public bool MenuBack;

        /// <summary>
        /// Lets screens accept either button without checking both fields.
        /// </summary>
        public bool MenuAOrStart;
        public bool MenuBOrBack;


        /// <summary>
        /// Set when any menu action is pressed this frame.
        /// </summary>
        public bool AnyMenuPressed;
    }
}
