using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Media;

namespace Balls
{
    /// <summary>
    /// verwaltet und steuert Musik
    /// </summary>
    public class Music
    {
        #region Fields

        /// <summary>
        /// index is the next song to play and can run past the end; Play wraps it.
        /// </summary>
        IList<Song> songs;
        Random random;
        int index;

        #endregion

        #region Properties

        /// <summary>
        /// zu spielende Titel
        /// </summary>
        public IList<Song> Songs
        {
            get { return songs; }
            set { songs = value; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// erstellt eine neue Musiksteuerung
        /// </summary>
        public Music()
        {
            songs = new List<Song>();
            random = new Random();
            index = 0;


            // Every state change calls Play, which starts the next song once playback has stopped.
            MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
            MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }
        #endregion

        #region Event Handling

        #region ActiveSongChanged

        public delegate void ActiveSongChangedEventHandler(object sender, EventArgs e);
        private event ActiveSongChangedEventHandler ActiveSongChangedEvent;

        public event ActiveSongChangedEventHandler ActiveSongChanged
        {
            add { ActiveSongChangedEvent += value; }
            remove { ActiveSongChangedEvent -= value; }
        }

        void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
            if (ActiveSongChangedEvent != null)
                ActiveSongChangedEvent(this, e);
        }
        #endregion

        #region MediaStateChanged

        /// <summary>
        /// beginnt den Song von vorn, wenn er zu Ende ist
        /// </summary>
        /// <param name="sender">Sender der Anfrage</param>
        /// <param name="e">Parameter</param>
        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            // Play returns early unless the player is stopped, so pausing or playing states do
            // nothing here.
            Play();
        }

        #endregion

        #endregion

        #region Methods

        #region Play

        /// <summary>
        /// spielt den Song ab
        /// </summary>
        public void Play()
        {
            // Only plays when the game owns the media player, nothing is playing and songs exist.
            if (MediaPlayer.GameHasControl &&
                MediaPlayer.State == MediaState.Stopped
                && songs.Count > 0)
            {
                // Wraps after the last song; e.g. 4 songs and index 4 gives song 0.
                index %= Songs.Count;

                MediaPlayer.Play(songs[index]);
                index++;
            }
        }

        /// <summary>
        /// Setzt die die Lautstärke
        /// </summary>
        public float Volume
        {
            get { return MediaPlayer.Volume; }
            set { MediaPlayer.Volume = value; }
        }

        public bool IsRepeating
        {
            get { return MediaPlayer.IsRepeating; }
            set { MediaPlayer.IsRepeating = value; }
        }

        #endregion

        #region Steuerung

        /// <summary>
        /// stoppt die Musikwiedergabe
        /// </summary>
        public void Stop()
        {
            // Stop empties the list, so Play does nothing until songs are added again.
            songs.Clear();
            index = 0;

            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.Stop();
            }
        }

        /// <summary>
        /// pausiert den Song
        /// </summary>
        public void Pause()
        {
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.Pause();
            }
        }

        /// <summary>
        /// nächster Titel
        /// </summary>
        public void NextTrack()
        {
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.MoveNext();
            }
        }

        /// <summary>
        /// vorheriger Titel
        /// </summary>
        public void PreviousTrack()
        {
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.MovePrevious();
            }
        }

        /// <summary>
        /// gibt den Titel des aktiven Songs zurück
        /// </summary>
        public string TrackTitle
        {
            // Throws if no song is active in the queue.
            get { return MediaPlayer.Queue.ActiveSong.Name; }
        }

        #endregion

        public void Shuffle()
        {
            Shuffle(songs, random);
        }
        #endregion

        #region Utilities

        /// <summary>
        /// mischt die Spielliste der Lieder
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">Liste der Lieder die gemischt werden soll</param>
        /// <param name="random">Zufallsobjekt welches benutzt werden soll</param>
        private static void Shuffle<T>(IList<T> list, Random random)
        {
            // Fisher-Yates shuffle: each position from the end swaps with a random one at or
            // before it, so every order is equally likely.
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = random.Next(n + 1);
                T t = list[k];
                list[k] = list[n];
                list[n] = t;
            }
        }
        #endregion
    }
}
