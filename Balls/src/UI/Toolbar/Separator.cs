using Microsoft.Xna.Framework;

namespace Balls.UI.Toolbar
{
    /// <summary>
    /// Separator für die Toolbar
    /// </summary>
    public class Separator : IToolbarButton
    {
        /// <summary>
        /// Breite des Separators
        /// </summary>
        public float Width { get; private set; }

        /// <summary>
        /// Höhe des Separators
        /// </summary>
        public float Height { get; private set; }

        /// <summary>
        /// Gibt die Space-Nutzung des Separators zurück
        /// </summary>
        public Vector2 Size
        {
            get { return new Vector2(Width, Height); }
        }

        /// <summary>
        /// Konstruktor von Separator
        /// </summary>
        /// <param name="width">Breite des Separators</param>
        public Separator(float width, Toolbar toolbar)
        {
            // The height is read from the toolbar once here, so a later change of the toolbar
            // height does not resize this separator.
            Width = width;
            Height = toolbar.Height;
            Toolbar = toolbar;
        }

        /// <summary>
        /// Toolbar, die den Separator beinhaltet
        /// </summary>
        public Toolbar Toolbar { get; private set; }

        /// <summary>
        /// Position auf dem Bildschirm
        /// </summary>
        public Vector2 AbsolutePosition { get; set; }
    }
}
