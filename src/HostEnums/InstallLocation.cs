namespace HostEnums
{
    /// <summary>
    /// Where the licensed assembly was loaded from: a file on disk, or bytes handed in by
    /// another assembly.
    /// </summary>
    internal enum InstallLocation
    {
        HDD,
        ExternalAssembly
    }
}
