// Stand-in for LogicNP.CryptoLicensing (a licence check; not served by any registry). It always
// refuses: no signature validates and no licence is ever Valid. No key is made for it.
using System;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus { NotValidated, Valid, SignatureInvalid }
    public enum LicenseStorageMode { None, ToFile }
    [Flags] public enum LicenseFeatures { None = 0, F1 = 1 }

    public class CryptoLicense
    {
        private readonly string _licenseCode;

        public CryptoLicense() { }
        public CryptoLicense(string licenseCode, string validationKey)
        {
            _licenseCode = licenseCode;
            ValidationKey = validationKey;
        }

        public LicenseStorageMode StorageMode { get; set; }
        public string LicenseServiceSettingsFilePath { get; set; }
        public string ValidationKey { get; set; }

        /// <summary> Refused: the licence status stays SignatureInvalid. </summary>
        public LicenseStatus Status => LicenseStatus.SignatureInvalid;
        public LicenseFeatures Features => LicenseFeatures.None;

        public bool ValidateSignature() => false;
        public bool Load() => false;
        public string GetUserDataFieldValue(string name, string defaultValue) => defaultValue;
    }
}
