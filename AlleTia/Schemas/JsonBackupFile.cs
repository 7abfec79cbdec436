/*
 * Shape of a backup metadata document that keeps every scalar as a string, including the date
 * fields, plus lists of DatabaseOwner and BackupOption entries. Both lists stay null unless
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace AlleTia.Schemas
{
    public class JsonBackupFile
    {
        public string DateBackUp { get; set; }
        public string GuidCompany { get; set; }
        public string Version { get; set; }
        public string NombreEmpresa { get; set; }
        public string Syncronized { get; set; }
        public string Accesibility { get; set; }
        public string TimeStamp { get; set; }
        public string Alias { get; set; }
        public string RFC { get; set; }
        public string CompanyPath { get; set; }
        public string StorageType { get; set; }
        public string ProductVersion { get; set; }
        public List<DatabaseOwner> Owners { get; set; }
        public List<BackupOption> BackupOptions { get; set; }
    }


}
