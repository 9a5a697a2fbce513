/*
 * Tests that a MediaManager builds its song, artist, album, genre, playlist and picture lists from
 * empty files laid under MediaSource.Root. Gathering again rebuilds the lists rather than adding
 * to them.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GameFrame.Tests
{
    // Media.
    public class MediaTests : StandInTest
    {
        static void Lay(string path)
        {
            string file = Path.Combine(MediaSource.Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
        }

        static string Names<T>(System.Collections.Generic.List<T> items) where T : MediaItem
        {
            return string.Join(",", items.Select(item => item.Name));
        }

        static string Gather(MediaManager media)
        {
            media.Obtain_Songs();
            media.Obtain_Artists();
            media.Obtain_Albums();
            media.Obtain_Genres();
            media.Obtain_Playlists();
            media.Obtain_Pictures();
            return string.Join(" ", Names(media.Song_Collection), Names(media.Artist_Collection), Names(media.Album_Collection),
                Names(media.Genre_Collection), Names(media.Playlist_Collection), Names(media.Picture_Collection));
        }

        [Fact]
        public void The_manager_gathers_what_the_media_library_holds_once_each_time()
        {
            // Going by the expected result, a song's path under Music reads genre, artist and
            // album, then the file, whose name without extension becomes the song's name.
            Lay("Music/Rock/Ann/First/one.mp3");
            Lay("Music/Jazz/Bob/Second/two.wav");
            Lay("Playlists/drive.m3u");
            Lay("Pictures/cover.png");
            MediaManager media = new MediaManager();

            // In each list the Jazz entry comes before the Rock one, the opposite of the order in
            // which the files were laid.
            Assert.Equal("two,one Bob,Ann Second,First Jazz,Rock drive cover", Gather(media));
            media.Obtain_Sources();
            media.Obtain_Libraries();
            // After obtaining sources and libraries again, the same string shows that no list
            // holds duplicates.
            Assert.Equal("two,one Bob,Ann Second,First Jazz,Rock drive cover", Gather(media));
        }

        [Fact]
        public void An_empty_source_gives_empty_lists()
        {
            Directory.CreateDirectory(MediaSource.Root);
            MediaManager media = new MediaManager();
            media.Obtain_Songs();
            media.Obtain_Artists();
            media.Obtain_Pictures();
            Assert.Empty(media.Song_Collection);
            Assert.Empty(media.Artist_Collection);
            Assert.Empty(media.Picture_Collection);
        }
    }
}
