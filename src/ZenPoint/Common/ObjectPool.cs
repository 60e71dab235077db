namespace ZenPoint.Common
{
    public static class ObjectPool
    {
        /// <summary>
        /// The music database in the working directory, the same one ImportFacade opens.
        /// </summary>
        public static string ConnectionString = "Data Source = music.sdf";
    }
}
