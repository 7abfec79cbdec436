using System;

namespace AlleTia
{
    /// <summary>
    /// Progress of a folder synchronisation: a message, or the count of files sent out of the total.
    /// </summary>
    public class DiferentialCopyEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public string Message { get; set; }
        public int TotalFileToUpload { get; set; }
        public int FilesSended { get; set; }
    }
}
