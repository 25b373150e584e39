/*
 * Represents a wall tile drawn from a frame named after its action. It tracks press and hover from
 * the base sprite's mouse events and raises WallClicked with its tile position on release. While
 * hovered, a wall whose action is not None draws an "_hover" frame, or an "_pressed" frame if it
 * is pressed. Otherwise it draws its normal frame. IsStatic is always true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpriteSheetRuntime;

namespace Balls.MapObjects
{
    public class Wall : Sprite, Interfaces.IElement
    {
        private Constants.WallActions wallAction;
        /// <summary>
        /// Set on press and cleared on release or on leaving, so the pressed frame disappears once
        /// the pointer leaves.
        /// </summary>
        private bool mouseDown;
        private bool mouseHover;
        private Point pos;

        /// <summary>
        /// Handlers receive the tile position, not pixel coordinates.
        /// </summary>
        public delegate void WallClickedEventHandler(Point position);

        #region IElement variables and properties

        public Constants.WallActions WallAction
        {
            get{
                return wallAction;
            }
            set
            {
                wallAction = value;
            }
        }

        public event WallClickedEventHandler WallClicked;
        
        #endregion

        private bool isStatic = true;

        /// <summary>
        /// The base frame name is fixed here from wallAction. Changing WallAction later changes
        /// only which hover and pressed frames are used.
        /// </summary>
        public Wall(Point position, Constants.WallActions wallAction, SpriteSheet wallsSpriteSheet)
            : base(wallsSpriteSheet, wallAction.ToString(), position) {
            this.WallAction = wallAction;
            this.Position = position;

            addEvents();
        }

        public Wall(int x, int y, Constants.WallActions wallAction, SpriteSheet wallsSpriteSheet)
            : this(new Point(x, y), wallAction, wallsSpriteSheet) { }

        private void addEvents()
        {
            this.MouseUp += Sprite_MouseUp;
            this.MouseDown += Sprite_MouseDown;
            this.MouseEnter += Sprite_MouseEnter;
            this.MouseLeave += Sprite_MouseLeave;
            this.MouseHover += Sprite_MouseHover;
        }

        private void Sprite_MouseEnter(object sender, EventArgs e)
        {
        }

        private void Sprite_MouseHover(object sender, bool hover)
        {
            this.mouseHover = hover;
        }

        private void Sprite_MouseLeave(object sender, EventArgs e)
        {
            // Leaving cancels the pressed look, while hover tracking is left to the MouseHover
            // handler.
            mouseDown = false;
        }

        /// <summary>
        /// The click fires when a touch that pressed this wall is lifted over it.
        /// </summary>
        private void Sprite_MouseUp(object sender, EventArgs e)
        {
            // Raised on each MouseUp the base sprite reports, without checking mouseDown. The null
            // check covers a wall with no subscribers.
            if (WallClicked != null)
            {
                // Provide the position values
                WallClicked(this.Position);
            }
            // Cleared after the handlers run, so they still see the pressed state.
            mouseDown = false;
        }

        private void Sprite_MouseDown(object sender, EventArgs e)
        {
            mouseDown = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (mouseHover)
            {
                // A wall with action None has no hover or pressed frames and keeps its normal
                // frame.
                if (WallAction != Constants.WallActions.None)
                {
                    if (mouseDown)
                    {
                        // The frame is centered on Center through spriteOrigin. Unlike the base
                        // Draw, this ignores Scale and Rotation.
                        Rectangle bounds = new Rectangle((int)this.Center.X, (int)this.Center.Y, (int)Size.X, (int)Size.Y);

                        // The sheet must contain a frame named after the action plus "_pressed",
                        // and one plus "_hover" below.
                        Rectangle source = spriteSheet.SourceRectangle(WallAction.ToString() + "_pressed");
                        spriteBatch.Draw(spriteSheet.Texture, bounds, source, Color.White, 0.0f, spriteOrigin, SpriteEffects.None, 1);
                    }
                    else
                    {
                        Rectangle bounds = new Rectangle((int)this.Center.X, (int)this.Center.Y, (int)Size.X, (int)Size.Y);

                        Rectangle source = spriteSheet.SourceRectangle(WallAction.ToString() + "_hover");
                        spriteBatch.Draw(spriteSheet.Texture, bounds, source, Color.White, 0.0f, spriteOrigin, SpriteEffects.None, 1);
                    }
                }
                else
                {
                    base.Draw(spriteBatch);
                }
            }
            else
            {
                base.Draw(spriteBatch);
            }
        }

        #region IElement

        public Point Position
        {
            get
            {
                return pos;
            }
            set
            {
                pos = value;
            }
        }

        public bool IsStatic
        {
            get
            {
                return isStatic;
            }
        }


        #endregion
    }
}
