/*
 * Holds three activation settings behind plain get/set properties. Its field initializers give a
 * new instance company backups enabled, a companies limit of 5 and a database size limit of 10.
 */
namespace Licensing.Schemas
{
    public class ActivationInformation
    {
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

        /// <summary>
        /// These initializers are the only defaults. LicenseInformation declares the same three
        /// settings without initializers, so there they start as false, 0 and 0.
        /// </summary>
        private bool enableCompaniesBackups = true;
        private int companiesLimit = 5;
        private int databaseSizeLimiteGb = 10;

    }
}
