/*
 * Gives managed code the layout of the native network-resource record and the number codes its
 * first three fields take. The class is filled in and marshalled to the native call field by
 * field, so both the field order and the enum values must stay as they are.
 */
using System.Runtime.InteropServices;

namespace AlleTia
{
    /// <summary>
    /// The NETRESOURCE structure that WNetAddConnection2 reads, field for field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class NetResource
    {
        /// <summary>
        /// Sequential layout maps the order of declaration onto native offsets, so reordering or
        /// inserting a field shifts every field after it.
        /// </summary>
        public ResourceScope Scope;
        public ResourceType ResourceType;
        public ResourceDisplaytype DisplayType;
        public int Usage;
        public string LocalName;
        public string RemoteName;
        public string Comment;
        public string Provider;
    }

    public enum ResourceDisplaytype
    {
        Generic = 0,
        Domain = 1,
        Server = 2,
        Share = 3,
        File = 4,
        Group = 5,
        Network = 6,
        Root = 7,
        Shareadmin = 8,
        Directory = 9,
        Tree = 10,
        Ndscontainer = 11
    }

    public enum ResourceScope
    {
        Connected = 1,
        /// <summary>
        /// Members without a value count up from Connected, so GlobalNetwork is 2 and Context is 5.
        /// </summary>
        GlobalNetwork,
        Remembered,
        Recent,
        Context
    }

    public enum ResourceType
    {
        Any = 0,
        Disk = 1,
        Print = 2,
        Reserved = 8,
    }
}
