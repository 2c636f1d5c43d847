/*
 * Wraps a CryptoLicensing license read from a stream or from a file handle. The license is loaded
 * and checked during construction through FileTypeTestNLoad. Afterwards, callers query validity,
 * the serial number and the OPC feature from LSRLicense. Saving is refused.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using LogicNP.CryptoLicensing;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class LSR2_LicenseFile : LSRFilesBase
    {
        /// <summary>
        /// Passed to CryptoLicense as the key that signatures are checked against.
        /// </summary>
        const string VALIDATIONKEYSTRING = "YOUR_VALIDATION_KEY";
        /// <summary>
        /// Left null when loading fails, and every query method checks for that.
        /// </summary>
        public CryptoLicense LSRLicense;
        
        /// <summary>
        /// Path2Stream is accepted but not passed on. Loading depends only on the stream and on the
        /// base constructor's readable-and-seekable check.
        /// </summary>
        public LSR2_LicenseFile(Stream Stream2Open, string Path2Stream = null) : base(Stream2Open) 
        {
        }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSRLicenseFormat;

            try
            {
                // A stream load counts as correct only when the signature validates against the
                // key. The file-handle branch below sets true after Load without calling
                // ValidateSignature.
                if (passedStream != null)
                {
                    string licenseString = passedStream.ReadToEnd();
                    LSRLicense = new CryptoLicense(licenseString, VALIDATIONKEYSTRING);
                    _fileTypeCorrect = LSRLicense.ValidateSignature();
                }
                else if (FileHandle.Exists)
                {
                    LSRLicense = new CryptoLicense();
                    LSRLicense.StorageMode = LicenseStorageMode.ToFile;
                    LSRLicense.LicenseServiceSettingsFilePath = FileHandle.FullName;
                    LSRLicense.Load();
                    // The key is assigned after Load in this branch, whereas the stream branch
                    // supplies it to the constructor.
                    LSRLicense.ValidationKey = VALIDATIONKEYSTRING;
                    _fileTypeCorrect = true;
                }
                else
                {
                    LSRLicense = null;
                    _fileTypeCorrect = false;

                }
            }
            catch
            {
                // Any exception clears the license, so later checks report it as invalid.
                LSRLicense = null;
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Saving a license file is not supported");
        }

        public bool IsValid
        {
            // Recomputed on every read, so the value follows the current license status.
            get { return CheckLicense(); }
        }

        public bool CheckLicense()
        {
            return ((LSRLicense != null) && (LSRLicense.Status == LicenseStatus.Valid));
        }

        public string GetSerialNumber()
        {
            if (LSRLicense != null)
            {
                // The value is trimmed before it is returned. It is returned even when Status is
                // not Valid; "NOT VALID" is returned only when no license object exists.
                return LSRLicense.GetUserDataFieldValue("SerialNumber", "#").Trim();
            }
            return "NOT VALID";
        }

        public bool OPCFeatureIsValid()
        {
            // Uses == against Feature1, so this is true only when Features equals that single
            // value.
            return ((LSRLicense != null) && (LSRLicense.Features == LicenseFeatures.Feature1));
        }
    }


}
