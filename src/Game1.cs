/*
 * Loads one explosion texture and builds eight 64 by 64 sprites, each reading its own row of 16
 * frames. The sprites are placed side by side along the top of the screen, and each animation
 * plays once. Every Update advances each sprite and exits when the first gamepad's Back button is
 * pressed. Every Draw clears the screen and draws all sprites inside a single sprite batch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AnimatedSprite
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D _explostionTexture;
        List<AnimatedSprite> _animatedSprites;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            _animatedSprites = new List<AnimatedSprite>();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            _explostionTexture = Content.Load<Texture2D>("explosions");

            for (var i = 0; i < 8; ++i)
            {
                // Sprite i reads the texture row at y = i*64 and waits over 30 ms per frame. It
                // stops on frame 15.
                var sprite = new AnimatedSprite(_explostionTexture,
                    TimeSpan.FromMilliseconds(30),
                    new Vector2(0, i * 64),
                    new Vector2(64),
                    16);
                // Each sprite is placed one frame-width to the right of the last. Sprite 7 lands
                // at x=448, y=0.
                sprite.Position = new Vector2(i * 64, 0);
                // With loop false, each explosion plays once and then holds its final frame.
                sprite.PlayAnimation(false);
                _animatedSprites.Add(sprite);
            }
        }

        protected override void UnloadContent()
        {}

        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                this.Exit();
            }

            foreach (var sprite in _animatedSprites)
            {
                sprite.Update(gameTime);
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();
            foreach (var sprite in _animatedSprites)
            {
                // All sprites share the Begin and End pair around this loop.
                sprite.Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
