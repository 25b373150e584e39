/*
 * Loads a content asset in its most specific localized form: for a German culture it tries
 * "Name.de-DE", then "Name.de", then "Name", and only a failure of the last load is raised.
 */
using System.Globalization;
using Microsoft.Xna.Framework.Content;

namespace Balls
{
	static class LocalizedAssets
	{
		internal static T Load<T>(string assetName, CultureInfo culture, ContentManager content)
		{
			string [] endings = { culture.Name, culture.TwoLetterISOLanguageName };

			foreach(string ending in endings) {
				string locAssetName = assetName + '.' + ending;

				try
				{
					return content.Load<T>(locAssetName);
				}
				catch(ContentLoadException)
				{
					continue;
				}
			}
			return content.Load<T>(assetName);
		}
	}
}
