/*
 * Update must run once a frame before any query: it moves the current snapshot into
 * prevKeyboardState and reads the keyboard, so WasKeyPressed is true only in a key's first down
 * frame, while IsHoldingKey stays true for as long as the key is down.
 */
using Microsoft.Xna.Framework.Input;

namespace BriviVan
{
    /// <summary>
    /// The keyboard of this frame and of the last one.
    /// </summary>
    public class KeyboardHandler
    {
        #region Fields
        private KeyboardState prevKeyboardState;
        private KeyboardState keyboardState;
        #endregion

        #region Methods
        public void Update()
        {
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
        }

        public bool IsHoldingKey(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        public bool WasKeyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyUp(key);
        }
        #endregion
    }
}
