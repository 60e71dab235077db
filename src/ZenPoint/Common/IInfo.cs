namespace ZenPoint.Common
{
    /// <summary>
    /// Anything listed by title; NumberCompare orders these.
    /// </summary>
    public interface IInfo
    {
        string Title { get; }
    }
}
