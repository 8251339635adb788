// A stand-in for a gamepad: these machines have none, so SDL's own virtual joystick, declared a
// game controller, plays one with its Back button held down.
using System;
using System.Runtime.InteropServices;

namespace AnimatedSprite.Tests
{
    public static class VirtualGamePad
    {
        #region SDL

        private const string Sdl = "libSDL2-2.0.so.0";

        [StructLayout(LayoutKind.Sequential)]
        private struct VirtualJoystickDesc
        {
            public ushort Version, Type, AxisCount, ButtonCount, HatCount, VendorId, ProductId, Padding;
            public uint ButtonMask, AxisMask;
            public IntPtr Name, UserData, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLed, SendEffect;
        }

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        #endregion

        // SDL maps the buttons of a virtual game controller in its own order, where Back is 4.
        private const int BackButton = 4;

        /// <summary>
        /// Attaches a game controller to SDL, which must already be up, and holds its Back button.
        /// </summary>
        public static bool HoldBack()
        {
            var desc = new VirtualJoystickDesc
            {
                Version = 1,
                Type = 1, // a game controller
                ButtonCount = BackButton + 1,
                ButtonMask = (1u << (BackButton + 1)) - 1
            };
            var joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtualEx(ref desc));
            return joystick != IntPtr.Zero && SDL_JoystickSetVirtualButton(joystick, BackButton, 1) == 0;
        }
    }
}
