/*
 * Base for the screen states, giving each subclass the game's ContentManager and a Game1
 * reference, so a state can reach shared fields such as the controller, sprite batch and other
 * states.
 */
using Microsoft.Xna.Framework;
using BriviVan;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace PuzzleDrop
{
    public class BaseGameState : GameState
    {
        protected Game1 OurGame;
        protected ContentManager Content;
        public BaseGameState(Game game) : base(game) 
        {
            Content = game.Content;
            // The cast throws if a state is built with any Game other than Game1.
            OurGame = (Game1)game;
        }
    }
}
