using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpriteSheetRuntime;

namespace Balls.UI.Toolbar
{
    /// <summary>
    /// Toolbar for the ingame view. Only Supports pictures and painting
    /// </summary>
    public class Toolbar
    {
        #region Properties
        /// <summary>
        /// Gets Toolbar Size
        /// </summary>
        public Vector2 Size{ get; private set; }

        /// <summary>
        /// Gets Default Button Size
        /// </summary>
        private float StandardButtonScaleFactor{get;set;}

        /// <summary>
        /// Gets / sets distance in Pixel between the current list elements
        /// </summary>
        public float DistanceBetweenItems { get; private set; }

        /// <summary>
        /// Gets / sets the Toolbar width
        /// </summary>
        public float Width { get { return Size.X; } }
        
        /// <summary>
        /// Gets / sets the Toolbar Height
        /// </summary>
        public float Height { get { return Size.Y; } }

        /// <summary>
        /// Gets / sets the Background Texture 
        /// </summary>
        public Texture2D BackgroundTexture { get; private set; }

        /// <summary>
        /// Gets / sets the Top left position
        /// </summary>
        public Vector2 Position { get; private set; }

        /// <summary>
        /// Gets / sets the alignment for the toolbar items
        /// </summary>
        public ButtonAlignments ButtonAlignment { get; private set; }
        #endregion


        #region Initialization
        /// <summary>
        /// Initializes a new Toolbar
        /// </summary>
        /// <param name="position">Top left coordinates</param>
        /// <param name="size">Toolbar Size</param>
        /// <param name="backgroundTexture">Backgroundtexture without the marker. Instead of the marker, pass the texture stretched behind the marker</param>
        /// <param name="buttonAlignment">Layout for the buttons</param>
        public Toolbar(Vector2 position, Vector2 size, Texture2D backgroundTexture, ButtonAlignments buttonAlignment) : this (position, size, backgroundTexture, buttonAlignment,0)
        {
        }

        /// <summary>
        /// Kept in the order added; that order is the order of layout, update and drawing.
        /// </summary>
        List<IToolbarButton> items = new List<IToolbarButton>();
        /// <summary>
        /// Initializes a new Toolbar
        /// </summary>
        /// <param name="position">Top left coordinates</param>
        /// <param name="size">Toolbar Size</param>
        /// <param name="backgroundTexture">Backgroundtexture without the marker. Instead of the marker, pass the texture stretched behind the marker</param>
        /// <param name="buttonAlignment">Layout for the buttons</param>
        /// <param name="distanceBetweenItems">Distance in Pixel between the seperate items in the toolbar</param>
        public Toolbar(Vector2 position, Vector2 size, Texture2D backgroundTexture, ButtonAlignments buttonAlignment, float distanceBetweenItems)
        {
            this.Position = position;
            this.Size = size;
            this.BackgroundTexture = backgroundTexture;
            this.ButtonAlignment = buttonAlignment;
            this.DistanceBetweenItems = distanceBetweenItems;
            // Buttons are 80% of the toolbar height and keep their aspect ratio; see
            // GetScaledButtonSize.
            this.StandardButtonScaleFactor = 0.8f;
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Calculate the position of the element that has to be added to the toolbar next. Top left position
        /// </summary>
        public Vector2 GetPositionOfNewElement(Vector2 textureSize)
        {
            Vector2 newElementAbsolutePosition = new Vector2();

            // always set y to the top of the toolbar
            newElementAbsolutePosition.Y = this.Position.Y + (this.Size.Y - GetScaledButtonSize(textureSize).Y) / 2;


            // x Pos depends on alignment
            float widthOfItemsInToolbar = 0;
            // Each item counts its width plus one gap.
            foreach (IToolbarButton item in this.items)
            {
                widthOfItemsInToolbar += item.Width + DistanceBetweenItems;
            }
            switch (this.ButtonAlignment)
            {
                case ButtonAlignments.Left:
                    newElementAbsolutePosition.X = this.Position.X + widthOfItemsInToolbar + DistanceBetweenItems;
                    break;
                case ButtonAlignments.Center:
                    // Where AddToToolbar places it once all buttons are centered again.
                    newElementAbsolutePosition.X = this.Position.X + this.Width / 2 + (widthOfItemsInToolbar - GetScaledButtonSize(textureSize).X) / 2;
                    break;
                case ButtonAlignments.Right:
                    newElementAbsolutePosition.X = this.Position.X + this.Size.X - GetScaledButtonSize(textureSize).X;
                    break;
            }

            return newElementAbsolutePosition;
        }

        /// <summary>
        /// A 100x50 texture on a 60 px high toolbar gives a height of 48 (0.8 x 60), a factor of
        /// 0.96, and a width of 96. A texture height of 0 gives an infinite width.
        /// </summary>
        public Vector2 GetScaledButtonSize(Vector2 textureSize)
        {
            Vector2 newElementAbsoluteSize = new Vector2();
            newElementAbsoluteSize.Y = this.Size.Y * this.StandardButtonScaleFactor; // item size
            float heightFactor = newElementAbsoluteSize.Y / textureSize.Y; // heightfactor for scaling
            newElementAbsoluteSize.X = textureSize.X * heightFactor; // width
            return newElementAbsoluteSize;
        }
        /// <summary>
        /// Adds an element to the toolbar and calculates the positons of the other elements again
        /// </summary>
        /// <param name="element">Element to be added</param>
        public void AddToToolbar(IToolbarButton element)
        {
            // A button that is already present is not added twice, but the layout is still run
            // again.
            if (!this.items.Contains(element))
                this.items.Add(element);


            // Spread inc distance between each other
            float widthOfItemsInToolbar = 0;
            float currentTotalWidth = 0;
            // Same vertical centering as in GetScaledButtonSize, for buttons 80% of the height.
            float yPos = this.Position.Y + (this.Size.Y - this.Size.Y * StandardButtonScaleFactor) / 2;
            switch (ButtonAlignment)
            {
                case ButtonAlignments.Left:
                    foreach (IToolbarButton item in items)
                    {
                        // Each button starts one gap after the previous one.
                        item.AbsolutePosition = new Vector2(this.Position.X + currentTotalWidth + DistanceBetweenItems, yPos);
                        currentTotalWidth += item.Width + DistanceBetweenItems;
                    }
                    break;
                case ButtonAlignments.Center:
                    foreach (IToolbarButton item in items)
                    {
                        widthOfItemsInToolbar += item.Width + DistanceBetweenItems;
                    }
                    foreach (IToolbarButton item in items)
                    {
                        // The buttons and the gaps between them are centered: 3 buttons of 96 on a
                        // 480 toolbar with gap 8 span 304, first x 88.
                        item.AbsolutePosition = new Vector2(this.Position.X + (this.Width - widthOfItemsInToolbar + DistanceBetweenItems) / 2 + currentTotalWidth, yPos);
                        currentTotalWidth += item.Width + DistanceBetweenItems;
                    }
                    break;
                case ButtonAlignments.Right:
                    foreach (IToolbarButton item in this.items)
                    {
                        widthOfItemsInToolbar += item.Width + DistanceBetweenItems;
                    }
                    foreach (IToolbarButton item in this.items)
                    {
                        // The last button ends at the toolbar's right edge.
                        item.AbsolutePosition = new Vector2(this.Position.X + this.Width - widthOfItemsInToolbar + currentTotalWidth + DistanceBetweenItems, yPos);
                        currentTotalWidth += item.Width + DistanceBetweenItems;
                    }
                    break;
            }

        }




        #endregion


        #region Update and Draw
        /// <summary>
        /// Handles all Gestures currently attached to the toolbar and its buttons
        /// </summary>
        public void Update(GameTime gameTime)
        {

            foreach (IToolbarButton item in this.items)
            {
                // Only ToolbarButton items are updated and drawn; other IToolbarButton types only
                // take part in layout.
                if (item is ToolbarButton)
                {
                    ((ToolbarButton)item).Update(gameTime);
                }
            }

        }

        /// <summary>
        /// Draws the toolbar object
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float layerDepth)
        {
            // Draw Toolbar background
            spriteBatch.Draw(BackgroundTexture, new Rectangle((int)(this.Position.X), (int)(this.Position.Y), (int)(this.Width), (int)(this.Height)),
                Color.White);


            // Draw toolbar buttons
            foreach (IToolbarButton item in this.items)
            {
                if (item is ToolbarButton)
                {
                    ((ToolbarButton)item).Draw(spriteBatch, layerDepth);
                }
            }
        }

        #endregion

        public enum ButtonAlignments { Left, Center, Right }
    }
}
