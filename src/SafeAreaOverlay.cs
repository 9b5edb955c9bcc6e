using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PuzzleDrop
{
    public class SafeAreaOverlay : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Texture2D dummyTexture;

        public SafeAreaOverlay(Game game)
          : base(game)
        {
            // Draw this overlay after the other components
            this.DrawOrder = 1000;
        }

        protected override void LoadContent()
        {
            // Create one pixel texture for rendering
            spriteBatch = new SpriteBatch(GraphicsDevice);
            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            // A single white pixel stretched to each rectangle and tinted gives a solid fill.
            dummyTexture.SetData(new[] { Color.White });
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            // Get the title safe area for this display mode
            Rectangle safeArea = viewport.TitleSafeArea;
            int right = viewport.X + viewport.Width;
            int bottom = viewport.Y + viewport.Height;

            // Calculate the necessary borders
            Rectangle leftArea = new Rectangle(
            viewport.X,
            viewport.Y,
            safeArea.X - viewport.X,
            viewport.Height);

            Rectangle rightArea = new Rectangle(
              safeArea.Right,
              viewport.Y,
              right - safeArea.Right,
              viewport.Height);

            Rectangle topArea = new Rectangle(
              safeArea.Left,
              viewport.Y,
              safeArea.Width,
              safeArea.Top - viewport.Y);

            Rectangle bottomArea = new Rectangle(
              safeArea.Left,
              safeArea.Bottom,
              safeArea.Width,
              bottom - safeArea.Bottom);

            // Set the color for the borders
            Color borderColor = Color.Red * .5f;

            // Default Begin blends premultiplied alpha, so the colour is scaled by its alpha.
            spriteBatch.Begin();

            // Render all four borders
            spriteBatch.Draw(dummyTexture, leftArea, borderColor);
            spriteBatch.Draw(dummyTexture, rightArea, borderColor);
            spriteBatch.Draw(dummyTexture, topArea, borderColor);
            spriteBatch.Draw(dummyTexture, bottomArea, borderColor);

            spriteBatch.End();
        }
    }
}
