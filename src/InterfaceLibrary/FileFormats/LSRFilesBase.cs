/*
 * Abstract base for every file type. Each subclass supplies FileTypeTestNLoad, which decides
 * whether content matches and loads it, and SaveFile. The constructors run that test once: the
 * FileInfo overload opens the file read-only, and the Stream overload uses the caller's stream.
 * Change tracking uses IsOpen, IsSaved and Updated, each raising PropertyChanged only on a real
 * change. Close fires Closing and then Closed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using LSRBeijeriXCFLib;
using roaster_core.InterfaceLibrary.Beijer.FTP;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public abstract class LSRFilesBase : INotifyPropertyChanged
    {
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged from firing for
                // repeated assignments.
                if (_isOpen == value) return;
                _isOpen = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOpen)));
            }
        }
        public bool IsSaved
        {
            get { return _issaved; }
            set
            {
                if (_issaved == value) return;
                // Marking the file unsaved stamps _updated with the current UTC time. It writes
                // the field, so no Updated change event is raised.
                if (!value)
                {
                    _updated = DateTime.UtcNow;
                }
                _issaved = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSaved)));
            }
        } /* This file is saved */
        public DateTime Updated
        {
            get { return _updated; }
            set
            {
                if (_updated == value) return;
                _updated = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Updated)));
            }
        }
        /// <summary>
        /// Set by the subclass test and read through FileTypeOk.
        /// </summary>
        protected bool _fileTypeCorrect;
        /// <summary>
        /// Subclasses write this field directly at times, which skips both the Updated stamp and
        /// the change event.
        /// </summary>
        protected bool _issaved;
        protected DateTime _updated;
        private bool _isOpen;

        /// <summary>
        /// These are public delegate fields, not events, so any holder can replace or invoke them.
        /// </summary>
        public EventHandler<LSRFilesBase> Closed;
        public EventHandler<LSRFilesBase> Closing;
        public event PropertyChangedEventHandler PropertyChanged;

        protected LSRFormatTypes _format = LSRFormatTypes.NONE;

        protected abstract bool FileTypeTestNLoad(StreamReader passedStream = null);

        protected abstract void SaveFile(FileInfo FileNew);

        public LSRFilesBase(FileInfo FileSpec)
        {
            _issaved = true;
            _updated = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc); /* Set to 'a long time ago' - use DateTime.UtcNow() for current version */
            // FileHandle is assigned before the type test, so extension-based tests in subclasses
            // can read it.
            FileHandle = FileSpec;
            // The stream opened here is disposed once the type test has run. An exception from the type
            // test also escapes this constructor.
            using (Stream fs = new FileStream(FileHandle.FullName, FileMode.Open, FileAccess.Read))
            {
                ProcessStreamForFileType(fs);
            }
        }

        public LSRFilesBase(Stream Stream2Read = null)
        {
            _issaved = true;
            _updated = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc); /* Set to 'a long time ago' - use DateTime.UtcNow() for current version */
            // A stream that is null, unreadable or not seekable is never tested, and the object
            // keeps _fileTypeCorrect false.
            if ((Stream2Read != null) && Stream2Read.CanRead && Stream2Read.CanSeek)
            {
                // After a failed test the stream is rewound to the start, so the caller can hand
                // it to another format. After a successful test its position is left wherever the
                // reader stopped.
                if (!ProcessStreamForFileType(Stream2Read))
                    Stream2Read.Seek(0, SeekOrigin.Begin);
            }
        }

        private void CommonCTOR()
        {
            // IsSaved is already true from the constructors at this point, so this assignment
            // raises no event.
            IsSaved = true;
        }

        private bool ProcessStreamForFileType(Stream Stream2Read)
        {
            // The reader is not disposed here, since disposing a StreamReader also closes the
            // stream it wraps.
            StreamReader sr = new StreamReader(Stream2Read);

            if (FileTypeTestNLoad(sr))
            {
                CommonCTOR();
                return true;
            }
            else return false;
        }

        public FileInfo FileHandle { get; set; }
        public bool FileTypeOk { get { return _fileTypeCorrect; } }
        public LSRFormatTypes Format => _format;
        /// <summary>
        /// Every member has an explicit number, so reordering the list does not change any value.
        /// </summary>
        public enum LSRFormatTypes
        {
            NONE = 0,
            Beijer1xProduct = 1,
            Beijer1xBaselineRecipe = 2,
            Beijer1xBurnerRecipe = 3,
            Beijer1xProfileRecipe = 4,
            Beijer2T100RecipeBase = 5,
            LSR2xRecipeBase = 6,
            RoastReporter1xFormat = 7,
            RoastReporter2xFormat = 8,
            Beijer1xConfigFormat = 9,
            LSR2_0xConfigFormat = 10,
            LSR2_1ConfigFormat = 11,
            LSR2xProductsFormat = 12,
            LSREmail2xFormat = 13,
            BeijerEmail1xFormat = 14,
            LSRPLCFileFormat = 15,
            LSRBackupFormat = 16,
            LSRLicenseFormat = 17,
        } 

        public BeijerFTP FromBeijerFtp { get; set; }

        public string FTPRootPath { get; set; }

        public bool RemoteUploadBypass
        {
            get; set;
        }

        /// <summary>
        /// Clears IsOpen first, then runs each notification in its own try block, so a throwing
        /// Closing handler still lets Closed run. Returns false if either handler threw.
        /// </summary>
        public bool Close()
        {
            bool success = true;
            IsOpen = false;

            try
            {
                Closing?.Invoke(this, this);
            }
            catch (Exception ex)
            {
                LoringLoggingStatic.LLog.AppLog.Error("Error closing file", ex);
                success = false;
            }
            try
            {
                Closed?.Invoke(this, this);
            }
            catch (Exception ex)
            {
                LoringLoggingStatic.LLog.AppLog.Error("Error closed file", ex);
                success = false;
            }

            return success;
        }

        public void Save(FileInfo fiNew = null)
        {
            // Throws only when there is neither a stored handle nor a new target.
            if ((FileHandle == null) && (fiNew == null)) throw new Exception("No file handle to save to");
            if (fiNew != null)
            {
                // A new target replaces FileHandle, so later saves go to the same place.
                FileHandle = fiNew;
            }

            SaveFile(FileHandle);
            // Sets the backing field, so IsSaved listeners are not notified.
            _issaved = true;
        }

        public object AttachedEditor { get; set; }
        public object AttachedDocument { get; set; }

        public object FtpTreeNode { get; set; }
    }
}
