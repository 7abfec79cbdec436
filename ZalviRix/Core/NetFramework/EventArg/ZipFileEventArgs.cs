/*
 * Zip progress data: BytesTransferred of TotalBytesToTransfer, so 50 of 200 is 25%, plus a name
 * and a message.
 */
using System;

namespace ZalviRix.Core.NetFramework.EventArg
{
    public class ZipFileEventArgs : EventArgs
    {
        public long BytesTransferred { get; set; }

        public long TotalBytesToTransfer { get; set; }

        public string FileName { get; set; }

        public string Message { get; set; }
    }
}
