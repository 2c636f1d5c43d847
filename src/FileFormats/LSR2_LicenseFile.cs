using LogicNP.CryptoLicensing;
using System;
using System.IO;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Signed license file read through CryptoLicensing, exposing validity, serial number and the
    /// OPC feature check.
    /// </summary>
    public class LSR2_LicenseFile : LSRFilesBase
    {
        /// <summary>
        /// Public validation key used to check the license signature; it must match the key the
        /// licenses were signed with.
        /// </summary>
        const String VALIDATIONKEYSTRING = "ACAACACb8zjr+4nMSQMAAQAB";

        public CryptoLicense LSRLicense;
        public LSR2_LicenseFile(Stream Stream2Open, String Path2Stream = null)
            : base(Stream2Open)
        { }

        /// <summary>
        /// Looks at a file to see if it is a license and loads it
        /// </summary>
        /// <param name="passedStream"> Stream holding the license text, or null to load from the file </param>
        /// <returns> TRUE if the license was loaded </returns>
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {

            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSRLicenseFormat;

            try
            {
                if (passedStream != null)// if passed stream is not null, it holds the license text
                {
                    String J_Text2Load = passedStream.ReadToEnd();
                    LSRLicense = new CryptoLicense(J_Text2Load, VALIDATIONKEYSTRING);
                    // From text, the type is correct only when the signature verifies against the
                    // validation key.
                    _fileTypeCorrect = LSRLicense.ValidateSignature();
                }
                else
                {
                    if (FileHandle.Exists)
                    {
                        LSRLicense = new CryptoLicense();
                        LSRLicense.StorageMode = LicenseStorageMode.ToFile;
                        LSRLicense.LicenseServiceSettingsFilePath = FileHandle.FullName;
                        LSRLicense.Load();
                        // From a file, the validation key is set after Load and the signature is
                        // not checked here, so validity is only known through CheckLicense.
                        LSRLicense.ValidationKey = VALIDATIONKEYSTRING;
                        _fileTypeCorrect = true;
                    }
                    else
                    {
                        LSRLicense = null;
                        _fileTypeCorrect = false;
                    }
                }
            }
            catch
            {
                // Any failure while parsing or loading leaves no license object, so the checks
                // below report invalid.
                LSRLicense = null;
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }

        /// <summary>
        /// License files are not saved
        /// </summary>
        /// <param name="FileNew"></param>
        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("License files cannot be saved.");
        }

        public Boolean IsValid { get { return CheckLicense(); } }

        public Boolean CheckLicense()
        {
            if (LSRLicense != null)
            {
                return (LSRLicense.Status == LicenseStatus.Valid);
            }
            else
                return false;
        }

        public string GetSerialNumber()
        {
            if (LSRLicense != null)
            {
                // "#" is the value used when the SerialNumber field is absent; the result is
                // trimmed of spaces.
                return LSRLicense.GetUserDataFieldValue("SerialNumber", "#").Trim();
            }
            else
                return "NOT VALID";
        }

        public Boolean OPCFeatureIsValid()
        {
            if (LSRLicense == null)
                return false;
            else
                return (LSRLicense.Features == LicenseFeatures.F1);
        }
    }
}
