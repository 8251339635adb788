/*
 * Plays a frame animation from one row of equal-sized frames in a texture and draws the current
 * frame at a position. The constructor selects frame 0, but frames only advance after
 * PlayAnimation is called. After that, Update must run each tick and moves forward at most one
 * frame per call. The CurrentFrame setter rebuilds the source rectangle, so Draw always uses the
 * rectangle for the current frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AnimatedSprite
{
    public class AnimatedSprite
    {
        #region Fields

        public readonly Texture2D Texture;
        public readonly TimeSpan FrameRate;
        
        private TimeSpan _timeElapsed = TimeSpan.Zero;
        
        public readonly Vector2 FrameOffset;
        public readonly Vector2 FrameSize;

        public readonly int FrameCount;
        private int _currentFrame;

        private Rectangle _currentSourceRectangle;

        public Vector2 Position;
        public Vector2 Origin;

        public Color Tint = Color.White;

        private bool _isAnimating = false;
        private bool _loop = false;

        #endregion 

        #region Properties

        public bool IsAnimating
        {
            get
            {
                return _isAnimating;
            }
        }

        public int CurrentFrame
        {
            get
            {
                return _currentFrame;
            }
            private set
            {
                _currentFrame = value;
                // Frames are laid side by side to the right of FrameOffset. For example, offset
                // (0,128), size 64 and frame 3 give the rectangle x=192, y=128, 64 by 64.
                _currentSourceRectangle = new Rectangle(
                    (int)(FrameOffset.X + FrameSize.X * _currentFrame),
                    (int)FrameOffset.Y,
                    (int)FrameSize.X,
                    (int)FrameSize.Y);
            }
        }

        public Rectangle CurrentSourceRectangle
        {
            get
            {
                return _currentSourceRectangle;
            }
        }

        #endregion

        #region Constructors

        public AnimatedSprite(Texture2D texture, TimeSpan frameRate, Vector2 frameOffset, Vector2 frameSize, int frameCount )
        {
            Texture = texture;
            FrameCount = frameCount;
            FrameSize = frameSize;
            FrameOffset = frameOffset;
            FrameRate = frameRate;
            _isAnimating = false;
            // Goes through the property so the source rectangle is built. This must come after
            // FrameOffset and FrameSize are set, or the rectangle would use zero sizes.
            CurrentFrame = 0;

            _timeElapsed = TimeSpan.Zero;
            Origin = new Vector2();
        }

        #endregion

        public void PlayAnimation(bool loop = false)
        {
            _isAnimating = true;
            _loop = loop;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAnimating)
                return;
            
            _timeElapsed += gameTime.ElapsedGameTime;
            // The comparison is strict, and the timer resets to zero, so leftover time is dropped.
            // With 30 ms frames and 16.7 ms ticks, the frame advances on the second tick, at 33.4
            // ms.
            if( _timeElapsed.TotalMilliseconds > FrameRate.TotalMilliseconds)
            {
                if (CurrentFrame < FrameCount - 1)
                    CurrentFrame += 1;
                else
                {
                    // Without looping, the sprite stays on its last frame. IsAnimating stays true.
                    if (_loop)
                        CurrentFrame = 0;
                }
                _timeElapsed = TimeSpan.Zero;
                }


        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
     
            // Draws with no rotation, unit scale and layer depth 1. With the default zero Origin,
            // Position is the frame's top-left corner.
            spriteBatch.Draw(Texture, Position, CurrentSourceRectangle, Tint, 0.0f, Origin, Vector2.One, SpriteEffects.None, 1f);

        }

    }
}
