/*
 * Runs the start menu. It draws the background, three option rows, a preview and name of the
 * selected puzzle, the high-score table and, in trial mode, the trial notice and purchase
 * overlays. Each frame Update reads the current player's input. While the overlays are open it
 * drives only them; otherwise it moves between option lines, changes options, browses puzzles, or
 * leaves for the exit prompt, the about screen or the loading state. Option choices are written to
 * OurGame.optOptions, while the option row objects keep what is drawn; LoadContent resets both to
 * matching defaults.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ASLibrary;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace PuzzleDrop
{
    sealed public class StartMenuState : BaseGameState, IStartMenuState
    {
        #region Fields

        const int MAX_TRIAL_PUZZLES = 1;
        /// <summary>
        /// Puzzle indices run 0..11.
        /// </summary>
        const int MAX_PUZZLES = 12;

        /// <summary>
        /// Option lines are 0 rotation, 1 background and 2 sounds; Update keeps
        /// OurGame.optOptions.iOptionLine inside 0 to NUMBER_OPTIONS - 1.
        /// </summary>
        const int NUMBER_OPTIONS = 3;

        GameObject goBackground;

        /// <summary>
        /// Trial overlays: a cover over locked puzzle previews, the purchase prompt and the sign-in
        /// notice, all drawn only in trial mode.
        /// </summary>
        GameObject goTrialPuzzleCover;
        GameObject goBuyMeMenu;
        GameObject goTrailNeedSignin;

        GameObject goCurrentPuzzle;
        GamePuzzle gpGamePuzzle = new GamePuzzle();
        /// <summary>
        /// Shared by the puzzle preview and the trial cover, so the cover lands exactly over the
        /// preview.
        /// </summary>
        Vector2 vSMALL_PUZZLE_LOCATION = new Vector2(813, 118);
        Vector2 vPuzzleName_Location = new Vector2(813, 257);

        OptionsYesNo optRotation;
        OptionsBackground optBackground;
        OptionsSounds optSounds;

        SpriteFont fontHighScore;
        SpriteFont fontTrialMode;
        Vector2 vTrialModeText = new Vector2(536, 183);
        SpriteFont fontPuzzleName;

        /// <summary>
        /// bShowingPurchMenu routes Update to the purchase overlay's input; bShowingSignIn is
        /// raised when that overlay cannot open the marketplace for the current player.
        /// </summary>
        bool bShowingPurchMenu;
        bool bShowingSignIn;


        /// <summary>
        /// Menu click sounds; PlayMenuChange picks between them by the sounds option.
        /// </summary>
        SoundEffect seMenuChangeSound;
        SoundEffect seMenuChangeSlowSound;

        #endregion

        #region Initialization

        public StartMenuState(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IStartMenuState), this);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            SignedInGamer gamer;

            // While the purchase overlay is up, menu input is ignored and only A or Enter and B
            // are read.
            if (bShowingPurchMenu)
            {
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.Enter))
                {
                    // Purchasing needs a signed-in gamer at this player index who is signed in to
                    // Live and allowed to purchase content; failing any of these shows the sign-in
                    // notice instead of the marketplace.
                    gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(PlayerIndex)OurGame.gc.iCurrentPlayer];
                    if (gamer == null)
                    {
                        bShowingSignIn = true;
                    }
                    else if (!gamer.IsSignedInToLive)
                    {
                        bShowingSignIn = true;
                    }
                    else if (!gamer.Privileges.AllowPurchaseContent)
                    {
                        bShowingSignIn = true;
                    }
                    else
                    {
                        bShowingSignIn = false;
                        Guide.ShowMarketplace((PlayerIndex)OurGame.gc.iCurrentPlayer);
                        bShowingPurchMenu = false;
                    }
                    // When the sign-in notice is raised, the B check below is skipped for this
                    // frame, so both overlays stay open until B is pressed on a later frame.
                    if (bShowingSignIn)
                    {
                        base.Update(gameTime);
                        return;
                    }
                }
                // B closes both overlays at once and returns to normal menu input.
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B))
                {
                    bShowingPurchMenu = false;
                    bShowingSignIn = false;
                }
            }
            else
            {
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back, Keys.Escape) ||
                        Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B))
                {
                    // Pushed rather than changed, so SureExitState can pop back to this menu.
                    GameManager.PushState(OurGame.SureExitState.Value);
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A) ||
                    Input.WasPressed(OurGame.gc.iCurrentPlayer, Keys.Enter))
                {
                    //if in preview then exit through store
                    if (Guide.IsTrialMode && (OurGame.currentPuzzle > 1))
                    {
                        // Puzzles 0 and 1 are playable in trial mode, matching the on-screen
                        // notice; any higher index opens the purchase overlay instead of starting
                        // play.
                        bShowingPurchMenu = true;
                        base.Update(gameTime);
                        return;
                    }
                    else
                    {
                        if (OurGame.paused)
                        {
                            OurGame.paused = false;
                        }

                        // Menu music is stopped before play only when a sound setting other than
                        // None is active.
                        if (OurGame.optOptions.iSounds != (int)eSounds.None)
                        {
                            OurGame.StopSound();
                        }

                        // LoadingState reads this value on its next update and switches to
                        // PlayState.
                        OurGame.iNextLoadingState = (int)eLoadingStates.Play;
                        GameManager.ChangeState(OurGame.LoadingState.Value);
                    }
                }
                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.X, Keys.X))
                {
                    GameManager.PushState(OurGame.AboutUsState.Value);
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickRight, Keys.Right) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickRight) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadRight))
                {
                    // Right input passes kLeft and left input passes kRight, so pressing right
                    // moves the background row from Light to None and the sounds row from Upbeat
                    // to None.
                    ChangeOption((int)eDirection.kLeft);
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickLeft, Keys.Left) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickLeft) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadLeft))
                {
                    ChangeOption((int)eDirection.kRight);
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickDown, Keys.Down) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickDown) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadDown))
                {
                    // This bound check keeps the line at most 2; ChangeOptionLine itself does not
                    // clamp.
                    if ((OurGame.optOptions.iOptionLine + 1) < NUMBER_OPTIONS)
                    {
                        ChangeOptionLine(OurGame.optOptions.iOptionLine, +1);
                    }
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickUp, Keys.Up) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickUp) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadUp))
                {
                    // Likewise keeps the line at 0 or above.
                    if ((OurGame.optOptions.iOptionLine - 1) >= 0)
                    {
                        ChangeOptionLine(OurGame.optOptions.iOptionLine, -1);
                    }
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Y, Keys.Y) ||
    Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightTrigger))
                {

                    // Wraps from 11 back to 0: 11 + 1 is not below 12, so puzzle 0 is loaded.
                    if (OurGame.currentPuzzle + 1 < MAX_PUZZLES)
                    {
                        OurGame.currentPuzzle = OurGame.currentPuzzle + 1;
                    }
                    else
                    {
                        OurGame.currentPuzzle = 0;
                    }
                    LoadPuzzle(OurGame.currentPuzzle);
                }

                if (Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftTrigger))
                {
                    // Wraps from 0 to MAX_PUZZLES - 1, that is 11.
                    if (OurGame.currentPuzzle - 1 >= 0)
                    {
                        OurGame.currentPuzzle = OurGame.currentPuzzle - 1;
                    }
                    else
                    {
                        OurGame.currentPuzzle = MAX_PUZZLES - 1;
                    }
                    LoadPuzzle(OurGame.currentPuzzle);
                }

            }
            base.Update(gameTime);
        }
        /// <summary>
        /// Applies a left or right press to the focused option line and stores the result in
        /// OurGame.optOptions; the rotation row is called without a direction. While
        /// ChangeOptionLine keeps the focused row highlighted, the option classes step to a new
        /// choice rather than return their fallback.
        /// </summary>
        private void ChangeOption(int direction)
        {
            switch (OurGame.optOptions.iOptionLine)
            {
                case 0:
                    OurGame.optOptions.iRotation = (int)optRotation.ChangeActiveOption();
                    break;
                case 1:
                    OurGame.optOptions.iBackground = (int)optBackground.ChangeActiveOption(direction);
                    break;
                case 2:
                    OurGame.optOptions.iSounds = (int)optSounds.ChangeActiveOption(direction);
                    // Changing the sounds row also swaps the menu music: None stops it, and Soft
                    // and Upbeat load their own tracks.
                    if (OurGame.optOptions.iSounds == (int)eSounds.None)
                    {
                        OurGame.StopSound();
                    }
                    if (OurGame.optOptions.iSounds == (int)eSounds.Soft)
                    {
                        OurGame.LoadSound("Sounds\\MP3s\\Menu1_Slow");
                    }
                    if (OurGame.optOptions.iSounds == (int)eSounds.Upbeat)
                    {
                        OurGame.LoadSound("Sounds\\MP3s\\Menu1");
                    }

                    break;
                default:
                    break;
            }
            // Played after the change, so the click already matches the newly chosen sound setting
            // and is silent when None was just chosen.
            PlayMenuChange();
        }
        private void ChangeOptionLine(int oldLine, int change)
        {

            switch (OurGame.optOptions.iOptionLine)
            {
                case 0:
                    optRotation.ChangeActiveLine();
                    break;
                case 1:
                    optBackground.ChangeActiveLine();
                    break;
                case 2:
                    optSounds.ChangeActiveLine();
                    break;
                default:
                    break;

            }


            // The index must change between the two switches; updating it first would toggle the
            // new row twice and leave the old one highlighted.
            OurGame.optOptions.iOptionLine = OurGame.optOptions.iOptionLine + change;

            switch (OurGame.optOptions.iOptionLine)
            {
                case 0:
                    optRotation.ChangeActiveLine();
                    break;
                case 1:
                    optBackground.ChangeActiveLine();
                    break;
                case 2:
                    optSounds.ChangeActiveLine();
                    break;
                default:
                    break;
            }
            PlayMenuChange();
        }




        public override void Draw(GameTime gameTime)
        {

            OurGame.SpriteBatch.Draw(goBackground.texture, goBackground.vPosition, goBackground.cColor);

            OurGame.SpriteBatch.Draw(optRotation.GetActiveTexture(), optRotation.vPosition, optRotation.cColor);

            Vector2 vShadowPosition = new Vector2(0, 0);
            // Extra per-choice x offsets are added after the highlight shift from vPosition; only
            // EmbossedWB moves, 40 pixels left.
            switch (OurGame.optOptions.iBackground)
            {
                case (int)eBackgrounds.EmbossedWB:
                    vShadowPosition = new Vector2(-40, 0);
                    break;
                case (int)eBackgrounds.Embossed:
                    vShadowPosition = new Vector2(0, 0);
                    break;
                case (int)eBackgrounds.Light:
                case (int)eBackgrounds.None:
                    vShadowPosition = new Vector2(0, 0);
                    break;
            }
            OurGame.SpriteBatch.Draw(optBackground.GetActiveTexture(), optBackground.vPosition + vShadowPosition, optBackground.cColor);

            // None and Soft on the sounds row are nudged 24 and 28 pixels right, and Upbeat stays
            // in place.
            switch (OurGame.optOptions.iSounds)
            {
                case (int)eSounds.None:
                    vShadowPosition = new Vector2(24, 0);
                    break;
                case (int)eSounds.Soft:
                    vShadowPosition = new Vector2(28, 0);
                    break;
                case (int)eSounds.Upbeat:
                    vShadowPosition = new Vector2(0, 0);
                    break;
            }
            OurGame.SpriteBatch.Draw(optSounds.GetActiveTexture(), optSounds.vPosition + vShadowPosition, optSounds.cColor);

            // Preview and name come from the last LoadPuzzle call.
            OurGame.SpriteBatch.Draw(goCurrentPuzzle.texture, goCurrentPuzzle.vPosition, goCurrentPuzzle.cColor);

            OurGame.SpriteBatch.DrawString(fontPuzzleName,
                                gpGamePuzzle.sPuzzle_Name,
                                vPuzzleName_Location,
                                Color.White);

            DrawHighScores();

            if (Guide.IsTrialMode)
            {

                // Both notice lines are drawn at 0.7 scale in the score colour; the second sits
                // one scaled line below, using fontHighScore's line spacing.
                OurGame.SpriteBatch.DrawString(fontTrialMode,
                                    "Only two puzzles available",
                                    vTrialModeText,
                                    OurGame.gsScores.cColor, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                OurGame.SpriteBatch.DrawString(fontTrialMode,
                                       "     in trial mode",
                                       vTrialModeText + new Vector2(0, fontHighScore.LineSpacing * 0.7f),
                                                OurGame.gsScores.cColor, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);


                // Puzzles above 1 are locked in trial mode, so their preview is covered.
                if (OurGame.currentPuzzle > 1)
                {
                    OurGame.SpriteBatch.Draw(goTrialPuzzleCover.texture, goTrialPuzzleCover.vPosition, goTrialPuzzleCover.cColor);
                }

                // The overlays are drawn only inside this trial-mode block and after the cover, so
                // they sit above it; the sign-in notice is drawn last.
                if (bShowingPurchMenu)
                {
                    OurGame.SpriteBatch.Draw(goBuyMeMenu.texture, goBuyMeMenu.vPosition, goBuyMeMenu.cColor);
                }
                if (bShowingSignIn)
                {
                    OurGame.SpriteBatch.Draw(goTrailNeedSignin.texture, goTrailNeedSignin.vPosition, goTrailNeedSignin.cColor);
                }


            }
            base.Draw(gameTime);
        }

        protected override void StateChanged(Object sender, EventArgs e)
        {
            base.StateChanged(sender, e);

            // After the base handling, Visible is forced on whenever another state is current, so
            // this menu keeps being drawn while a state such as SureExitState or AboutUsState is
            // current.
            if (GameManager.State != Value)
            {
                Visible = true;
            }
        }


        #endregion

        #region Load

        protected override void LoadContent()
        {

            goBackground = new GameObject(Content.Load<Texture2D>("Textures\\Menu1"));

            goTrialPuzzleCover = new GameObject(Content.Load<Texture2D>("Textures\\TrialModePuzzleCover"), vSMALL_PUZZLE_LOCATION);
            goBuyMeMenu = new GameObject(Content.Load<Texture2D>("Textures\\TriallikeToPurchMenu"), new Vector2(698, 338));
            goTrailNeedSignin = new GameObject(Content.Load<Texture2D>("Textures\\TrailNeedAccount"), new Vector2(680, 112));


            //Options Menu
            OurGame.optOptions.iOptionLine = 0;
            OurGame.optOptions.iRotation = (int)eRotation.No;
            OurGame.optOptions.iBackground = (int)eBackgrounds.Light;
            OurGame.optOptions.iSounds = (int)eSounds.Upbeat;

            //rotation
            optRotation = new OptionsYesNo();
            optRotation.txYesNormal = Content.Load<Texture2D>("Textures\\\\Buttons\\\\menuYes");
            optRotation.txYesActive = Content.Load<Texture2D>("Textures\\\\Buttons\\\\menuYes_Highlighted");
            optRotation.txNoNormal = Content.Load<Texture2D>("Textures\\\\Buttons\\\\menuNo");
            optRotation.txNoActive = Content.Load<Texture2D>("Textures\\\\Buttons\\\\menuNo_Highlighted");
            optRotation.vPosition = new Vector2(505, 284);
            optRotation.iActive = (int)eRotation.No * 2 + 1;


            //Background
            optBackground = new OptionsBackground();
            optBackground.txNoneNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuNone");
            optBackground.txNoneActive = Content.Load<Texture2D>("Textures\\Buttons\\menuNone_Highlighted");
            optBackground.txLightNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuLight");
            optBackground.txLightActive = Content.Load<Texture2D>("Textures\\Buttons\\menuLight_Highlighted");
            optBackground.txEmbossedNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuEmbossed");
            optBackground.txEmbossedActive = Content.Load<Texture2D>("Textures\\Buttons\\menuEmbossed_Highlighted");
            optBackground.txEmbossedWBNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuEmbossedWB");
            optBackground.txEmbossedWBActive = Content.Load<Texture2D>("Textures\\Buttons\\menuEmbossedWB_Highlighted");
            optBackground.vPosition = new Vector2(496, 369);
            optBackground.iActive = (int)eBackgrounds.Light * 2;

            //Sounds
            optSounds = new OptionsSounds();
            optSounds.txNoneNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuNone");
            optSounds.txNoneActive = Content.Load<Texture2D>("Textures\\Buttons\\menuNone_Highlighted");
            optSounds.txUpbeatNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuUpbeat");
            optSounds.txUpbeatActive = Content.Load<Texture2D>("Textures\\Buttons\\menuUpbeat_Highlighted");
            optSounds.txSoftNormal = Content.Load<Texture2D>("Textures\\Buttons\\menuSoft");
            optSounds.txSoftActive = Content.Load<Texture2D>("Textures\\Buttons\\menuSoft_Highlighted");
            optSounds.vPosition = new Vector2(476, 454);
            optSounds.iActive = (int)eSounds.Upbeat * 2;


            //Sounds
            OurGame.LoadSound("Sounds\\MP3s\\Menu1");


            // The slow click goes with Soft and the other with Upbeat, as PlayMenuChange chooses.
            seMenuChangeSlowSound = Content.Load<SoundEffect>("Sounds\\\\MP3s\\\\MenuChange3");
            seMenuChangeSound = Content.Load<SoundEffect>("Sounds\\\\MP3s\\\\MenuChange1");

            //Photo
            LoadPuzzle(OurGame.currentPuzzle);

            //High Scores
            LoadHighScores();

            fontTrialMode = Content.Load<SpriteFont>("Fonts\\font1");
            fontPuzzleName = Content.Load<SpriteFont>("Fonts\\font1");
        }

        /// <summary>
        /// Loads a new preview texture for the given index on each call; the number, passed through
        /// OurGame.AppendZerosBeginning with 2, names both the folder and the file suffix under
        /// Textures\Puzzles. The puzzle name is loaded into gpGamePuzzle for Draw.
        /// </summary>
        private void LoadPuzzle(int yourPuzzleNumber)
        {
            goCurrentPuzzle = new GameObject(Content.Load<Texture2D>("Textures\\Puzzles\\" + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2) + "\\GameBoardFull_Viewer" + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2)));
            goCurrentPuzzle.vPosition = vSMALL_PUZZLE_LOCATION;
            gpGamePuzzle.LoadPuzzleName(yourPuzzleNumber);
        }

        /// <summary>
        /// Only the score font is loaded here; the score entries themselves live in
        /// OurGame.gsScores.
        /// </summary>
        private void LoadHighScores()
        {
            fontHighScore = Content.Load<SpriteFont>("Fonts\\fontNumbers");
        }


        /// <summary>
        /// Writes its row positions into the shared OurGame.gsScores each frame. vNamePositionTemp
        /// restarts at vNamePosition on every call, so the rows start at the top. Each row puts the
        /// score 190 pixels right of the name and the date 100 pixels beyond that, then moves down
        /// LineSpacing / 1.5, e.g. 20 pixels for a 30-pixel line spacing.
        /// </summary>
        private void DrawHighScores()
        {
            OurGame.gsScores.vNamePositionTemp = OurGame.gsScores.vNamePosition;
            for (int t = 0; t < OurGame.gsScores.entries.Count; t++)
            {
                OurGame.gsScores.vScorePosition = new Vector2(OurGame.gsScores.vNamePositionTemp.X + 190, OurGame.gsScores.vNamePositionTemp.Y);
                OurGame.gsScores.vDatePosition = new Vector2(OurGame.gsScores.vScorePosition.X + 100, OurGame.gsScores.vScorePosition.Y);
                OurGame.SpriteBatch.DrawString(fontHighScore,
                                    OurGame.gsScores.entries.PlayerName[t],
                                    OurGame.gsScores.vNamePositionTemp,
                                    OurGame.gsScores.cColor, 0, OurGame.gsScores.vNamePosition, OurGame.gsScores.fTextScale, SpriteEffects.None, 0);
                // The score is right-aligned in 10 characters and the date in 15, so the columns
                // line up.
                OurGame.SpriteBatch.DrawString(fontHighScore,
                                string.Format("{0,10}", OurGame.gsScores.entries.Score[t].ToString()),
                                OurGame.gsScores.vScorePosition,
                                OurGame.gsScores.cColor, 0, OurGame.gsScores.vNamePosition, OurGame.gsScores.fTextScale, SpriteEffects.None, 0);
                OurGame.SpriteBatch.DrawString(fontHighScore,
                                string.Format("{0,15}", OurGame.gsScores.entries.ScoreDate[t]),
                                OurGame.gsScores.vDatePosition,
                                OurGame.gsScores.cColor, 0, OurGame.gsScores.vNamePosition, OurGame.gsScores.fTextScale, SpriteEffects.None, 0);
                OurGame.gsScores.vNamePositionTemp.Y = OurGame.gsScores.vNamePositionTemp.Y + fontHighScore.LineSpacing / 1.5f;
            }
        }
        private void PlayMenuChange()
        {
            switch (OurGame.optOptions.iSounds)
            {
                // A sounds setting of None, or any unlisted value, plays nothing.
                case (int)eSounds.None:
                    break;
                case (int)eSounds.Soft:
                    seMenuChangeSlowSound.Play();
                    break;
                case (int)eSounds.Upbeat:
                    seMenuChangeSound.Play();
                    break;
            }
        }

        #endregion
    }
}
