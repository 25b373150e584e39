/*
 * Describes a sprite sheet: a texture cut into an even grid of frames, plus a name, a playback
 * time and a loop flag, all fixed once constructed.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace SpriteLibrary
{
    public class Animation
    {
        public Texture2D Texture { get; private set; }
        public String Name { get; private set; }
        public Point FramesPerRowColumn { get; private set; }
        public Single AnimationTime { get; private set; }
        public Boolean Loop { get; private set; }

        public Animation ( String name, Texture2D animationTexture, Point framesPerRowColumn, Single animationTime, Boolean loop )
        {
            this.Name = name;
            this.Texture = animationTexture;
            this.FramesPerRowColumn = framesPerRowColumn;
            this.AnimationTime = animationTime;
            this.Loop = loop;
        }

        public Point SizeOfSingleFrame
        {
            get
            {
                // X divides the width and Y the height with integer division, so a 500x256 texture
                // with 4 by 2 frames gives 125x128 frames, and a zero count throws
                // DivideByZeroException.
                int width = Texture.Width / FramesPerRowColumn.X;
                int height = Texture.Height / FramesPerRowColumn.Y;

                return new Point ( width, height );
            }
        }
    }
}
