/*
 * Calls the static Licensing.Activation API on a machine with no stored licence, against a licence
 * server that refuses the given key. The tests pin each entry point's result in that state, such
 * as the not-activated status, null data, -1 remaining days and the error result of revocation, so
 * a change to any of them fails here.
 */
using System;
using System.Threading.Tasks;
using Licensing;
using Licensing.Enums;
using Licensing.Schemas;
using Xunit;

namespace AlleTia.Tests
{
    /// <summary>Licensing on a machine with no stored licence, against the refusing licence stand-in.</summary>
    public class LicensingTests
    {
        [Fact]
        public void IsActivatedReportsNotActivated()
        {
            Assert.Equal(ActivationStatusEnum.Desactivado, Licensing.Activation.IsActivated());
        }

        [Fact]
        public async Task ActivateProductIsRefusedByTheServer()
        {
            var customer = new CostumerData { Name = "Test", Email = "test@localhost", Company = "Test", PhoneNumber = "0" };
            Assert.Equal(ActivationResults.LicenseNotExist, await Licensing.Activation.ActivateProduct("AAAAA-BBBBB-CCCCC-DDDDD", customer, 110));
            // After the refused activation the status is still not activated, so the refusal
            // leaves no licence stored.
            Assert.Equal(ActivationStatusEnum.Desactivado, Licensing.Activation.IsActivated());
        }

        [Fact]
        public async Task WithoutStoredLicenceEachCallDoesWhatItsCodeDoes()
        {
            Assert.Null(Licensing.Activation.GetActivationData());
            Assert.Equal(-1, Licensing.Activation.RemainingDaysOfExpiration());
            Assert.Null(Licensing.Activation.LicenseInformation());
            Assert.Throws<NullReferenceException>(() => Licensing.Activation.GetLicenseType());
            Assert.False(await Licensing.Activation.VerifyLicense());
            Assert.Equal(ActivationResults.ActivationErrorProcess, await Licensing.Activation.LicenseRevocaction());
        }
    }
}
