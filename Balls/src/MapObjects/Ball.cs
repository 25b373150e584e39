/*
 * A colored ball that is both a moving sprite and a map element, storing its color and position.
 * The color's name also picks its sprite frame. The static flag is never set here, so IsStatic
 * reads false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpriteSheetRuntime;
using static Balls.Constants;
using Balls.MapObjects.Interfaces;

namespace Balls.MapObjects
{
	/// <summary>
	/// Class that represents balls, which we will try to repatriate
	/// </summary>
	public class Ball: MovingSprite, IElement
	{
		private BallColors col;
		private Point pos;
		private bool isStatic;

		public BallColors Color
		{
			get
			{	return col;
			}
			set
			{	col = value;
				// Re-selects the sprite by name, so recoloring a ball also changes how it is
				// drawn.
				spriteName = Color.ToString();
			}
		}
	
		public Ball(Point position, BallColors color, SpriteSheet ballsSpriteSheet)
			: base(ballsSpriteSheet, color.ToString(), position)
		{	Color = color;
			Position = position;
		}

		public Ball(int x, int y, BallColors color, SpriteSheet ballsSpriteSheet)
			: this(new Point(x, y), color, ballsSpriteSheet)
		{	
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
	}
}
