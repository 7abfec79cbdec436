/*
 * Records a product's activation data: the serial key, CodigodeActivacion, AplicaciónActivada, two
 * DateTime values, hardware details, a trial flag, a license scope and type, a validation code and
 * ActivationUser. It has plain get/set properties and no methods. Unlike ClientHardwareData and
 * LicenseCodes, it is not marked [Serializable]. Its hardware fields resemble
 * ClientHardwareData's, some under other names such as HardDiskModel. They are held as separate
 * copies here, not as a reference to that type.
 */
using System;

namespace Licensing.Schemas
{
    public class ProductActivationInfo
    {
        private string serialKey;
        private string codigodeActivacion;
        /// <summary>
        /// This identifier contains a non-ASCII letter, which C# accepts. Any code, and any
        /// serializer that writes property names, must use exactly this spelling.
        /// </summary>
        private bool aplicaciónActivada;
        /// <summary>
        /// Both DateTime fields are default(DateTime), which is DateTime.MinValue, until assigned.
        /// No check compares the two dates with each other.
        /// </summary>
        private DateTime fechaDeActivacion;
        private DateTime fechadeVencimiento;
        private string processorId;
        private string hardDiskModel;
        private bool isTrialVersion;
        private string _licenseScope;
        /// <summary>
        /// As a byte, LicenseType holds 0 to 255 and starts at 0. This class does not define which
        /// number means which type.
        /// </summary>
        private byte licenseType;


        /// <summary>
        /// This is a ulong, like RamQuantity in ClientHardwareData, so values copied between the
        /// two need no conversion.
        /// </summary>
        private ulong ramQuantity;
        private string baseBoardModel;
        private string baseBoardSerialNumber;
        private string operativeSystemInfo;

        /// <summary>
        /// Held apart from the ValidationCode of ClientHardwareData and of LicenseCodes; nothing in
        /// this class keeps them equal.
        /// </summary>
        private string validationCode;

        /// <summary>
        /// A plain string with no link to ClientHardwareData.CurrentUser; setting one never updates
        /// the other.
        /// </summary>
        private string activationUser;

        public string SerialKey
        {
            get
            {
                return serialKey;
            }
            set
            {
                serialKey = value;
            }
        }
        public string CodigodeActivacion
        {
            get
            {
                return codigodeActivacion;
            }
            set
            {
                codigodeActivacion = value;
            }
        }
        public bool AplicaciónActivada
        {
            get
            {
                return aplicaciónActivada;
            }
            set
            {
                aplicaciónActivada = value;
            }
        }
        public DateTime FechaDeActivacion
        {
            get
            {
                return fechaDeActivacion;
            }
            set
            {
                fechaDeActivacion = value;
            }
        }

        public DateTime FechadeVencimiento
        {
            get
            {
                return fechadeVencimiento;
            }
            set
            {
                fechadeVencimiento = value;
            }
        }

        public string ProcessorId
        {
            get
            {
                return processorId;
            }
            set
            {
                processorId = value;
            }
        }

        public string HardDiskModel
        {
            get
            {
                return hardDiskModel;
            }
            set
            {
                hardDiskModel = value;
            }
        }

        public bool IsTrialVersion
        {
            get
            {
                return isTrialVersion;
            }
            set
            {
                isTrialVersion = value;
            }
        }

        public string LicenseScope
        {
            get
            {
                return _licenseScope;
            }
            set
            {
                _licenseScope = value;
            }
        }

        public byte LicenseType
        {
            get
            {
                return licenseType;
            }
            set
            {
                licenseType = value;
            }
        }

        public ulong RamQuantity
        {
            get
            {
                return ramQuantity;
            }
            set
            {
                ramQuantity = value;
            }
        }

        public string BaseBoardModel
        {
            get
            {
                return baseBoardModel;
            }
            set
            {
                baseBoardModel = value;
            }
        }

        public string BaseBoardSerialNumber
        {
            get
            {
                return baseBoardSerialNumber;
            }
            set
            {
                baseBoardSerialNumber = value;
            }
        }

        public string OperativeSystemInfo
        {
            get
            {
                return operativeSystemInfo;
            }
            set
            {
                operativeSystemInfo = value;
            }
        }

        public string ValidationCode
        {
            get
            {
                return validationCode;
            }
            set
            {
                validationCode = value;
            }
        }

        public string ActivationUser
        {
            get
            {
                return activationUser;
            }
            set
            {
                activationUser = value;
            }
        }

    }
}
