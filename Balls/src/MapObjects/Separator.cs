/*
 * A fixed square between elements, drawn from a sprite named after its color, which can hold one
 * other element. The held element lives in filledWith. When no element is given, an Empty at the
 * same position is stored instead. Draw and isFilled both test for Empty to decide whether
 * anything is held.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpriteSheetRuntime;
using static Balls.Constants;
using Balls.MapObjects.Interfaces;

namespace Balls.MapObjects
{
	/// <summary>
	/// Class that represents separator - a small square between elements
	/// </summary>
	public class Separator: Sprite, IElement, IElementContainer
	{
		private BallColors col;
		private Point pos;
		private bool isStatic = true;
		private IElement fillElement;

		public BallColors Color
		{
			get
			{	return col;
			}
			set
			{	col = value;
			}
		}

		public Separator(Point position, BallColors color, IElement filledWith, SpriteSheet separatorSpriteSheet)
			: base (separatorSpriteSheet, color.ToString(), position)
		{	Color = color;
			Position = position;
			this.filledWith = filledWith;
		}

		public Separator(int x, int y, BallColors color, IElement filledWith, SpriteSheet separatorSpriteSheet)
			: this(new Point(x, y), color, filledWith, separatorSpriteSheet)
		{	
		}

		public Separator(Point position, BallColors color, SpriteSheet separatorSpriteSheet)
			: base (separatorSpriteSheet, color.ToString(), position)
		{	Color = color;
			Position = position;
			// Position is assigned first so that the Empty gets the separator's own position.
			filledWith = new Empty(Position);
		}

		public Separator(int x, int y, BallColors color, SpriteSheet separatorSpriteSheet)
			: this(new Point(x, y), color, separatorSpriteSheet)
		{	}

		public override void Draw(SpriteBatch spriteBatch)
		{	base.Draw(spriteBatch);
			// Any held element that is not Empty must be a MovingSprite, or the cast below throws.
			// It is drawn over the separator.
			if (!(filledWith is Empty))
			{	MovingSprite ms = (MovingSprite)filledWith;
				ms.Draw(spriteBatch, 0);
			}
		}

		public Point Position
		{
			get
			{	return pos;
			}
			set
			{	pos = value;
			}
		}

		public bool IsStatic
		{	get
			{	return isStatic;
			}
		}

		public bool isFilled
		{
			get
			{
				bool b = false;
				// A null filler is not Empty, so it counts as filled.
				if (filledWith is Empty)
					b = false;
					else b = true;
				return b;
			}
		}

		public IElement filledWith
		{
			get
			{
				return fillElement;
			}
			set
			{
				fillElement = value;
			}
		}
	}
}
