/*
 * Holds a file name together with a modification time behind get/set method pairs. The constructor
 * first resets both fields to defaults, then assigns the passed values through the setters.
 */
using System;

namespace Metadata
{
    internal class FileRecord
    {
        private DateTime _modified;
        private string _FileName;

        public DateTime GetModified()
        {
            return _modified;
        }

        public void SetModified(DateTime value)
        {
            _modified = value;
        }

        public string GetFileName()
        {
            return _FileName;
        }

        public void SetFileName(string value)
        {
            _FileName = value;
        }

        public FileRecord(String fileName, DateTime modified)
        {
            _modified = DateTime.MinValue;
            _FileName = "";

            SetFileName(fileName);
            SetModified(modified);
        }
    }
}
