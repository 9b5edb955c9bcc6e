/*
 * Closing screen shown before the game exits. It draws one texture and exits when the current
 * player presses Back, Escape or A, or after a fixed number of drawn frames. In trial mode it
 * opens the Marketplace once, for a gamer who is signed in to Live and allowed to buy content.
 * While the Guide overlay is visible, input is ignored and the countdown stops.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using BriviVan;

namespace PuzzleDrop
{
    public sealed class ThanksPlayingState : BaseGameState, IThanksPlayingState 
    {

        /// <summary>
        /// Counts Draw calls before the automatic exit, not seconds, and only drops while the Guide
        /// is hidden.
        /// </summary>
        private const int DELAY_COUNTER = 180;
        #region Fields
        GameObject goTexture;
        private int DelayCounter = DELAY_COUNTER;
        /// <summary>
        /// Stops the Marketplace from opening again on later frames.
        /// </summary>
        private bool bDoneOnce;
        #endregion

        #region Initialization
        // class constructor
        public ThanksPlayingState(Game game) : base(game) 
        {
            game.Services.AddService(typeof(IThanksPlayingState), this);
        }


        #endregion


        public override void Update(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back, Keys.Escape) ||
                     Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A))
                {
                    OurGame.Exit();
                }

                if (Guide.IsTrialMode && !bDoneOnce)
                {
                    // Casts the chosen controller index to PlayerIndex to look up that slot's
                    // gamer.
                    SignedInGamer currentGamer = Gamer.SignedInGamers[(PlayerIndex)OurGame.gc.iCurrentPlayer];
                    if (currentGamer != null && currentGamer.IsSignedInToLive && currentGamer.Privileges.AllowPurchaseContent)
                    {
                        Guide.ShowMarketplace((PlayerIndex)OurGame.gc.iCurrentPlayer);
                        bDoneOnce = true;
                    }
                }
            }



            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            OurGame.SpriteBatch.Draw(goTexture.texture, goTexture.vPosition, goTexture.cColor);
            if (!Guide.IsVisible)
            {
                // Counting in Draw ties the timeout to drawn frames, giving 180 frames before
                // Exit.
                DelayCounter--;
                if (DelayCounter == 0)
                {
                    OurGame.Exit();
                }
            }
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            goTexture = new GameObject(Content.Load<Texture2D>(@"Textures\ThanksPlaying"));
        }
    }

}
