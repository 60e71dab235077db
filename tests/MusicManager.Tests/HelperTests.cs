/*
 * Pins the output of the string helpers, the numeric title order and the cover-image priority with
 * fixed inputs and expected results.
 */
using System;
using System.Linq;
using MusicManager.Utils;
using Xunit;
using ZenPoint.Common;

namespace MusicManager.Tests
{
    /// <summary>
    /// The text helpers offered to the views, and the orders that the import relies on.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void StringUtilFormatsDurationsAndSortStrings()
        {
            // 65 s gives "1:05" with no hour part, while 3665 s gives 1 h 1 min 5 s, "1:01:05".
            Assert.Equal("1:05", StringUtil.GetDuration(TimeSpan.FromSeconds(65).Ticks));
            Assert.Equal("1:01:05", StringUtil.GetDuration(TimeSpan.FromSeconds(3665).Ticks));
            // SecondsToTime always pads to two digits and drops the hour only when it is zero:
            // 3725 s gives "01:02:05" and 125 s gives "02:05".
            Assert.Equal("01:02:05", StringUtil.SecondsToTime(3725));
            Assert.Equal("02:05", StringUtil.SecondsToTime(125));
            Assert.Equal("Yesterday", StringUtil.GetSortString("Yesterday"));
            // A leading "the" earns the "000000" prefix, while "Yesterday" comes back unchanged.
            Assert.Equal("000000the Wall", StringUtil.GetSortString("the Wall"));
            Assert.Equal("Band", StringUtil.GetAlbumArtist("Band"));
        }

        [Fact]
        public void NumberCompareOrdersNumbersByValue()
        {
            var songs = new[] { "Track 10", "Track 2", "Track 1" }.Select(t => new SongInfo { Title = t });
            // Ordinal sorting would give Track 1, Track 10, Track 2; NumberCompare must order 2
            // before 10.
            Assert.Equal(new[] { "Track 1", "Track 2", "Track 10" }, songs.OrderBy(s => s, new NumberCompare()).Select(s => s.Title));
        }

        [Fact]
        public void CoversRankCoverThenFolderThenTheRestByName()
        {
            PriorityImageCollector collector = new PriorityImageCollector();
            foreach (string name in new[] { "b.jpg", "folder.jpg", "a.jpg", "COVER.JPG" })
                collector.AddImageFile(name);
            collector.Sort();
            // The upper-case "COVER.JPG" still ranks first, so the cover match ignores case.
            Assert.Equal(new[] { "COVER.JPG", "folder.jpg", "a.jpg", "b.jpg" }, collector.Select(f => f.FileName));
        }
    }
}
