using roaster_core.InterfaceLibrary.Beijer.FTP;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using static RalrinorLoggingStatic.LLog;

// base class of recipe file
namespace roaster_core.FileFormats
{
    /// <summary>
    /// Base for the machine's data files; a subclass's FileTypeTestNLoad runs from these
    /// constructors, before the subclass constructor body runs.
    /// </summary>
    public abstract class LSRFilesBase : INotifyPropertyChanged
    {
        private BeijerFTP _fromBeijerFtp;
        private string _fTPRootPath;
        private bool _isOpen;
        private bool _remoteUploadBypass;
        private Stream _stream;
        protected bool _fileTypeCorrect = false;
        protected LSRFormatTypes _format = LSRFormatTypes.NONE;
        protected bool _issaved = true;
        protected DateTime? _original_updated = null;
        protected DateTime _updated = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
        private FileInfo _fileHandle;

        public enum LSRFormatTypes
        {
            NONE,//		= left unused
            Beijer1xProduct,//		= old style beijer byte special to the to the 1ocpu
            Beijer1xBaselineRecipe,//		= old style beijer byte special to the to the 1ocpu
            Beijer1xBurnerRecipe,//		= old style beijer byte special to the to the 1ocpu
            Beijer1xProfileRecipe,//		= old style beijer byte special to the to the 1ocpu
            Beijer2T100RecipeBase,//		= old style beijer byte special to the to the 1ocpu
            LSR2xRecipeBase,//		= first version of csv style roast recipe
            RoastReporter1xFormat,//		What the server roast reporter is set up for
            RoastReporter2xFormat,//		Base for XLS reasonable (hundreds) of metrics on a roast
            Beijer1xConfigFormat,//		= old style beijer configuration for the plc
            LSR2_0xConfigFormat,//		= old style beijer configuration for the pc
            LSR2_1ConfigFormat,//		= old style beijer configuration for the pc
            LSR2xProductsFormat,//		= CSV style product file
            LSREmail2xFormat,//		= Roast emailed to shop for central baking
            BeijerEmail1xFormat,//		= Roast emailed to shop for central baking
            LSRPLCFileFormat,// = Raw Flex/plc status upload
            LSRBackupFormat,// = Backup XML for Settings and Products locations/most recently used files to back up are handled.   Recipe files have their own system.
            LSRLicenseFormat, // = License File Format XML
        }
        /// <summary>
        /// A null FileSpec returns at once, leaving no handle, no stream and the default Updated
        /// value.
        /// </summary>
        public LSRFilesBase(FileInfo FileSpec)
        {
            if (FileSpec == null)
            {
                return;
            }

            FileHandle = FileSpec;

            // Opened read-only; the stream is only released by Close().
            _stream = new FileStream(FileHandle.FullName, FileMode.Open, FileAccess.Read);

            ProcessStreamForFileType();
        }
        public LSRFilesBase(Stream Stream2Read = null)
        {
            if (Stream2Read == null)
            {
                // when there is no stream / file to read then
                // the file is considered updated here for consistency
                Updated = DateTime.UtcNow;
                return;
            }

            _stream = Stream2Read;
            // Streams that cannot read or seek skip type detection, and the format stays NONE.
            if (_stream.CanRead && _stream.CanSeek)
            {
                if (!ProcessStreamForFileType())
                {
                    AppLog.Debug("File type not correct");
                }

                // Rewound so later readers start at the beginning instead of where detection
                // stopped.
                _stream.Seek(0, SeekOrigin.Begin);
            }
        }
        private bool ProcessStreamForFileType()
        {
            // -- read in memory stream and check file type --
            StreamReader sr = new StreamReader(_stream);

            if (FileTypeTestNLoad(sr))
            {
                IsSaved = true;
                // Clears the baseline that loading set through Updated, so a freshly loaded file
                // does not count as modified.
                IsModified = false;
                return true;
            }
            return false;
        }
        public event EventHandler<LSRFilesBase> Closed;
        public event EventHandler<LSRFilesBase> Closing;
        public event PropertyChangedEventHandler PropertyChanged;
        public event RequestCloseHandler RequestClose;

        public FileInfo FileHandle
        {
            get
            {
                return _fileHandle;
            }
            set
            {
                // FileInfo compares by reference, so a new instance for the same path still counts
                // as a change and raises PropertyChanged.
                if (_fileHandle == value)
                {
                    return;
                }

                _fileHandle = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileHandle"));
                
            }
        }
        /// <summary>
        /// Readonly file type test status to allow upper layers to properly display icons, etc
        /// </summary>
        public bool FileTypeOk
        {
            get
            {
                return _fileTypeCorrect;
            }
        }
        /// <summary>
        /// getter but not useable for public setter / getter to force class private code to set the value to ensure objects match
        /// </summary>
        public LSRFormatTypes Format
        {
            get
            {
                return _format;
            }
        }
        /// <summary>
        /// Used for files that were pulled from an ftp site.   Used to keep track and enable saving of those files back to a FTP site when desired
        /// </summary>
        public BeijerFTP FromBeijerFtp
        {
            get
            {
                return _fromBeijerFtp;
            }
            set
            {
                if (_fromBeijerFtp == value)
                {
                    return;
                }

                _fromBeijerFtp = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FromBeijerFtp"));
            }
        }
        /// <summary>
        /// Used for files that were pulled from an ftp site.   Used to keep track and enable navigation of saving those files back up to the source FTP sites chosen "root path"
        /// </summary>
        public string FTPRootPath
        {
            get
            {
                return _fTPRootPath;
            }
            set
            {
                if (_fTPRootPath == value)
                {
                    return;
                }

                _fTPRootPath = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FTPRootPath"));
            }
        }
        /// <summary>
        /// Flag between open files to detect modification support
        /// </summary>
        public bool IsModified
        {
            get
            {
                bool ret = false;
                // With no baseline the file never counts as modified, whatever _updated holds.
                if (_original_updated.HasValue)
                {
                    ret = _original_updated != _updated;
                }

                return ret;
            }

            // modified is read only.   It is the responsibility of the setter to make sure it is updated on the individual settings / properties.
            // this setter then clears the modified bit in the file sources
            set
            {
                // Only false has an effect: it drops the baseline, and true is ignored.
                if (!value)
                {
                    _original_updated = null;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsModified"));
                }
            }
        }
        /// <summary>
        /// To enable setting and use of the open state (exist in a table). 
        /// 
        /// Please use the "close" command to cause the visible object to disappear from the list of open files.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }

            set
            {
                if (_isOpen == value)
                {
                    return;
                }

                _isOpen = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsOpen"));
            }
        }
        /// <summary>
        /// Flag to indicate that the file is saved (i.e. has not been modified since the last save / load of the file.
        /// 
        /// To determine present status, read property.   
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return _issaved;
            }

            set
            {
                if (_issaved == value)
                {
                    return;
                }

                _issaved = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSaved"));
            }
        }
        /// <summary>
        /// Used to indicate the file came from a remote place and the upload should be skipped
        /// </summary>
        public bool RemoteUploadBypass
        {
            get
            {
                return _remoteUploadBypass;
            }
            set
            {
                if (_remoteUploadBypass == value)
                {
                    return;
                }

                _remoteUploadBypass = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RemoteUploadBypass"));
            }
        }
        /// <summary>
        /// Universal Recipe Updated Date Property to keep last modified format consistent across multiple platforms / applications.  Beijer files UTC,
        /// </summary>        
        public DateTime Updated
        {
            get
            {
                return _updated;
            }

            set
            {
                // DateTime equality ignores Kind, so a value with the same ticks but a different
                // Kind returns here unchanged.
                if (_updated == value)
                {
                    return;
                }

                // also record the value held before the first change (or the 1st value given) so we can detect a modified file in memory for handling naming
                _original_updated = _original_updated ?? (_updated == DateTime.MinValue ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : _updated);

                // SpecifyKind relabels without converting, so a local time is stored as UTC with
                // the same clock reading.
                _updated = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Updated"));
            }
        }
        /// <summary>
        /// Manages the closing (setting IsOpen to false).  Until this is mapped. the
        /// value set in the subclasses / property handlers should be monitored.
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // IsOpen is cleared and the stream closed before Closing fires, so Closing handlers
            // can no longer read the stream.
            IsOpen = false;
            bool ret = true;

            if (_stream != null)
            {
                _stream.Close();
            }

            // Each event has its own try so Closed still fires when a Closing handler throws;
            // either failure makes the result false.
            try
            {
                Closing?.Invoke(this, this);
            }
            catch (Exception ex)
            {
                AppLog.Error("Error closing file", ex);
                ret = false;
            }

            try
            {
                Closed?.Invoke(this, this);
            }
            catch (Exception ex)
            {
                AppLog.Error("Error closed file", ex);
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// This requests the parent filter manager to request a close or failing that manage the close itself (in cases of an object just being held in memory)
        /// this is to allow the child to force a forced close, asking for an exec via a timer or whatever.
        /// </summary>
        /// <returns></returns>
        public bool RequestFileClose()
        {
            // Returns false when nobody subscribes; this method never closes anything itself.
            return RequestClose?.Invoke(this) ?? false;
        }
        public void Save(FileInfo fiNew = null)
        {
            if (fiNew == null && FileHandle == null)
            {
                throw new Exception("No file handle to save to");
            }

            if (fiNew != null)
            {
                // The new target replaces FileHandle before writing, so later saves go to it too.
                FileHandle = fiNew;
            }

            // set updated to 1 sec ago to ignore the possible delays in writing file and writing updated 
            // in file back to me to modify it has elapsed.
            // it will be corrected as close to original time after the save but before we exit the function
            Updated = DateTime.UtcNow - TimeSpan.FromSeconds(1);

            // child class does the work of saving to an memory stream / directly to file / output pipe and then closing/flushing/etc
            SaveFile(FileHandle);

            // If SaveFile throws, this line and IsSaved are skipped and Updated keeps the
            // one-second-early value.
            Updated = DateTime.UtcNow;

            IsSaved = true;
        }

        protected abstract bool FileTypeTestNLoad(StreamReader passedStream = null);
        protected abstract void SaveFile(FileInfo FileNew);
        public delegate bool RequestCloseHandler(LSRFilesBase sender);
    }
}
