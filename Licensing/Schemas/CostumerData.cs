/*
 * Stores a customer's contact details and a vendor code as five serializable string properties
 * with no validation. Each starts null, and any string, including an empty one or null, is stored
 * unchanged. LicenseCodes refers to an instance through its CustomerData property, whose name is
 * spelled differently from this type's name.
 */
using System;

namespace Licensing.Schemas
{
    /// <summary>
    /// Marked [Serializable] so field-based serializers write the five private string fields.
    /// </summary>
    [Serializable]
    public class CostumerData
    {
        private string _name;
        private string _phoneNumber;
        private string _email;
        private string _company;
        private string _vendorCode;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        public string Company
        {
            get
            {
                return _company;
            }
            set
            {
                _company = value;
            }
        }

        public string VendorCode
        {
            get
            {
                return _vendorCode;
            }
            set
            {
                _vendorCode = value;
            }
        }
    }
}
