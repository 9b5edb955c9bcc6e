using BriviVan;
using Microsoft.Xna.Framework.Input;

namespace ASLibrary
{
    /// <summary>
    /// Static face of the game's one InputHandler, which hands itself in when it is built.
    /// </summary>
    public static class Input
    {
        public static InputHandler Handler;

        public static GamePadState[] GamePads
        {
            get { return Handler.GamePads; }
        }

        public static KeyboardHandler KeyboardState
        {
            get { return Handler.KeyboardState; }
        }

        public static bool WasPressed(int iPlayer, Buttons button, Keys key)
        {
            return Handler.WasPressed(iPlayer, button, key);
        }

        public static bool WasPressed(int iPlayer, Buttons button)
        {
            return Handler.WasPressed(iPlayer, button);
        }
    }
}
