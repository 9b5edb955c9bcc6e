/*
 * Holds the shared state of a 2D sprite (texture, position, rotation, scale, movement direction,
 * colour and flags) with no update or draw logic of its own. Each constructor stores the texture
 * and/or position it receives, then calls InitializeObject to reset everything else to defaults.
 * Constructors without a position call InitializePosition first to place the object at the origin.
 * Callers and derived classes then change the public fields directly.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace PuzzleDrop
{
    public class GameObject
    {

        //Object graphic variables
        public Texture2D texture;
        public Vector2 vPosition;
        public Vector2 vCorrectLocation;
        public float fRotation;
        public Rectangle rTextureBox
        {
            // The box uses vPosition as its top-left corner and the scaled texture size truncated
            // to int, so a 100x60 texture at scale 0.2 gives a 20x12 box. It throws while texture
            // is null, as it is after the parameterless and position-only constructors.
            get { return new Rectangle((int)vPosition.X, (int)vPosition.Y, (int)(texture.Width * fScale), (int)(texture.Height * fScale)); }
        }
        /// <summary>
        /// Uses integer division on the unscaled size, so a 101-pixel-wide texture gives 50.
        /// </summary>
        public Vector2 vCenter { get { return new Vector2(texture.Width / 2, texture.Height / 2); } }
        public float fScale { get { return _fScale; } set { _fScale = value; } }
        private float _fScale;


        //Movement variables
        public Vector2 vVelocity;
        public Vector2 vDirection;
        public int iRotationDirection;

        //Useful variable
        public bool bAlive;
        public Color cColor;
        public int iPuzzlePieceActualIndex;
        public bool bFromTankCompleted;

        public GameObject()
        {
            InitializePosition();
            InitializeObject();
        }

        public GameObject(Vector2 yourPosition)
        {
            vPosition = yourPosition;
            InitializeObject();
        }

        public GameObject(Texture2D loadedTexture)
        {
            texture = loadedTexture;
            InitializePosition();
            InitializeObject();
        }

        public GameObject(Texture2D loadedTexture, Vector2 yourPosition)
        {
            texture = loadedTexture;
            vPosition = yourPosition;
            InitializeObject();
        }


        private void InitializePosition()
        {
            vPosition = Vector2.Zero;
        }

        private void InitializeObject()
        {
            fRotation = 0;

            // Velocity of the Gameobject in 2 axis
            vVelocity = Vector2.Zero;

            // Direction of the Gameobject in 2 axis
            vDirection = new Vector2(0, 0);

            iRotationDirection = 0;

            fScale= 1.0f;

            bAlive = false;

            cColor = Color.White;

            //Just for information
            iPuzzlePieceActualIndex = 0;

            vCorrectLocation = Vector2.Zero;

            //Just an information
            bFromTankCompleted = false;
        }
    }

}
