/*
 * Keeps a textured sprite's placement and look, and turns the first touch point into pointer-style
 * events. Update recomputes the center from position and size, maps the touch through the inverse
 * of TransformationMatrix, and tests it against the unscaled position-and-size rectangle. From
 * that result and from flags kept between calls it raises hover, enter, leave, down and up events.
 * Draw centers the texture on the center that Update last computed, so Update should run before
 * Draw after the sprite is moved or resized.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using SpriteLibrary.Effects;

namespace SpriteLibrary
{
    public class Sprite : ICloneable, ISprite
    {
        Texture2D spriteTexture;

        Vector2 spritePosition;
        Vector2 spriteSize;

        /// <summary>
        /// Only the constructors and Update set this, so changing AbsolutePosition or Size leaves
        /// it stale until the next Update.
        /// </summary>
        Vector2 spriteCenter;

        /// <summary>
        /// The texture center in texture pixels, set once in the constructor; replacing Texture
        /// later does not move it.
        /// </summary>
        protected Vector2 spriteOrigin;

        float spriteScale = 1;
        float spriteRotation;
        byte spriteOpacity = 255;

        Color spriteColor = Color.White;

        /// <summary>
        /// Only updateMouseInteraction uses this, inverting it on each update to map touch points;
        /// Draw does not apply it.
        /// </summary>
        Matrix transformationMatrix = Matrix.Identity;

        /// <summary>
        /// True while the point was inside bounds on the last update, so MouseEnter and MouseLeave
        /// fire once per crossing, unlike MouseHover.
        /// </summary>
        bool mouseEnteredBounds;

        /// <summary>
        /// Set when MouseDown fires so a held or moving touch raises it only once; any other touch
        /// state, or no touch at all, clears it.
        /// </summary>
        bool spriteWasPressed;

        #region EventHandler
        public delegate void MouseHoverEventHandler ( object sender, bool hover );
        public event MouseHoverEventHandler MouseHover;
        public event EventHandler MouseUp;
        public event EventHandler MouseDown;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        #endregion

        #region Getter / Setter
        public Vector2 Center
        {
            get
            {
                return spriteCenter;
            }
        }

        public Vector2 AbsolutePosition
        {
            get { return spritePosition; }
            set { spritePosition = value; }
        }

        public float Rotation
        {
            get { return spriteRotation; }
            set { spriteRotation = value; }
        }

        public Color Color
        {
            get { return spriteColor; }
            set { spriteColor = value; }
        }

        public float Scale
        {
            get { return spriteScale; }
            set { spriteScale = value; }
        }

        public Texture2D Texture
        {
            get { return spriteTexture; }
            set { spriteTexture = value; }
        }

        public Vector2 Size
        {
            get { return spriteSize; }
            set { spriteSize = value; }
        }

        public byte Opacity
        {
            get { return spriteOpacity; }
            set
            {
                spriteOpacity = value;
                // This replaces any tint with white at the given alpha, premultiplied by
                // FromNonPremultiplied; 128 gives the color 128,128,128,128.
                spriteColor = Color.FromNonPremultiplied ( 255, 255, 255, value );
            }
        }

        public Matrix TransformationMatrix
        {
            get { return transformationMatrix; }
            set { transformationMatrix = value; }
        }
        #endregion

        // Constructors
        public Sprite(Texture2D texture, Vector2 position)
            : this ( texture, position, new Vector2 ( texture.Width, texture.Height ) ) { }

        /// <summary>
        /// Size may differ from the texture, and Draw stretches the texture to Size times Scale,
        /// while the origin comes from the texture's own dimensions.
        /// </summary>
        public Sprite(Texture2D texture, Vector2 position, Vector2 size)
        {
            spriteTexture = texture;

            spritePosition = position;

            spriteSize = size;

            spriteOrigin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            spriteCenter = new Vector2(position.X + size.X / 2, position.Y + size.Y / 2);
        }

        public Sprite(Texture2D texture, Vector2 position, Vector2 size, Color color)
            : this(texture, position, size)
        {
            spriteColor = color;
        }

        // public methods
        public virtual void Update ( GameTime gameTime )
        {
            spriteCenter = new Vector2 ( spritePosition.X + spriteSize.X / 2, spritePosition.Y + spriteSize.Y / 2 );

            updateMouseInteraction ( new Rectangle ( (int)spritePosition.X, (int)spritePosition.Y, (int)spriteSize.X, (int)spriteSize.Y ) );

        }

        private void updateMouseInteraction ( Rectangle bounds )
        {

            // Whether the touch was inside on the previous update, for a touch that ends with no
            // position left to test.
            bool wasInside = mouseEnteredBounds;

            //If touched use those positions
            int x = -1;
            // With no touch, -1,-1 is the point tested; under an identity matrix it falls outside
            // any bounds that start at zero or greater.
            int y = -1;

            //Check for touched positions
            TouchCollection touches = TouchPanel.GetState ();

            //Save touched X / Y position
            if ( touches.Count >= 1 )
            {
                TouchLocation t = touches [0];
                x = (int)t.Position.X;
                y = (int)t.Position.Y;
            }

            // The inverse matrix maps screen space into the sprite's space: with a translation of
            // 100,0 a touch at 150,20 becomes 50,20 before truncation to int.
            Vector2 res = Vector2.Transform ( new Vector2 ( x, y ), Matrix.Invert ( transformationMatrix ) );

            x = (int)res.X;
            y = (int)res.Y;

            bool contains = bounds.Contains ( x, y );

            //Hover Event triggern und Übergabe enthalten / nicht enthalten
            if ( contains )
            {

                // Raised with true on every update the point is inside, not only on entry.
                if ( MouseHover != null )
                    MouseHover ( this, true );

                if ( !mouseEnteredBounds )
                {

                    mouseEnteredBounds = true;

                    if ( MouseEnter != null )
                        MouseEnter ( this, EventArgs.Empty );

                }

            }
            else
            {

                // On the update the point leaves, MouseLeave is raised before MouseHover with
                // false.
                if ( mouseEnteredBounds )
                {
                    mouseEnteredBounds = false;

                    if ( MouseLeave != null )
                        MouseLeave ( this, EventArgs.Empty );

                    if ( MouseHover != null )
                        MouseHover ( this, false );

                }

            }

            //Touch Event Up or Down pruefen
            TouchCollection touchesOne = TouchPanel.GetState ();

            // Only the first touch counts, and a Pressed or Moved touch inside bounds is treated
            // as held down.
            if ( touchesOne.Count > 0 )
            {

                TouchLocation firstTouch = touchesOne [0];

                if ( firstTouch.State == TouchLocationState.Pressed || touchesOne [0].State == TouchLocationState.Moved )
                {

                    if ( contains )
                    {

                        if ( !spriteWasPressed )
                        {
                            if ( MouseDown != null )
                                MouseDown ( this, EventArgs.Empty );

                            spriteWasPressed = true;
                        }
                    }
                }
                else
                    spriteWasPressed = false;
            }
            else
            {
                // A touch that pressed the sprite and was last inside it is released on it.
                if ( spriteWasPressed && wasInside && MouseUp != null )
                    MouseUp ( this, EventArgs.Empty );

                spriteWasPressed = false;
            }

        }

        public virtual void Draw ( SpriteBatch spriteBatch )
        {
            // Uses a layer depth of 1.
            Draw ( spriteBatch, 1f );
        }

        public virtual void Draw ( SpriteBatch spriteBatch, float layerDepth )
        {

            // The rectangle's X and Y hold the center, and the texture-center origin lands there;
            // position 10,20 with size 64,32 and scale 2 draws 128x64 centered on 42,36.
            Rectangle destRect = new Rectangle ( (int)spriteCenter.X, (int)spriteCenter.Y, (int)( spriteSize.X * spriteScale ), (int)( spriteSize.Y * spriteScale ) );

            Rectangle originalRect = new Rectangle ( 0, 0, spriteTexture.Width, spriteTexture.Height );

            spriteBatch.Draw ( spriteTexture, destRect, originalRect, spriteColor, spriteRotation, spriteOrigin, SpriteEffects.None, layerDepth );

        }


        #region Clone
        /// <summary>
        /// Builds a new Sprite from the texture, position, size and color, then copies rotation,
        /// opacity and scale onto it.
        /// </summary>
        public object Clone ()
        {
            Sprite clone = new Sprite ( spriteTexture, spritePosition, spriteSize, spriteColor );

            clone.Rotation = this.spriteRotation;
            clone.Opacity = this.spriteOpacity;
            clone.Scale = this.spriteScale;

            return clone;
        }
        #endregion
    }
}
