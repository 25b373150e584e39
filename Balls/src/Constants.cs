/*
 * Holds the game's process-wide settings as static fields behind properties, which any code in the
 * game can read or change. Some values are fixed flags with only getters, and others can be set at
 * run time. MovementSpeed is worked out from StandardDimension and UseConstantMovementSpeed each
 * time it is read. The tutorial collection name, the screen offset and the Android asset manager
 * are shared here too.
 */
using System;

using Microsoft.Xna.Framework;

namespace Balls
{
    public static class Constants
    {
        public enum WallActions
        {
            None, MoveAll, MoveDown, MoveLeft, MoveRight, MoveUp
        };

        /// <summary>
        /// Paintbucket passes these names to its Sprite base through ToString, so renaming a member
        /// changes the name it passes.
        /// </summary>
        public enum BallColors
        {
            Red, Yellow, Green, Blue, Pink, Black
        }

        // Countdown timer for the bombs
        public enum BombCountdown
        {
            /// <summary>
            /// Each member's underlying value is its count, from Zero = 0 to Bomb9 = 9.
            /// </summary>
            Zero, Bomb1, Bomb2, Bomb3, Bomb4, Bomb5, Bomb6, Bomb7, Bomb8, Bomb9
        }


        public static string TutorialLevelCollectionName { get { return "-Tutorial-"; } }

        static Vector2 standardDimensions = new Vector2();
        public static Vector2 StandardDimension { get { return standardDimensions; } set { standardDimensions = value; } }

        static Vector2 offset = new Vector2();
        public static Vector2 Offset { get { return offset; } set { offset = value; } }

        static float constantMovementSpeed = 3.5f;
        /// <summary>
        /// Gets or sets whether use a special constant movement speed or not (only takes effect after restart)
        /// </summary>
        public static float MovementSpeed
        {
            get
            {
                if (useConstantMovementSpeed)
                    return constantMovementSpeed;

                // Without the constant speed, the speed scales with the standard width: a
                // StandardDimension.X of 64 gives 64 / 20 = 3.2.
                return StandardDimension.X / 20;
            }
            set
            {
                // The stored value is only returned while UseConstantMovementSpeed is true;
                // otherwise setting it has no visible effect on reads.
                constantMovementSpeed = value;
            }
        }

        private static bool playSounds = true;
        public static bool PlaySounds { get { return playSounds; } set { playSounds = value; } }

        private static bool playMusic = true;
        public static bool PlayMusic { get { return playMusic; } set { playMusic = value; } }

        public static string ProgramUserData
        {
			get
			{
				// GetDirectoryName returns the parent of the application data folder, so the
				// result is one level above that folder.
				return System.IO.Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			}
        }

		/// <summary>
		/// Must be set before LevelCollectionSelectScreen is activated, because that screen lists
		/// the level files through it.
		/// </summary>
		public static Android.Content.Res.AssetManager Assets
		{
			get;
			set;
		}

        private static bool testMode = false;
        public static bool TestMode { get { return testMode; } }

        private static bool useNewMainMenu = true;
        public static bool UseNewMainMenu { get { return useNewMainMenu; } }

        private static bool showSplashScreen = true;
        public static bool ShowSplashScreen { get { return showSplashScreen; } }

        private static bool animate = true;
        public static bool Animate { get { return animate; } set { animate = value; } }

        private static bool showMessageBoxAfterLevelWasFinished = true;
        public static bool ShowMessageBoxAfterLevelWasFinished { get { return showMessageBoxAfterLevelWasFinished; } set { showMessageBoxAfterLevelWasFinished = value; } }

        private static bool useConstantMovementSpeed = false;
        public static bool UseConstantMovementSpeed { get { return useConstantMovementSpeed; } set { useConstantMovementSpeed = value; } }

		public static Point SmallestAndroidScreenResolution = new Point(320, 240);
		private static bool useSmallestAndroidScreenResolution = false; //must be false for Release
		public static bool UseSmallestAndroidScreenResolution { get { return useSmallestAndroidScreenResolution; } set { useSmallestAndroidScreenResolution = value; } }
    }
}
