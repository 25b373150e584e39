using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace Balls.Content
{
    /// <summary>
    /// The SoundEffectInstances of all game sound effects.
    /// </summary>
    public class SoundEffects
    {
        /// <summary>
        /// The content providing these SoundEffectInstances.
        /// </summary>
        private ContentManager Content;

        /// <summary>
        /// The SoundEffect for the Blob sound.
        /// </summary>
        private SoundEffect _Blob;

        /// <summary>
        /// The SoundEffect for the Bomb sound.
        /// </summary>
        private SoundEffect _Bomb;

        /// <summary>
        /// The SoundEffect for the Spray sound.
        /// </summary>
        private SoundEffect _Spray;

        /// <summary>
        /// The SoundEffect for the WarpIn sound.
        /// </summary>
        private SoundEffect _WarpIn;

        /// <summary>
        /// The SoundEffect for the WarpOut sound.
        /// </summary>
        private SoundEffect _WarpOut;

        /// <summary>
        /// Initializes a new SoundEffects instance.
        /// </summary>
        /// <param name="content">The content providing these SoundEffectInstances.</param>
        public SoundEffects(ContentManager content)
        {
            // Set the value
            this.Content = content;
            // Every sound is loaded in the constructor, so the ContentManager must be usable when
            // this object is created.
            LoadContent();
        }

        /// <summary>
        /// Loads the SoundEffectInstances using the game's content.
        /// </summary>
        private void LoadContent()
        {
            // Load the SoundEffect for Blob
            _Blob = this.Content.Load<SoundEffect>("Sounds\\Blob");
            // Load the SoundEffect for Bomb
            _Bomb = this.Content.Load<SoundEffect>("Sounds\\Bomb");
            // Load the SoundEffect for Spray
            _Spray = this.Content.Load<SoundEffect>("Sounds\\Spray");
            // Load the SoundEffect for WarpIn
            _WarpIn = this.Content.Load<SoundEffect>("Sounds\\WarpIn");
            // Load the SoundEffect for WarpOut
            _WarpOut = this.Content.Load<SoundEffect>("Sounds\\WarpOut");
        }

        /// <summary>
        /// Gets a SoundEffectInstance for the Blob sound.
        /// </summary>
        public SoundEffectInstance Blob
        {
            // Each read makes a new instance, so overlapping plays do not cut each other off;
            // callers own and dispose what they get.
            get
            {
                // Create a new instance to play
                return _Blob.CreateInstance();
            }
        }

        /// <summary>
        /// Gets a SoundEffectInstance for the Bomb sound.
        /// </summary>
        public SoundEffectInstance Bomb
        {
            get
            {
                // Create a new instance to play
                return _Bomb.CreateInstance();
            }
        }

        /// <summary>
        /// Gets a SoundEffectInstance for the Spray sound.
        /// </summary>
        public SoundEffectInstance Spray
        {
            get
            {
                // Create a new instance to play
                return _Spray.CreateInstance();
            }
        }

        /// <summary>
        /// Gets a SoundEffectInstance for the WarpIn sound.
        /// </summary>
        public SoundEffectInstance WarpIn
        {
            get
            {
                // Create a new instance to play
                return _WarpIn.CreateInstance();
            }
        }

        /// <summary>
        /// Gets a SoundEffectInstance for the WarpOut sound.
        /// </summary>
        public SoundEffectInstance WarpOut
        {
            get
            {
                // Create a new instance to play
                return _WarpOut.CreateInstance();
            }
        }
    }
}
