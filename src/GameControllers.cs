/*
 * Tracks which controller slot drives the menus. DetermineController scans slots 0 to 3 and stores
 * the first slot whose gamepad has A, B or Back down. The keyboard keys A, Enter, B and Escape are
 * tested in every pass, including the first, so a keyboard press always picks slot 0. When nothing
 * is pressed the index ends at -1, which callers treat as no active player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace PuzzleDrop
{
    public class GameControllers
    {
        /// <summary>
        /// -1 means no controller is chosen; otherwise it is 0 to 3, used as a PlayerIndex.
        /// </summary>
        public int iCurrentPlayer = -1;
        private GamePadState gamePadState;
        private KeyboardState keyBoardState;

        private void GetStates()
        {
            gamePadState = GamePad.GetState((PlayerIndex)iCurrentPlayer);
            keyBoardState = Keyboard.GetState();
        }

        public void DetermineController()
        {
            for (int i = 0; i < 4; i++)
            {
                //If NoPlayer then see if any Gamer/PC presses any Key
                if (GamePad.GetState((PlayerIndex)i).Buttons.A == ButtonState.Pressed ||
                    Keyboard.GetState().IsKeyDown(Keys.A) ||
                    Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    iCurrentPlayer = i;
                    break;
                }
                else if (GamePad.GetState((PlayerIndex)i).Buttons.B == ButtonState.Pressed ||
                        GamePad.GetState((PlayerIndex)i).Buttons.Back == ButtonState.Pressed ||
                        Keyboard.GetState().IsKeyDown(Keys.B) ||
                        Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    iCurrentPlayer = i;
                    break;
                }
                // Reset on each slot that shows no press, so a scan that finds nothing leaves -1
                // rather than the previous choice.
                iCurrentPlayer = -1;
            }
        }
    }
}
