/*
 * Registers itself as the InputHandler service and as ASLibrary.Input's handler when built, so it
 * must exist before any GameState, whose constructor fetches it from the services. Each Update
 * moves this frame's pad and keyboard snapshots into the previous ones and reads new ones, and
 * every WasPressed overload compares the two.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BriviVan
{
    /// <summary>
    /// Reads the keyboard and the four pads once a frame, before the states update. A press
    /// counts only in the frame in which it is new; a player index of -1 reads no pad.
    /// </summary>
    public class InputHandler : GameComponent
    {
        #region Fields
        private const int MAX_PLAYERS = 4;
        private bool bAllowsExiting;

        public KeyboardHandler KeyboardState = new KeyboardHandler();
        public GamePadState[] GamePads = new GamePadState[MAX_PLAYERS];
        private GamePadState[] prevGamePads = new GamePadState[MAX_PLAYERS];
        #endregion

        #region Initialization
        public InputHandler(Game game, bool allowsExiting) : base(game)
        {
            bAllowsExiting = allowsExiting;
            game.Services.AddService(typeof(InputHandler), this);
            ASLibrary.Input.Handler = this;
        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime)
        {
            KeyboardState.Update();
            for (int i = 0; i < MAX_PLAYERS; i++)
            {
                // Copying before reading is what lets WasPressed see a change: a button down in
                // this frame and up in the last gives true, and it stays false on every later
                // frame while the button is held.
                prevGamePads[i] = GamePads[i];
                GamePads[i] = GamePad.GetState((PlayerIndex)i);
            }

            if (bAllowsExiting && WasPressed(0, Buttons.Back, Keys.Escape))
            {
                Game.Exit();
            }
            base.Update(gameTime);
        }
        #endregion

        #region Methods
        public bool WasPressed(int iPlayer, Buttons button, Keys key)
        {
            return KeyboardState.WasKeyPressed(key) || WasPressed(iPlayer, button);
        }

        /// <summary>
        /// iPlayer is not read here; only the keyboard counts.
        /// </summary>
        public bool WasPressed(int iPlayer, Keys key)
        {
            return KeyboardState.WasKeyPressed(key);
        }

        public bool WasPressed(int iPlayer, Buttons button)
        {
            // iPlayer must also be below MAX_PLAYERS, the size of both pad arrays.
            if (iPlayer < 0)
            {
                return false;
            }
            return GamePads[iPlayer].IsButtonDown(button) && prevGamePads[iPlayer].IsButtonUp(button);
        }
        #endregion
    }
}
