using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balls.UI.Label
{
    /// <summary>
    /// Draws an image and text side by side, with the text scaled to the image height.
    /// </summary>
    public class ImageLabel
    {
        #region Fields
        #endregion

        #region Properties
        /// <summary>
        /// Position des Label
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Text, der angezeigt werden soll
        /// </summary>
        public string Text { get; set; }
        
        /// <summary>
        /// Schriftart in der der Text geschrieben wird
        /// </summary>
        public SpriteFont Font { get; set; }

        /// <summary>
        /// Text-Farbe
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Farbe des Text-Schattens
        /// </summary>
        public Color ShadowColor { get; set; }

        /// <summary>
        /// Ausgabegröße des Bildes
        /// </summary>
        public Vector2 ImageOutputSize { get; set; }

        /// <summary>
        /// Position des Bildes relativ zum Text
        /// </summary>
        public ImagePositions ImagePosition { get; set; }

        /// <summary>
        /// Bild
        /// </summary>
        public Texture2D Image { get; set; }

        /// <summary>
        /// Bestimmt ob ein Text-Schatten erstellt werden soll oder nicht
        /// </summary>
        public bool HasShadow { get; set; }

        /// <summary>
        /// Wie weit der Text weg sein soll vom Bild
        /// </summary>
        public float DistanceBetweenTextImage { get; set; }
        #endregion

        #region Initialization
        /// <summary>
        /// Konstruktor für eine beschriftete Schaltfläche mit Bild und Schatten
        /// </summary>
        /// <param name="positon">Position des Labels</param>
        /// <param name="text">Text, der angezeigt werden soll</param>
        /// <param name="font">SpriteFont Schriftart in der der Text geschrieben wird</param>
        /// <param name="foreColor">Vordergrundfarbe</param>
        /// <param name="shadowColor">Schattenfarbe</param>
        /// <param name="image">Bild</param>
        /// <param name="imageOutputSize">Ausganggröße</param>
        /// <param name="imagePosition">Position des Bildes</param>
        /// <param name="distanceBetweenTextImage">Abstand von Text bis Bild</param>
        public ImageLabel(Vector2 positon, string text, SpriteFont font,
            Color foreColor, Color shadowColor, Texture2D image, Vector2 imageOutputSize,
            ImagePositions imagePosition, float distanceBetweenTextImage
            )
        {
            Position = positon;
            Text = text;
            Font = font;
            ForeColor = foreColor;
            ShadowColor = shadowColor;
            Image = image;
            ImageOutputSize = imageOutputSize;
            ImagePosition = imagePosition;
            DistanceBetweenTextImage = distanceBetweenTextImage;
            HasShadow = true;
        }

        /// <summary>
        /// Konstruktor für ein beschriftetes Bild
        /// </summary>
        /// <param name="positon">Position des Labels</param>
        /// <param name="text">Text, der angezeigt werden soll</param>
        /// <param name="font">SpriteFont Schriftart in der der Text geschrieben wird</param>
        /// <param name="color">Vordergrundfarbe</param>
        /// <param name="image">Bild</param>
        /// <param name="imageOutputSize">Ausganggröße</param>
        public ImageLabel(Vector2 positon, string text, SpriteFont font,
            Color color, Texture2D image, Vector2 imageOutputSize)
            : this(positon, text, font, color, color,
            image, imageOutputSize, ImagePositions.Left, 0)
        {
            // This constructor has no shadow and a fixed gap of 10 regardless of the value passed
            // on to the other constructor.
            HasShadow = false;
            DistanceBetweenTextImage = 10;
        }
        #endregion

        #region Draw
        /// <summary>
        /// The text is scaled so its line height equals the image height; e.g. image 40 high and
        /// font line 20 high gives scale 2.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // bestimmt wie stark der Maßstab ist um im Vollbild-Modus die Texte immer auszufüllen
            float textScaleFaktorY = ImageOutputSize.Y / Font.MeasureString(Text).Y;
            Rectangle imageRectangle;
            Vector2 textPosition;

            // Left: image at Position, text after it; Right: text at Position, image after the
            // scaled text width plus the gap.
            if (ImagePosition == ImagePositions.Left)
            {
                imageRectangle
                      = new Rectangle((int)Position.X,
                    (int)Position.Y,
                    (int)ImageOutputSize.X, (int)ImageOutputSize.Y);

                // The image is always drawn in white, so it is not tinted by ForeColor.
                spriteBatch.Draw(Image, imageRectangle, null, Color.White,
                0f, Vector2.Zero, SpriteEffects.None, 0);

                // berechnet den Punkt an dem die Stelle empfängt um die Bild ausgeben zu können
                textPosition = new Vector2(Position.X + imageRectangle.Width + DistanceBetweenTextImage, Position.Y);

                //überprüft ob ein Schatten gewünscht wird
                if (HasShadow)
                {
                    // Zeichnet den Schattenanteil der Schrift
                    DrawShadowText(spriteBatch, textPosition,new Vector2(2f,2f), textScaleFaktorY);
                }

                // The shadow is drawn first so the text lies above it; the shadow is offset 2 px
                // right and down.
                spriteBatch.DrawString(Font, Text, textPosition, ForeColor,
                0f, Vector2.Zero, textScaleFaktorY, SpriteEffects.None, 0f);
            }
            else
            {
                imageRectangle
                      = new Rectangle((int)Position.X + (int)(Font.MeasureString(Text).X * textScaleFaktorY) + (int)DistanceBetweenTextImage,
                    (int)Position.Y,
                    (int)ImageOutputSize.X, (int)ImageOutputSize.Y);
                spriteBatch.Draw(Image, imageRectangle, null, Color.White,
                 0f, Vector2.Zero, SpriteEffects.None, 0);


                textPosition = new Vector2(Position.X, Position.Y);
                //überprüft ob ein Schatten gewünscht wird
                if (HasShadow)
                {
                    // Zeichnet den Schatten des Textes
                    DrawShadowText(spriteBatch, textPosition,new Vector2(2f,2f), textScaleFaktorY);
                }

                spriteBatch.DrawString(Font, Text, textPosition, ForeColor,
                0f, Vector2.Zero, textScaleFaktorY, SpriteEffects.None, 0f);
            


            }
        }

        /// <summary>
        /// Zeichnet den Text-Schatten
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch in welchen gezeichnet wird</param>
        /// <param name="textPosition">Schatten-Startposition</param>
        /// <param name="shadowOffset">Schatten-Offset</param>
        /// <param name="textScaleFaktorY">Schriftskalierungsfaktor in der Y-Achse</param>
        private void DrawShadowText(SpriteBatch spriteBatch, Vector2 textPosition,
            Vector2 shadowOffset, float textScaleFaktorY)
        {
            // The shadow uses the same scale as the text, so it lines up at any image size.
            spriteBatch.DrawString(Font, Text, new Vector2(textPosition.X +
              shadowOffset.X, textPosition.Y +
              shadowOffset.Y), ShadowColor,
              0f, Vector2.Zero, textScaleFaktorY, SpriteEffects.None, 0);
        }
        #endregion
        #region Size
        /// <summary>
        /// Gibt die Größe des Feldes zurück
        /// </summary>
        public Vector2 Size {
            // Text measurement is redone on each call; Text and Font must not be null.
            get {
                float textScaleFaktorY = ImageOutputSize.Y / Font.MeasureString(Text).Y;
                // Width is scaled text plus image plus gap; the text is scaled to the image
                // height and drawn on the same row, so the height is the image height.
                return new Vector2(
                    (int)(Font.MeasureString(Text).X * textScaleFaktorY) +
                            (int)ImageOutputSize.X + DistanceBetweenTextImage,
                    (int)ImageOutputSize.Y);
            }
        }
        #endregion

        #region Enum

        public enum ImagePositions
        {
            Left = 1,
            Right = 2
        }
        #endregion
    }
}
