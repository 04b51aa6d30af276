/*
 * Polls all four gamepads and folds their input into one shared state, so any connected controller
 * can drive the game. Update keeps the previous state beside the current one, letting callers
 * compare the two and react only when a button goes down. Each input sets a gameplay flag, a menu
 * flag or both, and the pad that produced it is remembered for vibration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JaltaVia
{
    class Input
    {
        /// <summary>
        /// Starts at pad One and switches to whichever pad most recently produced any input.
        /// </summary>
        public static PlayerIndex LastUsedPlayerIndex = PlayerIndex.One;
        public static bool LastUsedPlayerIndexIsConnected = true;
        public static SInputState PressedState;
        public static SInputState PreviousPressedState;
        public static void Update()
        {
            // The order matters: the old state must be saved before the new poll overwrites it.
            PreviousPressedState = PressedState;
            PressedState = GetPressedState();
        }
        /// <summary>
        /// Marks every menu flag as already held in the previous state, so a press that is still
        /// down does not register as new. The effect lasts only until the next Update copies the
        /// current state over it.
        /// </summary>
        public static void SetAllPreviousMenuPressed()
        {
            PreviousPressedState.MenuUp = true;
            PreviousPressedState.MenuDown = true;
            PreviousPressedState.MenuLeft = true;
            PreviousPressedState.MenuRight = true;
            PreviousPressedState.MenuA = true;
            PreviousPressedState.MenuB = true;
            PreviousPressedState.MenuX = true;
            PreviousPressedState.MenuStart = true;
            PreviousPressedState.MenuBack = true;
            PreviousPressedState.MenuAOrStart = true;
            PreviousPressedState.MenuBOrBack = true;
            PreviousPressedState.AnyMenuPressed = true;
        }
        public static SInputState GetPressedState()
        {
            // This local shadows the static field of the same name; the method only builds and
            // returns a state, and Update is what stores it.
            SInputState PressedState = new SInputState();
            PlayerIndex PIndex;
            for (PIndex = PlayerIndex.One; PIndex <= PlayerIndex.Four; PIndex++)
            {
                GamePadState GState = GamePad.GetState(PIndex);
                // Connection is read at the start of each pad's turn. If a later pad becomes the
                // last-used pad during this loop, the flag still describes the earlier pad until
                // the next poll.
                if (PIndex == LastUsedPlayerIndex)
                    LastUsedPlayerIndexIsConnected = GState.IsConnected;
                // A stick counts as pushed only beyond half its travel, so small drift is ignored;
                // the D-pad gives the same result.
                if ((GState.ThumbSticks.Left.X > .5f) || (GState.DPad.Right == ButtonState.Pressed))
                {
                    PressedState.Right = true;
                    PressedState.MenuRight = true;
                    // Pads are scanned One to Four, so when several pads give input in the same
                    // frame, the highest-numbered one ends up as last used.
                    LastUsedPlayerIndex = PIndex;
                }
                if ((GState.ThumbSticks.Left.X < -.5f) || (GState.DPad.Left == ButtonState.Pressed))
                {
                    PressedState.Left = true;
                    PressedState.MenuLeft = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if ((GState.ThumbSticks.Left.Y > .5f) || (GState.DPad.Up == ButtonState.Pressed))
                {
                    PressedState.Up = true;
                    PressedState.MenuUp = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if ((GState.ThumbSticks.Left.Y < -.5f) || (GState.DPad.Down == ButtonState.Pressed))
                {
                    PressedState.Down = true;
                    PressedState.MenuDown = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if (GState.Buttons.A == ButtonState.Pressed)
                {
                    PressedState.SelectCard = true;
                    PressedState.MenuA = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if (GState.Buttons.B == ButtonState.Pressed)
                {
                    PressedState.DeselectCard = true;
                    PressedState.MenuB = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if (GState.Buttons.X == ButtonState.Pressed)
                {
                    PressedState.Deal = true;
                    PressedState.MenuX = true;
                    LastUsedPlayerIndex = PIndex;
                }
                // Y and the shoulder buttons have no menu meaning, and Start has no gameplay
                // meaning; Back serves as both undo and a menu button.
                if (GState.Buttons.Y == ButtonState.Pressed)
                {
                    PressedState.MoveToFoundation = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if ((GState.Buttons.LeftShoulder == ButtonState.Pressed) || (GState.Buttons.RightShoulder == ButtonState.Pressed))
                {
                    PressedState.ShowAces = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if (GState.Buttons.Start == ButtonState.Pressed)
                {
                    PressedState.MenuStart = true;
                    LastUsedPlayerIndex = PIndex;
                }
                if (GState.Buttons.Back == ButtonState.Pressed)
                {
                    PressedState.Undo = true;
                    PressedState.MenuBack = true;
                    LastUsedPlayerIndex = PIndex;
                }
            }
            // Left and Right cancel each other.
            if (PressedState.Left && PressedState.Right)
            {
                PressedState.Right = false;
                PressedState.Left = false;
            }
            if (PressedState.Up && PressedState.Down)
            {
                PressedState.Up = false;
                PressedState.Down = false;
            }
            if (PressedState.MenuLeft && PressedState.MenuRight)
            {
                PressedState.MenuLeft = false;
                PressedState.MenuRight = false;
            }
            if (PressedState.MenuUp && PressedState.MenuDown)
            {
                PressedState.MenuUp = false;
                PressedState.MenuDown = false;
            }
            // The combined flags are derived after the opposite directions cancel. Left on one pad
            // and right on another therefore count as no menu input at all.
            if (PressedState.MenuB || PressedState.MenuBack)
                PressedState.MenuBOrBack = true;
            if (PressedState.MenuA || PressedState.MenuStart)
                PressedState.MenuAOrStart = true;
            if (PressedState.MenuUp || PressedState.MenuDown || PressedState.MenuLeft || PressedState.MenuRight || PressedState.MenuA || PressedState.MenuB
                || PressedState.MenuX || PressedState.MenuStart || PressedState.MenuBack)
                PressedState.AnyMenuPressed = true;
            return PressedState;
        }
    }
}
