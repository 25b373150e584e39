using System.CodeDom.Compiler;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Content.PM;

namespace Balls
{
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	class IngameStrings
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal IngameStrings()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Balls.IngameStrings", typeof(IngameStrings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		internal static string AboutGame
		{
			get
			{
				return ResourceManager.GetString("AboutGame", resourceCulture);
			}
		}
		
		internal static string AboutGraphics
		{
			get
			{
				return ResourceManager.GetString("AboutGraphics", resourceCulture);
			}
		}
		
		internal static string AboutMusic
		{
			get
			{
				return ResourceManager.GetString("AboutMusic", resourceCulture);
			}
		}
		
		internal static string Back
		{
			get
			{
				return ResourceManager.GetString("Back", resourceCulture);
			}
		}
		
		internal static string CopyrightNoticeImages
		{
			get
			{
				return ResourceManager.GetString("CopyrightNoticeImages", resourceCulture);
			}
		}
		
		internal static string CopyrightNoticeMusic
		{
			get
			{
				return ResourceManager.GetString("CopyrightNoticeMusic", resourceCulture);
			}
		}
		
		internal static string CopyrightString
		{
			get
			{
				return ResourceManager.GetString("CopyrightString", resourceCulture);
			}
		}
		
		internal static string Exit
		{
			get
			{
				return ResourceManager.GetString("Exit", resourceCulture);
			}
		}
		
		internal static string FinishedLastLevel
		{
			get
			{
				return ResourceManager.GetString("FinishedLastLevel", resourceCulture);
			}
		}
		
		internal static string FinishedLevel
		{
			get
			{
				return ResourceManager.GetString("FinishedLevel", resourceCulture);
			}
		}
		
		internal static string Fullscreen
		{
			get
			{
				return ResourceManager.GetString("Fullscreen", resourceCulture);
			}
		}
		
		internal static string Keyboard
		{
			get
			{
				return ResourceManager.GetString("Keyboard", resourceCulture);
			}
		}
		
		internal static string LevelCollection
		{
			get
			{
				return ResourceManager.GetString("LevelCollection", resourceCulture);
			}
		}

        internal static string LevelSelect
        {
            get
            {
                return ResourceManager.GetString("LevelSelect", resourceCulture);
            }
        }
		
		internal static string Loading
		{
			get
			{
				return ResourceManager.GetString("Loading", resourceCulture);
			}
		}
		
		internal static string MainMenu
		{
			get
			{
				return ResourceManager.GetString("MainMenu", resourceCulture);
			}
		}
		
		internal static string Moves
		{
			get
			{
				return ResourceManager.GetString("Moves", resourceCulture);
			}
		}
		
		internal static string Music
		{
			get
			{
				return ResourceManager.GetString("Music", resourceCulture);
			}
		}
		
		internal static string NextPage
		{
			get
			{
				return ResourceManager.GetString("NextPage", resourceCulture);
			}
		}
		
		internal static string Off
		{
			get
			{
				return ResourceManager.GetString("Off", resourceCulture);
			}
		}
		
		internal static string On
		{
			get
			{
				return ResourceManager.GetString("On", resourceCulture);
			}
		}
		
		internal static string Options
		{
			get
			{
				return ResourceManager.GetString("Options", resourceCulture);
			}
		}
		
		internal static string Paused
		{
			get
			{
				return ResourceManager.GetString("Paused", resourceCulture);
			}
		}
		
		internal static string PreviousPage
		{
			get
			{
				return ResourceManager.GetString("PreviousPage", resourceCulture);
			}
		}
		
		internal static string QuitGame
		{
			get
			{
				return ResourceManager.GetString("QuitGame", resourceCulture);
			}
		}
		
		internal static string Resolution
		{
			get
			{
				return ResourceManager.GetString("Resolution", resourceCulture);
			}
		}
		
		internal static string ResumeGame
		{
			get
			{
				return ResourceManager.GetString("ResumeGame", resourceCulture);
			}
		}
		
		internal static string Sounds
		{
			get
			{
				return ResourceManager.GetString("Sounds", resourceCulture);
			}
		}
		
		internal static string StartGame
		{
			get
			{
				return ResourceManager.GetString("StartGame", resourceCulture);
			}
		}
		
		internal static string Tutorial1
		{
			get
			{
				return ResourceManager.GetString("Tutorial1", resourceCulture);
			}
		}
		
		internal static string Tutorial2
		{
			get
			{
				return ResourceManager.GetString("Tutorial2", resourceCulture);
			}
		}
		
		internal static string Tutorial3
		{
			get
			{
				return ResourceManager.GetString("Tutorial3", resourceCulture);
			}
		}
		
		internal static string Tutorial4
		{
			get
			{
				return ResourceManager.GetString("Tutorial4", resourceCulture);
			}
		}
		
		internal static string Tutorial5
		{
			get
			{
				return ResourceManager.GetString("Tutorial5", resourceCulture);
			}
		}
		
		internal static string Tutorial6
		{
			get
			{
				return ResourceManager.GetString("Tutorial6", resourceCulture);
			}
		}
		
		internal static string Tutorial7
		{
			get
			{
				return ResourceManager.GetString("Tutorial7", resourceCulture);
			}
		}

        internal static string TutorialEnd
        {
            get
            {
                return ResourceManager.GetString("TutorialEnd", resourceCulture);
            }
        }
		
		internal static string WantQuitGame
		{
			get
			{
				return ResourceManager.GetString("WantQuitGame", resourceCulture);
			}
		}
		
		internal static string WantQuitLevel
		{
			get
			{
				return ResourceManager.GetString("WantQuitLevel", resourceCulture);
			}
		}
	}
}
