using System.IO;
using System.Xml.Serialization;

using GameStateManagement;
using GameStateManagement.TextMenu;

namespace Balls.GameStateManagement.Screens
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenuScreen : TextMenuScreen
    {
        #region Fields

        private Label soundsMenuEntry;
        private Label musicMenuEntry;

        /// <summary>
        /// The toggles are kept here and in Constants, which other code reads, and in options,
        /// which is written to Config.xml.
        /// </summary>
        private bool soundsEnabled;
        private bool musicEnabled;

        /// <summary>
        /// A struct, so it always has a value: on a first launch its fields start false until they
        /// are set below.
        /// </summary>
        private ConfigData options;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base(IngameStrings.Options)
        {
            // Create our menu entries.
            soundsMenuEntry = new Label(string.Empty,this);
            musicMenuEntry = new Label(string.Empty,this);
            Separator seperator = new Separator(this);
            Label back = new Label(IngameStrings.Back,this);
            // Hook up menu event handlers.
            soundsMenuEntry.Selected += SoundsMenuEntrySelected;
            musicMenuEntry.Selected += MusicMenuEntrySelected;
            back.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(soundsMenuEntry);
            MenuEntries.Add(musicMenuEntry);
            MenuEntries.Add(seperator);
            MenuEntries.Add(back);

            // Check if Config file exists. It does not exist if this is the first launch
            FileInfo fileInfo = new FileInfo(Constants.ProgramUserData +"\\Config.xml");
            if (fileInfo.Exists)
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(Constants.ProgramUserData + "\\Config.xml", FileMode.Open))
                {
                    this.Load(fs);
                }
            }
            else
            {   // if file does not exist, use the current values
                // Only the sound and music fields are set; FullScreen and UseMouse keep their
                // default of false.
                options.PlaySounds  =   Constants.PlaySounds;
                options.PlayMusic   =   Constants.PlayMusic;
            }
            musicEnabled = options.PlayMusic;
            soundsEnabled = options.PlaySounds;
        }

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            // The label text is built from localized strings, so it is refreshed on each toggle
            // and when the screen is activated.
            soundsMenuEntry.Text = IngameStrings.Sounds +
                                    (soundsEnabled ? IngameStrings.On : IngameStrings.Off);
            musicMenuEntry.Text = IngameStrings.Music + 
                                    (musicEnabled ? IngameStrings.On : IngameStrings.Off);

        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Music menu entry is selected.
        /// </summary>
        void MusicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            musicEnabled = !musicEnabled;
            SetMenuEntryText();
            // Constants is updated at once so sound and music follow the change before it is
            // saved.
            Constants.PlayMusic = musicEnabled;
            options.PlayMusic = musicEnabled;
        }

        /// <summary>
        /// Event handler for when the Sounds menu entry is selected.
        /// </summary>
        void SoundsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            soundsEnabled = !soundsEnabled;
            SetMenuEntryText();
            Constants.PlaySounds = soundsEnabled;
            options.PlaySounds = soundsEnabled;
        }

        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            SetMenuEntryText();
        }

        /// <summary>
        /// The settings are written on every unload, and FileMode.Create overwrites the old file,
        /// so the latest toggles persist.
        /// </summary>
        public override void UnloadScreenContent()
        {
            // Save Options
            using (System.IO.FileStream fs = new System.IO.FileStream(Constants.ProgramUserData + "\\Config.xml", FileMode.Create))
            {
                Save(fs);
            }
        }

        #endregion

        #region Load/Save XML

        public void Save(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
            serializer.Serialize(stream, options);
        }

        /// <summary>
        /// Replaces the whole options struct, including any fields the menu does not show.
        /// </summary>
        public void Load(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
            options = (ConfigData)serializer.Deserialize(stream);
        }
        #endregion
    }

    /// <summary>
    /// Public get/set properties on a public type so XmlSerializer can read and write them.
    /// </summary>
    public struct ConfigData
    {
        public bool FullScreen { get; set; }

        public bool UseMouse { get; set; }

        public bool PlaySounds { get; set; }
        public bool PlayMusic { get; set; }
    }
}
