/*
 * Confirmation screen that draws one full texture and answers two inputs. Confirming pushes
 * ThanksPlayingState; cancelling pops this state, so the screen that pushed it, such as
 * StartMenuState, is current again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ASLibrary;

namespace PuzzleDrop
{
    sealed public class SureExitState : BaseGameState, ISureExitState
    {
        #region Fields

        GameObject goTexture;

        #endregion

        #region Initialization

        public SureExitState(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(ISureExitState), this);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {

            if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A) ||
                        Input.WasPressed(OurGame.gc.iCurrentPlayer, Keys.Enter))
            {
                // Pushed on top of this prompt rather than replacing it.
                GameManager.PushState(OurGame.ThanksPlayingState.Value);
            }

            if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back, Keys.Escape) ||
                        Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B))
            {
                // Popping returns to the state that pushed this prompt, which is StartMenuState
                // when the prompt was reached from the menu.
                GameManager.PopState();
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
            goTexture = new GameObject(Content.Load<Texture2D>("Textures\\SureExit"));
        }

        #endregion
    }
}
