/*
 * Keeps the set of opened roaster data files, works out what kind of file a path holds, and
 * converts trees of legacy CSV files to the 2.x recipe and product formats. The collection-change
 * handler wires up each file added to the observable Files collection. A file raising Closed then
 * removes itself, and a change to its IsOpen property raises FileChanged; every collection change
 * also raises FileListChanged. DetectFile picks a detector by extension, and each detector builds
 * candidate format objects on the same stream and returns the first whose FileTypeOk is true.
 * DetectAndRequestFileOpen and RequestOpeningOfBaseFile hand a detected file to the
 * RequestFileOpenDispatch subscriber and track it only once that subscriber accepts it and the
 * file is open. The constructor fills ConfigFiles from embedded configs before any file is
 * tracked.
 */
using LSRBeijeriXCFLib;
using roaster_core.FileFormats;
using roaster_core.Globals;
using roaster_core.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace roaster_core.Managers
{
    public class RalrinorDataFileManager
    {

        /// <summary>
        /// Returns true when the subscriber accepted and handled the open request;
        /// RequestOpeningOfBaseFile acts only on a true result.
        /// </summary>
        public delegate bool FileOpenRequestHandler(LSRFilesBase filebase);

        public event EventHandler<LSRFilesBase> FileChanged;
        /// <summary>
        /// Raised after every change to Files, with this manager passed as both sender and
        /// argument.
        /// </summary>
        public event EventHandler<RalrinorDataFileManager> FileListChanged;        
        /// <summary>
        /// Because this event returns bool and is multicast, only the last attached subscriber's
        /// result reaches RequestOpeningOfBaseFile when several are attached.
        /// </summary>
        public event FileOpenRequestHandler RequestFileOpenDispatch;
        /// <summary>
        /// Raised by DetectAndRequestFileOpen with the detected object, which may be null, when a
        /// file cannot be identified.
        /// </summary>
        public event EventHandler<LSRFilesBase> NotifyUnsupported;

        /// <summary>
        /// Embedded configs keyed by the part of the resource name from the first digit_digit pair
        /// onward, filled by LoadLocalConfigs.
        /// </summary>
        private Dictionary<string, LSR2xConfigsBase> _localConfigFiles = new Dictionary<string, LSR2xConfigsBase>();
        public Dictionary<string, LSR2xConfigsBase> ConfigFiles
        {
            // Returns the field itself, so callers share and can change the same dictionary the
            // manager uses.
            get { return _localConfigFiles; }
        }

        /// <summary>
        /// Opened files; adding or removing through this collection is what attaches or detaches
        /// the per-file event handlers.
        /// </summary>
        private ObservableCollection<LSRFilesBase> _lsrOpenedFiles = new ObservableCollection<LSRFilesBase>();
        public ObservableCollection<LSRFilesBase> Files
        {
            get { return _lsrOpenedFiles; }
        }

        /// <summary>
        /// Receives the progress text passed to LogUpdate during directory conversion and loading.
        /// </summary>
        public event CoreCommon.SimpleStringHandler ProgressUpdate;

        public RalrinorDataFileManager()
        {
            LoadLocalConfigs();
            // Subscribing here means every file later added to Files, by any caller, gets its
            // Closed and PropertyChanged handlers attached.
            _lsrOpenedFiles.CollectionChanged += _lsrFiles_CollectionChanged;
        }

        //#event trigger for any change in the file collection
        private void _lsrFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddFileAndTracking(e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveFileAndTracking(e);
                    break;
                // For a Replace, OldItems holds the swapped-out file and NewItems the new one, so
                // the old file loses its handlers before the new one gains them.
                case NotifyCollectionChangedAction.Replace:
                    RemoveFileAndTracking(e);
                    AddFileAndTracking(e);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveFileAndTracking(e);
                    break;
                default:
                    break;
            }

            // Raised for every action, including ones the switch ignores such as Move.
            FileListChanged?.Invoke(this, this);
        }

        private void RemoveFileAndTracking(NotifyCollectionChangedEventArgs e)
        {
            var _oldObs = e.OldItems;
            // Returns without change when the event carries no old items.
            if (_oldObs == null)
            {
                return;
            }
            // OfType skips entries that are null or not LSRFilesBase; ToList is needed because
            // ForEach is defined on List.
            _oldObs.OfType<LSRFilesBase>().ToList().ForEach(x =>
            {
                x.PropertyChanged -= Item_PropertyChanged;
                x.Closed -= Item_Closed;
            });
        }

        private void AddFileAndTracking(NotifyCollectionChangedEventArgs e)
        {
            var _newOBs = e.NewItems;
            // Mirrors RemoveFileAndTracking: no NewItems means nothing to attach, otherwise each
            // file gets both handlers.
            if (_newOBs == null)
            {
                return;
            }
            _newOBs.OfType<LSRFilesBase>().ToList().ForEach(x =>
            {
                x.PropertyChanged += Item_PropertyChanged;
                x.Closed += Item_Closed;
            });
        }

        private void Item_Closed(object sender, LSRFilesBase e)
        {
            // The file is taken from the sender rather than the event argument; a sender that is
            // not an LSRFilesBase is ignored.
            LSRFilesBase _lfb = sender as LSRFilesBase;
            if (_lfb != null)
            {
                if (_lsrOpenedFiles.Contains(_lfb))
                {
                    // Removing raises CollectionChanged with this file in OldItems, which detaches
                    // these handlers and raises FileListChanged.
                    _lsrOpenedFiles.Remove(_lfb);
                }
            }
        }

        //#track if any of the files have their open state updated and notify listeners
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var _proName = e.PropertyName;
            // Only IsOpen changes are forwarded, and the changed file, not the manager, is passed
            // as the argument.
            if (_proName == nameof(LSRFilesBase.IsOpen))
            {
                FileChanged?.Invoke(this, sender as LSRFilesBase);
            }
        }

        // ----------------Static functions to detect file types                        
        public static LSRFilesBase detect_config_file(FileInfo filePath, Stream lsrFile)
        {

            // Both null checks log the same path message; a file missing on disk also gives null
            // rather than an unknown-file object.
            if (lsrFile == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }

            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }

            // Candidates are tried in the order 2.0, 2.1, 2.4 on the same stream, and the first
            // with FileTypeOk wins; exceptions from these constructors are not caught here, unlike
            // in the other detectors.
            LSRFilesBase _onboard = new LSRFileUnknown();

            //Check for ver 2.0 config files
            var _2_0_cfg = new LSR2_0xConfigs(lsrFile);
            if (_2_0_cfg.FileTypeOk)
            {
                // On a match the parsed object receives the FileInfo and the stream is closed;
                // when nothing matches, the stream is left for the caller to dispose.
                _2_0_cfg.FileHandle = filePath;
                lsrFile.Close();
                return _2_0_cfg;
            }

            //Check for ver 2.1 config files
            var _2_1_cfg = new LSR2_1Configs(lsrFile);
            if (_2_1_cfg.FileTypeOk)
            {
                _2_1_cfg.FileHandle = filePath;
                lsrFile.Close();
                return _2_1_cfg;
            }
            //Check for ver 2.4 config files
            var _2_4_cfg = new LSR2_4Configs(lsrFile);
            if (_2_4_cfg.FileTypeOk)
            {
                _2_4_cfg.FileHandle = filePath;
                lsrFile.Close();
                return _2_4_cfg;
            }
            //if none of above then unknown type
            return _onboard;
        }

        public static LSRFilesBase detect_csv_file(FileInfo filePath, Stream lsrFile)
        {
            // Same argument checks as detect_config_file, with the same null results.
            if (lsrFile == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }

            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }

            // Order matters: 2.x email, 1.x config, 1.x email, then baseline, burner and profile
            // recipes, then products, so a file that more than one parser accepts goes to the
            // earlier one. Any exception while parsing is logged and turns into null, not an
            // unknown-file object.
            try
            {

                //Check for ver 2.x Email format
                var _test = new LSREmail2xFormat(lsrFile, filePath.FullName);
                if (_test.FileTypeOk)
                {
                    _test.FileHandle = filePath;
                    lsrFile.Close();
                    return _test;
                }
                var _1x_cfg_csv_test = new Beijer1xConfig(lsrFile, filePath.FullName);
                if (_1x_cfg_csv_test.FileTypeOk)
                {
                    _1x_cfg_csv_test.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_cfg_csv_test;
                }
                var _1x_Email_cfg = new BeijerEmail1xFormat(lsrFile, filePath.FullName);
                if (_1x_Email_cfg.FileTypeOk)
                {
                    _1x_Email_cfg.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_Email_cfg;
                }
                var _1x_baselne_cfg_csv_test = new Beijer1xBaselineRecipe(lsrFile, filePath.FullName);
                if (_1x_baselne_cfg_csv_test.FileTypeOk)
                {
                    _1x_baselne_cfg_csv_test.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_baselne_cfg_csv_test;
                }
                var _1x_burner_cfg_csv_test = new Beijer1xBurnerRecipe(lsrFile, filePath.FullName);
                if (_1x_burner_cfg_csv_test.FileTypeOk)
                {
                    _1x_burner_cfg_csv_test.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_burner_cfg_csv_test;
                }
                var _1x_profile_cfg_csv_test = new Beijer1xProfileRecipe(lsrFile, filePath.FullName);
                if (_1x_profile_cfg_csv_test.FileTypeOk)
                {
                    _1x_profile_cfg_csv_test.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_profile_cfg_csv_test;
                }
                var _1x_product_cfg_csv_test = new Beijer1xProducts(lsrFile, filePath.FullName);
                if (_1x_product_cfg_csv_test.FileTypeOk)
                {
                    _1x_product_cfg_csv_test.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_product_cfg_csv_test;
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:Error detecting file type", ex);
                return null;
            }

            // No parser accepted the file; the stream is not closed here.
            return new LSRFileUnknown();
                                                                           
        }

        public static LSRFilesBase detect_license_file(FileInfo filePath, Stream lsrFile)
        {
            if (lsrFile == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }

            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }
            // Only one candidate format: an unrecognised file gives LSRFileUnknown and a parse
            // exception gives null.
            try
            {
                //Check for license file
                var _license = new LSR2_LicenseFile(lsrFile, filePath.FullName);
                if (_license.FileTypeOk)
                {
                    _license.FileHandle = filePath;
                    lsrFile.Close();
                    return _license;
                }
                return new LSRFileUnknown();
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:Error detecting file type", ex);
                return null;
            }
        }

        public static LSRFilesBase detect_product_file(FileInfo filePath, Stream lsrFile)
        {
            if (lsrFile == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }

            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }
            // LSR2xProduct is built from the stream alone, without the path that most other
            // detectors pass.
            try
            {
                //Check for product file
                var _product = new LSR2xProduct(lsrFile);
                if (_product.FileTypeOk)
                {
                    _product.FileHandle = filePath;
                    lsrFile.Close();
                    return _product;
                }
                return new LSRFileUnknown();
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:Error detecting file type", ex);
                return null;
            }
        }
       
        /// <summary>
        /// Converts legacy CSVs in Dir2Convert and, recursively, all subfolders, returning the
        /// messages collected along the way. 1.x config files are only added to Files. Product and
        /// legacy recipe files are converted, saved next to the CSV with a new extension and added
        /// to Files. CleanOld deletes a converted CSV unless it is read-only, and LeaveBurner keeps
        /// a burner recipe's type when a baseline exists.
        /// </summary>
        public List<string> ConvertDirectory(DirectoryInfo Dir2Convert, bool CleanOld = true, bool LeaveBurner = false)
        {
            List<string> _returnString = new List<string>();
            // Subfolders are listed before any file is written, so the recursion at the end visits
            // the folders that existed when this call started.
            List<string> SubDirs = new List<string>(Directory.GetDirectories(Dir2Convert.FullName));
            // Only this folder's CSVs: the subfolder loop below visits each subfolder.
            List<string> Files2Convert = new List<string>(Directory.GetFiles(Dir2Convert.FullName, "*.csv", SearchOption.TopDirectoryOnly));

            LogUpdate("Reviewing directory " + Dir2Convert.Name + "...");
            foreach (string csv in Files2Convert)
            {
                FileInfo CSVFile = new FileInfo(csv);
                // A null or LSRFileUnknown result matches none of the type checks below, so that
                // file is skipped; errors thrown while DetectFile opens the file are not caught
                // and end the whole conversion.
                var LSR_CSVFile = DetectFile(CSVFile);
                if (LSR_CSVFile is Beijer1xConfig)
                {
                    LogUpdate("Saving v1 config file " + CSVFile.Name + "...");
                    Beijer1xConfig ThisConfig = LSR_CSVFile as Beijer1xConfig;
                    // Adding to Files raises FileListChanged and starts tracking the file, which
                    // stays in its 1.x form.
                    Files.Add(ThisConfig);
                    continue;
                }
                if (LSR_CSVFile is Beijer1xProducts)
                {
                    LogUpdate("Converting " + CSVFile.Name + "...");
                    LSR2xProduct Product2Save = new LSR2xProduct(LSR_CSVFile as Beijer1xProducts);
                    
                    if (Product2Save != null)
                    {
                        // The new path keeps the folder and base name and swaps the extension,
                        // e.g. C:\data\beans.csv becomes C:\data\beans.lprd.
                        FileInfo tmpSaveFile = new FileInfo(Path.Combine(CSVFile.Directory.FullName, Path.GetFileNameWithoutExtension(CSVFile.FullName)) + ".lprd");
                        Product2Save.Save(tmpSaveFile);
                        _returnString.Add("Converted " + CSVFile.Name + " to " + tmpSaveFile.Name + ".");
                        LogUpdate("Converted " + CSVFile.Name + " to " + tmpSaveFile.Name + ".");
                        Files.Add(Product2Save);

                        // The CSV is deleted only after the converted file has been saved and
                        // added, never when CleanOld is false, and read-only files are kept and
                        // reported.
                        if (CleanOld)
                        {
                            if (!CSVFile.IsReadOnly)
                            {
                                File.Delete(CSVFile.FullName);
                            }
                            else
                            {
                                _returnString.Add("Read only file not deleted " + CSVFile.Name + ".");
                                LogUpdate("Read only file not deleted " + CSVFile.Name + ".");
                            }
                        }
                    }
                    else
                    {
                        _returnString.Add("CONVERSION FAILED " + CSVFile.Name);
                        LogUpdate("CONVERSION FAILED " + CSVFile.Name);
                    }
                    continue;
                }
                // Any file whose detected type derives from LSRLegacyRecipeFiles is converted
                // through Recipe2XBase.Convert.
                if (LSR_CSVFile is LSRLegacyRecipeFiles)
                {
                    bool _isBurnerIsVariable = false;
                    LogUpdate("Converting " + CSVFile.Name + "...");
                    LSRLegacyRecipeFiles OldRecipe = LSR_CSVFile as LSRLegacyRecipeFiles;
                    // The burner-variable flag is read from the legacy burner object's
                    // BaselineExists before conversion.
                    if (OldRecipe is Beijer1xBurnerRecipe && ((OldRecipe as Beijer1xBurnerRecipe).BaselineExists))
                    {
                        _isBurnerIsVariable = true;
                    }
                    // Convert may return null, which is reported as a failed conversion and leaves
                    // the CSV in place.
                    Recipe2XBase Recipe2Save = Recipe2XBase.Convert(OldRecipe);
                    if (Recipe2Save != null)
                    {
                        FileInfo tmpSaveFile = new FileInfo(Path.Combine(CSVFile.Directory.FullName, Path.GetFileNameWithoutExtension(CSVFile.FullName)) + ".lrcp");
                        if (_isBurnerIsVariable && !LeaveBurner)
                        {
                            // Without LeaveBurner, a burner recipe that had a baseline is saved as
                            // a burner-variable recipe instead of keeping the type Convert set.
                            Recipe2Save.Recipe.RecipeType = (ushort)DataRecipe.RECIPE_TYPE.RECIPE_BURNER_VARIABLE;
                        }
                        Recipe2Save.Save(tmpSaveFile);
                        // The message uses the saved object's FileHandle name rather than
                        // tmpSaveFile.
                        _returnString.Add("Converted " + CSVFile.Name + " to " + Recipe2Save.FileHandle.Name);
                        LogUpdate("Converted " + CSVFile.Name + " to " + Recipe2Save.FileHandle.Name);
                        Files.Add(Recipe2Save);
                        if (CleanOld)
                        {
                            if (!CSVFile.IsReadOnly)
                            {
                                File.Delete(CSVFile.FullName);
                            }
                            else
                            {
                                _returnString.Add("Read only file not deleted " + CSVFile.Name + ".");
                                LogUpdate("Read only file not deleted " + CSVFile.Name + ".");
                            }
                        }
                    }
                    else
                    {
                        _returnString.Add("CONVERSION FAILED " + CSVFile.Name + ".");
                        LogUpdate("CONVERSION FAILED " + CSVFile.Name + ".");
                    }
                    OldRecipe = null;
                } 
                if (LSR_CSVFile != null)
                {
                    LSR_CSVFile = null;
                }
            }
            // Subfolder messages are appended after this folder's, giving a depth-first order.
            foreach (string directory in SubDirs)
            {
                DirectoryInfo newDir = new DirectoryInfo(directory);
                _returnString.AddRange(ConvertDirectory(newDir, CleanOld, LeaveBurner));
            }
            return _returnString;
        }

        /// <summary>
        /// Tries the 2.x recipe format first, then the 1.x burner, baseline and profile recipes;
        /// here burner comes before baseline, the reverse of detect_csv_file.
        /// </summary>
        public static LSRFilesBase detect_recipe_file(FileInfo filePath, Stream lsrFile)
        {
            if (lsrFile == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }

            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }

            try
            {
                LSRFilesBase _onboard = new LSRFileUnknown();

                //Check for ver 2.x recipe
                var _v2_recipe = new Recipe2XBase(lsrFile);
                if (_v2_recipe.FileTypeOk)
                {
                    _v2_recipe.FileHandle = filePath;
                    lsrFile.Close();
                    return _v2_recipe;
                }

                var _1x_burner_recipe = new Beijer1xBurnerRecipe(lsrFile, filePath.FullName);
                if (_1x_burner_recipe.FileTypeOk)
                {
                    _1x_burner_recipe.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_burner_recipe;
                }

                var _1x_baseline_recipe = new Beijer1xBaselineRecipe(lsrFile, filePath.FullName);
                if (_1x_baseline_recipe.FileTypeOk)
                {
                    _1x_baseline_recipe.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_baseline_recipe;
                }

                var _1x_profile_recipe = new Beijer1xProfileRecipe(lsrFile, filePath.FullName);
                if (_1x_profile_recipe.FileTypeOk)
                {
                    _1x_profile_recipe.FileHandle = filePath;
                    lsrFile.Close();
                    return _1x_profile_recipe;
                }
                return _onboard;
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:Error detecting file type", ex);
                return null;
            }
        }

        /// <summary>
        /// Chooses a detector by the upper-cased extension, so .lrcp and .LRCP are treated alike,
        /// and beans.Csv goes to detect_csv_file.
        /// </summary>
        public static LSRFilesBase DetectFile(FileInfo filePath)
        {
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File path is null.");
                return null;
            }
            // Refresh makes Exists reflect the disk now instead of the state cached when the
            // FileInfo was created or last refreshed.
            filePath.Refresh();
            if (!filePath.Exists)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectFile:File does not exist.");
                return null;
            }

            string _ext = filePath.Extension.ToUpper();
            switch (_ext)
            {
                case ".LRCP":
                    // The using block disposes the stream after the detector returns, which also
                    // covers the paths where no parser matched and the stream was left open.
                    using (Stream writeFile = new FileStream(filePath.FullName, FileMode.Open))
                    {
                        return detect_recipe_file(filePath, writeFile);
                    }
                case ".LPRD":
                    using (Stream writeFile = new FileStream(filePath.FullName, FileMode.Open))
                    {
                        return detect_product_file(filePath, writeFile);
                    }
                case ".LCFG":
                    using (Stream writeFile = new FileStream(filePath.FullName, FileMode.Open))
                    {
                        return detect_config_file(filePath, writeFile);
                    }
                case ".LCFP":
                    // LCFP files are only logged and fall through to the final LSRFileUnknown.
                    RalrinorLoggingStatic.LLog.AppLog.Warn("LCFP file detected.");
                    break;                
                case ".LLIC":
                    using (Stream writeFile = new FileStream(filePath.FullName, FileMode.Open))
                    {
                        return detect_license_file(filePath, writeFile);
                    }
                case ".CSV":
                    using (Stream writeFile = new FileStream(filePath.FullName, FileMode.Open))
                    {
                        return detect_csv_file(filePath, writeFile);
                    }
                case ".LZIP":
                    // Backup and PLC files are wrapped from the FileInfo without opening a stream
                    // or checking their content.
                    return new LSRBackupFormat(filePath);
                case ".DLI":
                    return new LSRPLCFileFormat(filePath);
                default:
                    return new LSRFileUnknown();
            }
            return new LSRFileUnknown();
        }

        /// <summary>
        /// Loads every file, of any extension, in Dir2Convert and its subfolders into Files, depth
        /// first. Files for which DetectFile gives null are skipped, but LSRFileUnknown results are
        /// added.
        /// </summary>
        public List<string> LoadDirectory(DirectoryInfo Dir2Convert)
        {
            List<string> _returnString = new List<string>();
            List<string> SubDirs = new List<string>(Directory.GetDirectories(Dir2Convert.FullName));
            List<string> Files2Load = new List<string>(Directory.GetFiles(Dir2Convert.FullName));

            LogUpdate("Reviewing directory " + Dir2Convert.Name + "...");
            foreach (string fullFileName in Files2Load)
            {
                FileInfo CurrentFile = new FileInfo(fullFileName);
                if (CurrentFile.Exists)
                {
                    LogUpdate("Loading " + CurrentFile.Name + "...");
                    LSRFilesBase _currentFile = DetectFile(CurrentFile);
                    if (_currentFile != null)
                    {
                        // Each add raises CollectionChanged, so handlers are attached and
                        // FileListChanged fires once per loaded file.
                        _lsrOpenedFiles.Add(_currentFile);
                    }
                }
            }
            foreach (string directory in SubDirs)
            {
                DirectoryInfo newDir = new DirectoryInfo(directory);
                _returnString.AddRange(LoadDirectory(newDir));
            }
            return _returnString;
        }

        /// <summary>
        /// Rebuilds ConfigFiles from the embedded configs; clearing first means a repeat call
        /// starts empty, while Add still throws if two resource names yield the same key.
        /// </summary>
        private void LoadLocalConfigs()
        {
            _localConfigFiles.Clear();
            //get the embedded files paths
            List<string> _eFiles = LSR2xConfigsBase.Get2xEmbeddedConfigNames();
            foreach (string _file in _eFiles)
            {
                using (var _configFile = LSR2xConfigsBase.GetEmbeddedFile(_file))
                {                    
                    // The key is the text from the first digit_digit pair to the end of the name,
                    // e.g. cfg.default_2_0_std.lcfg gives 2_0_std.lcfg; names without such a pair
                    // are skipped.
                    var _value = Regex.Match(_file, "\\d_\\d.+").Value;
                    if (!string.IsNullOrEmpty(_value))
                    {
                        // The version is chosen from the whole resource name: any name containing
                        // 2_1 is read as 2.1 and every other one as 2.0, and a config failing
                        // FileTypeOk is left out.
                        if (_file.Contains("2_1"))
                        {
                            //this should return a cfg file type of 2.1
                            var _cfg = new LSR2_1Configs(_configFile.BaseStream);
                            if (_cfg.FileTypeOk)
                            {
                                _localConfigFiles.Add(_value, _cfg);
                            }
                        }
                        else
                        {
                            var _cfg = new LSR2_0xConfigs(_configFile.BaseStream);
                            if (_cfg.FileTypeOk)
                            {
                                _localConfigFiles.Add(_value, _cfg);
                            }
                        }
                    }
                }
            }
        }

        public void LogUpdate(string UpdateString)
        {
            // Does nothing when no one subscribes to ProgressUpdate.
            ProgressUpdate?.Invoke(UpdateString);
        }
                        
        /// <summary>
        /// Unrecognised files raise NotifyUnsupported and are returned without being dispatched;
        /// recognised ones go to RequestOpeningOfBaseFile and are returned whether or not the open
        /// was accepted.
        /// </summary>
        public LSRFilesBase DetectAndRequestFileOpen(FileInfo filePath)
        {
            if (filePath == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("DetectAndRequestFileOpen:File path is null.");
                return null;
            }
            LSRFilesBase _fileIdentified = DetectFile(filePath);
            if ((_fileIdentified == null) || (_fileIdentified is LSRFileUnknown))
            {
                NotifyUnsupported?.Invoke(this, _fileIdentified);
                RalrinorLoggingStatic.LLog.AppLog.Warn("DetectAndRequestFileOpen:File type not recognized.");
                return _fileIdentified;
            }

            RequestOpeningOfBaseFile(_fileIdentified);
            return _fileIdentified;
        }

        //#Take request to open a file and notify app
        public void RequestOpeningOfBaseFile(LSRFilesBase lfb)
        {
            // With no subscriber the call yields null, which ?? turns into false, so nothing
            // happens. After acceptance the file joins Files only if it reports IsOpen, while
            // FileChanged is raised either way.
            if (RequestFileOpenDispatch?.Invoke(lfb) ?? false)
            {
                if (lfb.IsOpen)
                {
                    _lsrOpenedFiles.Add(lfb);
                }
                FileChanged?.Invoke(this, lfb);
            }
        }

        public void GlobalFileRefresh(LSRFilesBase lfb)
        {
            // Raises FileChanged for lfb without touching Files or checking that lfb is tracked.
            FileChanged?.Invoke(this, lfb);
        }

        /// <summary>
        /// Returns true when lfb was in Files and openedFile now sits at its position. The indexer
        /// set raises a Replace change, so lfb loses its handlers and openedFile gains them.
        /// </summary>
        public bool ReplaceFile(LSRFilesBase lfb, LSRFilesBase openedFile)
        {
            if ((lfb == null) || (openedFile == null))
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("ReplaceFile:File path is null.");
                return false;
            }
            if (Files.Contains(lfb))
            {                
                Files[Files.FindIndex(x => x == lfb)] = openedFile;
                return true;
            }
            return false;
        }

        public LSRFilesBase this[int ReportIndex]
        {            
            // Read-only access by position; an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            get { return _lsrOpenedFiles[ReportIndex]; }
        }

        public string CreateFileInfoData(FileInfo fi)
        {
            // Gives an empty string for null, otherwise two CRLF-terminated lines such as Name:
            // beans.lrcp and Path: C:\data\beans.lrcp; Refresh runs first but only the name and
            // path are used.
            if (fi == null) { return String.Empty; }

            fi.Refresh();

            return "Name: " + fi.Name + "\r\n" +
                    "Path: " + fi.FullName + "\r\n";
        }
    }
}
