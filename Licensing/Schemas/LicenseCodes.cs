/*
 * Groups one license record: a code value, a validation code, a product id, an activation day, a
 * trial flag, an application version, and references to the client hardware and customer objects.
 * It is a serializable data holder, and nothing here checks or links the fields. So this
 * ValidationCode and the one inside ClientHardwareData are kept separately.
 */
using System;

namespace Licensing.Schemas
{
    [Serializable]
    public class LicenseCodes
    {
        private string _value;
        private string _validationCode;
        private int _productId;

        /// <summary>
        /// Until set, ActivationDay is default(DateTime), which is DateTime.MinValue, not the
        /// current date.
        /// </summary>
        private DateTime _activationDay;

        private bool _isTrial;

        /// <summary>
        /// Both references start null, so readers must test ClientHardwareData and CustomerData
        /// before reading their members.
        /// </summary>
        private ClientHardwareData _clientHardwareData = null;
        private CostumerData _customerData = null;

        private string _applicationVersion;

        public string value
        {
            get
            {
                return _value;
            }
            // Inside this setter, value is the implicit setter parameter, not the property named
            // value, so the assignment stores the incoming string.
            set
            {
                _value = value;
            }
        }

        public string ValidationCode
        {
            get
            {
                return _validationCode;
            }
            set
            {
                _validationCode = value;
            }
        }

        public int ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
            }
        }

        public DateTime ActivationDay
        {
            get
            {
                return _activationDay;
            }
            set
            {
                _activationDay = value;
            }
        }

        public bool IsTrial
        {
            get
            {
                return _isTrial;
            }
            set
            {
                _isTrial = value;
            }
        }

        public ClientHardwareData ClientHardwareData
        {
            get
            {
                return _clientHardwareData;
            }
            set
            {
                _clientHardwareData = value;
            }
        }

        public CostumerData CustomerData
        {
            get
            {
                return _customerData;
            }
            set
            {
                _customerData = value;
            }
        }

        public string ApplicationVersion
        {
            get
            {
                return _applicationVersion;
            }
            set
            {
                _applicationVersion = value;
            }
        }
    }
}
