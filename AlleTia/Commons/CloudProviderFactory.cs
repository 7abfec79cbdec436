/*
 * Maps a CloudService value to a new uploader for the given scheduled task, returning it as an
 * ICloudProvider tagged with the service it was built for. CloudProviderFactory only declares the
 * contract, and ConcreteCloudProviderFactory holds the single switch, so supporting another
 * service means adding a case there. Only the ZalviRixDrive branch does asynchronous work before
 * returning.
 */
using System;
using System.Threading.Tasks;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Uploaders;
using ZalviRix.Uploaders.AmazonS3;
using ZalviRix.Uploaders.ZalviRixDrive;
using ZalviRix.Uploaders.GoogleDrive;
using ZalviRix.Uploaders.OneDrive;
using AlleTia.Uploaders;

namespace AlleTia.Commons
{
    public abstract class CloudProviderFactory
    {
        public abstract Task<ICloudProvider> GetCloudProvider(CloudService cloudService, IScheduledTask scheduledTask);
    }

    public class ConcreteCloudProviderFactory : CloudProviderFactory
    {
        public async override Task<ICloudProvider> GetCloudProvider(CloudService cloudService, IScheduledTask scheduledTask)
        {
            // Any enum value without a case, including values added to CloudService later, falls
            // to the default and throws ApplicationException.
            switch (cloudService)
            {                
                case CloudService.GoogleDrive:
                    return new GoogleDriveUploader(scheduledTask) { CloudService = cloudService };
                case CloudService.OneDrive:
                    return new OneDriveClient(scheduledTask, false){ CloudService = cloudService };
                case CloudService.Ftp:
                    return new FtpUploader(scheduledTask) { CloudService = cloudService };
                case CloudService.AmazonS3:
                    return new AmazonS3Uploader(scheduledTask) { CloudService = cloudService };                
                case CloudService.DropBox:
                    return new DropBoxUploader(scheduledTask) { CloudService = cloudService };
                case CloudService.ZalviRixDrive:
                    ZalviRixDrive driveUploader = new ZalviRixDrive(scheduledTask);
                    driveUploader.CloudService = cloudService;
                    // Credentials are loaded only when a task was passed and the constructor left
                    // the drive marked as initialized; otherwise the provider is returned without
                    // that step.
                    if (scheduledTask != null && driveUploader.Initialized)
                    {
                        await driveUploader.InitializeCredentialsAsync();
                    }
                    return driveUploader;

                default:
                    throw new ApplicationException($"No es posible crear el proveedor nube {cloudService}");
            }
        }
    }
}
