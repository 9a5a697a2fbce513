// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Media namespace (a media library
// stand-in): the one media source is the folder (stand-in) MediaSource.Root. Its library holds
// each .wav/.mp3/.wma under Music/<genre>/<artist>/<album>/ as a song, the distinct folders above
// the songs as artists, albums and genres, each .m3u in Playlists/ as a playlist and each
// .png/.jpg in Pictures/ as a picture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Xna.Framework.Media
{
    public abstract class MediaItem
    {
        public string Name { get; private set; }
        protected MediaItem(string name) { Name = name; }
    }

    public class Song : MediaItem { internal Song(string name) : base(name) { } }
    public class Artist : MediaItem { internal Artist(string name) : base(name) { } }
    public class Album : MediaItem { internal Album(string name) : base(name) { } }
    public class Genre : MediaItem { internal Genre(string name) : base(name) { } }
    public class Playlist : MediaItem { internal Playlist(string name) : base(name) { } }
    public class Picture : MediaItem { internal Picture(string name) : base(name) { } }
    public class MediaQueue { }

    public class MediaSource
    {
        /// <summary>(stand-in) The folder of the one media source: Media in the current directory at first.</summary>
        public static string Root { get; set; } = "Media";

        internal string Folder { get; private set; }
        private MediaSource(string folder) { Folder = folder; }

        public static IList<MediaSource> GetAvailableMediaSources() { return new List<MediaSource> { new MediaSource(Root) }; }
    }

    public class MediaLibrary
    {
        public List<Song> Songs { get; private set; }
        public List<Artist> Artists { get; private set; }
        public List<Album> Albums { get; private set; }
        public List<Genre> Genres { get; private set; }
        public List<Playlist> Playlists { get; private set; }
        public List<Picture> Pictures { get; private set; }

        public MediaLibrary(MediaSource mediaSource)
        {
            string music = Path.Combine(mediaSource.Folder, "Music");
            string[] songs = Files(music, SearchOption.AllDirectories, ".wav", ".mp3", ".wma")
                .Where(file => Path.GetRelativePath(music, file).Split(Path.DirectorySeparatorChar).Length == 4).ToArray();
            Songs = songs.Select(file => new Song(Path.GetFileNameWithoutExtension(file))).ToList();
            // Each song sits in <genre>/<artist>/<album>/, so its album folder is one level up, its artist two and its genre three.
            Albums = Folders(songs, 1).Select(folder => new Album(folder)).ToList();
            Artists = Folders(songs, 2).Select(folder => new Artist(folder)).ToList();
            Genres = Folders(songs, 3).Select(folder => new Genre(folder)).ToList();
            Playlists = Files(Path.Combine(mediaSource.Folder, "Playlists"), SearchOption.TopDirectoryOnly, ".m3u")
                .Select(file => new Playlist(Path.GetFileNameWithoutExtension(file))).ToList();
            Pictures = Files(Path.Combine(mediaSource.Folder, "Pictures"), SearchOption.TopDirectoryOnly, ".png", ".jpg")
                .Select(file => new Picture(Path.GetFileNameWithoutExtension(file))).ToList();
        }

        private static string[] Files(string folder, SearchOption option, params string[] extensions)
        {
            if (!Directory.Exists(folder)) return new string[0];
            return Directory.GetFiles(folder, "*", option).Where(file => extensions.Contains(Path.GetExtension(file).ToLowerInvariant())).OrderBy(file => file).ToArray();
        }

        private static IEnumerable<string> Folders(string[] songs, int levels)
        {
            return songs.Select(file =>
            {
                string folder = Path.GetDirectoryName(file);
                for (int level = 1; level < levels; level++) folder = Path.GetDirectoryName(folder);
                return folder;
            }).Distinct().Select(folder => Path.GetFileName(folder));
        }
    }
}
