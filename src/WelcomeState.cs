/*
 * Runs the title screen. It plays looping intro music, draws a background and animates 75
 * half-scale puzzle pieces that bounce around the screen and off the logo area, each appearing
 * with a random tint at a fixed interval. Every update it asks GameControllers which slot is
 * pressing. Once a slot is found, A or Enter queues the start screen and pushes the loading state,
 * while B, Back or Escape pushes the exit confirmation. Pieces are created in LoadContent, moved
 * and bounced in Update, and revealed in Draw.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;



namespace PuzzleDrop
{
    public sealed class WelcomeState : BaseGameState, IWelcomeState
    {
        #region Constants
        private const int NUMBERPIECES = 75;
        private const float SCALEPIECES = .5f;
        /// <summary>
        /// Frames between revealing hidden pieces, counted down in Draw.
        /// </summary>
        private const int DELAYTIME = 15;
        #endregion

        #region Fields
        private GameObject goBackground;

        private goIntroPieces[] goPuzzlePieces;

        /// <summary>
        /// The logo area in screen pixels, x from 451 to 879 and y from 338 to 427. Pieces are
        /// placed outside it and turn around when they touch it.
        /// </summary>
        private Rectangle rCompanyLogo = new Rectangle(451, 338, 428, 89);
        private int DelayCounter = DELAYTIME;
        /// <summary>
        /// Reused for each revealed piece. Only R, G and B are rerolled, so alpha stays at White's
        /// 255.
        /// </summary>
        private Color lastColor = Color.White;
        private bool bGettingScores;
        #endregion

        private Random random = new Random();

        #region Initilization
        public WelcomeState(Game game) : base(game) 
        {
            game.Services.AddService(typeof(IWelcomeState), this);
        }

        private void DetermineController()
        {
            // Rescans on every update. On frames with nothing held the index is -1 and the checks
            // below are skipped, so input here only counts when the scan sees a press.
            OurGame.gc.DetermineController();
            //If a gamepad is active, we can do things, otherwise, don't do anything
            if (OurGame.gc.iCurrentPlayer >= 0)
            {
                //ONLY go to LoadingState from here
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A) ||
                    Input.WasPressed(OurGame.gc.iCurrentPlayer, Keys.Enter))
                {
                    // Tells LoadingState which screen to load next.
                    OurGame.iNextLoadingState = (int)eLoadingStates.Start;
                    // Pushed so the welcome screen stays on the stack beneath the loading screen.
                    GameManager.PushState(OurGame.LoadingState.Value);
                }

                //Determine which Key these maybe then check escape
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B) ||
                        Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back, Keys.Escape))
                {
                    GameManager.PushState(OurGame.SureExitState.Value);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            DetermineController();
            // Runs after input handling; only pieces that have already been revealed move.
            CheckPuzzlePieceLocations();


                base.Update(gameTime);


        }

        public override void Draw(GameTime gameTime)
        {
            OurGame.SpriteBatch.Draw(goBackground.texture, goBackground.vPosition, goBackground.cColor);
            // Counts down once per drawn frame. When it reaches zero, the next hidden piece in
            // array order is revealed and the count restarts, so pieces appear one every 15
            // frames.
            DelayCounter--;
            foreach (goIntroPieces goIP in goPuzzlePieces)
            {
                if (goIP.bAlive)
                    OurGame.SpriteBatch.Draw(goIP.texture, goIP.vPosition, null, goIP.cColor, goIP.fRotation, goIP.vCenter, goIP.fScale, SpriteEffects.None, 0f);
                else
                    if (DelayCounter <= 0)
                    {
                        goIP.bAlive = true;
                        // Next(0, 255) excludes 255, so each channel is 0 to 254.
                        lastColor.R = (byte)random.Next(0, 255);
                        lastColor.G = (byte)random.Next(0, 255);
                        lastColor.B = (byte)random.Next(0, 255);
                        

                        
                        goIP.cColor = lastColor;
                        // Resetting here means at most one piece is revealed per frame.
                        DelayCounter = DELAYTIME;
                    }
            }

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            goBackground = new GameObject(Content.Load<Texture2D>(@"Textures\\Welcome1"));
            OurGame.LoadSound(@"Sounds\MP3s\Intro1");
            MediaPlayer.Play(OurGame.song);
            MediaPlayer.IsRepeating = true;

            LoadPuzzlePieces();
        }
#endregion

        #region Methods
        private void LoadPuzzlePieces()
        {
            goPuzzlePieces = new goIntroPieces[NUMBERPIECES];
            float fAdjust = 0f;
            for (int i = 0; i < NUMBERPIECES; i++)
            {
                goPuzzlePieces[i] = new goIntroPieces(Content.Load<Texture2D>(@"Textures\\SinglePiece"));

                // Each axis direction is 0 or 1; goIntroPieces decides how that maps to movement.
                goPuzzlePieces[i].vDirection.X = random.Next(0, 2);
                goPuzzlePieces[i].vDirection.Y = random.Next(0, 2);
                //force a random starting rotation between 0 and 1
                fAdjust = random.Next(0, 999);
                // Next(0, 999) gives 0 to 998, so the starting rotation is 0 to 0.998 radians.
                fAdjust /= 1000;
                goPuzzlePieces[i].fRotation = fAdjust;
                // 0 or 1, choosing the spin direction that ContinueRotating uses.
                goPuzzlePieces[i].iRotationDirection = random.Next(0, 2);
                goPuzzlePieces[i].fScale = SCALEPIECES;

                // Repeats until rTextureBox no longer intersects the logo, so no piece starts on
                // top of it.
                do
                {
                    // Picks a point in the middle third of the screen. At 1280 by 720, X runs from
                    // about 427 to 852 and Y from 240 to 479.
                    goPuzzlePieces[i].vPosition = new Vector2(random.Next(0, (int)OurGame.vViewportSize.X/3),random.Next(0,(int)OurGame.vViewportSize.Y/3));
                    goPuzzlePieces[i].vPosition = goPuzzlePieces[i].vPosition + new Vector2(OurGame.vViewportSize.X/3,OurGame.vViewportSize.Y/3);
                }
                while (goPuzzlePieces[i].rTextureBox.Intersects(rCompanyLogo));
            }
        }

        private void CheckPuzzlePieceLocations()
        {
            //Determine whether they are hitting and go randomly from there.
            foreach (goIntroPieces goIP in goPuzzlePieces)
            {
                if (goIP.bAlive)
                {
                    // Each piece moves first, then bounces against the background bounds and the
                    // logo, then spins.
                    goIP.ContinueMoving();
                    //Bump against stuff
                    goIP.CheckIntersectionForDirection(goBackground.rTextureBox);
                    if (goIP.rTextureBox.Intersects(rCompanyLogo))
                    {
                        goIP.ChangeDirection();
                    }
                    goIP.ContinueRotating();
                }
            }
        }
#endregion

    }
}
