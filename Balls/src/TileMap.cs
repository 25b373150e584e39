/*
 * Holds a grid of map elements indexed [x, y], fits it into a screen rectangle with square tiles,
 * and draws and updates every non-empty cell each frame. The full constructor allocates the grid
 * and computes the tile size and centring offset. It publishes both to Constants.StandardDimension
 * and Constants.Offset, then fills each cell with an Empty that knows its own coordinates. When
 * animation is off, Update reads those shared values back to snap sprites onto the grid. Draw and
 * Update cast every non-Empty cell, and every non-Empty content of a container cell, to Sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Balls;
using Balls.MapObjects;
using Balls.MapObjects.Interfaces;


namespace Balls
{
    public class TileMap
    {
        /// <summary>
        /// The first dimension is x (Width) and the second is y (Height); after the two-point
        /// constructor it stays null until TileMapObjectArray is set.
        /// </summary>
        private IElement[,] map;

        private int tileMapPositionX;
        private int tileMapPositionY;
        private int tileMapWidth;
        private int tileMapHeight;

        private int mapObjectsOffsetX;
        private int mapObjectsOffsetY;
        private int mapObjectsWidth;
        private int mapObjectsHeight;

        public int Width{get{return map.GetLength(0);}}
        public int Height{get{return map.GetLength(1);}}
        

        /// <summary>
        /// Setting position or size does not recompute the tile size or offset; only
        /// SetObjectSizeAndOffset does that.
        /// </summary>
        public Point TileMapPosition
        {
            get { return new Point(tileMapPositionX, tileMapPositionY); }
            set { tileMapPositionX = value.X; tileMapPositionY = value.Y; }
        }
        public Point TileMapSize
        {
            get { return new Point(tileMapWidth, tileMapHeight); }
            set { tileMapWidth = value.X; tileMapHeight = value.Y; }
        }

        public Point MapObjectsOffset
        {
            get { return new Point(mapObjectsOffsetX, mapObjectsOffsetY);}
        }
        public Point MapObjectsSize
        {
            get { return new Point(mapObjectsWidth, mapObjectsHeight);}
        }
        public IElement[,] TileMapObjectArray
        {
            get { return map; }
            set { map = value; }
        }

        /// <summary>
        /// Draws in column order and skips Empty cells, so a freshly cleared map draws nothing;
        /// contents held inside container cells are not drawn by this loop.
        /// </summary>
        public virtual void Draw(SpriteBatch batch)
        {
            for (int a = 0; a <= map.GetLength(0)-1; a++)
            {
                for (int i = 0; i <= map.GetLength(1) - 1; i++)
                {
                    if (!(map[a, i] is Empty))
                    {
                        Sprite temp = (Sprite)map[a, i];
                        temp.Draw(batch);
                    }
                }
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            // With animation on, sprites keep their current AbsolutePosition and only their own
            // Update runs; a container's content is updated right after the container.
            if (Constants.Animate == true)
            {
                for (int a = 0; a <= map.GetLength(0) - 1; a++)
                {
                    for (int i = 0; i <= map.GetLength(1) - 1; i++)
                    {
                        if (!(map[a, i] is Empty))
                        {
                            Sprite temp = (Sprite)map[a, i];
                            temp.Update(gameTime);
                            if (map[a, i] is IElementContainer)
                            {
                                IElementContainer tempElementContainer = (IElementContainer)map[a, i];
                                if (!(tempElementContainer.filledWith is Empty))
                                {
                                    Sprite tempFilledWith = (Sprite)tempElementContainer.filledWith;
                                    tempFilledWith.Update(gameTime);
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                // With animation off, each sprite is first snapped to its grid cell. Example:
                // Position (3, 2), StandardDimension (40, 40), Offset (100, 20) gives
                // AbsolutePosition (220, 100).
                for (int x = 0; x <= map.GetLength(0) - 1; x++)
                {
                    for (int y = 0; y <= map.GetLength(1) - 1; y++)
                    {
                        if (!(map[x, y] is Empty))
                        {
                            Sprite temp = (Sprite)map[x, y];
                            IElement tempMapObject = map[x, y];
                            temp.AbsolutePosition = new Vector2(tempMapObject.Position.X * Constants.StandardDimension.X +
                                                                                    Constants.Offset.X,
                                                                                    tempMapObject.Position.Y*Constants.StandardDimension.Y +
                                                                                    Constants.Offset.Y);
                            temp.Update(gameTime);

                            if (map[x, y] is IElementContainer)
                            {
                                IElementContainer tempElementContainer = (IElementContainer)map[x, y];
                                if (!(tempElementContainer.filledWith is Empty))
                                {
                                    Sprite tempFilledWith = (Sprite)tempElementContainer.filledWith;
                                    IElement tempFilledWithMapObject = tempElementContainer.filledWith;
                                    // A content is snapped from its own Position, not from the
                                    // container's cell, so it lands at its stored grid
                                    // coordinates.
                                    tempFilledWith.AbsolutePosition = new Vector2(tempFilledWithMapObject.Position.X * Constants.StandardDimension.X +
                                                                                            Constants.Offset.X,
                                                                                            tempFilledWithMapObject.Position.Y * Constants.StandardDimension.Y +
                                                                                            Constants.Offset.Y);
                                    tempFilledWith.Update(gameTime);
                                }

                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// The grid must be allocated before SetObjectSizeAndOffset, which reads Width and Height,
        /// and before ClearTileMap, which fills it.
        /// </summary>
        public TileMap(Point tileMapObjectArraySize, Point tileMapPosition, Point tileMapSize)
        {
            tileMapPositionX = tileMapPosition.X;
            tileMapPositionY = tileMapPosition.Y;
            tileMapWidth = tileMapSize.X;
            tileMapHeight = tileMapSize.Y;

            map = new IElement[tileMapObjectArraySize.X, tileMapObjectArraySize.Y];

            SetObjectSizeAndOffset(tileMapPosition, tileMapSize);

            ClearTileMap();
        }

        /// <summary>
        /// Sets only the screen rectangle; the grid stays null, and the tile size and offset stay
        /// zero.
        /// </summary>
        public TileMap(Point tileMapPosition, Point tileMapSize)
        {
            tileMapPositionX = tileMapPosition.X;
            tileMapPositionY = tileMapPosition.Y;
            tileMapWidth     = tileMapSize.X;
            tileMapHeight    = tileMapSize.Y;
        }

        /// <summary>
        /// Picks the largest square tile that fits both directions: the smaller of height per row
        /// and width per column wins, using integer division. Example: an 800x480 rectangle with a
        /// 10x8 grid gives 60 &lt; 80, so tiles are 60x60, the grid spans 600x480, and the offset
        /// is position + (100, 0), centring it horizontally.
        /// </summary>
        protected void SetObjectSizeAndOffset(Point tileMapPosition, Point tileMapSize)
        {
            // The ratio uses the stored size fields and the divisions use the parameters; the
            // constructor passes the same values for both.
            if (((float)tileMapHeight) / ((float)Height) < ((float)tileMapWidth) / ((float)Width))
            {
                mapObjectsWidth = tileMapSize.Y / Height;
                mapObjectsHeight = tileMapSize.Y / Height;
            }
            else
            {
                mapObjectsWidth = tileMapSize.X / Width;
                mapObjectsHeight = tileMapSize.X / Width;
            }

            mapObjectsOffsetX = tileMapPosition.X+(tileMapSize.X - Width * mapObjectsWidth)/2;
            mapObjectsOffsetY = tileMapPosition.Y+(tileMapSize.Y - Height * mapObjectsHeight)/2;

            // These are global, so building another TileMap changes the dimension and offset that
            // every map's Update uses.
            Constants.StandardDimension = new Vector2(mapObjectsWidth, mapObjectsHeight);
            Constants.Offset = new Vector2(mapObjectsOffsetX, mapObjectsOffsetY);


        }

        protected void ClearTileMap()
        {
            for (int a = 0; a <= map.GetLength(0)-1; a++)
            {
                for (int i = 0; i <= map.GetLength(1)-1; i++)
                {
                    // Each Empty gets its own cell coordinates as its position.
                    map[a, i] = new Empty(new Point(a, i));
                }
            }
        }
        

    }
}
