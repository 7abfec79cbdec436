/*
 * Checks how Utils recognises network folders, and that a share that cannot be connected gives
 * false and writes its path to the application log.
 */
using System.IO;
using AlleTia.Commons;
using Xunit;

namespace AlleTia.Tests
{
    public class NetworkShareTests
    {
        [Fact]
        public void ShareThatCannotBeConnectedGivesFalseAndIsLogged()
        {
            var share = @"\\fileserver\backups\daily";
            Assert.True(Utils.IsNetworkFolder(share));
            Assert.False(Utils.IsNetworkFolder(Path.GetTempPath()));
            // A UNC path counts as a network folder; a local temp path and an empty string do not.
            Assert.False(Utils.IsNetworkFolder(""));
            Assert.Equal(share, Utils.GetNetWorkPath(share));

            Directory.CreateDirectory(Path.GetDirectoryName(Logger.LogFilePath));
            Assert.False(Utils.ConnectToNetworkDrive(share, "user", "pw"));
            Assert.Contains("No fue posible conectar al directorio de red: " + share, File.ReadAllText(Logger.LogFilePath));
        }
    }
}
