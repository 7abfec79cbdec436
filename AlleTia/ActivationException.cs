/*
 * An exception type that carries an error text in its settable Error property.
 */
using System;

namespace AlleTia
{
    internal class ActivationException : Exception
    {
        public string Error { get; set; }
        public ActivationException()
        { }
    }
}
