using System;

namespace ZalviRix.Core.NetFramework.Entities.ZalviRixDrive
{
    /// <summary>
    /// Tokens for ZalviRixDrive and when the access token expires.
    /// </summary>
    public class TokenData
    {
        /// <summary>
        /// The access token
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// The refresh token
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// An offset time, so the expiry is exact whatever the local zone.
        /// </summary>
        public DateTimeOffset AccessTokenExpiration { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

    }
}
