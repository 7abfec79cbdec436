/*
 * Event data carrying a list of strings, which stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace ZalviRix.Core.EventArg
{
    public class InstancesEventArgs : EventArgs
    {
        public List<string> Instances { get; set; }
    }
}
