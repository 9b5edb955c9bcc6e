using System;

namespace PuzzleDrop
{
    static class Program
    {
        /// <summary>
        /// With --virtual-pad a stand-in pad is plugged in, so the keyboard can play.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                if (Array.IndexOf(args, "--virtual-pad") >= 0)
                {
                    VirtualGamePad.Attach();
                }
                game.Run();
            }
        }
    }
}
