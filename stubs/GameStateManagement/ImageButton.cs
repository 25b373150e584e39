// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// An entry of an ImageMenuScreen: a part of a texture, drawn at Size; a tap on it raises Selected.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.ImageMenu
{
    public class ImageButton
    {
        private readonly bool isSelectable;

        /// <summary>
        /// A button that is not selectable is only drawn.
        /// </summary>
        public ImageButton(bool isSelectable)
        {
            this.isSelectable = isSelectable;
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public Texture2D ImageTexture { get; set; }

        /// <summary>
        /// The part of ImageTexture drawn normally.
        /// </summary>
        public Rectangle ImageSource { get; set; }

        /// <summary>
        /// Kept for a pointer hovering over the button; a touch screen has none, so it is not drawn.
        /// </summary>
        public Rectangle HoverImageSource { get; set; }

        /// <summary>
        /// The part of ImageTexture drawn while a finger is on the button.
        /// </summary>
        public Rectangle PressedImageSource { get; set; }

        /// <summary>
        /// The size the button is drawn at (before the menu scales everything to fit).
        /// </summary>
        public Vector2 Size { get; set; }

        /// <summary>
        /// Where the menu last drew the button.
        /// </summary>
        internal Rectangle Bounds { get; set; }

        internal bool IsSelectable
        {
            get { return isSelectable; }
        }

        internal void OnSelected(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }
    }
}
