/*
 * Wraps a single LicenseId string, which is null until set and is stored unchanged by its setter.
 */
namespace Licensing.Schemas
{
    public class MigrateLicense
    {
        private string _licenseId;

        public string LicenseId
        {
            get
            {
                return _licenseId;
            }
            set
            {
                _licenseId = value;
            }
        }
    }
}
