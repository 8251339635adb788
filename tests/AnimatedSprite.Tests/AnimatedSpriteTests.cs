/*
 * Unit tests for AnimatedSprite that feed Update hand-made GameTime values and check the frame
 * index and the playing state, with no texture or graphics device involved.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace AnimatedSprite.Tests
{
    public class AnimatedSpriteTests
    {
        #region Helpers

        /// <summary>
        /// Builds a sprite with a null texture, a 30 ms frame time, 64 by 64 frames and 16 frames
        /// by default; these tests only call Update, so nothing is drawn.
        /// </summary>
        private static AnimatedSprite NewSprite(int frameCount = 16)
        {
            return new AnimatedSprite(null, TimeSpan.FromMilliseconds(30), Vector2.Zero, new Vector2(64), frameCount);
        }

        private static void Step(AnimatedSprite sprite, double milliseconds)
        {
            sprite.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
        }

        #endregion

        [Fact]
        public void FrameAdvancesOnlyAfterMoreThanFrameRateAndDropsLeftoverTime()
        {
            var sprite = NewSprite();
            sprite.PlayAnimation();

            Step(sprite, 30);
            Assert.Equal(0, sprite.CurrentFrame);
            // 30 ms alone leaves frame 0; the extra 1 ms brings the total to 31 ms, which exceeds
            // the 30 ms frame time.
            Step(sprite, 1);
            Assert.Equal(1, sprite.CurrentFrame);

            // 100 ms is more than three frames' worth, yet only one frame moves and the rest is dropped.
            Step(sprite, 100);
            Assert.Equal(2, sprite.CurrentFrame);
            // A further 30 ms does not advance the frame, which shows the 100 ms step left no time
            // behind.
            Step(sprite, 30);
            Assert.Equal(2, sprite.CurrentFrame);
        }

        [Fact]
        public void OneShotHoldsLastFrameWhileLoopWrapsToFirst()
        {
            var oneShot = NewSprite(2);
            var looping = NewSprite(2);
            oneShot.PlayAnimation(false);
            looping.PlayAnimation(true);

            for (var i = 0; i < 2; ++i)
            {
                Step(oneShot, 31);
                Step(looping, 31);
            }

            Assert.Equal(1, oneShot.CurrentFrame);
            Assert.True(oneShot.IsAnimating);
            Assert.Equal(0, looping.CurrentFrame);
        }

        [Fact]
        public void NothingMovesBeforePlayAnimation()
        {
            var sprite = NewSprite();

            Step(sprite, 1000);

            Assert.False(sprite.IsAnimating);
            Assert.Equal(0, sprite.CurrentFrame);
        }
    }
}
