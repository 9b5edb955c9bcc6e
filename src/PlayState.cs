/*
 * Runs one puzzle round in which pieces fall one at a time. Update reads input, steers the current
 * piece and checks on each frame whether it has reached its target window or fallen past the play
 * area. Draw renders the board, the pieces, the score, the timer, the pause menu and the win
 * animation. Pieces are dealt line by line in a shuffled order, with a one-piece lookahead held in
 * the next-piece object, which SetupNewPiece promotes into the current piece. Missed pieces go
 * into a tank, and once every line has been dealt, pieces are drawn at random from the tank until
 * the puzzle is complete. LoadPuzzle resets the counters, loads the textures and primes the first
 * pieces, and the timer is kept as a negative span from a stop time that RestartTime shifts on
 * resume.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PuzzleDrop
{
    /// <summary>
    /// Registers itself as the IPlayState service when constructed, and is switched away from
    /// through GameManager when the player leaves for the start menu.
    /// </summary>
    public sealed class PlayState : BaseGameState, IPlayState
    {
        /// <summary>
        /// Frames between repeats; unused, since the win display keeps its own delay.
        /// </summary>
        const int DELAYTIME = 45;
        /// <summary>
        /// Length in frames of the shared rotation window: Draw counts it down and re-enables both
        /// turn directions when it reaches zero. The win animation in Draw also reuses it as the
        /// cap of 30 moving pieces marked on each row step.
        /// </summary>
        const int DELAYTIME_ROTATION = 30;

        #region Fields - General
        /// <summary>
        /// Static board art, drawn first in Draw beneath everything else.
        /// </summary>
        GameObject goGameBoard = new GameObject();
        /// <summary>
        /// Thumbnail of the finished picture at a fixed spot, reloaded for each puzzle in
        /// LoadTextures.
        /// </summary>
        GameObject goPuzzleSmall = new GameObject(new Vector2(200, 142));
        /// <summary>
        /// Play area whose top-left position is the origin for every target location. Its size also
        /// sets the horizontal bounds and the bottom line for the falling piece.
        /// </summary>
        GameObject goPuzzleComplete = new GameObject(new Vector2(440, 190));

        /// <summary>
        /// Puzzle data and counters: pieces per line, line sequences, completed and tank counts,
        /// and the screen spots for score, timer, title and preview.
        /// </summary>
        GamePuzzle gamePuzzle = new GamePuzzle();

        /// <summary>
        /// The piece under player control; SetupNewPiece fills it by copying texture, index and
        /// target from the next-piece object.
        /// </summary>
        GameObject goPuzzlePieceCurrent = new GameObject();
        /// <summary>
        /// One-piece lookahead: it holds the piece that becomes current on the next SetupNewPiece
        /// call, and it is drawn as the preview while bAlive.
        /// </summary>
        GameObject goPuzzlePieceNext = new GameObject();

        /// <summary>
        /// Placed pieces in completion order, drawn up to gamePuzzle.iTotalPiecesComplete; the 100
        /// slots bound the number of pieces a puzzle can have.
        /// </summary>
        GameObject[] goPieces_Completed = new GameObject[100];
        /// <summary>
        /// Missed pieces waiting to be replayed, packed in slots 0 to iPieces_TotalNotCompleted -
        /// 1; RemoveTankPiece closes the gaps by shifting later slots down.
        /// </summary>
        GameObject[] goTankPieces = new GameObject[100];

        /// <summary>
        /// Win animation state, reset in LoadPuzzle and advanced frame by frame from Update and
        /// Draw once the puzzle is won.
        /// </summary>
        GameWonDisplay goWonDisplay = new GameWonDisplay();

        SpriteFont font;
        SoundEffect seCorrectSound;
        SoundEffect seWrongSound;

        int iCorrectMarginX = 10; // must be within 10 px left/right to be correct
        /// <summary>
        /// Puzzle-piece index of each tank slot, kept parallel to goTankPieces. GetTankPieces reads
        /// it to pick the next piece, and LoadPuzzle rebuilds it at the puzzle's piece count.
        /// </summary>
        int[] iTankPiecesOriginalIndex = new int[100];
        /// <summary>
        /// True only between two statements in LoadPuzzle. During that time SetupNewPiece fills the
        /// preview alone, and UpdateLine would not start a new line.
        /// </summary>
        bool bNextSetupFirstTime;
        /// <summary>
        /// Set on load and cleared by the first outcome in tank mode. The first piece played after
        /// the switch to tank mode is the last line piece, not a tank piece. A hit with it must
        /// therefore not remove a tank slot, and a miss with it must add it to the tank.
        /// </summary>
        bool bFirstTankRetrieval;

        //variables
        int iMaxRight;
        /// <summary>
        /// Together with iMaxRight, the horizontal limits for the current piece's X, recomputed in
        /// SetupNewPiece from the board width and the piece's texture width.
        /// </summary>
        int iMinLeft;

        /// <summary>
        /// Bottom edge of the play area (its Y plus the texture height). Player moves stop short of
        /// it, and gravity carrying the piece past it counts as a miss in BottomCheck.
        /// </summary>
        int iMinBottom;

        /// <summary>
        /// Last piece index handed to SetupNewPiece, which is the piece loaded into the preview,
        /// not the one now falling.
        /// </summary>
        int iActualCurrentPieceNumber;
        /// <summary>
        /// Slot in the current line sequence of the preview piece; it starts at -1 so that the
        /// first increment in LoadPuzzle lands on slot 0.
        /// </summary>
        int iCurrentLinePieceNumber;
        /// <summary>
        /// Zero-based row being dealt; it offsets sequence values into piece indices and indexes
        /// the per-line bonus arrays in gameScoring.
        /// </summary>
        int iPieces_LineWorkingOn;
        /// <summary>
        /// Gates the debug keys in CheckControllers; with false here they stay off.
        /// </summary>
        bool AllowAdmin = false;
        /// <summary>
        /// True after LoadAllPieces: it hides the current piece, and Update skips the correctness
        /// and bottom checks.
        /// </summary>
        bool AdminLoadAll = false;
        /// <summary>
        /// Target offset of each piece inside the play area, indexed by puzzle-piece index; its
        /// length is the puzzle's piece count.
        /// </summary>
        Vector2[] vPieces_CorrectLocation;

        public int score;
        /// <summary>
        /// Score state, cleared on a puzzle change and on restart but not on a background change,
        /// although that also reloads the puzzle.
        /// </summary>
        public GameScoring gameScoring = new GameScoring();

        /// <summary>
        /// Set to 0 when sound is off or play returns to the menu, and to Locals.Normal for both
        /// normal and slow music.
        /// </summary>
        public int iLocalPlayingDisabled;

        /// <summary>
        /// Tank slot the current piece came from, or -1 before any tank pick; RemoveTankPiece
        /// deletes this slot on a hit.
        /// </summary>
        int iCurrentTankID;
        /// <summary>
        /// Tank slot of the piece now queued in the preview.
        /// </summary>
        int iNextTankID;
        /// <summary>
        /// Puzzle-piece index last taken out of the tank, -1 after load. GetTankPieces compares it
        /// with the preview to catch a preview showing a piece already placed.
        /// </summary>
        int iLastActualIDofTankRemoved;
        
        #endregion

        #region PauseMenu
        /// <summary>
        /// Pause menu backdrop. Each option below has a plain sprite and a highlighted sprite, and
        /// exactly one highlighted sprite is shown, with its plain twin hidden.
        /// </summary>
        GameObject goPauseMenu = new GameObject(new Vector2(202, 122));
        GameObject goPauseResume = new GameObject();
        GameObject goPauseResumeHighlight = new GameObject();
        GameObject goPauseOptions = new GameObject(new Vector2());
        GameObject goPauseOptionsHighlight = new GameObject(new Vector2());
        GameObject goPauseRestart = new GameObject(new Vector2());
        GameObject goPauseRestartHighlight = new GameObject(new Vector2());
        GameObject goPauseQuitPuzzle = new GameObject(new Vector2());
        GameObject goPauseQuitPuzzleHighlight = new GameObject(new Vector2());
        /// <summary>
        /// Selected pause option, compared against PauseMenuOptions values; LoadTextures sets it to
        /// 0 with Resume highlighted.
        /// </summary>
        int iOptionPosition;
        #endregion

        #region Colors
        /// <summary>
        /// Scratch color for the win reveal: each revealed piece gets its own copy of it, since
        /// Color is a value type.
        /// </summary>
        Color lastColor = Color.White;

        #endregion

        #region Rotation Stuff
        /// <summary>
        /// Player-set turn of the current piece in radians, used when the rotation option equals
        /// Locals.Off. SetupNewPiece randomizes it, the triggers step it by a quarter turn, and
        /// IsPieceIsCorrect accepts a placement only at 0.
        /// </summary>
        float fRotation;
        /// <summary>
        /// Cleared when a turn is taken and set again when iRotationDelay runs out, so each
        /// direction turns at most once per window.
        /// </summary>
        bool bAllowRotationR = true;
        bool bAllowRotationL = true;
        /// <summary>
        /// Counted down per Draw call, not per Update call.
        /// </summary>
        int iRotationDelay = DELAYTIME_ROTATION;

        #endregion

        #region Timer
        /// <summary>
        /// Negative elapsed time captured at pause or on leaving for the exit prompt. Null means
        /// neither has happened since the last load, so RestartTime starts fresh.
        /// </summary>
        TimeSpan? storedTime = null;
        /// <summary>
        /// Stop time minus now, so it is negative and grows in size while playing; Draw shows its
        /// negated whole seconds. It stays frozen while paused because Update skips the recompute.
        /// </summary>
        TimeSpan currentLevelTime;
        /// <summary>
        /// Reference instant: LoadPuzzle sets it to now, and RestartTime shifts it so the elapsed
        /// span resumes from storedTime.
        /// </summary>
        DateTime currentLevelStopTime;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayState(Game game)
            : base(game)
        {
            // Lets other states fetch this instance through IPlayState from game.Services.
            game.Services.AddService(typeof(IPlayState), this);
        }
        #endregion
        #region Update and Draw

        /// <summary>
        /// Update method.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // State of the current player's pad; everything below runs only while that pad is
            // connected, so without a pad the keyboard does nothing here either.
            GamePadState gps = GamePad.GetState((PlayerIndex)OurGame.gc.iCurrentPlayer);
            // Game logic is skipped while the Guide overlay is shown; base.Update still runs.
            if (Guide.IsVisible == false)
            {
                if (Game.IsActive && gps.IsConnected)
                {
                    // Back is handled before the win and pause checks, so it works in both cases:
                    // it pushes the exit prompt state.
                    if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Back))
                    {
                        // Kept, as a pause keeps it, so the timer goes on from here on return.
                        storedTime = currentLevelTime;
                        GameManager.PushState(OurGame.SureExitState.Value);
                    }

                    // Once the puzzle is won, piece input is ignored; besides Back, only the win
                    // animation check and the three return buttons are handled.
                    if (gamePuzzle.bWonGame)
                    {
                        goWonDisplay.CheckPuzzlePieceLocations();

                        // A, B or Start (or the A and B keys) end the win screen and return to the
                        // start menu.
                        if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.A) ||
                            ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.B, Keys.B) ||
                            ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Start))
                        {
                            AdminLoadAll = false;
                            gamePuzzle.bWonGame = false;
                            // With the puzzle number set to -1, the change check below calls
                            // LoadPuzzle when this state runs again, as long as currentPuzzle is
                            // not -1.
                            gamePuzzle.iPuzzleNumber = -1;
                            GotoMainOptionsMenu();
                        }
                    }
                    else //not winner
                    {
                        //board/piece change
                        if (gamePuzzle.iPuzzleNumber != OurGame.currentPuzzle)
                        {
                            // The puzzle was switched elsewhere: reload it from scratch and clear
                            // the score.
                            LoadPuzzle(OurGame.currentPuzzle);
                            gameScoring.ResetScore();
                        }
                        if (gamePuzzle.iBackgroundType != OurGame.optOptions.iBackground)
                        {
                            // This must run before LoadPuzzle, because LoadBackground inside it
                            // overwrites iBackgroundType with the new option. The step zeroes the
                            // bonus entry of the old background, reloads the whole puzzle without
                            // clearing the score, then sets the new entry to -1.
                            gameScoring.iGets_fBackgroundBonus[gamePuzzle.iBackgroundType] = 0;
                            LoadPuzzle(OurGame.currentPuzzle);
                            gameScoring.iGets_fBackgroundBonus[OurGame.optOptions.iBackground] = -1;
                            
                        }
                        // The music follows the sound option whenever it differs from the type
                        // last applied. GotoMainOptionsMenu sets iSoundType to -99, so a game song
                        // is picked again when play resumes here.
                        if (gamePuzzle.iSoundType != OurGame.optOptions.iSounds)
                        {
                            switch (OurGame.optOptions.iSounds)
                            {
                                case (int)Locals.Off: iLocalPlayingDisabled = 0; gamePuzzle.iSoundType = (int)Locals.Off; OurGame.StopSound(); break;
                                // The song name is the puzzle's local song string followed by
                                // GetRandNumber(3) plus one; the slow case uses the slow string
                                // and appends _Slow.
                                case (int)Locals.Normal: iLocalPlayingDisabled = (int)Locals.Normal; gamePuzzle.iSoundType = (int)Locals.Normal; OurGame.sSong = "Sounds\\MP3s\\Game" + gamePuzzle.sSong_Local +  (OurGame.GetRandNumber(3)+1).ToString(); OurGame.LoadSound(OurGame.sSong); break;
                                case (int)Locals.Slow: iLocalPlayingDisabled = (int)Locals.Normal; gamePuzzle.iSoundType = (int)Locals.Slow; OurGame.sSong = "Sounds\\MP3s\\Game" + gamePuzzle.sSong_LocalSlow + (OurGame.GetRandNumber(3)+1).ToString() + "_Slow"; OurGame.LoadSound(OurGame.sSong); break;
                            }
                        }
                        if (gamePuzzle.iRotationAllowed != OurGame.optOptions.iRotation)
                        {
                            if (OurGame.optOptions.iRotation == (int)Locals.Off)
                            {
                                gameScoring.iGets_fRotationLineBonus = -1;
                            }
                            else
                            {
                                gameScoring.iGets_fRotationLineBonus = -1;
                            }
                        }
                        // While paused, the menu replaces piece input; gravity, the placement
                        // checks and the timer recompute are skipped.
                        if (OurGame.paused)
                        {
                            CheckPausedControllers();
                        }
                        else
                        {
                            // Start or Escape opens the pause menu and captures the elapsed time,
                            // so that Resume continues from it.
                            if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.Start, Keys.Escape))
                            {
                                if (OurGame.paused)
                                {
                                    GotoMainOptionsMenu();
                                }
                                else
                                {
                                    OurGame.paused = true;
                                    goPauseMenu.bAlive = true;
                                    storedTime = currentLevelTime;
                                }
                            }

                            CheckControllers();
                            // Negative elapsed time: with a stop time 12.5 s ago this gives -12.5
                            // s, which Draw shows as 12.
                            currentLevelTime = currentLevelStopTime.Subtract(DateTime.Now);

                            // Input runs first, so the checks see this frame's move.
                            // IsPieceIsCorrect runs before BottomCheck, so a piece inside its
                            // target window counts as placed before the bottom test looks at it.
                            if (AdminLoadAll == false)
                            {
                                IsPieceIsCorrect();
                                BottomCheck();
                            }
                        }//end not paused
                    }
                }//end IsActive
            }
            base.Update(gameTime);
        }
        
        /// <summary>
        /// Draw method.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            //game board
            OurGame.SpriteBatch.Draw(goGameBoard.texture, goGameBoard.vPosition, goGameBoard.cColor);

            //puzzle small
            OurGame.SpriteBatch.Draw(goPuzzleSmall.texture, goPuzzleSmall.vPosition, goPuzzleSmall.cColor);

            //puzzle complete        
            OurGame.SpriteBatch.Draw(goPuzzleComplete.texture, goPuzzleComplete.vPosition, goPuzzleComplete.cColor);

            //pieces complete
            for (int i = 0; i < gamePuzzle.iTotalPiecesComplete; i++)
            {
                // Completed pieces are drawn at their stored top-left positions, with no scale or
                // rotation.
                OurGame.SpriteBatch.Draw(goPieces_Completed[i].texture, goPieces_Completed[i].vPosition, goPieces_Completed[i].cColor);
            }

            //pieces not complete (tank)
            if (gamePuzzle.bWonGame == false)
            {
                // Tank pieces are hidden once won. They use a top-left origin and the puzzle's
                // tank scale, the same scaled size TankAdd used to fit them inside the tank area.
                for (int i = 0; i < gamePuzzle.iPieces_TotalNotCompleted; i++)
                {
                    OurGame.SpriteBatch.Draw(goTankPieces[i].texture, goTankPieces[i].vPosition, null, goTankPieces[i].cColor,
                                                            goTankPieces[i].fRotation, new Vector2(0, 0), gamePuzzle.fTankScale, SpriteEffects.None, 0);
                }
            }
            //pieces current piece
            if (AdminLoadAll == false && gamePuzzle.bWonGame == false)
            {
                // The current piece is drawn around vCenter: with rotation On it uses the piece's
                // own fRotation, otherwise the player-controlled fRotation field.
                if (OurGame.optOptions.iRotation == (int)Locals.On)
                {
                    OurGame.SpriteBatch.Draw(goPuzzlePieceCurrent.texture, goPuzzlePieceCurrent.vPosition, null, goPuzzlePieceCurrent.cColor,
                        goPuzzlePieceCurrent.fRotation, goPuzzlePieceCurrent.vCenter, goPuzzlePieceCurrent.fScale, SpriteEffects.None, 0);
                }
                else //no rotation
                {
                    OurGame.SpriteBatch.Draw(goPuzzlePieceCurrent.texture, goPuzzlePieceCurrent.vPosition, null, goPuzzlePieceCurrent.cColor,
                        fRotation, goPuzzlePieceCurrent.vCenter, goPuzzlePieceCurrent.fScale, SpriteEffects.None, 0);
                }
            }

            //next piece
            if (goPuzzlePieceNext.bAlive)
            {
                // The preview is drawn at the puzzle's fixed next-piece spot, not at its own
                // vPosition, and scaled by the fNextPieceScale set in LoadPuzzle.
                OurGame.SpriteBatch.Draw(goPuzzlePieceNext.texture, gamePuzzle.vNextPieceLocation, null, goPuzzlePieceNext.cColor,
                    goPuzzlePieceNext.fRotation, goPuzzlePieceNext.vCenter, goPuzzlePieceNext.fScale, SpriteEffects.None, 0);
            }

            //score
            OurGame.SpriteBatch.DrawString(font, gameScoring.iTotalScore.ToString(), new Vector2(gamePuzzle.vGameScoreLocation.X, gamePuzzle.vGameScoreLocation.Y),
                Color.Blue, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0);

            //timer
            OurGame.SpriteBatch.DrawString(font, ((int)(-currentLevelTime.TotalSeconds)).ToString(), new Vector2(gamePuzzle.vGameTimerLocation.X, gamePuzzle.vGameTimerLocation.Y),
                Color.Blue, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0);

            //Title
            OurGame.SpriteBatch.DrawString(font, gamePuzzle.sPuzzle_Name, gamePuzzle.vPuzzleNameLocation,
                new Color(233, 255, 255), 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0);
            
            // The rotation window counts per Draw call. A turn taken mid-window unlocks when the
            // counter hits zero, so the wait is anywhere from about 1 to 30 frames.
            iRotationDelay--;
            if (iRotationDelay == 0)
            {
                bAllowRotationR = true;
                bAllowRotationL = true;
                iRotationDelay = DELAYTIME_ROTATION;
            }
            
            //pause menu
            if (OurGame.paused)
            {
                // The pause overlay is drawn after the board and pieces, so it covers them; of
                // each plain and highlighted pair, only one is alive.
                OurGame.SpriteBatch.Draw(goPauseMenu.texture, goPauseMenu.vPosition, goPauseMenu.cColor);

                if (goPauseResumeHighlight.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseResumeHighlight.texture, goPauseResumeHighlight.vPosition, goPauseResumeHighlight.cColor);
                }
                if (goPauseResume.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseResume.texture, goPauseResume.vPosition, goPauseResume.cColor);
                }
                if (goPauseOptionsHighlight.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseOptionsHighlight.texture, goPauseOptionsHighlight.vPosition, goPauseOptionsHighlight.cColor);
                }
                if (goPauseOptions.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseOptions.texture, goPauseOptions.vPosition, goPauseOptions.cColor);
                }
                if (goPauseRestartHighlight.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseRestartHighlight.texture, goPauseRestartHighlight.vPosition, goPauseRestartHighlight.cColor);
                }
                if (goPauseRestart.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseRestart.texture, goPauseRestart.vPosition, goPauseRestart.cColor);
                }
                if (goPauseQuitPuzzleHighlight.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseQuitPuzzleHighlight.texture, goPauseQuitPuzzleHighlight.vPosition, goPauseQuitPuzzleHighlight.cColor);
                }
                if (goPauseQuitPuzzle.bAlive)
                {
                    OurGame.SpriteBatch.Draw(goPauseQuitPuzzle.texture, goPauseQuitPuzzle.vPosition, goPauseQuitPuzzle.cColor);
                }
            }//end pause menu

            // Win animation: both counters drop once per Draw call.
            if (gamePuzzle.bWonGame)
            {
                goWonDisplay.DelayCounter--;
                goWonDisplay.DelayCounter_Rows--;
                int iCounter = 0;
                // Alive pieces are drawn. When the row timer has run out, the first 30 alive
                // pieces not yet stopped get the stop flag of the current line.
                foreach (goIntroPieces goPuzzlePieces in goWonDisplay.goPuzzlePieces)
                {
                    if (goPuzzlePieces.bAlive)
                    {
                        OurGame.SpriteBatch.Draw(goPuzzlePieces.texture, goPuzzlePieces.vPosition, null, goPuzzlePieces.cColor,
                            goPuzzlePieces.fRotation, goPuzzlePieces.vCenter, goPuzzlePieces.fScale, SpriteEffects.None, 0);
                        if (goWonDisplay.DelayCounter_Rows <= 0)
                        {
                            if (goPuzzlePieces.Stopped == false)
                            {
                                if (iCounter < DELAYTIME_ROTATION)
                                {
                                    goPuzzlePieces.StopLine[goWonDisplay.LineCount] = true;
                                }
                                iCounter++;
                            }
                        }
                    }
                    else
                    {
                        // For a hidden piece, once the reveal timer has run out, the first hidden
                        // piece met is shown with a random color and the timer is reset. While
                        // DELAYTIME is positive, that reset holds back the rest of this pass.
                        if (goWonDisplay.DelayCounter <= 0)
                        {
                            goPuzzlePieces.bAlive = true;
                            // Random.Next(0, 255) yields 0 to 254 for each channel.
                            lastColor.R = (byte)(goWonDisplay.random.Next(0, 255));
                            lastColor.G = (byte)(goWonDisplay.random.Next(0, 255));
                            lastColor.B = (byte)(goWonDisplay.random.Next(0, 255));
                            goPuzzlePieces.cColor = lastColor;

                            goWonDisplay.DelayCounter = goWonDisplay.DELAYTIME;
                        }
                    }
                }//end foreach
                // After the pass the row timer restarts and LineCount steps up. The <= test lets
                // it reach MaxLines + 1 before wrapping; with MaxLines 3 it runs 0, 1, 2, 3, 4, 0.
                if (goWonDisplay.DelayCounter_Rows <= 0)
                {
                    goWonDisplay.DelayCounter_Rows = goWonDisplay.DELAYTIME_ROWS;
                    if (goWonDisplay.LineCount <= goWonDisplay.MaxLines)
                    {
                        goWonDisplay.LineCount++;
                    }
                    else
                    {
                        goWonDisplay.LineCount = 0;
                    }
                }

                // The mask is drawn last, over the animation.
                OurGame.SpriteBatch.Draw(goWonDisplay.winnerMask.texture, goWonDisplay.winnerMask.vPosition, null, goWonDisplay.winnerMask.cColor,
                        goWonDisplay.winnerMask.fRotation, goWonDisplay.winnerMask.vCenter, goWonDisplay.winnerMask.fScale, SpriteEffects.None, 0);

            }
            
            base.Draw(gameTime);
        }
        
        #endregion

        #region Helper Methods
        /// <summary>
        /// Handles a piece that gravity has carried below the play area. It marks the no-tank bonus
        /// as lost, adds the piece to the tank when it is not already a tank piece, plays the miss
        /// sound if sound is on, and deals the next piece.
        /// </summary>
        private void BottomCheck()
        {
            if (goPuzzlePieceCurrent.vPosition.Y > iMinBottom)
            {
                gameScoring.bHadATankItem = true;
                // Outside tank mode every miss is new to the tank. In tank mode, only the first
                // piece (the last line piece) is new, while later misses are tank pieces that
                // simply stay in their slot.
                if (gamePuzzle.bWorkingOnTankPieces == false)
                {
                    TankAdd();
                }
                else if (bFirstTankRetrieval == true)
                {
                    TankAdd();
                    bFirstTankRetrieval = false;
                }

                if (OurGame.optOptions.iSounds != (int)eSounds.None)
                {
                    seWrongSound.Play();
                }

                UpdateLine();
            }
        }

        /// <summary>
        /// Appends the current piece at slot iPieces_TotalNotCompleted with its texture, puzzle
        /// index and target, then raises the count.
        /// </summary>
        private void TankAdd()
        {
            goTankPieces[gamePuzzle.iPieces_TotalNotCompleted] = new GameObject(goPuzzlePieceCurrent.texture);
            iTankPiecesOriginalIndex[gamePuzzle.iPieces_TotalNotCompleted] = goPuzzlePieceCurrent.iPuzzlePieceActualIndex;
            goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].iPuzzlePieceActualIndex = goPuzzlePieceCurrent.iPuzzlePieceActualIndex;
            // This gives a random spot inside the tank area: half the margin plus GetRandNumber of
            // the room left after the margin and the scaled texture. With width 200, margin 20 and
            // a texture 100 wide at scale 0.5, X is 10 + GetRandNumber(130), then offset by
            // vPlaceForMissedPieces.
            goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].vPosition = new Vector2(gamePuzzle.iPlaceForMissedPieces_Margin / 2 +
                OurGame.GetRandNumber(gamePuzzle.iPlaceForMissedPieces_Width - gamePuzzle.iPlaceForMissedPieces_Margin - (int)(goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].texture.Width * gamePuzzle.fTankScale)),
                gamePuzzle.iPlaceForMissedPieces_Margin / 2 + OurGame.GetRandNumber(gamePuzzle.iPlaceForMissedPieces_Height - gamePuzzle.iPlaceForMissedPieces_Margin - (int)(goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].texture.Height * gamePuzzle.fTankScale)));
            goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].vPosition = goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].vPosition + gamePuzzle.vPlaceForMissedPieces;
            goTankPieces[gamePuzzle.iPieces_TotalNotCompleted].vCorrectLocation = goPuzzlePieceCurrent.vCorrectLocation;
            // Keeps the next tank slot non-negative, which the first test in GetTankPieces
            // requires.
            if (iNextTankID < 0)
            {
                iNextTankID = 0;
            }
            gamePuzzle.iPieces_TotalNotCompleted++;
        }

        /// <summary>
        /// Tests the current piece against a window around its target, which is open on all sides.
        /// X must lie within 10 px of the target X. Y must lie between the target Y plus half the
        /// texture box height and that value plus a third of the height. For a height of 90 and a
        /// target of (300, 200), that is 290 &lt; X &lt; 310 and 245 &lt; Y &lt; 275. On a hit it
        /// places the piece, scores the line, and either ends the round or deals the next piece.
        /// </summary>
        private void IsPieceIsCorrect()
        {
            //correct
            if (goPuzzlePieceCurrent.vPosition.X > (goPuzzlePieceCurrent.vCorrectLocation.X - iCorrectMarginX) &&
                goPuzzlePieceCurrent.vPosition.X < (goPuzzlePieceCurrent.vCorrectLocation.X + iCorrectMarginX) &&
                goPuzzlePieceCurrent.vPosition.Y > (goPuzzlePieceCurrent.vCorrectLocation.Y + goPuzzlePieceCurrent.rTextureBox.Height / 2) &&
                goPuzzlePieceCurrent.vPosition.Y < (goPuzzlePieceCurrent.vCorrectLocation.Y + goPuzzlePieceCurrent.rTextureBox.Height / 2 + goPuzzlePieceCurrent.rTextureBox.Height / 3)
                )
            {
                // With rotation Off the piece must be turned back to 0; otherwise it keeps falling
                // through the window and can end as a miss.
                if (OurGame.optOptions.iRotation == (int)Locals.Off)
                {
                    if (fRotation != 0)
                    {
                        return;
                    }
                }
                PieceToCorrectPlace();
                // Scores with the line index still at the line being dealt, before UpdateLine may
                // advance it.
                gameScoring.UpdateScore(0, iPieces_LineWorkingOn);

                //if puzzle completed
                if (gamePuzzle.iTotalPiecesComplete == gamePuzzle.iTotalPieces)
                {
                    // The no-tank bonus applies when bHadATankItem is still false; its base is
                    // first multiplied by the number of completed pieces.
                    if (gameScoring.bHadATankItem == false)
                    {
                        gameScoring.iNoTankItemsBonus = gameScoring.iNoTankItemsBonus * gamePuzzle.iTotalPiecesComplete;
                        gameScoring.NoTankPiecesBonus();
                    }
                    
                    // The presence is updated when a gamer is signed in on the current player
                    // index.
                    SignedInGamer sg = SignedInGamer.SignedInGamers[(PlayerIndex)OurGame.gc.iCurrentPlayer];
                    if (sg != null)
                    {
                        sg.Presence.PresenceMode = (GamerPresenceMode)50;
                    }

                    OurGame.gsScores.SeeIfNewHighScore(gameScoring.iTotalScore);

                    if (OurGame.optOptions.iSounds != (int)eSounds.None)
                    {
                        OurGame.LoadSound("Sounds\\MP3s\\Winner" + (OurGame.GetRandNumber(3) + 1).ToString());
                    }

                    // UpdateLine is not called on a win, so no new piece is dealt; Update and Draw
                    // switch to the win display.
                    goPuzzlePieceNext.bAlive = false;
                    gamePuzzle.bWonGame = true;
                }
                else
                {
                    if (OurGame.optOptions.iSounds != (int)eSounds.None)
                    {
                        seCorrectSound.Play();
                    }

                    // In tank mode a hit removes the current piece's tank slot, except for the
                    // first piece in tank mode, which came from the last line and has no slot.
                    if (gamePuzzle.bWorkingOnTankPieces)
                    {
                        if (bFirstTankRetrieval)
                        {
                            bFirstTankRetrieval = false;
                        }
                        else
                        {
                            RemoveTankPiece();
                        }
                    }

                    UpdateLine();
                }
            }
        }

        /// <summary>
        /// Snaps the current piece to its target, shifted left by half its texture width to give a
        /// top-left position, and records a completed copy there. With a table entry of (40, 120),
        /// the board at (440, 190) and an 80 by 60 texture, SetupNewPiece made the target (520,
        /// 250). The completed piece then sits at (480, 250), the same spot LoadAllPieces computes.
        /// </summary>
        private void PieceToCorrectPlace()
        {
            goPuzzlePieceCurrent.vPosition = goPuzzlePieceCurrent.vCorrectLocation;
            goPuzzlePieceCurrent.vPosition.X -= goPuzzlePieceCurrent.texture.Width / 2;
            
            goPieces_Completed[gamePuzzle.iTotalPiecesComplete] = new GameObject(goPuzzlePieceCurrent.texture);
            goPieces_Completed[gamePuzzle.iTotalPiecesComplete].vPosition = goPuzzlePieceCurrent.vPosition;
            gamePuzzle.iTotalPiecesComplete++;
        }

        /// <summary>
        /// Deals the next piece. In tank mode it pulls from the tank and charges the retrieval
        /// penalty on each call, hit or miss. Otherwise it steps through the shuffled line sequence
        /// and starts a new line once the slot counter reaches iTotalPiecesPerLine.
        /// </summary>
        private void UpdateLine()
        {
            if (gamePuzzle.bWonGame)
            {
                goPuzzlePieceNext.bAlive = false;
                return;
            }
            if (gamePuzzle.bWorkingOnTankPieces)
            {
                GetTankPieces();
                gameScoring.iTotalScore -= gameScoring.iTankRetrievalPenalty;
                return;
            }

            //NOT WORKING ON TANK PIECES
            iCurrentLinePieceNumber++;
             
            if (iCurrentLinePieceNumber == gamePuzzle.iTotalPiecesPerLine && bNextSetupFirstTime == false)
            {
                iPieces_LineWorkingOn++;
                if (iPieces_LineWorkingOn > vPieces_CorrectLocation.Count() / gamePuzzle.iTotalPiecesPerLine - 1)
                {
                    gamePuzzle.bWorkingOnTankPieces = true;
                    // With one piece left to place, that piece is the preview, so it is promoted
                    // and the preview is refilled with the same piece.
                    if (gamePuzzle.iTotalPiecesComplete == gamePuzzle.iTotalPieces - 1)
                    {
                        SetupNewPiece(goPuzzlePieceNext.iPuzzlePieceActualIndex);
                    }
                    else
                    {
                        // Otherwise the preview, the last line piece, still moves into play first
                        // and a random tank piece becomes the new preview; that promoted line
                        // piece is why bFirstTankRetrieval is needed.
                        GetTankPieces();
                    }
                }
                else
                {
                    gamePuzzle.LoadLineSequences(gamePuzzle.iTotalPiecesPerLine, OurGame.GetRandNumber(gamePuzzle.iMaxForRandom));
                    iCurrentLinePieceNumber = 0;
                    iActualCurrentPieceNumber = gamePuzzle.iLineSequences[iCurrentLinePieceNumber] + iPieces_LineWorkingOn * gamePuzzle.iTotalPiecesPerLine;
                    SetupNewPiece(iActualCurrentPieceNumber);
                }
            }
            else
            {
                if (iPieces_LineWorkingOn > 0)
                {
                    iActualCurrentPieceNumber = gamePuzzle.iLineSequences[iCurrentLinePieceNumber] + iPieces_LineWorkingOn * gamePuzzle.iTotalPiecesPerLine;
                }
                else
                {
                    iActualCurrentPieceNumber = gamePuzzle.iLineSequences[iCurrentLinePieceNumber];
                }
                SetupNewPiece(iActualCurrentPieceNumber);
            }
        }

        /// <summary>
        /// Promotes the preview into the current piece at a random X at the start height, then
        /// loads the given piece index as the new preview. Loading the preview is skipped when the
        /// puzzle is full or the index is negative, which leaves the old preview data in place.
        /// </summary>
        private void SetupNewPiece(int yourActualCurrentPieceNumber)
        {
            if (bNextSetupFirstTime == false)
            {
                goPuzzlePieceCurrent.texture = goPuzzlePieceNext.texture;
                goPuzzlePieceCurrent.iPuzzlePieceActualIndex = goPuzzlePieceNext.iPuzzlePieceActualIndex;
                // Bounds for the piece's X. With the board at X 440 and 400 wide and a piece 80
                // wide, iMinLeft = 440 + 40 - 1 = 479 and iMaxRight = 479 + 400 - 80 + 1 = 800,
                // and the spawn X is 479 plus GetRandNumber(321).
                iMinLeft = (int)goPuzzleComplete.vPosition.X + goPuzzlePieceCurrent.texture.Width / 2 - 1;
                iMaxRight = iMinLeft + goPuzzleComplete.texture.Width - goPuzzlePieceCurrent.texture.Width + 1;
                goPuzzlePieceCurrent.vCorrectLocation = goPuzzlePieceNext.vCorrectLocation;
                goPuzzlePieceCurrent.vPosition.X = OurGame.GetRandNumber(iMaxRight - iMinLeft) + iMinLeft;
                goPuzzlePieceCurrent.vPosition.Y = gamePuzzle.iPieceStartY;
            }
            if (gamePuzzle.iTotalPiecesComplete < gamePuzzle.iTotalPieces)
            {
                if (yourActualCurrentPieceNumber >= 0)
                {
                    goPuzzlePieceNext.iPuzzlePieceActualIndex = yourActualCurrentPieceNumber;
                    // The texture path is built from the puzzle number and the piece index, both
                    // padded to two digits by AppendZerosBeginning.
                    goPuzzlePieceNext.texture = Content.Load<Texture2D>("Textures\\Puzzles\\" + OurGame.AppendZerosBeginning(OurGame.currentPuzzle, 2) + "\\G" +
                        OurGame.AppendZerosBeginning(OurGame.currentPuzzle, 2) + "P" + OurGame.AppendZerosBeginning(goPuzzlePieceNext.iPuzzlePieceActualIndex, 2));

                    // The target is the table offset moved by the board's top-left, plus half the
                    // texture width in X and minus the texture height in Y.
                    goPuzzlePieceNext.vCorrectLocation = vPieces_CorrectLocation[goPuzzlePieceNext.iPuzzlePieceActualIndex] +
                    new Vector2((int)goPuzzleComplete.vPosition.X + goPuzzlePieceNext.texture.Width / 2, (int)goPuzzleComplete.vPosition.Y - goPuzzlePieceNext.texture.Height);
                }
            }

            // Each call rerolls fRotation when rotation is Off, since the turn belongs to this
            // state and not to the piece.
            if (OurGame.optOptions.iRotation == (int)Locals.Off)
            {
                GetRandomRotation();
            }
        }
        
        /// <summary>
        /// Resets the whole round for a puzzle: win display, puzzle data, timer, line counters and
        /// textures; then it primes the lookahead and deals the first piece. The correct locations
        /// must be loaded before SetupNewPiece indexes them, and LoadTextures must run before
        /// iMinBottom and UpdateLine read the board texture.
        /// </summary>
        public void LoadPuzzle(int whichPuzzle)
        {
            //allows a fresh win loadup for gamewondisplay
            AdminLoadAll = false;
            goWonDisplay.Initialize();
            goWonDisplay.winnerMask = new GameObject(Content.Load<Texture2D>("Textures\\Puzzles\\WinnerMask00"));
            goWonDisplay.winnerMask.vPosition = new Vector2(794, goWonDisplay.winnerMask.texture.Height / 2);
            goWonDisplay.LoadPuzzlePieces(Content.Load<Texture2D>("Textures\\\\SinglePiece"), OurGame.vViewportSize);


            gamePuzzle.LoadPuzzleData(whichPuzzle);
            // storedTime is cleared, so the next RestartTime starts the clock fresh instead of
            // restoring an older pause.
            currentLevelTime = TimeSpan.Zero;
            storedTime = null;
            currentLevelStopTime = DateTime.Now;


            iCurrentLinePieceNumber = -1;
            iPieces_LineWorkingOn = 0;

            OurGame.paused = false;            
            vPieces_CorrectLocation = gamePuzzle.GetCorrectLocations(whichPuzzle);
            // The tank index table is rebuilt at the piece count of this puzzle.
            iTankPiecesOriginalIndex = new int[vPieces_CorrectLocation.Count()];
            iCurrentTankID = -1;
            LoadTextures(whichPuzzle);
            iMinBottom = (int)goPuzzleComplete.vPosition.Y + goPuzzleComplete.texture.Height;
            fRotation = 0f;
            
            //puzzle start
            gamePuzzle.LoadLineSequences(gamePuzzle.iTotalPiecesPerLine, OurGame.GetRandNumber(gamePuzzle.iMaxForRandom));
            // Priming: the first SetupNewPiece, with bNextSetupFirstTime set, only loads sequence
            // slot 0 into the preview. UpdateLine then moves it into play and loads slot 1 as the
            // preview.
            bFirstTankRetrieval = true;
            iCurrentLinePieceNumber++;
            bNextSetupFirstTime = true;
            iActualCurrentPieceNumber = gamePuzzle.iLineSequences[iCurrentLinePieceNumber];
            iLastActualIDofTankRemoved = -1;
            SetupNewPiece(iActualCurrentPieceNumber);
            bNextSetupFirstTime = false;
            goPuzzlePieceNext.bAlive = true;
            goPuzzlePieceNext.fScale = gamePuzzle.fNextPieceScale;
            UpdateLine();
        }

        /// <summary>
        /// Loads the board, thumbnail and background for a puzzle, and resets the pause menu to
        /// Resume highlighted with the other options plain.
        /// </summary>
        private void LoadTextures(int yourPuzzleNumber)
        {
            goGameBoard.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\GameBoard00");
            goPuzzleSmall.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\" + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2) + "\\GameBoardFull_Viewer" + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2));
            LoadBackground(yourPuzzleNumber);

            //pause menu
            goPauseMenu.bAlive = false;
            goPauseMenu.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\Paused_Menu");
            iOptionPosition = 0;
            goPauseResumeHighlight.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedResumeActive");
            goPauseResumeHighlight.bAlive = true;
            goPauseResumeHighlight.vPosition = new Vector2(262, 184);
            goPauseResume.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedResume");
            goPauseResume.bAlive = false;
            goPauseResume.vPosition = new Vector2(271, 209);

            goPauseOptionsHighlight.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedOptionsActive");
            goPauseOptionsHighlight.bAlive = false;
            goPauseOptionsHighlight.vPosition = new Vector2(203, 287);
            goPauseOptions.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedOptions");
            goPauseOptions.bAlive = true;
            goPauseOptions.vPosition = new Vector2(218, 302);

            goPauseRestartHighlight.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedRestartActive");
            goPauseRestartHighlight.bAlive = false;
            goPauseRestartHighlight.vPosition = new Vector2(215, 360);
            goPauseRestart.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedRestart");
            goPauseRestart.bAlive = true;
            goPauseRestart.vPosition = new Vector2(230, 376);

            goPauseQuitPuzzleHighlight.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedQuitActive");
            goPauseQuitPuzzleHighlight.bAlive = false;
            goPauseQuitPuzzleHighlight.vPosition = new Vector2(228, 452);
            goPauseQuitPuzzle.texture = Content.Load<Texture2D>("Textures\\\\Puzzles\\\\PausedQuit");
            goPauseQuitPuzzle.bAlive = true;
            goPauseQuitPuzzle.vPosition = new Vector2(242, 468);
        }

        /// <summary>
        /// Maps the background option to a file-name prefix, loads that image for the puzzle, and
        /// records the option in iBackgroundType, which settles the background check in Update.
        /// </summary>
        private void LoadBackground(int yourPuzzleNumber)
        {
            string strBackground = "";
            switch (OurGame.optOptions.iBackground) //puzzle background
            {
                case (int)BackgroundLocals.Embossed: strBackground = "GameBoardFull_Embossed_"; break;
                case (int)BackgroundLocals.Embossed_WB: strBackground = "GameBoardFull_EmbossedWB_"; break;
                case (int)BackgroundLocals.None: strBackground = "GameBoardFull_None_"; break;
                case (int)BackgroundLocals.Light: strBackground = "GameBoardFull_Light_"; break;
            }
            goPuzzleComplete.texture = Content.Load<Texture2D>("Textures\\Puzzles\\" + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2) + "\\" + strBackground + OurGame.AppendZerosBeginning(yourPuzzleNumber, 2));
            gamePuzzle.iBackgroundType = OurGame.optOptions.iBackground;
        }

        /// <summary>
        /// Moves the preview into play and picks a random tank slot as the new preview;
        /// GetRandNumber may return the slot just used. If the preview shows the piece
        /// RemoveTankPiece just took out, the first block runs a full extra deal. The stale preview
        /// then passes through the current piece and is replaced in the second block without being
        /// played.
        /// </summary>
        private void GetTankPieces()
        {
            // An empty tank deals nothing, leaving the current piece as it is.
            if (gamePuzzle.iPieces_TotalNotCompleted == 0)
            {
                return;
            }

            if (iNextTankID >= 0 && iCurrentTankID >= 0 && iLastActualIDofTankRemoved == goPuzzlePieceNext.iPuzzlePieceActualIndex)
            {
                iCurrentTankID = iNextTankID;
                iNextTankID = OurGame.GetRandNumber(gamePuzzle.iPieces_TotalNotCompleted);
                iActualCurrentPieceNumber = iTankPiecesOriginalIndex[iNextTankID];
                SetupNewPiece(iActualCurrentPieceNumber);
            }

            iCurrentTankID = iNextTankID;
            iNextTankID = OurGame.GetRandNumber(gamePuzzle.iPieces_TotalNotCompleted);
            iActualCurrentPieceNumber = iTankPiecesOriginalIndex[iNextTankID];
            SetupNewPiece(iActualCurrentPieceNumber);
        }

        /// <summary>
        /// Deletes the current piece's slot by shifting later slots down one and shrinking the
        /// count. With 5 pieces, current slot 1 and next slot 3, slots 2 to 4 move to 1 to 3, and
        /// next becomes 2, still naming the same piece.
        /// </summary>
        private void RemoveTankPiece()
        {
            iLastActualIDofTankRemoved = goPuzzlePieceCurrent.iPuzzlePieceActualIndex;
            for (int iIndex = iCurrentTankID; iIndex < gamePuzzle.iPieces_TotalNotCompleted - 1; iIndex++)
            {
                goTankPieces[iIndex] = goTankPieces[iIndex + 1];
                goTankPieces[iIndex].iPuzzlePieceActualIndex = goTankPieces[iIndex + 1].iPuzzlePieceActualIndex;
                iTankPiecesOriginalIndex[iIndex] = iTankPiecesOriginalIndex[iIndex + 1];
            }

            // A next slot equal to the removed one is left as is; GetTankPieces catches that case
            // through iLastActualIDofTankRemoved.
            if (iNextTankID > iCurrentTankID)
            {
                iNextTankID--;
            }

            gamePuzzle.iPieces_TotalNotCompleted--;
        }

        /// <summary>
        /// Loads the font first, then does the full puzzle load and score reset; the miss sound
        /// variant is chosen once here from GetRandNumber(2) plus one.
        /// </summary>
        protected override void LoadContent()
        {
            font = Content.Load<SpriteFont>("Fonts\\font1");
            LoadPuzzle(OurGame.currentPuzzle);
            gameScoring.ResetScore();
            gameScoring.ChangeBackgroundType(OurGame.optOptions.iBackground);
            seCorrectSound = Content.Load<SoundEffect>("Sounds\\MP3s\\CorrectPiece2");
            seWrongSound = Content.Load<SoundEffect>("Sounds\\MP3s\\WrongPiece" + (OurGame.GetRandNumber(2) + 1).ToString());
        }

        /// <summary>
        /// Moves the current piece from held input, then applies one pixel of gravity. Digital and
        /// stick inputs add together, so the D-pad plus a full stick moves 10 px a frame. The bound
        /// tests limit only the player moves; gravity has no limit, which is how a piece passes
        /// iMinBottom.
        /// </summary>
        private void CheckControllers()
        {
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.DPadRight) ||
                Input.KeyboardState.IsHoldingKey(Keys.F) ||
                Input.KeyboardState.IsHoldingKey(Keys.Right)
                )
            {
                if (goPuzzlePieceCurrent.vPosition.X + 4f < iMaxRight)
                {
                    goPuzzlePieceCurrent.vPosition.X += 4f;
                }
            }
            // A stick push below 0.75 moves 4 px, 0.75 and above moves 6 px; either stick counts.
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X > 0 && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X < .75f ||
                Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X > 0 && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X < .75f)
            {
                if (goPuzzlePieceCurrent.vPosition.X + 4f < iMaxRight)
                {
                    goPuzzlePieceCurrent.vPosition.X += 4f;
                }
            }
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X >= .75f || Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X >= .75f)
            {
                if (goPuzzlePieceCurrent.vPosition.X + 6f < iMaxRight)
                {
                    goPuzzlePieceCurrent.vPosition.X += 6f;
                }
            }


            if (Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.DPadLeft) ||
                Input.KeyboardState.IsHoldingKey(Keys.A) ||
                Input.KeyboardState.IsHoldingKey(Keys.Left)
                )
            {
                if (goPuzzlePieceCurrent.vPosition.X - 4f > iMinLeft)
                {
                    goPuzzlePieceCurrent.vPosition.X -= 4f;
                }
            }
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X < 0 && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X > -.75f ||
                Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X < 0 && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X > -.75f)
            {
                if (goPuzzlePieceCurrent.vPosition.X - 4f > iMinLeft)
                {
                    goPuzzlePieceCurrent.vPosition.X -= 4f;
                }
            }
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.X <= -.75f || Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.X <= -.75f)
            {
                if (goPuzzlePieceCurrent.vPosition.X - 6f > iMinLeft)
                {
                    goPuzzlePieceCurrent.vPosition.X -= 6f;
                }
            }


            // A soft drop adds 2 px and one to the faster-drop count of the current line.
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.RightThumbstickDown) ||
                Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.LeftThumbstickDown) ||
                Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.DPadDown) ||
                Input.KeyboardState.IsHoldingKey(Keys.X) ||
                Input.KeyboardState.IsHoldingKey(Keys.Down)
                )
            {
                if (goPuzzlePieceCurrent.vPosition.Y + 2f < iMinBottom)
                {
                    goPuzzlePieceCurrent.vPosition.Y += 2f;
                    gameScoring.iGets_fFasterKeyLineBonus[iPieces_LineWorkingOn] += 1;
                }
            }
            // Thumbstick Y is negative when pushed down; a light push adds 2 px, and a push past
            // half adds 4.
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.Y < 0  && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.Y > -.5f ||
                Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.Y < 0  && Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.Y > -.5f)
            {
                if (goPuzzlePieceCurrent.vPosition.Y + 4f < iMinBottom)
                {
                    goPuzzlePieceCurrent.vPosition.Y += 2f;
                }
            }
            if (Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Right.Y <= -.5f || Input.GamePads[OurGame.gc.iCurrentPlayer].ThumbSticks.Left.Y <= -.5f)
            {
                if (goPuzzlePieceCurrent.vPosition.Y + 6f < iMinBottom)
                {
                    goPuzzlePieceCurrent.vPosition.Y += 4f;
                }
            }

            
            // Turning is offered when the rotation option equals Locals.Off, matching the random
            // turn that SetupNewPiece gives in that case.
            if (OurGame.optOptions.iRotation == (int)Locals.Off)
            {
                if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightTrigger, Keys.E) && bAllowRotationR)
                {
                    bAllowRotationR = false;
                    rotationCheck((int)Directions.Right);
                }
                if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftTrigger, Keys.R) && bAllowRotationL)
                {
                    bAllowRotationL = false;
                    rotationCheck((int)Directions.Left);
                }
            }
            if (AllowAdmin)
            {
                // The debug keys: X or Z fills the board through LoadAllPieces, and A or Q moves
                // the piece to its target.
                if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.X, Keys.Z))
                {
                    LoadAllPieces();
                }
                if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.A, Keys.Q))
                {
                    // This puts the piece on the top edge of its target window with no turn and
                    // skips gravity; the next frame's gravity moves it inside.
                    goPuzzlePieceCurrent.vPosition.X = goPuzzlePieceCurrent.vCorrectLocation.X;
                    goPuzzlePieceCurrent.vPosition.Y = goPuzzlePieceCurrent.vCorrectLocation.Y + goPuzzlePieceCurrent.rTextureBox.Height / 2;
                    fRotation = 0;
                    return;
                }
            }
            // Gravity: one pixel per call.
            goPuzzlePieceCurrent.vPosition.Y += 1f;
        }

        /// <summary>
        /// Up and down move the pause highlight on a fresh press; A is read as held, while Enter
        /// needs a fresh press.
        /// </summary>
        private void CheckPausedControllers()
        {
            if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickDown, Keys.Down) ||
                ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickDown) ||
                ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadDown))
            {
                MoveOptionPiece((int)Directions.Down);
            }
            if (ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.RightThumbstickUp, Keys.Up) ||
                ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.LeftThumbstickUp) ||
                ASLibrary.Input.WasPressed(OurGame.gc.iCurrentPlayer, Buttons.DPadUp))
            {
                MoveOptionPiece((int)Directions.Up);
            }

            if (ASLibrary.Input.GamePads[OurGame.gc.iCurrentPlayer].IsButtonDown(Buttons.A) ||
                ASLibrary.Input.KeyboardState.WasKeyPressed(Keys.Enter))
            {
                DoOptionChoice();
            }
            
        }
        
        /// <summary>
        /// Moves the highlight one row, switching which option shows its highlighted sprite and
        /// hiding that option's plain sprite. Down from Quit and up from Resume match no case, so
        /// the selection stops at the ends.
        /// </summary>
        private void MoveOptionPiece(int direction)
        {
            switch (direction)
            {
                case (int)Directions.Down: switch (iOptionPosition)
                                          {
                                              
                                              case (int)PauseMenuOptions.Resume: goPauseResumeHighlight.bAlive = false;
                                                                                goPauseOptionsHighlight.bAlive = true;
                                                                                goPauseRestartHighlight.bAlive = false;
                                                                                goPauseQuitPuzzleHighlight.bAlive = false;
                                                                                goPauseResume.bAlive = true;
                                                                                goPauseOptions.bAlive = false;
                                                                                goPauseRestart.bAlive = true;
                                                                                goPauseQuitPuzzle.bAlive = true;
                                                                                iOptionPosition++; break;
                                              case (int)PauseMenuOptions.Options: goPauseResumeHighlight.bAlive = false;
                                                                                goPauseOptionsHighlight.bAlive = false;
                                                                                goPauseRestartHighlight.bAlive = true;
                                                                                goPauseQuitPuzzleHighlight.bAlive = false;
                                                                                goPauseResume.bAlive = true;
                                                                                goPauseOptions.bAlive = true;
                                                                                goPauseRestart.bAlive = false;
                                                                                goPauseQuitPuzzle.bAlive = true;
                                                                                iOptionPosition++; break;
                                              case (int)PauseMenuOptions.Restart: goPauseResumeHighlight.bAlive = false;
                                                                                goPauseOptionsHighlight.bAlive = false;
                                                                                goPauseRestartHighlight.bAlive = false;
                                                                                goPauseQuitPuzzleHighlight.bAlive = true;
                                                                                goPauseResume.bAlive = true;
                                                                                goPauseOptions.bAlive = true;
                                                                                goPauseRestart.bAlive = true;
                                                                                goPauseQuitPuzzle.bAlive = false;
                                                                                iOptionPosition++; break;
                                          } break;
                case (int)Directions.Up: switch (iOptionPosition)
                                          {
                                              case (int)PauseMenuOptions.Options: goPauseResumeHighlight.bAlive = true;
                                                                                goPauseOptionsHighlight.bAlive = false;
                                                                                goPauseRestartHighlight.bAlive = false;
                                                                                goPauseQuitPuzzleHighlight.bAlive = false;
                                                                                goPauseResume.bAlive = false;
                                                                                goPauseOptions.bAlive = true;
                                                                                goPauseRestart.bAlive = true;
                                                                                goPauseQuitPuzzle.bAlive = true;
                                                                                iOptionPosition--; break;
                                              case (int)PauseMenuOptions.Restart: goPauseResumeHighlight.bAlive = false;
                                                                                goPauseOptionsHighlight.bAlive = true;
                                                                                goPauseRestartHighlight.bAlive = false;
                                                                                goPauseQuitPuzzleHighlight.bAlive = false;
                                                                                goPauseResume.bAlive = true;
                                                                                goPauseOptions.bAlive = false;
                                                                                goPauseRestart.bAlive = true;
                                                                                goPauseQuitPuzzle.bAlive = true;
                                                                                iOptionPosition--; break;
                                              case (int)PauseMenuOptions.Quit: goPauseResumeHighlight.bAlive = false;
                                                                                goPauseOptionsHighlight.bAlive = false;
                                                                                goPauseRestartHighlight.bAlive = true;
                                                                                goPauseQuitPuzzleHighlight.bAlive = false;
                                                                                goPauseResume.bAlive = true;
                                                                                goPauseOptions.bAlive = true;
                                                                                goPauseRestart.bAlive = false;
                                                                                goPauseQuitPuzzle.bAlive = true;
                                                                                iOptionPosition--; break;
                                          } break;
            }
        }

        /// <summary>
        /// Resume clears the pause and restores the clock from storedTime. Restart reloads the
        /// puzzle, which also unpauses, and clears the score. Quit marks the puzzle number -1, so
        /// returning here reloads it.
        /// </summary>
        private void DoOptionChoice()
        {
            switch (iOptionPosition)
            {
                case (int)PauseMenuOptions.Resume: OurGame.paused = false; RestartTime(); break;

                case (int)PauseMenuOptions.Options: GotoMainOptionsMenu();
                    break;

                case (int)PauseMenuOptions.Restart: LoadPuzzle(OurGame.currentPuzzle); gameScoring.ResetScore(); break;

                case (int)PauseMenuOptions.Quit: gamePuzzle.iPuzzleNumber = -1; GotoMainOptionsMenu(); break;
            }
        }

        /// <summary>
        /// Right adds π/2 and resets to 0 on an exact 2π; left subtracts π/2, snaps, and turns a
        /// negative result into 3π/2.
        /// </summary>
        private void rotationCheck(int yourDirection)
        {
            switch (yourDirection)
            {
                case (int)Directions.Right: fRotation += MathHelper.PiOver2;
                                            if (fRotation == MathHelper.TwoPi)
                                            {
                                                fRotation = 0;
                                            }
                                            break;
                case (int)Directions.Left: fRotation -= MathHelper.PiOver2;
                                            // Snapped to the quarter turn, so float residue
                                            // cannot step past 0.
                                            fRotation = (float)Math.Round(fRotation / MathHelper.PiOver2) * MathHelper.PiOver2;
                                            if (fRotation < 0)
                                            {
                                                fRotation = (3 * MathHelper.PiOver2);
                                            }
                                            break;
            }
        }
            
        /// <summary>
        /// Picks a starting turn from GetRandNumber(2); the cases map results 0 to 3 onto 0, π, 2π
        /// and 3π radians.
        /// </summary>
        private void GetRandomRotation()
        {
            switch (OurGame.GetRandNumber(2))
            {                                       
                case 0: fRotation = 0; break;
                case 1: fRotation = MathHelper.Pi; break;
                case 2: fRotation = MathHelper.TwoPi; break;
                case 3: fRotation = 3 * MathHelper.Pi; break;
            }
        }

        /// <summary>
        /// Loads every piece at its final top-left spot and sets the completed count to the total,
        /// while AdminLoadAll hides the current piece and stops the checks.
        /// </summary>
        private void LoadAllPieces()
        {
            AdminLoadAll = true;
            for (int i = 0; i < vPieces_CorrectLocation.GetLength(0); i++)
            {
                goPieces_Completed[i] = new GameObject(Content.Load<Texture2D>("Textures\\Puzzles\\" + OurGame.AppendZerosBeginning(OurGame.currentPuzzle, 2) + "\\G" +
                    OurGame.AppendZerosBeginning(OurGame.currentPuzzle, 2) + "P" + OurGame.AppendZerosBeginning(i, 2)));
                goPieces_Completed[i].vPosition = vPieces_CorrectLocation[i] +
                    new Vector2((int)goPuzzleComplete.vPosition.X, (int)goPuzzleComplete.vPosition.Y - goPieces_Completed[i].texture.Height);
            }
            gamePuzzle.iTotalPiecesComplete = vPieces_CorrectLocation.Count();
        }

        /// <summary>
        /// Switches to the start menu state, playing menu music for the Slow or Normal sound option
        /// and loading none for other values.
        /// </summary>
        private void GotoMainOptionsMenu()
        {
            switch (OurGame.optOptions.iSounds)
            {
                case (int)Locals.Slow: OurGame.LoadSound("Sounds\\MP3s\\Menu1_Slow"); break;
                case (int)Locals.Normal: OurGame.LoadSound("Sounds\\MP3s\\Menu1"); break;
            }
            
            iLocalPlayingDisabled = 0;
            gamePuzzle.iSoundType = -99; //reset
            GameManager.ChangeState(OurGame.StartMenuState.Value);
        }


        /// <summary>
        /// Sets the stop time so that Update's stop-minus-now resumes from storedTime. Paused at 30
        /// s elapsed, storedTime is -30 s, the stop time becomes now minus 30 s, and the timer
        /// reads 30 again.
        /// </summary>
        private void RestartTime()
        {
            if (storedTime != null)
            {
                currentLevelStopTime = DateTime.Now + storedTime.Value;
                return;
            }

            // Without a stored time the stop time lies one second ahead, so the elapsed span
            // starts at +1 s and the counter shows 0 for about the first two seconds.
            currentLevelStopTime = DateTime.Now + new TimeSpan(0, 0, 1);
        }
        #endregion

        #region GameState Inherited Methods (Changed States, etc)
        /// <summary>
        /// Runs on any state change, but resyncs the clock only when GameManager.State equals this
        /// state's Value, as when play returns from the exit prompt opened by Back.
        /// </summary>
        protected override void StateChanged(object sender, EventArgs e)
        {
            base.StateChanged(sender, e);

            if (GameManager.State != Value)
            {
                return;
            }

            RestartTime();
        }
        #endregion
    }
}
