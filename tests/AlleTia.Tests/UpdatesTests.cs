/*
 * Queries updates for product "110" and checks the name, id and product id of its newest version.
 * An unknown product "999" yields null.
 */
using System.Threading.Tasks;
using ZalviRix.ApiServices;
using Xunit;

namespace AlleTia.Tests
{
    public class UpdatesTests
    {
        [Fact]
        public async Task GetLastVersionReturnsNewestOfProductOrNull()
        {
            var version = await Updates.GetLastVersion("110");
            Assert.Equal("5.4.1", version.Name);
            Assert.Equal("3f1c2a10-0002-4000-8000-000000000110", version.Id);
            Assert.Equal("110", version.ProductId);
            Assert.Null(await Updates.GetLastVersion("999"));
        }
    }
}
