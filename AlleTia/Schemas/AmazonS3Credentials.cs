/*
 * Holds the region, key pair and bucket for Amazon S3; [Serializable] permits runtime
 * serialization.
 */
using System;
using System.Security.Cryptography;

namespace AlleTia.Schemas
{
    [Serializable]
    public class AmazonS3Credentials
    {

        public string Region { get; set; }

        public string AccessKey { get; set; }

        public string SecretKey { get; set; }

        public string Bucket { get; set; }        

    }
}
