/*
 * Wraps an image file name so lists of them sort by preference. CompareTo asks the owning
 * collector for each name's rank and puts ranked names first, in rank order. Ties, and pairs of
 * unranked names, are broken by String.Compare.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace MusicManager
{
    public class ImageFile : IComparable<ImageFile>
    {
        public PriorityImageCollector collector;
        public string FileName { get; set; }
        public ImageFile(PriorityImageCollector collector, string fileName)
        {
            this.collector = collector;
            this.FileName = fileName;
        }

        /// <summary>
        /// Example: cover.jpg (rank 0) sorts before folder.jpg (rank 2), which sorts before any
        /// unranked name.
        /// </summary>
        public int CompareTo(ImageFile other)
        {
            int me = collector.GetSortID(FileName);
            int he = collector.GetSortID(other.FileName);
            if (me == -1 && he == -1) return String.Compare(FileName, other.FileName);
            if (me == -1) return +1;
            if (he == -1) return -1;
            if (me == he) return String.Compare(FileName, other.FileName);
            if (me > he) return +1;
            if (me < he) return -1;
            return 0;
        }
    }
}
