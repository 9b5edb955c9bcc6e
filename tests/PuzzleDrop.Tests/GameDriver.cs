using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PuzzleDrop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PuzzleDrop.Tests
{
    /// <summary>
    /// Runs the real Game1, with the stand-in pad plugged in as the start does, and plays a script
    /// against it: the script yields null to let one frame pass, or a nested script. Keys are put
    /// into MonoGame's keyboard list, which SDL's key events fill in a real run.
    /// </summary>
    public class GameDriver : GameComponent
    {
        private const int MAX_FRAMES = 20000;
        private static readonly FieldInfo fiKeys = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);

        private static List<Game1> lGames = new List<Game1>();

        private Stack<IEnumerator> stSteps = new Stack<IEnumerator>();
        private int iFrames;

        private GameDriver(Game1 game, IEnumerable script) : base(game)
        {
            UpdateOrder = -1;
            stSteps.Push(script.GetEnumerator());
        }

        public static List<Keys> KeysDown
        {
            get { return (List<Keys>)fiKeys.GetValue(null); }
        }

        /// <summary>
        /// A fresh save folder, so the first run finds no high-score table.
        /// </summary>
        public static string NewSaveFolder()
        {
            string sPath = Path.Combine(Path.GetTempPath(), "puzzledrop-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", sPath);
            return sPath;
        }

        public static void Run(Func<Game1, IEnumerable> script)
        {
            // Each game is kept and never disposed: MonoGame cannot start its audio again once a
            // disposed game has shut it down.
            Game1 game = new Game1();
            lGames.Add(game);
            VirtualGamePad.Attach();
            game.IsFixedTimeStep = false;
            game.Components.Add(new GameDriver(game, script(game)));
            game.Run();
        }

        public override void Update(GameTime gameTime)
        {
            Assert.True(++iFrames < MAX_FRAMES, "the script ran out of frames");
            while (stSteps.Count > 0)
            {
                if (!stSteps.Peek().MoveNext())
                {
                    stSteps.Pop();
                    continue;
                }
                if (stSteps.Peek().Current is IEnumerable nested)
                {
                    stSteps.Push(nested.GetEnumerator());
                    continue;
                }
                return;
            }
            KeysDown.Clear();
            Game.Exit();
        }

        #region Script steps
        public static IEnumerable Frames(int iCount)
        {
            for (int i = 0; i < iCount; i++)
            {
                yield return null;
            }
        }

        public static IEnumerable Tap(Keys key)
        {
            KeysDown.Add(key);
            yield return null;
            yield return null;
            KeysDown.Remove(key);
            yield return null;
        }

        public static IEnumerable Until(Func<bool> condition, int iMaxFrames = 3000)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < iMaxFrames, "waited too long");
                yield return null;
            }
        }

        /// <summary>
        /// Welcome screen to the start menu.
        /// </summary>
        public static IEnumerable ToMenu(Game1 game)
        {
            yield return Until(() => game.WelcomeState.Value.Enabled);
            yield return Tap(Keys.Enter);
            yield return Until(() => Current(game) == game.StartMenuState.Value);
        }

        /// <summary>
        /// Steers the falling piece by its target, as a player steers by the picture, and drops it
        /// fast at first and once above its place, until it is placed or missed. A miss steers to
        /// the far side of the image, so that the piece can't land in its place by chance.
        /// </summary>
        public static IEnumerable PlacePiece(Game1 game, bool bMiss = false)
        {
            object play = game.PlayState;
            object puzzle = Get(play, "gamePuzzle");
            int iComplete = (int)Get(puzzle, "iTotalPiecesComplete");
            int iHeld = (int)Get(puzzle, "iPieces_TotalNotCompleted");
            GameObject goPiece = (GameObject)Get(play, "goPuzzlePieceCurrent");
            GameObject goImage = (GameObject)Get(play, "goPuzzleComplete");
            float fStartY = goPiece.vPosition.Y;
            while ((int)Get(puzzle, "iTotalPiecesComplete") == iComplete && (int)Get(puzzle, "iPieces_TotalNotCompleted") == iHeld
                && goPiece.vPosition.Y >= fStartY && !(bool)Get(puzzle, "bWonGame"))
            {
                KeysDown.Clear();
                float fOff = goPiece.vCorrectLocation.X - goPiece.vPosition.X;
                if (bMiss)
                {
                    KeysDown.Add(goPiece.vCorrectLocation.X < goImage.vPosition.X + goImage.texture.Width / 2 ? Keys.Right : Keys.Left);
                }
                else if (fOff > 2)
                {
                    KeysDown.Add(Keys.Right);
                }
                else if (fOff < -2)
                {
                    KeysDown.Add(Keys.Left);
                }
                if (bMiss || Math.Abs(fOff) <= 2 || goPiece.vPosition.Y == fStartY)
                {
                    KeysDown.Add(Keys.Down);
                }
                yield return null;
            }
            KeysDown.Clear();
            yield return null;
        }
        #endregion

        public static BriviVan.GameState Current(Game1 game)
        {
            return ((BriviVan.GameStateManager)game.Services.GetService(typeof(BriviVan.GameStateManager))).State;
        }

        public static object Get(object o, string sName)
        {
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }
    }
}
