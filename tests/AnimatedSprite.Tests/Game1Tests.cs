/*
 * Integration tests that run Game1 frame by frame on a real graphics device. One reads the game's
 * private sprite list by reflection and checks positions, source rectangles and back-buffer
 * pixels. One renders a hand-built two-frame strip into a 4 by 4 target. One holds a virtual Back
 * button and runs the game until it exits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AnimatedSprite.Tests
{
    /// <summary>
    /// Only one Game may run at a time, so these tests share a class and never run in parallel.
    /// </summary>
    public class Game1Tests
    {
        [Fact]
        public void EightExplosionsPlayOnceAlongTheTopEdge()
        {
            using (var game = new Game1())
            {
                game.RunOneFrame();
                var sprites = (List<AnimatedSprite>)typeof(Game1)
                    .GetField("_animatedSprites", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                // Runs frames until every sprite reaches frame 15, capped at 1000 so that a
                // stalled animation cannot hang the test.
                for (var i = 0; i < 1000 && sprites.Exists(s => s.CurrentFrame < 15); ++i)
                {
                    game.RunOneFrame();
                }
                // Enough further updates for a looping sprite to wrap past frame 15.
                for (var i = 0; i < 4; ++i)
                {
                    game.RunOneFrame();
                }

                Assert.Equal(8, sprites.Count);
                for (var i = 0; i < 8; ++i)
                {
                    Assert.Equal(new Vector2(i * 64, 0), sprites[i].Position);
                    // Sprite i stays on frame 15 of row i in its sheet, so a one-shot animation
                    // holds its last column.
                    Assert.Equal(new Rectangle(15 * 64, i * 64, 64, 64), sprites[i].CurrentSourceRectangle);
                    Assert.True(sprites[i].IsAnimating);
                }

                var pixels = new Color[800 * 480];
                game.GraphicsDevice.GetBackBufferData(pixels);
                var texel = new Color[1];
                sprites[0].Texture.GetData(0, new Rectangle(0, 0, 1, 1), texel, 0, 1);
                // Pixel (0,0) and pixel (511,63) are the far corners of the 512 by 64 strip the
                // eight sprites cover, and both must match the sheet's first texel; (512,0) just
                // to the right and (0,64) just below must keep the clear colour.
                Assert.Equal(texel[0], pixels[0]);
                Assert.Equal(texel[0], pixels[63 * 800 + 511]);
                Assert.Equal(Color.CornflowerBlue, pixels[512]);
                Assert.Equal(Color.CornflowerBlue, pixels[64 * 800]);
            }
        }

        [Fact]
        public void DrawsCurrentFrameAtPositionWithTintAndOrigin()
        {
            using (var game = new Game1())
            {
                game.RunOneFrame();
                var device = game.GraphicsDevice;
                var strip = new Texture2D(device, 2, 1);
                strip.SetData(new[] { Color.Red, Color.White });
                var sprite = new AnimatedSprite(strip, TimeSpan.FromMilliseconds(30), Vector2.Zero, Vector2.One, 2);
                sprite.Position = new Vector2(3, 2);
                sprite.Origin = new Vector2(1, 1);
                sprite.Tint = Color.Lime;
                sprite.PlayAnimation();
                // 31 ms exceeds the 30 ms frame time, so frame 1, the white texel, becomes
                // current.
                sprite.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(31)));

                var target = new RenderTarget2D(device, 4, 4);
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                var spriteBatch = new SpriteBatch(device);
                spriteBatch.Begin();
                sprite.Draw(null, spriteBatch);
                spriteBatch.End();
                device.SetRenderTarget(null);

                var pixels = new Color[16];
                target.GetData(pixels);
                for (var i = 0; i < 16; ++i)
                {
                    // Position (3,2) minus origin (1,1) puts the single texel at (2,1), which is
                    // index 1*4+2 = 6, and white tinted lime draws pure lime there.
                    Assert.Equal(i == 1 * 4 + 2 ? Color.Lime : Color.Transparent, pixels[i]);
                }
            }
        }

        [Fact]
        public void BackButtonEndsTheGame()
        {
            // MonoGame deletes a disposed game's GL context on a later game's frame, after SDL has
            // restarted, which crashes Run(); deleting it now, while SDL is down, does nothing.
            typeof(GraphicsDevice).GetMethod("DisposeContexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            using (var game = new Game1())
            {
                // Called only once the Game exists, since the virtual controller needs SDL
                // running.
                Assert.True(VirtualGamePad.HoldBack());
                // Should Back fail to end the game, it is ended after 10 s and the test fails.
                var timedOut = false;
                using (new Timer(_ => { timedOut = true; game.Exit(); }, null, 10000, Timeout.Infinite))
                {
                    game.Run();
                }

                Assert.False(timedOut);
            }
        }
    }
}
