namespace WindowsMediaInterop
{
    /// <summary>
    /// WMT_ATTR_DATATYPE of the Windows Media Format runtime.
    /// </summary>
    internal enum AttributeType
    {
        Dword = 0,
        String = 1,
        Binary = 2,
        Qword = 4
    }
}
