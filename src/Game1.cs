/*
 * Hosts the game. It adds the gamer services, input handler, state manager and safe-area overlay
 * as components, creates one instance of each screen state and starts on the welcome state. Its
 * public fields are shared data that the screens read and write, such as the chosen controller in
 * gc, the scores, the options and the next loading target. Drawing opens one SpriteBatch around
 * all component draws, so states only issue Draw calls. It also offers helpers for random numbers,
 * zero padding and looping background music.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using BriviVan;

namespace PuzzleDrop
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        public SpriteBatch SpriteBatch;
        public Song song;
        public SoundEffect soundEffect;
        public string sSong;
        public int currentPuzzle;
        public bool paused;
        
        //Contains the high scores
        public GameScores gsScores;

        //Controllers
        public GameControllers gc = new GameControllers();

        //Options
        public goGameOptions optOptions = new goGameOptions();

        InputHandler input;
        GameStateManager gameManager;

        public IWelcomeState WelcomeState;
        public IStartMenuState StartMenuState;
        public IAboutUsState AboutUsState;
        public ILoadingState LoadingState;
        public ISureExitState SureExitState;
        public IThanksPlayingState ThanksPlayingState;
        public IPlayState PlayState;

        /// <summary>
        /// A screen sets this to an eLoadingStates value before pushing the loading state, so that
        /// state knows which screen to load next.
        /// </summary>
        public int iNextLoadingState;

        Random rand = new Random();

        public Vector2 vViewportSize;

        public SafeAreaOverlay safeAreaOverlay;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Components.Add(new GamerServicesComponent(this));

            //BriviVan stuff
            input = new InputHandler(this, false);
            Components.Add(input);

            gameManager = new GameStateManager(this);
            Components.Add(gameManager);

            safeAreaOverlay = new SafeAreaOverlay(this);
            Components.Add(safeAreaOverlay);

            // Each state constructor registers itself as a service under its interface, and
            // AddService rejects a second entry for the same type, so each state can be built only
            // once.
            WelcomeState = new WelcomeState(this);
            StartMenuState = new StartMenuState(this);
            AboutUsState = new AboutUsState(this);
            LoadingState = new LoadingState(this);
            SureExitState = new SureExitState(this);
            ThanksPlayingState = new ThanksPlayingState(this);
            PlayState = new PlayState(this);

            // Set before the graphics device exists, so this size applies when the device is
            // created.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            //start state
            gameManager.ChangeState(WelcomeState.Value);

        }

        protected override void Initialize()
        {   
            // Read before base.Initialize runs; WelcomeState divides this size by three when it
            // places its pieces.
            vViewportSize = new Vector2(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            
            base.Initialize();
        }
        protected override void LoadContent()
        {            
            SpriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {

        }
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            // Every component's Draw runs inside this one Begin/End pair, which is why states call
            // SpriteBatch.Draw directly.
            SpriteBatch.Begin();
            base.Draw(gameTime);
            SpriteBatch.End();
        }
        public int GetRandNumber(int TotalAvailable)
        {
            // The upper bound is exclusive: GetRandNumber(4) returns 0 to 3.
            return rand.Next(0, TotalAvailable);
        }

        public string AppendZerosBeginning(int input, int length)
        {
            // This only pads: AppendZerosBeginning(42, 5) gives "00042", and a number already
            // longer than length is left whole.
            return input.ToString().PadLeft(length, '0');
        }

        public void LoadSound(string yourSound)
        {
            // Loading a song also starts it looping through PlaySound.
            song = Content.Load<Song>(yourSound);
            PlaySound();
        }

        public void PlaySound()
        {
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(song);
        }
        public void StopSound()
        {
            // Pauses the current song; PlaySound starts playback again through MediaPlayer.Play.
            MediaPlayer.Pause();
        }

        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            SignedInGamer gamer = SignedInGamer.SignedInGamers[player];
            return (gamer == null && false) ? true : false;
        }
        
    }
}
