/*
 * Moves a scaled piece one pixel per call on each axis according to two direction flags. It flips
 * those flags when the piece crosses an area's limits and freezes the piece when it enters a
 * flagged row near the area's bottom. A direction value of 0 means increasing X or Y, and any
 * other value means decreasing. Once Stopped is set, it blocks ContinueMoving and ChangeDirection
 * but not ContinueRotating.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PuzzleDrop
{
    public class goIntroPieces : GameObject
    {
        public bool Stopped;
        public Boolean[] StopLine = new Boolean[25];
      
        public goIntroPieces(Texture2D loadedTexture) : base(loadedTexture)
        {
            
        }


        /// <summary>
        /// Treats the area's origin as zero. Past the right or bottom edge the piece turns back.
        /// Once position plus half the scaled size (integer half of the texture, then scaled) falls
        /// below zero, it turns forward.
        /// </summary>
        public void CheckIntersectionForDirection(Rectangle recYourArea)
        {
            //Check intersection with the screen borders
            if (this.vPosition.X > recYourArea.Width)
            {
                this.vDirection.X = 1;
            }
            if (this.vPosition.X + this.texture.Width / 2 * this.fScale < 0)
            {
                this.vDirection.X = 0;
            }

            if (this.vPosition.Y > recYourArea.Height)
            {
                this.vDirection.Y = 1;
            }
            if (this.vPosition.Y + this.texture.Height / 2 * this.fScale < 0)
            {
                this.vDirection.Y = 0;
            }
        }

        public void CheckIntersectionForDirectionWinner(Rectangle recYourArea)
        {
            int Linea = 0;
            // StopLine index n covers the band between Bottom - 10(n+1) and Bottom - 10n, both
            // exclusive. With Bottom 500, index 0 is 490 to 500 and index 1 is 480 to 490. A piece
            // inside a flagged band is stopped and skips the border checks below.
            foreach (Boolean L in StopLine)
            {

                if (L == true)
                {

                    if (this.vPosition.Y > recYourArea.Bottom + (Linea - 10) && this.vPosition.Y < recYourArea.Bottom + Linea)
                     {
                         this.Stopped = true;
                         return;
                     }
                 }

                Linea = Linea - 10;
            }

            //Check intersection with the area borders
            if (this.vPosition.X > recYourArea.X + recYourArea.Width / 2 - this.texture.Height / 2 * this.fScale)
            {
                this.vDirection.X = 1;
            }
            if (this.vPosition.X < recYourArea.X - recYourArea.Width / 2 + this.texture.Height / 2 * this.fScale)
            {
                this.vDirection.X = 0;
            }

            if (this.vPosition.Y > recYourArea.Y + recYourArea.Height / 2 - this.texture.Height / 2 * this.fScale)
            {
                this.vDirection.Y = 1;
            }
            if (this.vPosition.Y < recYourArea.Y - recYourArea.Height / 2 + this.texture.Height / 2 * this.fScale)
            {
                this.vDirection.Y = 0;
            }
        }

        public void ChangeDirection()
        {
            if (Stopped) { return; }
            //Change direction
            if (this.vDirection.Y == 0)
            {
                this.vDirection.Y = 1;
            }
            else
            {
                this.vDirection.Y = 0;
            }

            if (this.vDirection.X == 0)
            {
                this.vDirection.X = 1;
            }
            else
            {
                this.vDirection.X = 0;
            }

        }

        public void ContinueMoving()
        {
            if (Stopped) { return; }
            if (this.vDirection.X == 0)
            {
                this.vPosition.X += 1;
            }
            else
            {
                this.vPosition.X -= 1;
            }

            if (this.vDirection.Y == 0)
            {
                this.vPosition.Y += 1;
            }
            else
            {
                this.vPosition.Y -= 1;
            }
        }

        public void ContinueRotating()
        {
            if (this.iRotationDirection == 0)
            {
                this.fRotation += 0.01f;
            }
            else
            {
                this.fRotation -= 0.01f;
            }
        }

    }
}
