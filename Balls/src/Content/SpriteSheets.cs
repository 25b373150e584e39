/*
 * Loads seven sprite sheets once, in the constructor, through the ContentManager it is given, and
 * exposes each one through a read-only property. The assets are named Balls, Walls, Paintbuckets,
 * Separators, Warps, Bomb and Explosion, relative to the manager's root directory. If any asset
 * cannot be found, Content.Load throws and construction fails. The properties only return the
 * references cached at load time and never reload.
 */
using Microsoft.Xna.Framework.Content;

namespace Balls.Content
{
    public class SpriteSheets
    {
        /// <summary>
        /// Set before LoadContent runs, because every load below goes through it.
        /// </summary>
        private ContentManager Content;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetBalls;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetWalls;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetPaintbuckets;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetSeparators;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetWarps;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetBomb;
        private SpriteSheetRuntime.SpriteSheet _spriteSheetExplosion;

        /// <summary>
        /// Provides the sprite sheets used in the game for all the builders
        /// </summary>
        public SpriteSheets(ContentManager content)
        {
            this.Content = content;
            // Must follow the assignment above, since LoadContent dereferences Content and a null
            // manager would throw there.
            LoadContent();
        }
        /// <summary>
        /// ContentManager caches loaded assets by name, so two SpriteSheets built on the same
        /// manager share the same sheet objects.
        /// </summary>
        private void LoadContent()
        {
            _spriteSheetBalls = Content.Load<SpriteSheetRuntime.SpriteSheet>("Balls");
            _spriteSheetWalls = Content.Load<SpriteSheetRuntime.SpriteSheet>("Walls");
            _spriteSheetPaintbuckets = Content.Load<SpriteSheetRuntime.SpriteSheet>("Paintbuckets");
            _spriteSheetSeparators = Content.Load<SpriteSheetRuntime.SpriteSheet>("Separators");
            _spriteSheetWarps = Content.Load<SpriteSheetRuntime.SpriteSheet>("Warps");
            _spriteSheetBomb = Content.Load<SpriteSheetRuntime.SpriteSheet>("Bomb");
            _spriteSheetExplosion = Content.Load<SpriteSheetRuntime.SpriteSheet>("Explosion");
        }

        /// <summary>
        /// Like the other properties below, this returns the sheet loaded at construction and does
        /// no work of its own.
        /// </summary>
        public SpriteSheetRuntime.SpriteSheet Balls
        {
            get { return _spriteSheetBalls; }
        }

        public SpriteSheetRuntime.SpriteSheet Walls
        {
            get { return _spriteSheetWalls; }
        }

        public SpriteSheetRuntime.SpriteSheet Paintbuckets
        {
            get { return _spriteSheetPaintbuckets; }
        }

        public SpriteSheetRuntime.SpriteSheet Separators
        {
            get { return _spriteSheetSeparators; }
        }

        public SpriteSheetRuntime.SpriteSheet Warps
        {
            get { return _spriteSheetWarps; }
        }

        public SpriteSheetRuntime.SpriteSheet Bomb
        {
            get { return _spriteSheetBomb; }
        }

        public SpriteSheetRuntime.SpriteSheet Explosion
        {
            get { return _spriteSheetExplosion; }
        }
    }
}
