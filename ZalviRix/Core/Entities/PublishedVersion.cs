/*
 * Record of a released version: publication date, availability, installer and documentation links,
 * beta flag, and the version as both text and number.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Entities
{
    public class PublishedVersion
    {
        #region Propiedades

        [Key]
        public int VersionPublishedId { get; set; }

        public DateTime PublicationDate { get; set; }

        public bool IsAvailable { get; set; }

        public string DownloadInstallerURL { get; set; }

        public string Version { get; set; }

        public bool IsBetaVersion { get; set; }

        /// <summary>
        /// An int compares numerically, whereas a text comparison of Version would put 1.10 before
        /// 1.9.
        /// </summary>
        public int NumericVersion { get; set; }

        public string CharacteriticsURL { get; set; }

        public string TechnicalDataSheetURL { get; set; }

        /// <summary>
        /// As the update server sends them (Updates.GetLastVersion).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// EntryDate is a string, unlike PublicationDate, so it is kept without being parsed.
        /// </summary>
        public string EntryDate { get; set; }

        public string Name { get; set; }

        public string ProductId { get; set; }



        #endregion Propiedades
    }
}
