namespace ZenPoint.Common
{
    /// <summary>
    /// A music or photo folder.
    /// </summary>
    public class DirectoryInfo
    {
        public int DirectoryID { get; set; }
        public string Path { get; set; }
    }
}
