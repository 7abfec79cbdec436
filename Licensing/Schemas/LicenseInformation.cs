/*
 * Holds license limits and flags: whether company backups are on, a companies limit, a database
 * size limit and an internal-use flag. It carries ActivationInformation's three settings, adds
 * IsInternalUseLicence, and sets no defaults.
 */
namespace Licensing.Schemas
{
    public class LicenseInformation
    {
        public LicenseInformation()
        {
        }

        public bool EnableCompaniesBackups
        {
            get
            {
                return enableCompaniesBackups;
            }
            set
            {
                enableCompaniesBackups = value;
            }
        }

        public int CompaniesLimit
        {
            get
            {
                return companiesLimit;
            }
            set
            {
                companiesLimit = value;
            }
        }

        public int DatabaseSizeLimiteGb
        {
            get
            {
                return databaseSizeLimiteGb;
            }
            set
            {
                databaseSizeLimiteGb = value;
            }
        }

        public bool IsInternalUseLicence
        {
            get
            {
                return isInternalUseLicence;
            }
            set
            {
                isInternalUseLicence = value;
            }
        }

        /// <summary>
        /// Without initializers a new instance reports false, 0, 0 and false, unlike
        /// ActivationInformation's true, 5 and 10; the empty constructor changes none of these.
        /// </summary>
        private bool enableCompaniesBackups;
        private int companiesLimit;
        private int databaseSizeLimiteGb;
        private bool isInternalUseLicence;

    }
}
