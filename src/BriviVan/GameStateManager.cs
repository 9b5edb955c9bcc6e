using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace BriviVan
{
    /// <summary>
    /// The stack of screens: the state on top is the current one, and each pushed state draws
    /// over the states below it.
    /// </summary>
    public class GameStateManager : GameComponent
    {
        #region Fields
        private Stack<GameState> stStates = new Stack<GameState>();

        public event EventHandler OnStateChange;
        #endregion

        #region Initialization
        public GameStateManager(Game game) : base(game)
        {
            game.Services.AddService(typeof(GameStateManager), this);
        }
        #endregion

        #region Properties
        public GameState State
        {
            get { return stStates.Count > 0 ? stStates.Peek() : null; }
        }
        #endregion

        #region Methods
        public void PushState(GameState newState)
        {
            newState.DrawOrder = stStates.Count;
            stStates.Push(newState);
            Game.Components.Add(newState);
            RaiseStateChange();
        }

        public void PopState()
        {
            Game.Components.Remove(stStates.Pop());
            RaiseStateChange();
        }

        /// <summary>
        /// Empties the stack, then makes the given state the only one.
        /// </summary>
        public void ChangeState(GameState newState)
        {
            while (stStates.Count > 0)
            {
                Game.Components.Remove(stStates.Pop());
            }
            PushState(newState);
        }

        private void RaiseStateChange()
        {
            if (OnStateChange != null)
            {
                OnStateChange(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
