/*
 * Runs a shower of small spinning pieces over a target mask for a game-won screen. winnerMask must
 * be assigned before LoadPuzzlePieces, which builds 350 pieces spread across the mask's width at
 * the top edge. After that, each call to CheckPuzzlePieceLocations moves every live piece, bounces
 * or stops it against the mask, and spins it. Initialize only resets the delay and line counters.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PuzzleDrop
{
    class GameWonDisplay
    {
        const int NUMBERPIECES = 350;
        const float SCALEPIECES = 0.2f;

        public goIntroPieces[] goPuzzlePieces;

        //Control 
        public int DELAYTIME = 3;
        public int DELAYTIME_ROWS = 60;  //N frames delay for the line by line step
        public int DelayCounter = 0;
        public int DelayCounter_Rows = 0;

        public GameObject winnerMask;

        public int LineCount;
        public int MaxLines;

        private Color lastColor = Color.White;

        public Random random = new Random();

        //Constructor
        public GameWonDisplay()
        {

        }

        public void Initialize()
        {
            DelayCounter = this.DELAYTIME;
            DelayCounter_Rows = this.DELAYTIME_ROWS;
            MaxLines = 23; LineCount = 0;
        }

        public void CheckPuzzlePieceLocations()
        {
            foreach (goIntroPieces GOP in this.goPuzzlePieces)
            {
                // LoadPuzzlePieces leaves bAlive false, so a piece is skipped until bAlive is set
                // true. Moving before the mask check means a direction change takes effect on the
                // next call.
                if (GOP.bAlive)
                {
                    GOP.ContinueMoving();
                    GOP.CheckIntersectionForDirectionWinner(winnerMask.rTextureBox);
                    GOP.ContinueRotating();
                }
            }

            
        }

        public void LoadPuzzlePieces(Texture2D loadedTexture, Vector2 vViewportSize)
        {
            int iMinSpawnX;
            int iMaxSpawnX;
            goPuzzlePieces = new goIntroPieces[NUMBERPIECES];
            float numero = 0;

            //random.Next(lowvalue,maxvalue - 1)
            for (int i = 0; i < NUMBERPIECES; ++i)
            {
                goPuzzlePieces[i] = new goIntroPieces(loadedTexture);

                // Each piece gets a random horizontal direction (0 moves right, 1 moves left) and
                // always starts moving down. It also gets a starting rotation from 0 to 0.998 and
                // a random spin direction.
                goPuzzlePieces[i].vDirection.X = this.random.Next(0, 2);
                goPuzzlePieces[i].vDirection.Y = 0;

                numero = this.random.Next(0, 999);
                numero = numero / 1000;
                goPuzzlePieces[i].fRotation = numero;

                goPuzzlePieces[i].iRotationDirection = random.Next(0, 2);

                goPuzzlePieces[i].fScale = SCALEPIECES;

                // The spawn range is centred on the mask's X coordinate with half its width on
                // each side. For X 400 and width 200, pieces spawn from 300 to 499 at Y 0.
                // Random.Next throws if the minimum exceeds the maximum.
                iMinSpawnX = this.winnerMask.rTextureBox.Location.X - (winnerMask.rTextureBox.Width / 2);
                iMaxSpawnX = this.winnerMask.rTextureBox.Location.X + (winnerMask.rTextureBox.Width / 2);
                goPuzzlePieces[i].vPosition = new Vector2(this.random.Next(iMinSpawnX, iMaxSpawnX), 0);
            }

        }


    }
}
