// Stand-in for the SpriteSheetRuntime library, which is not to be had: written from its callers.
// A ContentManager that also loads sprite sheets. A sheet asset "X" is the texture X.xnb plus the
// list of its sprites in X.xml beside it:
// <SpriteSheet><Sprite Name="Red" X="0" Y="0" Width="64" Height="64" /></SpriteSheet>
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class ContentManagerSpriteSheet : ContentManager
    {
        public ContentManagerSpriteSheet(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {
        }

        public override T Load<T>(string assetName)
        {
            if (typeof(T) != typeof(SpriteSheet))
                return base.Load<T>(assetName);

            string key = assetName.Replace('\\', '/');
            object asset;

            if (LoadedAssets.TryGetValue(key, out asset) && asset is T)
                return (T)asset;

            Dictionary<string, Rectangle> spriteRectangles = new Dictionary<string, Rectangle>();

            try
            {
                using (Stream stream = TitleContainer.OpenStream(Path.Combine(RootDirectory, key + ".xml")))
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    while (reader.ReadToFollowing("Sprite"))
                    {
                        spriteRectangles.Add(reader.GetAttribute("Name"), new Rectangle(
                            int.Parse(reader.GetAttribute("X")), int.Parse(reader.GetAttribute("Y")),
                            int.Parse(reader.GetAttribute("Width")), int.Parse(reader.GetAttribute("Height"))));
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                throw new ContentLoadException("The sprite sheet '" + assetName + "' was not found.", e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new ContentLoadException("The sprite sheet '" + assetName + "' was not found.", e);
            }

            SpriteSheet sheet = new SpriteSheet(ReadAsset<Texture2D>(key, null), spriteRectangles);
            LoadedAssets[key] = sheet;

            return (T)(object)sheet;
        }
    }
}
