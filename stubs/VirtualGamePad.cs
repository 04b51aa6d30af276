// Stand-in for the Xbox 360 controller, which no machine here has: a virtual game controller attached in SDL,
// the library behind MonoGame's GamePad on DesktopGL, whose buttons are set from the keyboard each frame.
// MonoGame then reports a connected controller at PlayerIndex.One.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    class VirtualGamePad : GameComponent
    {
        // The library MonoGame has already loaded (Debian's on arm64, MonoGame's own on x64).
        const string Sdl = "libSDL2-2.0.so.0";
        const int GameControllerType = 1;

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        // In SDL's button order: a, b, x, y, back, guide, start, leftstick, rightstick,
        // leftshoulder, rightshoulder, dpup, dpdown, dpleft, dpright.
        static readonly Keys[] ButtonKeys =
        {
            Keys.Enter, Keys.Escape, Keys.X, Keys.Y, Keys.Back, Keys.None, Keys.Space, Keys.None, Keys.None,
            Keys.Q, Keys.E, Keys.Up, Keys.Down, Keys.Left, Keys.Right
        };

        IntPtr Joystick;

        public VirtualGamePad(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            int deviceIndex = SDL_JoystickAttachVirtual(GameControllerType, 6, ButtonKeys.Length, 0);
            if (deviceIndex >= 0)
                Joystick = SDL_JoystickOpen(deviceIndex);
            else
                Console.WriteLine("The virtual controller could not be attached.");
        }

        public override void Update(GameTime gameTime)
        {
            if (Joystick == IntPtr.Zero)
                return;
            KeyboardState keyboard = Keyboard.GetState();
            for (int button = 0; button < ButtonKeys.Length; button++)
            {
                bool pressed = ButtonKeys[button] != Keys.None && keyboard.IsKeyDown(ButtonKeys[button]);
                SDL_JoystickSetVirtualButton(Joystick, button, (byte)(pressed ? 1 : 0));
            }
        }
    }
}
