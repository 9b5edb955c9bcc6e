/*
 * Each test drives the real game through GameDriver.Run with a local script, and its asserts run
 * between frames inside that script, so they see the game as the last frame left it. Tap holds a
 * key for two frames and releases it for one, so an assert after a Tap sees the game after the
 * press. Tests share static state such as Guide.SimulateTrialMode and MonoGame's key list, which
 * is why the assembly runs them one at a time.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static PuzzleDrop.Tests.GameDriver;

namespace PuzzleDrop.Tests
{
    /// <summary>
    /// The menus, each run through the real Game1 as a player runs it.
    /// </summary>
    public class MenuTests
    {
        public MenuTests()
        {
            // xUnit builds a new instance for every test, so each test gets its own empty save
            // folder and none finds a score table that another has written.
            NewSaveFolder();
        }

        [Fact]
        public void StartShowsWelcomeWithDriftingPiecesAndIntroMusic()
        {
            // Run returns only after the script ends and the driver exits the game; Script is a
            // local function, so it may be declared below.
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return Frames(90);
                Assert.Equal(1280, game.GraphicsDevice.Viewport.Width);
                Assert.Equal(720, game.GraphicsDevice.Viewport.Height);
                Assert.Same(game.WelcomeState.Value, Current(game));
                Assert.True(game.WelcomeState.Value.Visible);
                // Get reads this private field by reflection, so renaming the field breaks this
                // test.
                goIntroPieces[] goPieces = (goIntroPieces[])Get(game.WelcomeState, "goPuzzlePieces");
                Assert.Contains(goPieces, goPiece => goPiece.bAlive);
                // ContentManager caches each asset by name, so loading it again returns the
                // instance already playing, and Assert.Same holds.
                Assert.Same(game.Content.Load<Song>("Sounds\\MP3s\\Intro1"), game.song);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void SafeAreaOverlayIsAddedAndOrderedAfterTheScreens()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.X);
                Assert.Contains(game.safeAreaOverlay, game.Components);
                Assert.True(game.safeAreaOverlay.Visible);
                // PushState sets DrawOrder to the stack depth, so the overlay must sort above the
                // About screen pushed over the menu.
                Assert.True(game.safeAreaOverlay.DrawOrder > game.AboutUsState.Value.DrawOrder);
                // On a desktop the title-safe area is the whole window, so the border is empty.
                Assert.Equal(game.GraphicsDevice.Viewport.Bounds, game.GraphicsDevice.Viewport.TitleSafeArea);
            }
        }

        [Fact]
        public void WelcomeLoadsTheMenuWithDefaultScoresOrAsksToExit()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return Until(() => game.WelcomeState.Value.Enabled);
                yield return Tap(Keys.Escape);
                Assert.Same(game.SureExitState.Value, Current(game));
                // B backs out of the exit prompt without leaving.
                yield return Tap(Keys.B);
                Assert.Same(game.WelcomeState.Value, Current(game));
                yield return Tap(Keys.Enter);
                Assert.Same(game.StartMenuState.Value, Current(game));
                // The fresh save folder means these are the default scores.
                Assert.Equal(6, game.gsScores.entries.Count);
                Assert.Equal("Kestrel", game.gsScores.entries.PlayerName[0]);
                Assert.Equal(2500, game.gsScores.entries.Score[0]);
            }
        }

        [Fact]
        public void MenuOptionLinesCycleAndMusicSwitchesAtOnce()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.Right);
                // Right on the first line sets rotation to eYesNo.Yes, which means pieces arrive
                // turned.
                Assert.Equal((int)eYesNo.Yes, game.optOptions.iRotation);
                yield return Tap(Keys.Down);
                Assert.Equal(1, game.optOptions.iOptionLine);
                yield return Tap(Keys.Left);
                Assert.Equal((int)eBackgrounds.EmbossedWB, game.optOptions.iBackground);
                yield return Tap(Keys.Down);
                yield return Tap(Keys.Down);
                Assert.Equal(2, game.optOptions.iOptionLine);
                yield return Tap(Keys.Left);
                Assert.Equal((int)eSounds.Soft, game.optOptions.iSounds);
                // The song changes on the same frame as the choice, not on leaving the menu.
                Assert.Same(game.Content.Load<Song>("Sounds\\MP3s\\Menu1_Slow"), game.song);
                yield return Tap(Keys.Left);
                Assert.Equal((int)eSounds.None, game.optOptions.iSounds);
                // A second Left turns the music off, and the player is no longer playing.
                Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
                yield return Tap(Keys.Up);
                Assert.Equal(1, game.optOptions.iOptionLine);
            }
        }

        [Fact]
        public void PuzzleChooserChangesPreviewAndName()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                GamePuzzle gpMenuPuzzle = (GamePuzzle)Get(game.StartMenuState, "gpGamePuzzle");
                Assert.Equal("Rainier", gpMenuPuzzle.sPuzzle_Name);
                for (int i = 0; i < 12; i++)
                {
                    yield return Tap(Keys.Y);
                }
                // The chooser wraps back to 0 after twelve taps, and the thirteenth lands on 1.
                Assert.Equal(0, game.currentPuzzle);
                yield return Tap(Keys.Y);
                Assert.Equal(1, game.currentPuzzle);
                Assert.Equal("Reflections", gpMenuPuzzle.sPuzzle_Name);
                GameObject goPreview = (GameObject)Get(game.StartMenuState, "goCurrentPuzzle");
                // The preview texture follows the chosen index, written with two digits in its
                // path.
                Assert.Equal("Textures\\Puzzles\\01\\GameBoardFull_Viewer01", goPreview.texture.Name);
            }
        }

        [Fact]
        public void TrialModeGatesPuzzlesPastTheSecond()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.Y);
                yield return Tap(Keys.Y);
                // Two taps select index 2; in trial mode Enter stays on the menu and raises the
                // purchase prompt instead of starting a game.
                yield return Tap(Keys.Enter);
                Assert.Same(game.StartMenuState.Value, Current(game));
                Assert.True((bool)Get(game.StartMenuState, "bShowingPurchMenu"));
                yield return Tap(Keys.Enter);
                Assert.True((bool)Get(game.StartMenuState, "bShowingSignIn"));
                yield return Tap(Keys.Down);
                // Down is swallowed while the prompt is up, so the option line stays at 0.
                Assert.Equal(0, game.optOptions.iOptionLine);
                yield return Tap(Keys.B);
                Assert.False((bool)Get(game.StartMenuState, "bShowingPurchMenu"));
                Assert.False((bool)Get(game.StartMenuState, "bShowingSignIn"));
                Assert.Same(game.StartMenuState.Value, Current(game));
            }
        }

        [Fact]
        public void PaidGamePlaysEveryPuzzle()
        {
            // Guide is static, so the finally puts trial mode back even when an assert fails, and
            // later tests still run as a trial.
            Guide.SimulateTrialMode = false;
            try
            {
                Run(Script);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.Y);
                yield return Tap(Keys.Y);
                yield return Tap(Keys.Enter);
                yield return Until(() => Current(game) == game.PlayState.Value);
                yield return Frames(2);
                // Two taps chose index 2, and without trial mode that puzzle opens in play.
                Assert.Equal("Valley High", ((GamePuzzle)Get(game.PlayState, "gamePuzzle")).sPuzzle_Name);
            }
        }

        [Fact]
        public void AboutOpensWithXAndReturns()
        {
            Run(Script);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.X);
                Assert.Same(game.AboutUsState.Value, Current(game));
                // The default StateChanged hides every state but the top one, yet the menu stays
                // drawn under About while it no longer updates.
                Assert.True(game.StartMenuState.Value.Visible);
                Assert.False(game.StartMenuState.Value.Enabled);
                yield return Tap(Keys.Escape);
                Assert.Same(game.SureExitState.Value, Current(game));
                yield return Tap(Keys.B);
                Assert.Same(game.AboutUsState.Value, Current(game));
                // Enter leaves About and returns to the menu beneath.
                yield return Tap(Keys.Enter);
                Assert.Same(game.StartMenuState.Value, Current(game));
            }
        }

        [Fact]
        public void ExitThanksAndClosesByItself()
        {
            // The local function captures this counter, so the outer method can check it after Run
            // returns.
            int iFramesShown = 0;
            Run(Script);
            // About three seconds: 180 draws, one a frame here.
            Assert.InRange(iFramesShown, 170, 190);
            IEnumerable Script(Game1 game)
            {
                yield return ToMenu(game);
                yield return Tap(Keys.Escape);
                Assert.Same(game.SureExitState.Value, Current(game));
                Assert.True(game.StartMenuState.Value.Visible);
                yield return Tap(Keys.B);
                Assert.Same(game.StartMenuState.Value, Current(game));
                yield return Tap(Keys.Escape);
                // Escape opens the prompt again and Enter confirms it, which brings up the thanks
                // screen.
                yield return Tap(Keys.Enter);
                Assert.Same(game.ThanksPlayingState.Value, Current(game));
                // Runs until the thanks screen ends the program.
                for (; iFramesShown < 1000; iFramesShown++)
                {
                    // If the thanks screen never ends the program, the loop stops at 1000, the
                    // script ends and the range check fails.
                    yield return null;
                }
            }
        }
    }
}
