/*
 * Shows a still About screen drawn from one texture. A, B or Enter from the current controller
 * pops this state, returning to whatever state lies beneath it. Back or Escape pushes the exit
 * confirmation on top instead. The state registers itself as the IAboutUsState service, loads its
 * texture in LoadContent and draws into the game's shared SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using BriviVan;

namespace PuzzleDrop
{
    public sealed class AboutUsState : BaseGameState, IAboutUsState
    {
        #region Fields
        /// <summary>
        /// Holds the AboutUs texture with the position and tint that Draw uses; it stays null until
        /// LoadContent runs.
        /// </summary>
        private GameObject goTexture;

        #endregion

        #region Initialization

        public AboutUsState(Game game) : base(game) 
        {
            game.Services.AddService(typeof(IAboutUsState), this);
        }

        public override void Update(GameTime gameTime)
        {
            if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A) ||
                    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B) ||
                    Input.WasPressed(OurGame.gc.iCurrentPlayer, Keys.Enter))
            {
                GameManager.PopState();
            }

            if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back, Keys.Escape))
            {
                // Pushed rather than swapped, so this screen stays on the stack beneath the
                // confirmation.
                GameManager.PushState(OurGame.SureExitState.Value);
            }


                base.Update(gameTime);


        }

        public override void Draw(GameTime gameTime)
        {
            // There is no Begin or End here because Game1.Draw wraps every component's drawing in
            // one SpriteBatch.Begin/End pair.
            OurGame.SpriteBatch.Draw(goTexture.texture, goTexture.vPosition, goTexture.cColor);

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            goTexture = new GameObject(Content.Load<Texture2D>(@"Textures\\AboutUs"));
        }
#endregion
    }
}
