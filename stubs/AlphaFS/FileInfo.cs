// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem): the members the product calls, handing on to
// System.IO. The real package calls kernel32 and does not work under Mono.
using System;

namespace Alphaleonis.Win32.Filesystem
{
    public class FileInfo
    {
        private readonly System.IO.FileInfo info;

        public FileInfo(string fileName) { info = new System.IO.FileInfo(fileName); }

        public string Name => info.Name;
        public string FullName => info.FullName;
        public string DirectoryName => info.DirectoryName;
        public string Extension => info.Extension;
        public long Length => info.Length;
        public bool Exists => info.Exists;
        public DateTime LastWriteTime => info.LastWriteTime;
        public System.IO.DirectoryInfo Directory => info.Directory;

        public override string ToString() => info.ToString();
    }
}
