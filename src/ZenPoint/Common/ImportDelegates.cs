namespace ZenPoint.Common
{
    /// <summary>
    /// A progress message of a running import.
    /// </summary>
    public delegate void ImportStatusChanged(object sender, string message);

    /// <summary>
    /// The collection of a finished import.
    /// </summary>
    public delegate void ImportFinished(object sender, MusicCollection collection);
}
