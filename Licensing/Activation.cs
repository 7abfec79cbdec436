/*
 * Manages a product licence on a Windows machine: it activates the licence against a licence
 * server, stores the result locally, and on later runs checks whether the stored licence still
 * fits this computer and today's date. Activation posts the key together with a hardware snapshot.
 * On success, SaveActivationData stores a ProductActivationInfo as Rijndael-encrypted JSON in a
 * file under the common application data folder and in an ActiveLicense registry value, then
 * starts a hidden helper process. Most reads of licence content go through GetActivationData,
 * which prefers the file and falls back to the registry, while IsActivated compares the raw copies
 * and rebuilds whichever one is missing. VerifyLicense sends the stored record back with fresh
 * hardware values. Its HTTP status can start a revocation, which saves an expired placeholder, or
 * save a replacement record sent by the server.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RestSharp;
using Licensing.Enums;  
using Activation.Core;
using Licensing.Schemas;  
using System.Management;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;
using AlleTia.Commons;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using System.IO;
using System.Configuration;

using Microsoft.Win32;
using System.Security.Cryptography;
using System.Diagnostics.Eventing.Reader;

namespace Licensing
{
    public static class Activation
    {
        /// <summary>
        /// Key and IV shared by every encrypt and decrypt call in this class. 32 bytes gives a
        /// 256-bit key and 16 bytes matches the 128-bit block. Changing either array makes every
        /// licence saved before the change unreadable, and GetActivationData then logs the failure
        /// and returns null.
        /// </summary>
        private static byte[] key =
        new byte[32];
        private static byte[] IV =
        new byte[16];
        /// <summary>
        /// The user and password are joined as "user:password", Base64-encoded and sent as a Basic
        /// authorization header on the activation POST, the verification PATCH and the revocation
        /// PUT.
        /// </summary>
        private static string password = "<SERVICE_PASSWORD>";
        private static string user = "<SERVICE_USER>";
        // The licence server's address is not in the code: the setting LicenseServerUrl gives it.
        private static string licenseServerUrl = ConfigurationManager.AppSettings["LicenseServerUrl"];
        /// <summary>
        /// Location of the encrypted licence file. GetActivationData reads it before the registry
        /// copy, and CreateFileWithDataActivation creates its folder on the first write.
        /// </summary>
        private static string _newactivationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TelnoNix\activekey.txt"; 

        /// <summary>
        /// Returns the stored licence, or null when neither copy exists or reading fails. The file
        /// wins over the registry whenever it exists, even if the two differ. A decryption or JSON
        /// error is logged and swallowed, so callers must handle null.
        /// </summary>
        public static Licensing.Schemas.ProductActivationInfo GetActivationData()
        {
            Licensing.Schemas.ProductActivationInfo productActivationInfo = null;
            try
            {
                if (System.IO.File.Exists(_newactivationPath))
                {
                    // A decryption failure on the file lands in the catch below and yields null;
                    // control does not fall through to the registry copy.
                    productActivationInfo = JsonConvert.DeserializeObject<Licensing.Schemas.ProductActivationInfo>(DecryptStringFromBytes(System.IO.File.ReadAllBytes(_newactivationPath), key, IV));
                    return productActivationInfo;
                }

                // Reached only when the file is absent. Reading the registry may also copy a
                // CurrentUser value into LocalMachine as a side effect.
                byte[] actualLicenseData = GetActualLicenseInRegedit();
                if (actualLicenseData != null)
                {
                    productActivationInfo = JsonConvert.DeserializeObject<Licensing.Schemas.ProductActivationInfo>(DecryptStringFromBytes(actualLicenseData, key, IV));
                    return productActivationInfo;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error leyendo la Licencia Actual" + JsonConvert.SerializeObject(ex));
            }
            return productActivationInfo;
        }

        /// <summary>
        /// Sends one activation request and returns the server's raw response body; ActivateProduct
        /// does all parsing and result mapping. The same validation code goes into both the top
        /// level and the hardware block of the payload.
        /// </summary>
        private static async Task<string> InternalActivation(string activationCode, CostumerData costumerData, int productId)
        {
            // An empty resource path, so the POST goes to the configured base address itself.
            string basicCredentRequests = string.Format("{0}", "");
            string response = string.Empty;
            var validationCode = GetValidationCode();
            LicenseCodes codes = new LicenseCodes()
            {
                value = activationCode,
                CustomerData = costumerData,
                ApplicationVersion = Application.ProductVersion,
                ValidationCode = validationCode,
                ActivationDay = DateTime.Now,
                IsTrial = activationCode == "<TRIAL_ACTIVATION_CODE>",
                ProductId = productId,
                ClientHardwareData = new ClientHardwareData()
                {
                    ProcessorID = GetIdProcessor(),
                    HardiskInfo = GetIdHardDisk(),
                    CurrentUser = Activation.GetCurrentUserName(),
                    RamQuantity = Activation.GetTotalMemoryInBytes(),
                    BaseBordModel = Activation.GetBaseBoardModel(),
                    BaseBoardSerialNumber = Activation.GetBaseBoardSerialNumber(),
                    OperativeSystemInfo = Activation.GetOperatingSystemInfo(),
                    ValidationCode = validationCode,
                }
            };
            var client = new RestClient(licenseServerUrl);
            var request = new RestRequest(basicCredentRequests, Method.POST);
            request.AddHeader("authorization", "Basic " + Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(Activation.user + ":" + Activation.password)));
            request.AddHeader("content-type", "application/json");
            string jsonString = JsonConvert.SerializeObject(codes);
            request.AddJsonBody(jsonString);
            // Only Content is kept. The HTTP status is not checked here, so a failed call gives an
            // empty or error body for ActivateProduct to interpret.
            response = (await client.ExecuteAsync(request)).Content; 
            return response;
        }

        /// <summary>
        /// Returns the OS version text, or "NoLocated" if reading it throws. ValidateHardwareData
        /// compares this text exactly with the stored value, so any change in the reported version
        /// string changes the outcome.
        /// </summary>
        private static string GetOperatingSystemInfo()
        {
            try
            {
                return Environment.OSVersion.ToString();
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
            }
            return "NoLocated";
        }

        /// <summary>
        /// Decides the activation state from the file copy, the registry copy, the expiry date and
        /// a hardware check. Trace: a copy exists and days remain &gt; 0 → hardware check, restore
        /// the missing copy, Activado. No copy at all → Desactivado. Exactly one copy and no days
        /// left → hardware check, restore, Activado. Both copies and no days left → byte
        /// comparison, then Vencido.
        /// </summary>
        public static ActivationStatusEnum IsActivated()
        {
            var licensePath = _newactivationPath;
            // The registry is read once up front and the later branches use this snapshot.
            // File.Exists is queried again each time because earlier steps may create the file.
            var cachedLicenseData = GetActualLicenseInRegedit();
            if (System.IO.File.Exists(licensePath) || cachedLicenseData != null)
            {
                // RemainingDaysOfExpiration reads through GetActivationData, so the file's dates
                // count even when the registry copy differs. It returns -1 when nothing can be
                // decrypted, which sends control to the lower branches.
                if (RemainingDaysOfExpiration() > 0)
                {
                    if (!ValidateHardwareData())
                        return ActivationStatusEnum.ErrorDeVerificacionDeActivacion;
                    // Self-repair: a missing file is rebuilt from the registry bytes as they are
                    // (already encrypted), and a missing registry value from the file bytes.
                    // Deleting one copy therefore does not deactivate the product.
                    if (!File.Exists(licensePath) && cachedLicenseData != null)
                        CreateFileWithDataActivation(cachedLicenseData );

                    if (File.Exists(licensePath) && cachedLicenseData == null)
                        RegisteringInRegedit(File.ReadAllBytes(licensePath));
                    return ActivationStatusEnum.Activado;
                }
            }

            // From here on there is either no licence, no days left, or a licence that could not
            // be read.
            if (!File.Exists(licensePath) && cachedLicenseData == null)
                return ActivationStatusEnum.Desactivado;
            else if (!File.Exists(licensePath) && cachedLicenseData != null || File.Exists(licensePath) && cachedLicenseData == null)
            {
                if (!ValidateHardwareData())
                    return ActivationStatusEnum.ProblemasDeActivacion;
                if (!File.Exists(licensePath) && cachedLicenseData != null)
                    CreateFileWithDataActivation(cachedLicenseData);

                if (File.Exists(licensePath) && cachedLicenseData == null)
                    RegisteringInRegedit(File.ReadAllBytes(licensePath));
                return ActivationStatusEnum.Activado;
            }

            // Reached only when both copies exist and the days check above did not pass, so
            // neither array is null in the comparison below.
            var actualLicenseData = File.ReadAllBytes(licensePath);

            // Compares the encrypted copies byte for byte. Encryption uses a fixed key and IV, so
            // identical JSON gives identical bytes, and any difference means one copy was changed
            // on its own.
            if (!ByteArraysIsEqual(cachedLicenseData, actualLicenseData))
                return ActivationStatusEnum.DatosDeActivacionIncorrectos;

            if (RemainingDaysOfExpiration() <= 0)
            {
                return ActivationStatusEnum.Vencido;
            }

            // Fallback for when the days check now returns a positive value, unlike the value read
            // at the top of the method.
            return ActivationStatusEnum.ErrorDeVerificacionDeActivacion;
        }

        /// <summary>
        /// Checks the stored hardware snapshot against this machine. A record without
        /// OperativeSystemInfo gets null-guarded comparisons. Its board, memory and OS fields are
        /// then filled from this machine and saved to every store, so the next call takes the
        /// strict branch. If GetActivationData returns null, for example because a copy exists but
        /// cannot be decrypted, the first property access throws NullReferenceException.
        /// </summary>
        private static bool ValidateHardwareData()
        {
            bool result = false;
            Licensing.Schemas.ProductActivationInfo actualActivationData = GetActivationData();
            result = GetIdProcessor() == actualActivationData.ProcessorId;

            if (actualActivationData.OperativeSystemInfo == null)
            {
                result = actualActivationData.BaseBoardModel != null ? GetBaseBoardModel() == actualActivationData.BaseBoardModel : true;
                result = actualActivationData.BaseBoardSerialNumber != null ? GetBaseBoardSerialNumber() == actualActivationData.BaseBoardSerialNumber : true;
                result = actualActivationData.RamQuantity == 0 ? GetTotalMemoryInBytes() == actualActivationData.RamQuantity : true; 
                result = actualActivationData.OperativeSystemInfo != null ? GetOperatingSystemInfo() == actualActivationData.OperativeSystemInfo : true; 
            }
            else
            {
                result = GetBaseBoardModel() == actualActivationData.BaseBoardModel;
                result = GetBaseBoardSerialNumber() == actualActivationData.BaseBoardSerialNumber;
                result = GetTotalMemoryInBytes() == actualActivationData.RamQuantity;
                result = GetOperatingSystemInfo() == actualActivationData.OperativeSystemInfo;
            }
            // The back-fill runs after the comparisons so that they still see the stored values.
            // SaveActivationData then rewrites the file and both registry values and starts the
            // helper.
            if (actualActivationData.OperativeSystemInfo == null)
            {
                actualActivationData.RamQuantity = GetTotalMemoryInBytes();
                actualActivationData.BaseBoardModel = GetBaseBoardModel();
                actualActivationData.BaseBoardSerialNumber = GetBaseBoardSerialNumber();
                actualActivationData.OperativeSystemInfo = GetOperatingSystemInfo();
                SaveActivationData(actualActivationData);
            }
            return result;
        }

        /// <summary>
        /// Counts whole days between today and the expiry date, both cut to midnight, so the time
        /// of day is ignored. Example: expiry on the 10th and today the 7th at 23:59 gives 3; on
        /// the 10th itself it gives 0, which IsActivated does not treat as active. Returns -1 when
        /// no licence can be read.
        /// </summary>
        public static double RemainingDaysOfExpiration()
        {
            double remainingDaysExpirationResult = -1;
            Licensing.Schemas.ProductActivationInfo productActivationInfo = GetActivationData();
            if (productActivationInfo != null)
            {
                remainingDaysExpirationResult = productActivationInfo.FechadeVencimiento.Date.Subtract(DateTime.Now.Date).TotalDays;
            }
            return remainingDaysExpirationResult;
        }

        /// <summary>
        /// Arrays of different lengths return false at once. The loop stops at the first mismatch,
        /// so i reaches the length only when every byte matched. A null argument throws.
        /// </summary>
        private static bool ByteArraysIsEqual(byte[] a1, byte[] b1)
        {
            if (a1.Length == b1.Length)
            {
                int i = 0;
                while (i < a1.Length && (a1[i] == b1[i]))
                {
                    i++;
                }
                if (i == a1.Length)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves one licence record in a fixed order: encrypted file, encrypted registry values,
        /// then the helper process. The file must come first because WritingDataActivationSecret
        /// starts the helper only when the file exists. If the registry step throws, the helper is
        /// not started but the new file stays in place.
        /// </summary>
        private static void SaveActivationData(Licensing.Schemas.ProductActivationInfo emptyActivationData)
        {
            string productActivationData = JsonConvert.SerializeObject(emptyActivationData);
            CreateFileWithDataActivation(productActivationData);  
            RegisteringInRegedit(productActivationData);
            WritingDataActivationSecret(productActivationData );
        }

         
        /// <summary>
        /// Public activation entry point. A body with Activated == 1 becomes a new local licence
        /// built from the server's dates and type plus a fresh hardware snapshot of this machine.
        /// Any other body is mapped to a failure result by substring search. Every exception,
        /// including network errors and an empty body that deserializes to null, is rethrown
        /// wrapped in a connection-problem exception.
        /// </summary>
        public static async Task<ActivationResults> ActivateProduct(string serialKey, CostumerData costumerData, int productId = 0)
        {
            try
            {
                string licensingServiceResult = await InternalActivation(serialKey, costumerData, productId); 
                // The raw body is logged before parsing, so replies that cannot be parsed still
                // show up in the application log.
                Logger.WriteInApplicactionLog(licensingServiceResult);
                ActivationData activationData = JsonConvert.DeserializeObject<ActivationData>(licensingServiceResult);
                if (activationData.Activated == 1)
                {
                    DateTime startActivatedCommand = DateTime.Now; 
                    // The hardware values captured here are what ValidateHardwareData compares
                    // against later. LicenseScope keeps the server's ActivationDataValues string,
                    // or an empty string, for LicenseInformation to parse.
                    Licensing.Schemas.ProductActivationInfo newData = new Licensing.Schemas.ProductActivationInfo()
                    {
                        SerialKey = serialKey,
                        CodigodeActivacion = activationData.ActivationCode.ToString(),
                        LicenseType = activationData.LicenseType,
                        AplicaciónActivada = true,
                        FechaDeActivacion = activationData.ActivationDate,
                        FechadeVencimiento = activationData.FinalizationDate,
                        ProcessorId = Activation.GetIdProcessor(),
                        HardDiskModel = Activation.GetIdHardDisk(),
                        RamQuantity = Activation.GetTotalMemoryInBytes(),
                        BaseBoardModel = Activation.GetBaseBoardModel(),
                        BaseBoardSerialNumber = Activation.GetBaseBoardSerialNumber(),
                        OperativeSystemInfo = Activation.GetOperatingSystemInfo(),
                        ActivationUser = Activation.GetCurrentUserName(),
                        LicenseScope = activationData.ActivationDataValues != null ? activationData.ActivationDataValues : string.Empty,
                        IsTrialVersion = activationData.TrialLicense

                }; 
                    SaveActivationData(newData);

                    return ActivationResults.ActivationOk;

                }
                else
                {
                    // The checks run in this order and the first match wins. For example, a body
                    // containing both "InvalidNodeKeys" and "ExpiredLicense" gives
                    // CanotActivatedMoreTerminals. Matching uses the raw text, so a token anywhere
                    // in the body counts.
                    if (licensingServiceResult.Contains("InvalidNodeKeys"))
                    {
                        return ActivationResults.CanotActivatedMoreTerminals;
                    }
                    else if (licensingServiceResult.Contains("NoLicensesFound"))
                    {
                        return ActivationResults.LicenseNotExist;
                    }
                    else if (licensingServiceResult.Contains("ExpiredLicense"))
                    {
                        return ActivationResults.LicenseExpired;
                    }
                    else if(licensingServiceResult.Contains("NeedsUpdateProductVersion"))
                        return ActivationResults.NeedsUpdateProductVersion;
                    else if (licensingServiceResult.Contains("WrongProduct"))
                        return ActivationResults.WrongProduct;
                    else
                        return ActivationResults.ActivationErrorProcess;

                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException; the outer message carries no
                // detail of its own.
                throw new Exception("Problemas de Conexión: " , ex);
            }
        }

        /// <summary>
        /// Parses the JSON kept in LicenseScope. Returns null when no licence can be read, the
        /// scope is empty or the text is not valid JSON, because every exception is swallowed.
        /// </summary>
        public static LicenseInformation LicenseInformation()
        {
            LicenseInformation licenseInformation = null;

            try
            {
                licenseInformation = JsonConvert.DeserializeObject<LicenseInformation>(GetActivationData().LicenseScope);
            }
            catch
            {
            }
            return licenseInformation;
        }

        /// <summary>
        /// Starts a helper executable from the application folder, hidden and without waiting,
        /// passing the licence file path and the application folder as arguments. Nothing happens
        /// when the helper or the licence file is missing. An exception from Process.Start reaches
        /// SaveActivationData's caller.
        /// </summary>
        private static void WritingDataActivationSecret(string serializedActivationInfo)
        {
            var exePath = System.Windows.Forms.Application.StartupPath + @"\utilitario.exe";
            if (File.Exists(exePath ) && File.Exists(_newactivationPath ))
            {
                Process proc = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden ;
                startInfo.FileName = exePath;
                startInfo.Arguments = _newactivationPath + " " + System.Windows.Forms.Application.StartupPath; 
                proc.StartInfo=startInfo; 
                proc.Start(); 
            }
        }

        /// <summary>
        /// Writes the same encrypted bytes to the ActiveLicense value under both CurrentUser and
        /// LocalMachine, creating the key if needed. The CurrentUser write finishes before
        /// LocalMachine is tried, so a failure there leaves only the CurrentUser copy updated.
        /// Exceptions are rethrown to the caller.
        /// </summary>
        private static void RegisteringInRegedit(byte[] activationInfo)
        {
            try
            {
                //Registrando de forma local = CurrentUser
                RegistryKey remoteKeyGlobal = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\TelnoNix");
                remoteKeyGlobal.SetValue("ActiveLicense", activationInfo);
                remoteKeyGlobal.Close();

                //Registrando de forma global = LocalMachine
                RegistryKey remoteKeyLocal = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TelnoNix");
                remoteKeyLocal.SetValue("ActiveLicense", activationInfo);
                remoteKeyLocal.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Encrypts the JSON with the shared key and IV, then writes it through the byte overload.
        /// An empty string throws ArgumentNullException from EncryptStringToBytes.
        /// </summary>
        private static void RegisteringInRegedit(string activationInfo)
        { 
            try
            {
                RegisteringInRegedit(EncryptStringToBytes(activationInfo, key, IV));
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the encrypted licence from the registry, preferring LocalMachine. When only
        /// CurrentUser has the key, its value is copied into LocalMachine and the CurrentUser value
        /// is returned. Returns null when neither key exists or the value is absent.
        /// </summary>
        private static byte[] GetActualLicenseInRegedit()
        { 

            byte[] result = null;
            RegistryKey remoteKeyGlobal = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TelnoNix");
            if (remoteKeyGlobal == null)
            {
                remoteKeyGlobal = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\TelnoNix");
                if (remoteKeyGlobal != null)
                {
                    RegistryKey unique = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TelnoNix");
                    unique.SetValue("ActiveLicense", (byte[])remoteKeyGlobal.GetValue("ActiveLicense"));
                }
            }
            if (remoteKeyGlobal != null)
            {
                result = (byte[])remoteKeyGlobal.GetValue("ActiveLicense");
            }
            return result;
        }

        /// <summary>
        /// Returns the raw encrypted file bytes; File.ReadAllBytes throws if the file does not
        /// exist.
        /// </summary>
        private static byte[] GetActualLicenseInFile()
        {
            return System.IO.File.ReadAllBytes(_newactivationPath);
        }

        /// <summary>
        /// Narrows the stored licence type to a byte. It throws NullReferenceException when no
        /// licence can be read.
        /// </summary>
        public static byte GetLicenseType()
        {
            return (byte)GetActivationData().LicenseType;
        }

        /// <summary>
        /// Reads the processor identifier from WMI Win32_Processor; with several processors, the
        /// last one enumerated wins. When ProcessorId is null, Version and Name are joined instead.
        /// Any exception gives "NoLocated", and that text is then stored and compared like a real
        /// ID.
        /// </summary>
        private static string GetIdProcessor()
        {
            string result = "NoLocated";
            try
            {

                ManagementObjectSearcher moSearch;
                ManagementObjectCollection moCollection;
                moSearch = new ManagementObjectSearcher(@"Select * from Win32_Processor");
                moCollection = moSearch.Get();
                foreach (ManagementObject mo in moCollection)
                {
                    if (mo.GetPropertyValue("ProcessorId") != null)
                    {
                        result = mo.GetPropertyValue("ProcessorId").ToString();
                    }
                    else
                    {
                        result = mo.GetPropertyValue("Version").ToString() + mo.GetPropertyValue("Name").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
                result = "NoLocated";
            }
            return result;
        }

        /// <summary>
        /// Reads a disk identifier from WMI Win32_DiskDrive, using the last drive enumerated: its
        /// SerialNumber, or else Signature plus Name. Adding or reordering drives can therefore
        /// change the result. Failures give "NoLocated".
        /// </summary>
        private static string GetIdHardDisk()
        {
            string result = "NoLocated";
            try
            {
                ManagementObjectSearcher moSearchHarddisk;
                ManagementObjectCollection moCollectionHarddisk;
                moSearchHarddisk = new ManagementObjectSearcher(@"Select * from Win32_DiskDrive");
                moCollectionHarddisk = moSearchHarddisk.Get();
                foreach (ManagementObject mo in moCollectionHarddisk)
                {
                    if (mo.GetPropertyValue("SerialNumber") != null)
                    {
                        result = mo.GetPropertyValue("SerialNumber").ToString();
                    }
                    else
                    {
                        result = mo.GetPropertyValue("Signature").ToString() + mo.GetPropertyValue("Name").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
                result = "NoLocated";
            }
            return result;
        }

        /// <summary>
        /// Reads total physical memory in bytes through ComputerInfo, or 0 when it cannot be read.
        /// The value is stored and sent to the server exactly, so a change in installed or reported
        /// memory changes it.
        /// </summary>
        private static ulong GetTotalMemoryInBytes()
        {
            ulong totalPhysicalMemoryResult = 0;
            try
            {
                totalPhysicalMemoryResult = new ComputerInfo().TotalPhysicalMemory;
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
            }
            return totalPhysicalMemoryResult;
        }

        /// <summary>
        /// Returns the current Windows identity's account name, or "NoLocated" on failure. It is
        /// sent with activation and stored as ActivationUser, but ValidateHardwareData does not
        /// compare it.
        /// </summary>
        private static string GetCurrentUserName()
        {
            string currentUserNmaeResult = "NoLocated";

            try
            {
                currentUserNmaeResult = WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
                currentUserNmaeResult = "NoLocated";
            }
            return currentUserNmaeResult;
        }

        /// <summary>
        /// Reads the board model from WMI Win32_BaseBoard. Objects with a null Model are skipped,
        /// so the last non-null model wins. "NoLocated" remains when no board reports a model or
        /// the query fails.
        /// </summary>
        private static string GetBaseBoardModel()
        {
            string basboardModelResult = "NoLocated";
            try
            {
                ManagementObjectSearcher moSearch;
                ManagementObjectCollection moCollection;
                moSearch = new ManagementObjectSearcher(@"Select * from Win32_BaseBoard");
                moCollection = moSearch.Get();
                foreach (ManagementObject mo in moCollection)
                {
                    if (mo.GetPropertyValue("Model") != null)
                    {
                        basboardModelResult = mo.GetPropertyValue("Model").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
                basboardModelResult = "NoLocated";
            }
            return basboardModelResult;
        }

        /// <summary>
        /// Online check of a non-trial licence. The stored record is sent with current hardware
        /// values and the product version in ValidationCode; these changes stay in memory only.
        /// Returns true only for HTTP 200. A 402 starts LicenseRevocaction, and a 206 replaces the
        /// local licence with the record in the body. Any exception, including a null licence, is
        /// logged and gives false.
        /// </summary>
        public static async Task<bool> VerifyLicense()
        {
            bool result = false;
            try
            {
                var actualLicense = GetActivationData(); 
                // Trial licences are never sent to the server, and this method always reports
                // false for them.
                if (actualLicense.IsTrialVersion)
                    return result;
                actualLicense.BaseBoardModel = GetBaseBoardModel();
                actualLicense.BaseBoardSerialNumber=GetBaseBoardSerialNumber();
                actualLicense.RamQuantity= GetTotalMemoryInBytes();
                actualLicense.HardDiskModel=GetIdHardDisk();
                actualLicense.ProcessorId=GetIdProcessor();
                actualLicense.ValidationCode =Application.ProductVersion;
                string response = string.Empty;

                string typeLicenseRequest = string.Format("{0}", "EnterpriseLicense");
                var licenseString = JsonConvert.SerializeObject(actualLicense);

                var client = new RestSharp.RestClient(licenseServerUrl);
                var request = new RestSharp.RestRequest(typeLicenseRequest, Method.PATCH);
                request.AddHeader("authorization", "Basic " + Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(user + ":" + password)));
                request.AddHeader("content-type", "application/json");
                string jsonString = licenseString;
                request.AddJsonBody(jsonString);
                Stopwatch sw = Stopwatch.StartNew();
                IRestResponse resp =  await client.ExecuteAsync(request);
                var top = (RestResponse)resp;
                var time = sw.ElapsedMilliseconds;
                var timeP = sw.Elapsed;
                Console.WriteLine(string.Format ("{0} segundos", time));
                response = top.Content;
                client = null;
                if (top.StatusCode == HttpStatusCode.OK)
                {
                    result = true;

                }

                // The status checks are separate ifs, but a response has one status, so at most
                // one of them runs. The revocation's result is ignored here; LicenseRevocaction
                // logs its own failures.
                if (top.StatusCode == HttpStatusCode.PaymentRequired)
                {
                    await LicenseRevocaction();
                }
                if (top.StatusCode == HttpStatusCode.PartialContent )
                {
                    // The 206 body is taken as a complete ProductActivationInfo and written to
                    // every store, then an event log entry is added. A parse error here is caught
                    // by the outer handler.
                    ReactivateLicense (JsonConvert.DeserializeObject<Licensing.Schemas.ProductActivationInfo>(response));
                }
                response = null;
                sw = null;
                top = null;
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.WriteExceptionInLog(ex, "VerifyingAsyncStackTrace");
                }
                catch (Exception)
                {
                }

            }
            return result;

        }

        /// <summary>
        /// Overwrites all local stores with the server-supplied record, then writes a fixed entry
        /// to the Windows event log.
        /// </summary>
        private static void ReactivateLicense(Licensing.Schemas.ProductActivationInfo data)
        {
            SaveActivationData(data); 
            WriteReplicationErrorInServerLog();
        }

        private static void WriteReplicationErrorInServerLog()
        {
            using (EventLog eventLog = new EventLog())
            {
                eventLog.Source = "Elementos de Servicio - Replicación";
                eventLog.Log = "Aplicación";
                eventLog.WriteEntry("Replicación en Suspenso");
            }
        }

        /// <summary>
        /// Reads the board serial number from WMI Win32_BaseBoard. The last non-null SerialNumber
        /// wins; otherwise, or on any query failure, the result is "NoLocated".
        /// </summary>
        private static string GetBaseBoardSerialNumber()
        {
            string result = "NoLocated";
            try
            {
                ManagementObjectSearcher moSearchHarddisk;
                ManagementObjectCollection moCollectionHarddisk;
                moSearchHarddisk = new ManagementObjectSearcher(@"Select * from Win32_BaseBoard");
                moCollectionHarddisk = moSearchHarddisk.Get();
                foreach (ManagementObject mo in moCollectionHarddisk)
                {
                    if (mo.GetPropertyValue("SerialNumber") != null)
                    {
                        result = mo.GetPropertyValue("SerialNumber").ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "NoLocated");
                result = "NoLocated";
            }
            return result;
        }

        /// <summary>
        /// Pool of 200 codes from which GetValidationCode picks the ValidationCode sent in
        /// activation requests.
        /// </summary>
        private static string[] codigosValidacion = new[]
        {
"<VALIDATION_CODE_001>",
"<VALIDATION_CODE_002>",
"<VALIDATION_CODE_003>",
"<VALIDATION_CODE_004>",
"<VALIDATION_CODE_005>",
"<VALIDATION_CODE_006>",
"<VALIDATION_CODE_007>",
"<VALIDATION_CODE_008>",
"<VALIDATION_CODE_009>",
"<VALIDATION_CODE_010>",
"<VALIDATION_CODE_011>",
"<VALIDATION_CODE_012>",
"<VALIDATION_CODE_013>",
"<VALIDATION_CODE_014>",
"<VALIDATION_CODE_015>",
"<VALIDATION_CODE_016>",
"<VALIDATION_CODE_017>",
"<VALIDATION_CODE_018>",
"<VALIDATION_CODE_019>",
"<VALIDATION_CODE_020>",
"<VALIDATION_CODE_021>",
"<VALIDATION_CODE_022>",
"<VALIDATION_CODE_023>",
"<VALIDATION_CODE_024>",
"<VALIDATION_CODE_025>",
"<VALIDATION_CODE_026>",
"<VALIDATION_CODE_027>",
"<VALIDATION_CODE_028>",
"<VALIDATION_CODE_029>",
"<VALIDATION_CODE_030>",
"<VALIDATION_CODE_031>",
"<VALIDATION_CODE_032>",
"<VALIDATION_CODE_033>",
"<VALIDATION_CODE_034>",
"<VALIDATION_CODE_035>",
"<VALIDATION_CODE_036>",
"<VALIDATION_CODE_037>",
"<VALIDATION_CODE_038>",
"<VALIDATION_CODE_039>",
"<VALIDATION_CODE_040>",
"<VALIDATION_CODE_041>",
"<VALIDATION_CODE_042>",
"<VALIDATION_CODE_043>",
"<VALIDATION_CODE_044>",
"<VALIDATION_CODE_045>",
"<VALIDATION_CODE_046>",
"<VALIDATION_CODE_047>",
"<VALIDATION_CODE_048>",
"<VALIDATION_CODE_049>",
"<VALIDATION_CODE_050>",
"<VALIDATION_CODE_051>",
"<VALIDATION_CODE_052>",
"<VALIDATION_CODE_053>",
"<VALIDATION_CODE_054>",
"<VALIDATION_CODE_055>",
"<VALIDATION_CODE_056>",
"<VALIDATION_CODE_057>",
"<VALIDATION_CODE_058>",
"<VALIDATION_CODE_059>",
"<VALIDATION_CODE_060>",
"<VALIDATION_CODE_061>",
"<VALIDATION_CODE_062>",
"<VALIDATION_CODE_063>",
"<VALIDATION_CODE_064>",
"<VALIDATION_CODE_065>",
"<VALIDATION_CODE_066>",
"<VALIDATION_CODE_067>",
"<VALIDATION_CODE_068>",
"<VALIDATION_CODE_069>",
"<VALIDATION_CODE_070>",
"<VALIDATION_CODE_071>",
"<VALIDATION_CODE_072>",
"<VALIDATION_CODE_073>",
"<VALIDATION_CODE_074>",
"<VALIDATION_CODE_075>",
"<VALIDATION_CODE_076>",
"<VALIDATION_CODE_077>",
"<VALIDATION_CODE_078>",
"<VALIDATION_CODE_079>",
"<VALIDATION_CODE_080>",
"<VALIDATION_CODE_081>",
"<VALIDATION_CODE_082>",
"<VALIDATION_CODE_083>",
"<VALIDATION_CODE_084>",
"<VALIDATION_CODE_085>",
"<VALIDATION_CODE_086>",
"<VALIDATION_CODE_087>",
"<VALIDATION_CODE_088>",
"<VALIDATION_CODE_089>",
"<VALIDATION_CODE_090>",
"<VALIDATION_CODE_091>",
"<VALIDATION_CODE_092>",
"<VALIDATION_CODE_093>",
"<VALIDATION_CODE_094>",
"<VALIDATION_CODE_095>",
"<VALIDATION_CODE_096>",
"<VALIDATION_CODE_097>",
"<VALIDATION_CODE_098>",
"<VALIDATION_CODE_099>",
"<VALIDATION_CODE_100>",
"<VALIDATION_CODE_101>",
"<VALIDATION_CODE_102>",
"<VALIDATION_CODE_103>",
"<VALIDATION_CODE_104>",
"<VALIDATION_CODE_105>",
"<VALIDATION_CODE_106>",
"<VALIDATION_CODE_107>",
"<VALIDATION_CODE_108>",
"<VALIDATION_CODE_109>",
"<VALIDATION_CODE_110>",
"<VALIDATION_CODE_111>",
"<VALIDATION_CODE_112>",
"<VALIDATION_CODE_113>",
"<VALIDATION_CODE_114>",
"<VALIDATION_CODE_115>",
"<VALIDATION_CODE_116>",
"<VALIDATION_CODE_117>",
"<VALIDATION_CODE_118>",
"<VALIDATION_CODE_119>",
"<VALIDATION_CODE_120>",
"<VALIDATION_CODE_121>",
"<VALIDATION_CODE_122>",
"<VALIDATION_CODE_123>",
"<VALIDATION_CODE_124>",
"<VALIDATION_CODE_125>",
"<VALIDATION_CODE_126>",
"<VALIDATION_CODE_127>",
"<VALIDATION_CODE_128>",
"<VALIDATION_CODE_129>",
"<VALIDATION_CODE_130>",
"<VALIDATION_CODE_131>",
"<VALIDATION_CODE_132>",
"<VALIDATION_CODE_133>",
"<VALIDATION_CODE_134>",
"<VALIDATION_CODE_135>",
"<VALIDATION_CODE_136>",
"<VALIDATION_CODE_137>",
"<VALIDATION_CODE_138>",
"<VALIDATION_CODE_139>",
"<VALIDATION_CODE_140>",
"<VALIDATION_CODE_141>",
"<VALIDATION_CODE_142>",
"<VALIDATION_CODE_143>",
"<VALIDATION_CODE_144>",
"<VALIDATION_CODE_145>",
"<VALIDATION_CODE_146>",
"<VALIDATION_CODE_147>",
"<VALIDATION_CODE_148>",
"<VALIDATION_CODE_149>",
"<VALIDATION_CODE_150>",
"<VALIDATION_CODE_151>",
"<VALIDATION_CODE_152>",
"<VALIDATION_CODE_153>",
"<VALIDATION_CODE_154>",
"<VALIDATION_CODE_155>",
"<VALIDATION_CODE_156>",
"<VALIDATION_CODE_157>",
"<VALIDATION_CODE_158>",
"<VALIDATION_CODE_159>",
"<VALIDATION_CODE_160>",
"<VALIDATION_CODE_161>",
"<VALIDATION_CODE_162>",
"<VALIDATION_CODE_163>",
"<VALIDATION_CODE_164>",
"<VALIDATION_CODE_165>",
"<VALIDATION_CODE_166>",
"<VALIDATION_CODE_167>",
"<VALIDATION_CODE_168>",
"<VALIDATION_CODE_169>",
"<VALIDATION_CODE_170>",
"<VALIDATION_CODE_171>",
"<VALIDATION_CODE_172>",
"<VALIDATION_CODE_173>",
"<VALIDATION_CODE_174>",
"<VALIDATION_CODE_175>",
"<VALIDATION_CODE_176>",
"<VALIDATION_CODE_177>",
"<VALIDATION_CODE_178>",
"<VALIDATION_CODE_179>",
"<VALIDATION_CODE_180>",
"<VALIDATION_CODE_181>",
"<VALIDATION_CODE_182>",
"<VALIDATION_CODE_183>",
"<VALIDATION_CODE_184>",
"<VALIDATION_CODE_185>",
"<VALIDATION_CODE_186>",
"<VALIDATION_CODE_187>",
"<VALIDATION_CODE_188>",
"<VALIDATION_CODE_189>",
"<VALIDATION_CODE_190>",
"<VALIDATION_CODE_191>",
"<VALIDATION_CODE_192>",
"<VALIDATION_CODE_193>",
"<VALIDATION_CODE_194>",
"<VALIDATION_CODE_195>",
"<VALIDATION_CODE_196>",
"<VALIDATION_CODE_197>",
"<VALIDATION_CODE_198>",
"<VALIDATION_CODE_199>",
"<VALIDATION_CODE_200>"
        };
        /// <summary>
        /// Returns one entry of codigosValidacion, chosen by a Random that is created on each call
        /// with a fixed seed.
        /// </summary>
        private static string GetValidationCode()
        {
            var rand = new Random (0);
            return  codigosValidacion[rand.Next(0,199)];
        }

        /// <summary>
        /// Encrypts the JSON with the shared key and IV and stores it through the byte overload.
        /// </summary>
        private static void CreateFileWithDataActivation(string activationdata)
        {
            CreateFileWithDataActivation(EncryptStringToBytes(activationdata, key, IV));
        }
        /// <summary>
        /// Writes bytes that are already encrypted. The folder is created first because
        /// File.WriteAllBytes does not create missing directories. An existing file is replaced as
        /// a whole.
        /// </summary>
        private static void CreateFileWithDataActivation(byte[] activationdata) 
        {
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(_newactivationPath))) //[PROGRAMDATA]/TelnoNix
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_newactivationPath));
            }
            System.IO.File.WriteAllBytes(_newactivationPath, activationdata);
        }

        /// <summary>
        /// Uses Rijndael with the framework defaults (128-bit block, CBC mode, PKCS7 padding) over
        /// UTF-8 text. Null or empty text, key or IV throws ArgumentNullException. The same text,
        /// key and IV always give the same bytes, which IsActivated relies on when it compares the
        /// two copies.
        /// </summary>
        static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            // Create an Rijndael object
            // with the specified key and IV.
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {

                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // ToArray is called only after the StreamWriter is disposed, because
                        // disposing it also disposes the CryptoStream and flushes the final padded
                        // block. Reading earlier would lose the tail. MemoryStream.ToArray still
                        // works after the stream is closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// Reverses EncryptStringToBytes with the same defaults. A wrong key or IV, or damaged
        /// bytes, throw here; GetActivationData catches that and returns null.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null; 
            // Create an Rijndael object
            // with the specified key and IV.
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                           
                        }
                    }
                }
            }

            return plaintext;
        }


        /// <summary>
        /// Asks the server to release the licence with a PUT to MigratingLicenses, whose body
        /// carries the given code as LicenseId. Returns RestSharp's IsSuccessful, true only for a
        /// completed request with a 2xx status. The body is only printed to the console.
        /// </summary>
        private static async Task<bool> InternalLicenseRevocation(string serialNumber)
        {
            bool result = false;
            string basicCredentRequests = string.Format("{0}", "MigratingLicenses");
            string response = string.Empty;
            var validationCode = GetValidationCode();

            MigrateLicense migrateLicense = new MigrateLicense();
            migrateLicense.LicenseId = serialNumber;
            var client = new RestSharp.RestClient(licenseServerUrl);
            var request = new RestSharp.RestRequest(basicCredentRequests, Method.PUT);
            var auth = Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(Activation.user + ":" + Activation.password));
            request.AddHeader("authorization", "Basic " + auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("ValidationCode", "application/json");
            string jsonString = JsonConvert.SerializeObject(migrateLicense);
            request.AddJsonBody(jsonString);

            var resp = (RestResponse)await client.ExecuteAsync(request);
            Console.WriteLine(resp.Content);

            result = resp.IsSuccessful;

            return result;
        }

        /// <summary>
        /// Revokes the licence on the server, then replaces the local data with a placeholder.
        /// Returns CantRevokeTrialLicense for trials; ActivationErrorProcess when there is no
        /// licence, the server refuses or a step throws; and DeactivationOk otherwise. The local
        /// overwrite runs only after the server reports success.
        /// </summary>
        public static async Task<ActivationResults> LicenseRevocaction()
        {
            ProductActivationInfo productActivationInfo = null;
            try
            {
                productActivationInfo = GetActivationData();
                if (productActivationInfo is null)
                {
                    // Thrown only to reach the catch below, which logs it and returns
                    // ActivationErrorProcess.
                    throw new Exception("No existe Licencia a Revocar");
                }
                if (productActivationInfo.IsTrialVersion)
                {
                    return ActivationResults.CantRevokeTrialLicense;
                }


                bool result = await InternalLicenseRevocation(productActivationInfo.CodigodeActivacion );
                if (result == false)
                {
                    return ActivationResults.ActivationErrorProcess;
                }
            }
            catch (Exception ex )
            {
                Logger.WriteExceptionInLog(ex, "RevokingLicenseAsync");
                return ActivationResults.ActivationErrorProcess;
            }
            try
            {
                //Desinstalando la Activación
                productActivationInfo = new ProductActivationInfo();
                // Placeholder record: Guid.Empty strings for key and code and DateTime.MinValue
                // for both dates, so RemainingDaysOfExpiration becomes hugely negative. Both
                // copies are written from the same bytes, so IsActivated then returns Vencido.
                productActivationInfo.SerialKey = Guid.Empty.ToString();
                productActivationInfo.CodigodeActivacion = Guid.Empty.ToString();
                productActivationInfo.AplicaciónActivada = true;
                productActivationInfo.FechaDeActivacion = DateTime.MinValue;
                productActivationInfo.FechadeVencimiento = DateTime.MinValue;
                productActivationInfo.LicenseType = 0;
                SaveActivationData(productActivationInfo);
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "RevokingLocalLicense");
                return ActivationResults.ActivationErrorProcess;
            }

            // The event log entry is written only after the placeholder is saved. An exception
            // here is not caught and reaches the caller.
            using (EventLog eventLog = new EventLog())
            {
                eventLog.Source = "Elementos de Servicio - Activación Revocada";
                eventLog.Log = "Aplicación";
                eventLog.WriteEntry("Sistema de activación revocado..");
            }
            return ActivationResults.DeactivationOk; 

        }
    }
}
