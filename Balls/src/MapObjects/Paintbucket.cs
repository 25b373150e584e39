/*
 * A static map element that passes its ball color's name and its position to the Sprite base and
 * can hold another element inside it. An Empty marks a bucket with nothing in it, and any other
 * content is drawn over the bucket.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Balls.MapObjects.Interfaces;

namespace Balls.MapObjects
{
	public class Paintbucket : Sprite, IElement, IElementContainer
    {
		private Constants.BallColors col;
		private Point pos;
		private IElement fillElement;

		public Constants.BallColors Color
		{
			get { return col; }
			set { col = value; }
		}

		bool isStatic = true;
		public Paintbucket(Point position, Constants.BallColors color, IElement filledWith, SpriteSheetRuntime.SpriteSheet paintbucketSpriteSheet)
			: base(paintbucketSpriteSheet, color.ToString(), position)
		{
			Color = color;
			this.Position = position;
			this.filledWith = filledWith;
		}
		public Paintbucket(int x, int y, Constants.BallColors color, IElement filledWith, SpriteSheetRuntime.SpriteSheet paintbucketSpriteSheet)
			: this(new Point(x, y), color, filledWith, paintbucketSpriteSheet)
		{
		}

		public Paintbucket(Point position, Constants.BallColors color, SpriteSheetRuntime.SpriteSheet paintbucketSpriteSheet)
			: base(paintbucketSpriteSheet, color.ToString(), position)
		{
			Color = color;
			this.Position = position;
			// With no content given, the bucket holds an Empty at its own position, so it starts
			// unfilled.
			this.filledWith = new Empty(this.Position);
		}
		public Paintbucket(int x, int y, Constants.BallColors color, SpriteSheetRuntime.SpriteSheet paintbucketSpriteSheet)
			: this(new Point(x, y), color, paintbucketSpriteSheet)
		{
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			base.Draw(spriteBatch);
			if (!(filledWith is Empty))
			{
				// Any content other than an Empty must be a MovingSprite, or this cast throws
				// InvalidCastException.
				MovingSprite box = (MovingSprite)filledWith;
				box.Draw(spriteBatch, 0.2f);
			}

		}
		#region IElement Members

		public Point Position
		{
			get { return pos; }
			set { pos = value; }
		}

		public bool IsStatic
		{
			// isStatic is never changed in this class, so every bucket reports itself as static.
			get { return isStatic; }
		}

		#endregion

		#region IElementContainer Members

		public bool isFilled
		{
			get
			{
				bool returnValue = false;
				// Filled means holding anything other than an Empty instance.
				if (this.filledWith is Empty)
				{
					returnValue = false;
				}
				else returnValue = true;
				return returnValue;
			}
		}

		public IElement filledWith
		{
			get { return fillElement; }
			set { fillElement = value; }
		}

		#endregion
	}
}
