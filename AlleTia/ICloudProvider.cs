/*
 * Sets out what a cloud storage back end provides to the backup code: credential set-up, folder
 * lookup and creation, small and fragmented uploads, file deletion, pruning of old backups and
 * storage-quota reporting. Most operations come in a blocking and a Task-based form. Upload
 * progress is raised through FileUploadOnProgress with UploadersEventArgs, and completion through
 * FileUploaded. Folders and files are named by provider-specific id strings, which are handed back
 * into later calls as parent ids.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Uploaders;
using ZalviRix.Core.Entities.Interfaces;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia
{
    /// <summary>
    /// It extends IDisposable, so whoever creates a provider disposes it when finished.
    /// </summary>
    public interface ICloudProvider:IDisposable
    {
        IScheduledTask ScheduledTask { get; set; }

        long FileSize { get; set; }
        string FileName { get; set; }
        /// <summary>
        /// The quota figures are nullable, so code that reads them must allow for null.
        /// </summary>
        long? StorageQuotaUsagePercent { get; set; }
        string EmailAccount { get; set; }
        long? QuotaBytesTotal { get; set; }
        long? QuotaBytesUsed { get; set; }
        int MaximunParallelUploads { get; set; }
        bool Initialized { get; set; }
        CloudService CloudService { get; set; }
        string CredentialsOrToken { get; set; }
        bool CanInitialiceAsync { get; set; }

        /// <summary>
        /// Event for upload progress
        /// </summary>
        event EventHandler<UploadersEventArgs> FileUploadOnProgress;

        /// <summary>
        /// Event for file uploaded
        /// </summary>
        event EventHandler FileUploaded;

        void InitializeCredentials();

        Task InitializeCredentialsAsync();

        Task<string> CreateFolder(string foldername, string idfolderparent);

        string GetFolderId(string folderName, string idfolderparent);

        Task<string> GetFolderIdAsync(string folderName, string idfolderparent, CancellationToken cancellationToken);
        
        string GetDriveFileId(string filePath);

        Task<string> GetFileById(string fileId, CancellationToken cancellationToken);

        string UpLoadSmallFile(FileInfo file, string IdFolderParent);

        Task<string> UpLoadSmallFileAsync(FileInfo file, string IdFolderParent, CancellationToken cancellationToken);

        /// <summary>
        /// The returned FileSended says whether the file was sent and gives its cloud key id and
        /// parent folder id; the fragment size may be passed as null.
        /// </summary>
        Task<FileSended> UploadFileAsync(string filePath, string idFolderParent, long? fragmentSizeInBytes, CancellationToken cancellationToken);

        Task DeleteFile(string fileId);
        
        Task UploadDirectoryLargeFile(CancellationToken cancellationToken, string filePath, string idFolderParent);

        void UpdateStorageInformation();

        Task UpdateStorageInformationAsync();

        Task DeleteObsoleteBackups(string idMainFolder, int maximumBackupSaved, CancellationToken cancellationToken);

        bool IsInitialized();

        void DeleteCredential();

        string GetParentFolder(string fileId);

        Task<string> GetParentFolderAsync(string fileId);

        Dictionary<string, string> GetFoldersTree(string idfolderParent);

        Task<bool> ChangeParentFolder(string fileId, string oldParent, string newParent);


    }
}
