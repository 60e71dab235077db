namespace ZenPoint.Common
{
    /// <summary>
    /// A decade, titled like "198-X".
    /// </summary>
    public class CenteryInfo : IInfo
    {
        public string Title { get; set; }
    }
}
