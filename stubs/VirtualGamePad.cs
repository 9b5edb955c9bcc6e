// Stand-in for a game pad on machines that have none: an SDL virtual game controller, which
// MonoGame then reports as the connected pad of player one, so the keyboard can play.
using System.Runtime.InteropServices;

namespace PuzzleDrop
{
    public static class VirtualGamePad
    {
        private const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        /// <summary>
        /// Call once SDL is up (after the Game is built) and before Run.
        /// </summary>
        public static int Attach()
        {
            return SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 1);
        }
    }
}
