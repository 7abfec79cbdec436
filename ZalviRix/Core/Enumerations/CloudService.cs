using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Enumerations
{
    /// <summary>
    /// Stored by position, so reordering would change saved values. ZalviRixDrive is 5.
    /// </summary>
    public enum CloudService
    {
        /// <summary>
        /// Only this member uses Description. The others use Display.
        /// </summary>
        [Description("Google Drive")]
        GoogleDrive,
        
        [Display(Name = "One Drive")]
        OneDrive,
        
        [Display(Name = "Servidor FTP")] 
        FtpServer,
        
        [Display(Name = "Amazon S3")] 
        AmazonS3,
        
        [Display(Name = "Dropbox")]
        Dropbox,
        
        /// <summary>
        /// Numero 5
        /// </summary>
        [Display(Name = "ZalviRixDrive")] 
        ZalviRixDrive,

        /// <summary>
        /// No cloud chosen yet (a new task).
        /// </summary>
        Unknown,

        // Other names for the same stored values; Backup is the product's own drive.
        Ftp = FtpServer,
        DropBox = Dropbox,
        Onedrive = OneDrive,
        Amazon = AmazonS3,
        Backup = ZalviRixDrive
    }
}
