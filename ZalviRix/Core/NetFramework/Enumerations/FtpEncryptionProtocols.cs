/*
 * Flags enum whose members reuse SslProtocols values, so each casts straight to SslProtocols; TLS
 * means TLS 1.2.
 */
using System;

namespace ZalviRix.Core.NetFramework.Enumerations
{
    [Flags]
    public enum FtpEncryptionProtocols
    {
        TLS = System.Security.Authentication.SslProtocols.Tls12,
        Tls11 = System.Security.Authentication.SslProtocols.Tls11,
        Tls13 = System.Security.Authentication.SslProtocols.Tls13,
    }
}
