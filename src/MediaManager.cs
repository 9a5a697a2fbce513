/*
 * Gathers the media the platform exposes. On construction it enumerates the available media
 * sources and opens one MediaLibrary per source. Each later Obtain_ call for songs, artists,
 * albums, genres, playlists or pictures rebuilds that list by concatenating that kind of item from
 * every library in source order. The item lists start empty and stay empty until their Obtain_
 * method is called. The public collection properties hand out those same list objects, so callers
 * see later refills.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

using GameFrame.Nodes;

namespace GameFrame
{
    //------------------------------------------------------------------
    /// <summary>
    /// The Media Manager collects the media sources and libraries available to the game and the media they hold.
    /// </summary>
    //------------------------------------------------------------------
    public class MediaManager
    {
        public bool IsActive;

        private List<MediaSource> Media_Sources = new List<MediaSource>();
        private List<MediaLibrary> Media_Libraries = new List<MediaLibrary>();
        private List<Song> Songs = new List<Song>();
        private List<Artist> Artists = new List<Artist>();
        private List<Album> Albums = new List<Album>();
        private List<Genre> Genres = new List<Genre>();
        private List<Playlist> Playlists = new List<Playlist>();
        private List<Picture> Pictures = new List<Picture>();
        private MediaQueue Media_Queue;

        public List<Song> Song_Collection
        {
            get { return Songs; }
        }
        public List<Artist> Artist_Collection
        {
            get { return Artists; }
        }
        public List<Album> Album_Collection
        {
            get { return Albums; }
        }
        public List<Genre> Genre_Collection
        {
            get { return Genres; }
        }
        public List<Playlist> Playlist_Collection
        {
            get { return Playlists; }
        }
        public List<Picture> Picture_Collection
        {
            get { return Pictures; }
        }

        public MediaManager()
        {
            IsActive = true;

            // Sources must be read before libraries, since Obtain_Libraries builds from whatever
            // Media_Sources holds.
            Obtain_Sources();
            Obtain_Libraries();
        }

        public void Update()
        {
            if (IsActive)
            {
            }
        }

        public void Obtain_Sources() { Media_Sources = (List<MediaSource>)MediaSource.GetAvailableMediaSources(); }
        /// <summary>
        /// Clears first so a repeat call replaces rather than appends. Call Obtain_Sources
        /// beforehand to pick up changed sources, and refill the item lists afterwards, since they
        /// still hold items taken from the previous libraries.
        /// </summary>
        public void Obtain_Libraries() { Media_Libraries.Clear(); foreach (MediaSource source in Media_Sources) Media_Libraries.Add(new MediaLibrary(source)); }
        /// <summary>
        /// Every item Obtain_ clears its list before filling it, so calling it twice gives the same
        /// list rather than a doubled one. No de-duplication is done across libraries.
        /// </summary>
        public void Obtain_Songs() { Songs.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Song song in library.Songs) Songs.Add(song); }
        public void Obtain_Artists() { Artists.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Artist artist in library.Artists) Artists.Add(artist); }
        public void Obtain_Albums() { Albums.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Album album in library.Albums) Albums.Add(album); }
        public void Obtain_Genres() { Genres.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Genre genre in library.Genres) Genres.Add(genre); }
        public void Obtain_Playlists() { Playlists.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Playlist playlist in library.Playlists) Playlists.Add(playlist); }
        public void Obtain_Pictures() { Pictures.Clear(); foreach (MediaLibrary library in Media_Libraries) foreach (Picture picture in library.Pictures) Pictures.Add(picture); }
    }
}
