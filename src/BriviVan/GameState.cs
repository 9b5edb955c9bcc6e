using System;
using Microsoft.Xna.Framework;

namespace BriviVan
{
    /// <summary>
    /// One screen of the game. The GameStateManager adds it to the game's components while it is
    /// on the stack; only the state on top is enabled and visible unless a state says otherwise.
    /// </summary>
    public class GameState : DrawableGameComponent
    {
        #region Fields
        protected InputHandler Input;
        protected GameStateManager GameManager;
        #endregion

        #region Initialization
        public GameState(Game game) : base(game)
        {
            Input = (InputHandler)game.Services.GetService(typeof(InputHandler));
            GameManager = (GameStateManager)game.Services.GetService(typeof(GameStateManager));
            GameManager.OnStateChange += StateChanged;
        }
        #endregion

        #region Properties
        public GameState Value
        {
            get { return this; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Raised for every state whenever the stack changes.
        /// </summary>
        protected virtual void StateChanged(object sender, EventArgs e)
        {
            bool bCurrent = GameManager.State == Value;
            Enabled = bCurrent;
            Visible = bCurrent;
        }
        #endregion
    }
}
