/*
 * Keeps a 2D camera's position and zoom within bounds and builds the view matrix used to draw the
 * world. Zoom is clamped to its lower and upper limits on every set. Position is clamped so the
 * view stays inside the world rectangle, widened above by offsetTop and below by offsetBottom.
 * Move and zoom changes do not re-clamp the position, so UpdatePosition applies the same borders
 * afterwards. GetTransformation then places the camera position at the origin point on screen,
 * scaled by the zoom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Balls
{
	public class Camera2d
	{
		private float _zoom;
        public float Zoom
        {
            get { return _zoom; }
            // The value is stored first and then pulled into range, so anything below the lower
            // limit becomes the lower limit and anything above the upper limit becomes the upper
            // limit.
            set { 
                _zoom = value;
                // Limit zoom
                if (_zoom < _zoomLowerLimit)
                    _zoom = _zoomLowerLimit;
                if (_zoom > _zoomUpperLimit)
                    _zoom = _zoomUpperLimit;
            }
        }

        /// <summary>
        /// These starting limits are always replaced, because every constructor path runs the full
        /// constructor, which assigns both.
        /// </summary>
        private float _zoomLowerLimit = 0.5f;
        private float _zoomUpperLimit = 1.5f;
        public float ZoomLowerLimit
        {
            get { return _zoomLowerLimit;  }
            set { _zoomLowerLimit = value; }
        }
        public float ZoomUpperLimit
        {
            get { return _zoomUpperLimit;  }
            set { _zoomUpperLimit = value; }
        }


		private Matrix _transform; // Matrix Transform
		private Vector2 _pos; // Camera Position
		private Vector2 _origin;
        public Vector2 Position
        {
            get { return _pos; }
            set
            {
                // Borders come from the current zoom: origin.X / zoom is the number of world units
                // between the left screen edge and the origin. Example: origin (400, 240), zoom 2,
                // world 1600x960, offsets 50 and 20 give X in [200, 1400] and Y in [70, 860].
                float leftBorder = _origin.X/_zoom;
                float rightBorder = _worldWidth-_origin.X/_zoom;
                float topBorder = _origin.Y/_zoom-_offsetTop;
                float bottomBorder = _worldHeight-_origin.Y/_zoom+_offsetBottom;
                _pos = value;
                if(_pos.X<leftBorder){
                    _pos.X=leftBorder;
                }
                if(_pos.X>rightBorder){
                    _pos.X = rightBorder;
                }
                if(_pos.Y>bottomBorder){
                    _pos.Y = bottomBorder;
                }
                if(_pos.Y<topBorder){
                    _pos.Y = topBorder;
                }
            }
        }

        int _worldWidth;
        int _worldHeight;
        int _offsetTop;
        int _offsetBottom;

        /// <summary>
        /// Chains to the full constructor first, which sets zoom 1 and limits 1 to 2; this body
        /// then sets the position, origin, world size and offsets.
        /// </summary>
        public Camera2d(Vector2 origin, int worldWidth, int worldHeight, int offsetTop, int offsetBottom):this(origin, worldWidth, worldHeight, offsetTop, offsetBottom, 1f, 1f, 2f)
        {
            // The camera starts at the origin, and this start position is not clamped.
            _pos = origin;
            _origin = origin;
            _worldWidth  = worldWidth;
            _worldHeight = worldHeight;
            _offsetTop = offsetTop;
            _offsetBottom = offsetBottom;
        }

        public Camera2d(Vector2 origin, int worldWidth, int worldHeight, int offsetTop, int offsetBottom, float zoom, float zoomLowerLimit, float zoomUpperLimit)
        {
            // Assigned to the field directly, so this initial zoom is not clamped by the Zoom
            // setter.
            _zoom          = zoom;
            _zoomLowerLimit = zoomLowerLimit;
            _zoomUpperLimit = zoomUpperLimit;
        }
			
		public void Move(Vector2 amount)
		{
			_pos += amount;
		}

        public Matrix GetTransformation()
        {

            // XNA composes row-vector matrices left to right: a world point is shifted so the
            // camera position sits at zero, scaled by Zoom, then shifted to the screen origin.
            // Example: position (500, 300), zoom 2, origin (400, 240) sends world (510, 300) to
            // (420, 240).
            _transform = 
                       Matrix.CreateTranslation(new Vector3(-_pos.X, -_pos.Y, 0)) *
                       Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                       Matrix.CreateTranslation(new Vector3(_origin.X, _origin.Y, 0));

			return _transform;
		}

        /// <summary>
        /// Uses the same border formulas as the Position setter and applies them to the current
        /// position in place. If the borders cross, the later check wins: right over left, and top
        /// over bottom.
        /// </summary>
        public void UpdatePosition()
        {
            float leftBorder = _origin.X / _zoom;
            float rightBorder = _worldWidth - _origin.X / _zoom;
            float topBorder = _origin.Y / _zoom - _offsetTop;
            float bottomBorder = _worldHeight - _origin.Y / _zoom + _offsetBottom;
            if (_pos.X < leftBorder)
            {
                _pos.X = leftBorder;
            }
            if (_pos.X > rightBorder)
            {
                _pos.X = rightBorder;
            }
            if (_pos.Y > bottomBorder)
            {
                _pos.Y = bottomBorder;
            }
            if (_pos.Y < topBorder)
            {
                _pos.Y = topBorder;
            }
        }
	}
}
