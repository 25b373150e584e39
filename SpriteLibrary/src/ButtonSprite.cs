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
    /// <summary>
    /// Represents a Button Sprite.
    /// </summary>
    public class ButtonSprite : ISprite
    {
        #region EventHandlers

        /// <summary>
        /// Represents a Button with Textures changing on Mouse-Over- and Out-Event.
        /// </summary>
        /// <param name="position">The absolute position of the Sprite in Pixel. Use Position.Zero for a position at the left top edge and new Vector2(Viewport.Width, Viewport.Height) for a position at the right bottom edge.</param>
        /// <param name="size">The size of the Sprite.</param>
        /// <param name="texture">The Texture of the Sprite.</param>
        /// <param name="pressedTexture">The Texture of the Sprite on Mouse pressed.</param>
        /// <param name="hoverTexture">The Texture of the Sprite on Mouse hover.</param>
        /// <param name="disabledTexture">The Texture of the Sprite if disabled.</param>
        public ButtonSprite ( Vector2 position, Vector2 size, Texture2D texture, Texture2D hoverTexture, Texture2D pressedTexture, Texture2D disabledTexture )
        {
            AbsolutePosition = position;
            Size = size;
            Texture = texture;
            HoverTexture = hoverTexture;
            PressedTexture = pressedTexture;
            DisabledTexture = disabledTexture;

            Scale = 1;
            Rotation = 0;
            Color = Color.White;

            // Origin comes from the normal texture but is used for every state texture. The hover,
            // pressed and disabled textures need the same dimensions to stay centred.
            Origin = new Vector2 ( texture.Width / 2f, texture.Height / 2f );
            Center = new Vector2 ( position.X + size.X / 2, position.Y + size.Y / 2 );

            mouseHovers = false;
            mouseIsPressed = false;

            Enabled = true;
        }

        /// <summary>
        /// One texture serves all four states, and its pixel size becomes the button size.
        /// </summary>
        public ButtonSprite ( Vector2 position, Texture2D texture )
            : this ( position, new Vector2 ( texture.Width, texture.Height ), texture, texture, texture, texture )
        {
        }

        public delegate void ButtonMouseHoverEventHandler ( ButtonSprite sender, Boolean hover );
        /// <summary>
        /// Is fired, when the mouse is over this Button.
        /// </summary>
        public event ButtonMouseHoverEventHandler ButtonMouseHover;

        public delegate void ButtonMouseUpEventHandler ( ButtonSprite sender, TimeSpan mouseDownDwellTime );
        /// <summary>
        /// Is fired, when the left mouse button was released over this instance.
        /// </summary>
        public event ButtonMouseUpEventHandler ButtonMouseUp;

        public delegate void ButtonMouseDownEventHandler ( ButtonSprite sender );
        /// <summary>
        /// Is fired, when the left mouse button was pressed over this instance.
        /// </summary>
        public event ButtonMouseDownEventHandler ButtonMouseDown;

        public delegate void ButtonMouseEnterEventHandler ( ButtonSprite sender );
        /// <summary>
        /// Is fired, when the mouse enters the instance bounds.
        /// </summary>
        public event ButtonMouseEnterEventHandler ButtonMouseEnter;

        public delegate void ButtonMouseLeaveEventHandler ( ButtonSprite sender, TimeSpan dwellTime );
        /// <summary>
        /// Is fired, when the mouse leaves the instance bounds.
        /// </summary>
        public event ButtonMouseLeaveEventHandler ButtonMouseLeave;
        #endregion


        #region Properties
        public Vector2 Center { get; private set; }

        public Vector2 AbsolutePosition { get; set; }

        public float Rotation { get; set; }

        public Color Color { get; set; }

        public float Scale { get; set; }

        public Vector2 Size { get; set; }

        public Texture2D Texture { get; private set; }

        public Texture2D HoverTexture { get; private set; }

        public Texture2D PressedTexture { get; private set; }

        public Texture2D DisabledTexture { get; private set; }

        public bool Enabled { get; set; }

        protected Vector2 Origin { get; set; }

        #endregion

        #region Public Methods
        public virtual void Update ( GameTime gameTime )
        {
            Center = new Vector2 ( AbsolutePosition.X + Size.X / 2, AbsolutePosition.Y + Size.Y / 2 );

            // Unlike Sprite, no transformation matrix is applied, so touches are tested in raw
            // screen coordinates. The bounds ignore Scale.
            HandleTouchInput ( new Rectangle ( (int)AbsolutePosition.X, (int)AbsolutePosition.Y, (int)Size.X, (int)Size.Y ), gameTime );
        }
        #endregion

        #region Private Fields
        private Boolean mouseEnteredBounds;
        private TimeSpan beginMouseEnterTime;
        private TimeSpan beginMouseDownTime;
        #endregion


        #region Protected Fields
        protected bool mouseHovers;
        /// <summary>
        /// Protected so derived classes can set the pressed look. Draw shows PressedTexture only
        /// while mouseHovers is also true.
        /// </summary>
        protected bool mouseIsPressed;
        #endregion

        #region Private Methods
        private void HandleTouchInput ( Rectangle bounds, GameTime gameTime )
        {

            // Local Variables used for Mouse Position
            int mousePositionX = -1;
            int mousePositionY = -1;

            //Check for touched positions
            TouchCollection touches = TouchPanel.GetState ();

            if ( touches.Count >= 1 )
            {
                TouchLocation touchLocation = touches [ 0 ];
                mousePositionX = (int)touchLocation.Position.X;
                mousePositionY = (int)touchLocation.Position.Y;
            }


            // Without a touch, (-1,-1) is tested, which lies outside any bounds at non-negative
            // positions. Lifting the finger therefore counts as leaving.
            Boolean contains = bounds.Contains ( mousePositionX, mousePositionY );

            //Mouse over this sprites bound area?
            if ( contains )
            {
                mouseHovers = true;

                // Fires on every Update while inside, not only on entry.
                if( ButtonMouseHover != null )
                    ButtonMouseHover ( this, true );


                if ( !mouseEnteredBounds )
                {
                    // mouse has entered this instance's bounds

                    mouseEnteredBounds = true;
                    // Entry time is kept so the leave event can report dwell time: entered at 2.0
                    // s and left at 3.5 s gives 1.5 s.
                    beginMouseEnterTime = gameTime.TotalGameTime;
                    // On a touch screen the finger comes down where it enters.
                    beginMouseDownTime = gameTime.TotalGameTime;

                    if ( ButtonMouseEnter != null )
                        ButtonMouseEnter ( this );
                }
            }
            else
                if ( mouseEnteredBounds )
                {
                    // mouse has left this instance's bounds

                    mouseEnteredBounds = false;

                    mouseHovers = false;
                    // Leaving clears the pressed look as well as the hover look.
                    mouseIsPressed = false;

                    if ( ButtonMouseLeave != null )
                        ButtonMouseLeave ( this, gameTime.TotalGameTime.Subtract ( beginMouseEnterTime ) );

                    if( ButtonMouseHover != null )
                        ButtonMouseHover ( this, false );

                }
        }

        /// <summary>
        /// Taps are checked here, apart from Update, in the same coordinates as AbsolutePosition.
        /// The box starts at the top-left and uses the scaled size with inclusive edges. Position
        /// (10,10), size (100,40) and scale 1.5 accept x 10 to 160 and y 10 to 70. While disabled
        /// it returns false and raises nothing.
        /// </summary>
        public Boolean HandleTap ( Vector2 tap, GameTime gameTime )
        {
            if ( Enabled )
            {
                if ( tap.X >= AbsolutePosition.X &&
                     tap.Y >= AbsolutePosition.Y &&
                     tap.X <= AbsolutePosition.X + ( Size.X * Scale ) &&
                     tap.Y <= AbsolutePosition.Y + ( Size.Y * Scale ) )
                {
                    OnTapped ( gameTime );
                    return true;
                }
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Overrides should call this base method, or ButtonMouseUp is not raised. The reported
        /// dwell time is measured from beginMouseDownTime, when the touch last entered the button.
        /// </summary>
        protected virtual void OnTapped ( GameTime gameTime )
        {
            if ( ButtonMouseUp != null )
                ButtonMouseUp ( this, gameTime.TotalGameTime.Subtract ( beginMouseDownTime ) );
        }

        #endregion

        #region SpriteDrawing

        public virtual void Draw ( SpriteBatch spriteBatch, Single layerDepth )
        {
            Rectangle destRect = new Rectangle ( (int)this.Center.X, (int)this.Center.Y, (int)( Size.X * Scale ), (int)( Size.Y * Scale ) );

            Texture2D FinalTexture = Texture;

            // Disabled wins over every other state, and the pressed look needs hover as well.
            if ( Enabled )
            {
                if ( mouseHovers )
                {
                    if ( mouseIsPressed )
                        FinalTexture = PressedTexture;

                    else
                        FinalTexture = HoverTexture;
                }

            }
            else
                FinalTexture = DisabledTexture;

            // The source rectangle is taken from the chosen texture, so each state texture is
            // drawn whole.
            Rectangle originalRect = new Rectangle ( 0, 0, FinalTexture.Width, FinalTexture.Height );

            spriteBatch.Draw (
                FinalTexture,
                destRect,
                originalRect,
                Color,
                Rotation,
                Origin,
                SpriteEffects.None,
                layerDepth
            );

        }

        #endregion

    }
}
