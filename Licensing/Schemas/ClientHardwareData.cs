/*
 * Carries a snapshot of machine and user details plus a validation code as a serializable set of
 * get/set properties, with no logic of its own. Every setter stores its value as given, so null
 * strings and a zero RamQuantity are kept. A new instance has every string null and RamQuantity 0.
 * LicenseCodes holds one of these through its ClientHardwareData property.
 */
using System;

namespace Licensing.Schemas
{
    /// <summary>
    /// [Serializable] lets field-based runtime serializers persist the private fields below, so
    /// renaming or retyping a field changes the stored form that existing data was written in.
    /// </summary>
    [Serializable]
    public class ClientHardwareData
    {
        private string  _processorID;
        private string _HardiskInfo;
        private string _CurrentUser;
        /// <summary>
        /// ulong allows no negative amount; this class does not fix the unit.
        /// </summary>
        private ulong _ramQuantity;
        private string _baseBordModel;
        private string _baseBoardSerialNumber;
        private string _operativeSystemInfo;

        private string _validationCode;


        public string ProcessorID
        {
            get
            {
                return _processorID;
            }
            set
            {
                _processorID = value;
            }
        }

        public string HardiskInfo
        {
            get
            {
                return _HardiskInfo;
            }
            set
            {
                _HardiskInfo = value;
            }
        }

        public string CurrentUser
        {
            get
            {
                return _CurrentUser;
            }
            set
            {
                _CurrentUser = value;
            }
        }

        public ulong RamQuantity
        {
            get
            {
                return _ramQuantity;
            }
            set
            {
                _ramQuantity = value;
            }
        }

        public string BaseBordModel
        {
            get
            {
                return _baseBordModel;
            }
            set
            {
                _baseBordModel = value;
            }
        }

        public string BaseBoardSerialNumber
        {
            get
            {
                return _baseBoardSerialNumber;
            }
            set
            {
                _baseBoardSerialNumber = value;
            }
        }

        public string OperativeSystemInfo 
        {
            get
            {
                return _operativeSystemInfo;
            }
            set
            {
                _operativeSystemInfo = value;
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

    }
}
