/*
 * Draws one loading texture and, on the next update, hands control to the state that
 * OurGame.iNextLoadingState names, either the start menu or play. Callers such as StartMenuState
 * set that field and then switch to this state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ASLibrary;

namespace PuzzleDrop
{
    sealed public class LoadingState : BaseGameState, ILoadingState
    {
        #region Fields

        GameObject goTexture;

        #endregion

        #region Initialization

        public LoadingState(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(ILoadingState), this);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Any value besides Start or Play only runs the base update, so the loading texture
            // keeps being drawn.
            switch (OurGame.iNextLoadingState)
            {
                case (int)eLoadingStates.Start:
                    // The score table is built here, before the start menu is entered, because
                    // StartMenuState draws from OurGame.gsScores every frame.
                    OurGame.gsScores = new GameScores(new Vector2(667, 348), 0.8f, (PlayerIndex)OurGame.gc.iCurrentPlayer);
                    GameManager.ChangeState(OurGame.StartMenuState.Value);
                    break;
                case (int)eLoadingStates.Play:
                    GameManager.ChangeState(OurGame.PlayState.Value);
                    break;
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            OurGame.SpriteBatch.Draw(goTexture.texture, goTexture.vPosition, goTexture.cColor);
            base.Draw(gameTime);
        }
        #endregion

        #region Load

        protected override void LoadContent()
        {
            goTexture = new GameObject(Content.Load<Texture2D>("Textures\\\\Loading"));
        }

        #endregion
    }
}
