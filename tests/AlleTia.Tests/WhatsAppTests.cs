using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalviRix.Notifications;
using Xunit;

namespace AlleTia.Tests
{
    public class WhatsAppTests
    {
        /// <summary>Every call reads the activated licence's data before it sends anything;
        /// with no licence here each path ends there.</summary>
        [Fact]
        public async Task SendingAndPhoneValidationStopAtTheMissingLicence()
        {
            await Assert.ThrowsAsync<NullReferenceException>(() => WhatsApp.SendNotification("x", new List<string> { "5550000000" }));
            await Assert.ThrowsAsync<NullReferenceException>(() => WhatsApp.ValidatePhoneNumber("5550000000"));
        }
    }
}
