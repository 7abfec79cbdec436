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
    /// <summary>
    /// Builds the uploader for a cloud service and schedule.
    /// </summary>
    public abstract class CloudProviderFactory
    {
        public abstract Task<ICloudProvider> GetCloudProvider(CloudService Type, IScheduledTask scheduledTask);
    }

    public class ConcreteCloudProviderFactory : CloudProviderFactory
    {
        /// <summary>
        /// Every uploader gets CloudService set to the requested value; an unknown value throws
        /// ApplicationException.
        /// </summary>
        public async override Task<ICloudProvider> GetCloudProvider(CloudService CloudProvider, IScheduledTask scheduledTask)
        {
            switch (CloudProvider)
            {                
                case CloudService.GoogleDrive:
                    return new GoogleDriveUploader(scheduledTask) { CloudService = CloudProvider };
                case CloudService.OneDrive:
                    // The false argument is passed to OneDriveClient's constructor.
                    return new OneDriveClient(scheduledTask, false){ CloudService = CloudProvider };
                case CloudService.Ftp:
                    return new FtpUploader(scheduledTask) { CloudService = CloudProvider };
                case CloudService.AmazonS3:
                    return new AmazonS3Uploader(scheduledTask) { CloudService = CloudProvider };                
                case CloudService.DropBox:
                    return new DropBoxUploader(scheduledTask) { CloudService = CloudProvider };
                case CloudService.ZalviRixDrive:
                    ZalviRixDrive bauploader = new ZalviRixDrive(scheduledTask);
                    bauploader.CloudService = CloudProvider;
                    // Credentials are loaded only when there is a task and the uploader reports
                    // Initialized; otherwise it is returned without them.
                    if (scheduledTask != null && bauploader.Initialized)
                    {
                        await bauploader.InitializeCredentialsAsync();
                    }
                    return bauploader;

                default:
                    throw new ApplicationException($"No es posible crear el proveedor nube {CloudProvider}");
            }
        }
    }
}
