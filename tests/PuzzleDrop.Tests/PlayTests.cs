/*
 * Drives whole games as scripts: each test hands a local iterator to Run, which steps it alongside
 * the game, and the iterator yields nested scripts (menu travel, taps, waits, piece placement) and
 * checks game state between them. Private PlayState fields are read by passing their names as
 * strings to Get, so renaming one in PlayState is not caught by the compiler. ToPlay and Play
 * bring a game from the menu into the chosen puzzle, and PauseOptions opens the options menu from
 * the pause menu. The last test runs the program twice, with no new save folder made between runs,
 * to check that the high-score table persists.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static PuzzleDrop.Tests.GameDriver;

namespace PuzzleDrop.Tests
{
    /// <summary>
    /// Playing a puzzle, through Game1 and PlayState with the stand-in pad plugged in and the
    /// keyboard driving, as the start with --virtual-pad joins them.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this initializer makes a
        /// fresh save folder for every test before its game starts.
        /// </summary>
        private string sSaveFolder = NewSaveFolder();

        private static GamePuzzle Puzzle(Game1 game)
        {
            return (GamePuzzle)Get(game.PlayState, "gamePuzzle");
        }

        /// <summary>
        /// This is the piece falling now; tests fetch it again after each step, because once a
        /// piece lands PlayState puts the next one in its place.
        /// </summary>
        private static GameObject Piece(Game1 game)
        {
            return (GameObject)Get(game.PlayState, "goPuzzlePieceCurrent");
        }

        private static GameScoring Scoring(Game1 game)
        {
            return ((PlayState)game.PlayState).gameScoring;
        }

        private static IEnumerable ToPlay(Game1 game)
        {
            // Each nested script runs to its end before the next one starts, so Play always begins
            // from the menu.
            yield return ToMenu(game);
            yield return Play(game);
        }

        /// <summary>
        /// From the menu, A or Enter plays the chosen puzzle.
        /// </summary>
        private static IEnumerable Play(Game1 game)
        {
            yield return Tap(Keys.Enter);
            // Entering play can take several frames, so the script waits for the state change,
            // then gives the play state two more frames before any checks read its fields.
            yield return Until(() => Current(game) == game.PlayState.Value);
            yield return Frames(2);
        }

        /// <summary>
        /// Pauses and picks Options, which opens the menu.
        /// </summary>
        private static IEnumerable PauseOptions(Game1 game)
        {
            yield return Tap(Keys.Escape);
            yield return Tap(Keys.Down);
            yield return Tap(Keys.Enter);
            // Escape opens the pause menu, Down moves one entry, and Enter picks it; the assert
            // holds only while Options is the entry just below the pause menu's starting position.
            Assert.Same(game.StartMenuState.Value, Current(game));
        }

        [Fact]
        public void PlayPlacesScoresAndHoldsMissedPieces()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToPlay(game);
                // The default choice is puzzle 0, which has 18 pieces.
                Assert.Equal(18, Puzzle(game).iTotalPieces);
                // The song to expect is picked by the last character of sSong, so a value ending
                // in 2 means the content asset Game2.
                Assert.Same(game.Content.Load<Song>("Sounds\\MP3s\\Game" + game.sSong.Substring(game.sSong.Length - 1)), game.song);
                GameObject goNext = (GameObject)Get(game.PlayState, "goPuzzlePieceNext");
                int iNext = goNext.iPuzzlePieceActualIndex;
                Assert.True(goNext.bAlive);
                // A game started without changing the options begins with the piece upright.
                Assert.Equal(0f, (float)Get(game.PlayState, "fRotation"));

                yield return PlacePiece(game);
                Assert.Equal(1, Puzzle(game).iTotalPiecesComplete);
                // 100 a piece, and the fast drop on its line earns 1.2 times that.
                Assert.Equal(120, Scoring(game).iTotalScore);
                Assert.Equal(iNext, Piece(game).iPuzzlePieceActualIndex);
                // The new piece starts near the top of the board, between 20 and 25 on the Y axis.
                Assert.InRange(Piece(game).vPosition.Y, 20, 25);

                int iMissed = Piece(game).iPuzzlePieceActualIndex;
                // Passing true places this piece as a miss: it is held in the first tank slot,
                // counts as not completed, and marks the score as having used the tank.
                yield return PlacePiece(game, true);
                Assert.Equal(1, Puzzle(game).iPieces_TotalNotCompleted);
                Assert.Equal(iMissed, ((int[])Get(game.PlayState, "iTankPiecesOriginalIndex"))[0]);
                Assert.True(Scoring(game).bHadATankItem);
                // currentLevelTime is kept as a negative span, so its negation is the seconds
                // played; a positive value shows the clock has run.
                Assert.True(-((TimeSpan)Get(game.PlayState, "currentLevelTime")).TotalSeconds > 0);
            }
        }

        [Fact]
        public void RotationYesTurnsPiecesAndOnlyUprightOnesPlace()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                // Right changes the highlighted menu option before playing; the loop below then
                // waits for turned pieces to appear.
                yield return Tap(Keys.Right);
                yield return Play(game);
                bool bRefused = false;
                // The loop runs until a turned piece has been refused once and the piece in hand
                // is turned, so it ends holding a turned piece.
                while (!bRefused || (float)Get(game.PlayState, "fRotation") == 0)
                {
                    // Upright pieces are let fall; a turned one is first steered to its place as it is.
                    yield return Until(() => Piece(game).vPosition.Y < 30);
                    if ((float)Get(game.PlayState, "fRotation") == 0)
                    {
                        // Upright pieces are sent to the tank as misses, so they do not change the
                        // completed count the refusal check below compares against.
                        yield return PlacePiece(game, true);
                        continue;
                    }
                    if (!bRefused)
                    {
                        int iComplete = Puzzle(game).iTotalPiecesComplete;
                        yield return PlacePiece(game);
                        Assert.Equal(iComplete, Puzzle(game).iTotalPiecesComplete);
                        bRefused = true;
                    }
                }
                // A -1 here marks the rotation bonus as earned for this game.
                Assert.Equal(-1, Scoring(game).iGets_fRotationLineBonus);
                yield return Tap(Keys.R);
                yield return Frames(31);
                yield return Tap(Keys.R);
                // After the two R presses the piece is upright again, so steering it to its place
                // now completes it.
                Assert.Equal(0f, (float)Get(game.PlayState, "fRotation"));
                int iBefore = Puzzle(game).iTotalPiecesComplete;
                yield return PlacePiece(game);
                Assert.Equal(iBefore + 1, Puzzle(game).iTotalPiecesComplete);
                // 180 fits 100 for the piece × 1.5 for playing with rotation × 1.2 for the fast
                // drop.
                Assert.Equal(180, Scoring(game).iTotalScore);
            }
        }

        [Fact]
        public void BackgroundOptionStylesTheImageAlsoMidGame()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToPlay(game);
                GameObject goComplete = (GameObject)Get(game.PlayState, "goPuzzleComplete");
                // Before any change the board uses the Light background.
                Assert.Equal("Textures\\Puzzles\\00\\GameBoardFull_Light_00", goComplete.texture.Name);
                yield return PauseOptions(game);
                yield return Tap(Keys.Down);
                yield return Tap(Keys.Right);
                // From the pause menu's options, Down reaches the background line and Right moves
                // it to None.
                Assert.Equal((int)eBackgrounds.None, game.optOptions.iBackground);
                yield return Play(game);
                // The same board object, fetched before the change, now carries the None texture,
                // so the option applies on resuming, not only on a new game.
                Assert.Equal("Textures\\Puzzles\\00\\GameBoardFull_None_00", goComplete.texture.Name);
                // Choosing None marks its bonus as earned (-1) and clears the flag for Light, the
                // background left behind.
                Assert.Equal(-1, Scoring(game).iGets_fBackgroundBonus[(int)eBackgrounds.None]);
                Assert.Equal(0, Scoring(game).iGets_fBackgroundBonus[(int)eBackgrounds.Light]);
                yield return PlacePiece(game);
                // 240 fits 100 × 2 for the None background × 1.2 for the fast drop.
                Assert.Equal(240, Scoring(game).iTotalScore);
            }
        }

        [Fact]
        public void PauseMenuResumesOpensOptionsRestartsAndQuits()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToPlay(game);
                yield return PlacePiece(game);
                DateTime dtWait = DateTime.Now.AddSeconds(2.5);
                // Waits 2.5 real seconds so the level clock has a clear amount of time on it;
                // 100000 bounds how long Until may run.
                yield return Until(() => DateTime.Now > dtWait, 100000);
                double dAtPause = -((TimeSpan)Get(game.PlayState, "currentLevelTime")).TotalSeconds;
                yield return Tap(Keys.Escape);
                Assert.True(game.paused);
                float fY = Piece(game).vPosition.Y;
                dtWait = DateTime.Now.AddSeconds(2);
                yield return Until(() => DateTime.Now > dtWait, 100000);
                // While paused the falling piece does not move, even across two real seconds.
                Assert.Equal(fY, Piece(game).vPosition.Y);
                yield return Tap(Keys.Enter);
                Assert.False(game.paused);
                double dElapsed = -((TimeSpan)Get(game.PlayState, "currentLevelTime")).TotalSeconds;
                // The clock stopped during the pause: time after resuming is within one second of
                // the time at pausing.
                Assert.InRange(dElapsed, dAtPause, dAtPause + 1);

                // Options: to the menu and back, the placed piece kept.
                yield return PauseOptions(game);
                yield return Play(game);
                Assert.False(game.paused);
                Assert.Equal(1, Puzzle(game).iTotalPiecesComplete);
                Assert.Equal(120, Scoring(game).iTotalScore);

                // Restart; the menu still points at Options, where it was left.
                yield return Tap(Keys.Escape);
                // The pause menu keeps its last position between pauses, so Down from Options
                // reaches Restart.
                Assert.Equal((int)PauseMenuOptions.Options, (int)Get(game.PlayState, "iOptionPosition"));
                yield return Tap(Keys.Down);
                yield return Tap(Keys.Enter);
                Assert.False(game.paused);
                Assert.Equal(0, Puzzle(game).iTotalPiecesComplete);
                Assert.Equal(0, Scoring(game).iTotalScore);

                // Quit: the menu, and the next play starts the puzzle anew.
                yield return PlacePiece(game);
                yield return Tap(Keys.Escape);
                // Four Downs reach Quit from where the pause menu now starts.
                for (int i = 0; i < 4; i++)
                {
                    yield return Tap(Keys.Down);
                }
                yield return Tap(Keys.Enter);
                Assert.Same(game.StartMenuState.Value, Current(game));
                yield return Play(game);
                // After Quit, playing again starts the puzzle from zero pieces and zero score.
                Assert.Equal(0, Puzzle(game).iTotalPiecesComplete);
                Assert.Equal(0, Scoring(game).iTotalScore);
            }
        }

        [Fact]
        public void WinEntersTheHighScoreTableAndKeepsIt()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToPlay(game);
                // Two misses fill the tank before the rest of the puzzle is played.
                yield return PlacePiece(game, true);
                yield return PlacePiece(game, true);
                Assert.Equal(2, Puzzle(game).iPieces_TotalNotCompleted);
                int iLeastHeld = 2;
                while (!Puzzle(game).bWonGame)
                {
                    yield return PlacePiece(game);
                    // Tracks the fewest held pieces seen, to show a held piece was taken out and
                    // placed.
                    iLeastHeld = Math.Min(iLeastHeld, Puzzle(game).iPieces_TotalNotCompleted);
                }
                // The held pieces came back after the last line; a placed one left the holding area.
                Assert.Equal(1, iLeastHeld);
                int iScore = Scoring(game).iTotalScore;
                Assert.Equal(18, Puzzle(game).iTotalPiecesComplete);
                // Winning switches to a song whose file name starts with Winner.
                Assert.StartsWith("Winner", Path.GetFileName(game.song.Name));
                // Thirty frames let the win display bring its pieces to life before they are
                // checked.
                yield return Frames(30);
                Assert.Contains((goIntroPieces[])Get(Get(game.PlayState, "goWonDisplay"), "goPuzzlePieces"), goPiece => goPiece.bAlive);
                // The default table is 2500, 1870, 1130, 400, 380, 220; this score enters second
                // under the default name with today's date, so 1870 moves to index 2 and 1130 to
                // index 3.
                Assert.Equal("No Name", game.gsScores.entries.PlayerName[1]);
                Assert.Equal(iScore, game.gsScores.entries.Score[1]);
                Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), game.gsScores.entries.ScoreDate[1]);
                Assert.Equal(1130, game.gsScores.entries.Score[3]);
                yield return Tap(Keys.Enter);
                // Enter confirms the entry, and A then leaves the win screen for the menu.
                yield return Tap(Keys.A);
                Assert.Same(game.StartMenuState.Value, Current(game));
            }

            // The program started again shows the saved table.
            Run(Restarted);
            IEnumerable Restarted(Game1 game)
            {
                yield return ToMenu(game);
                Assert.Equal("No Name", game.gsScores.entries.PlayerName[1]);
                // 1870 at index 2 shows the saved table, with the new entry second, was read back
                // in the restarted program.
                Assert.Equal(1870, game.gsScores.entries.Score[2]);
            }
        }
    }
}
