using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GameFrame.Tests
{
    // Job 18: media.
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

        [Fact]
        public void The_manager_gathers_what_the_media_library_holds()
        {
            Lay("Music/Rock/Ann/First/one.mp3");
            Lay("Music/Jazz/Bob/Second/two.wav");
            Lay("Playlists/drive.m3u");
            Lay("Pictures/cover.png");
            MediaManager media = new MediaManager();
            media.Obtain_Songs();
            media.Obtain_Artists();
            media.Obtain_Albums();
            media.Obtain_Genres();
            media.Obtain_Playlists();
            media.Obtain_Pictures();

            Assert.Equal("two,one", Names(media.Song_Collection));
            Assert.Equal("Bob,Ann", Names(media.Artist_Collection));
            Assert.Equal("Second,First", Names(media.Album_Collection));
            Assert.Equal("Jazz,Rock", Names(media.Genre_Collection));
            Assert.Equal("drive", Names(media.Playlist_Collection));
            Assert.Equal("cover", Names(media.Picture_Collection));

            media.Obtain_Songs();
            Assert.Equal("two,one,two,one", Names(media.Song_Collection));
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
