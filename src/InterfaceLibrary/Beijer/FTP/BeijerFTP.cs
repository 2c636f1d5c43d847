/*
 * Moves recipe, setup and product files between the device's FTP tree under /RECIPE/ and a local
 * folder. It decides which remote directories exist by checking the concrete subclass in type
 * switches (iXFTP, iXFTP2Dot1, iXFTP2Dot4, T100FTP); for 2.4 it folds the baseline, burner and
 * profile paths into one RECIPES directory. DownloadAll sets LocalDir and mirrors each remote
 * directory into it under the same relative path. UploadAll reads that layout back, sending
 * products and setup files directly and routing recipe files by their parsed recipe type.
 * Copy2Sandbox instead copies a single file into a temp SandBox folder that the constructor
 * empties.
 */
using RalrinorLoggingStatic;
using roaster_core.FileFormats;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace roaster_core.InterfaceLibrary.Beijer.FTP
{
    public class BeijerFTP : Device.FTP
    {
        /// <summary>
        /// Remote directory names under _recipeBaseDir; for example _recipeBaseDir + _products
        /// gives "/RECIPE/PRODUCTS".
        /// </summary>
        public const string _baselineDir = "BASELINE";
        public const string _burnerRecipeDir = "BURNER";
        public const string _defaultDir = "DEFAULT";
        public const string _products = "PRODUCTS";
        public const string _profileRecipeDir = "ROASTP";
        public const string _recipe2Dot4 = "RECIPES";
        public const string _recipeBaseDir = "/RECIPE/";
        public const string _setupDir = "SETUPDIR";
        /// <summary>
        /// In the shown code, only iXFTP2Dot4's constructor sets this to true. It makes the
        /// baseline, burner and profile path properties all return RECIPES2_4.
        /// </summary>
        protected bool _is2_4 = false;
        /// <summary>
        /// Fixed remote paths shared by all panel types; for example SETUPDIR is "/RECIPE/SETUPDIR"
        /// and DEFAULTDIRPATH is "/RECIPE/DEFAULT".
        /// </summary>
        public static string DEFAULTDIRPATH => _recipeBaseDir + _defaultDir;
        /// <summary>
        /// Local root that every Download*, Upload* and local-path helper builds on. It starts
        /// null, so any method reading LocalDir.FullName throws until DownloadAll,
        /// UploadAll(newDir) or this setter gives it a value.
        /// </summary>
        public DirectoryInfo LocalDir { get; set; }
        public static string PRODUCTSDIR => _recipeBaseDir + _products;
        public static string SETUPDIR => _recipeBaseDir + _setupDir;
        public static string RECIPES2_4 => _recipeBaseDir + _recipe2Dot4;

        /// <summary>
        /// Every instance uses the same SandBox folder under the temp path, and each construction
        /// empties it. Files handed out earlier by Copy2Sandbox from any instance are therefore
        /// deleted when another BeijerFTP is created.
        /// </summary>
        public BeijerFTP(IPAddress ip) : base(ip)
        {
            _localEditdir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "SandBox"));
            CreateOrClearLocalEditDirectory();
        }

        /// <summary>
        /// Remote baseline directory: "/RECIPE/BASELINE" normally, "/RECIPE/RECIPES" when _is2_4 is
        /// set. The burner and profile properties follow the same pattern with BURNER and ROASTP.
        /// </summary>
        public string BaselineDirPath
        {
            get
            {
                if (!_is2_4)
                {
                    return _recipeBaseDir + _baselineDir;
                }
                else
                {
                    return RECIPES2_4;
                }
            }
        }

        public string BurnerRecipeDirPath
        {
            get
            {
                if (!_is2_4)
                {
                    return _recipeBaseDir + _burnerRecipeDir;
                }
                else
                {
                    return RECIPES2_4;
                }
            }
        }

        /// <summary>
        /// Maps a remote directory such as "/RECIPE/BURNER" below LocalDir; on Windows, with
        /// LocalDir "C:\work", this yields "C:\work\RECIPE\BURNER\".
        /// </summary>
        private DirectoryInfo CreateLocalDirectoryFromWithTargetDirectory(string target_directory)
        {
            return new DirectoryInfo(PathCombine2Win(LocalDir.FullName, target_directory.Replace('/', Path.DirectorySeparatorChar)));
        }

        public string ProfileRecipeDirPath
        {
            get
            {
                if (!_is2_4)
                {
                    return _recipeBaseDir + _profileRecipeDir;
                }
                else
                {
                    return RECIPES2_4;
                }
            }
        }


        /// <summary>
        /// Creates the sandbox if it is missing. It then deletes its files and, recursively, its
        /// subdirectories, keeping only the folder itself.
        /// </summary>
        private void CreateOrClearLocalEditDirectory()
        {
            if (!Directory.Exists(_localEditdir.FullName))
            {
                Directory.CreateDirectory(_localEditdir.FullName);
            }
            // delete any files from previous creation from sandbox location.
            foreach (FileInfo f in _localEditdir.GetFiles())
            {
                f.Delete();
            }
            // delete any directory from previous creation from sandbox location.
            foreach (DirectoryInfo d in _localEditdir.GetDirectories())
            {
                d.Delete(true);
            }
        }

        /// <summary>
        /// Copy the ftpPath to the local sandbox location.
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <returns>If successful the complete local path else null.</returns>
        [SuppressMessage("Naming", "CA1308:Normalize strings to uppercase", Justification = "Upper case in the stream. Secondly, it is win32 MS says compare file paths insensitive to case.")]
        public string Copy2Sandbox(string ftpPath)
        {
            // new random path
            string localPath = PathCombine2Win(_localEditdir.FullName, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            // The random folder name (GetRandomFileName without its extension) keeps two copies of
            // same-named files apart. The folder is created only after the remote path passes
            // IsValidFilePath, so a rejected path leaves nothing behind.
            if (IsValidFilePath(ftpPath))
            {
                // get the file name from ftp path
                string file = Path.GetFileName(ftpPath);
                // create the directory
                Directory.CreateDirectory(localPath);
                // get a file information with the combination fo the path and file name
                FileInfo local = new FileInfo(Path.Combine(localPath, file));
                // copy the file to the new location.
                if (this.Download(local, ftpPath))
                {
                    return local.FullName;
                }
            }
            // Reached both for a rejected path and for a failed Download; callers receive null
            // either way.
            RalrinorLoggingStatic.LLog.AppLog.Error("Error copying file to sandbox " + ftpPath);
            return null;
        }

        /// <summary>
        /// Accepts either of two forms. The first is an absolute slash path with at least one
        /// directory and a file with an extension, such as "/RECIPE/BURNER/a.rcp". The second is a
        /// Windows-style relative or rooted path, so a bare "a.rcp" also passes. "/a.rcp" fails the
        /// first pattern, and its leading slash fails the second. Dots are not allowed in directory
        /// names of the slash form.
        /// </summary>
        public static bool IsValidFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            // Regular expression for Unix-style file paths
            string unixPathRegex = @"^(/[a-zA-Z0-9_\- ]+)+/([a-zA-Z0-9_\- ]+)\.[a-zA-Z0-9]+$";

            // Regular expression for Windows-style file paths
            string windowsPathRegex = @"^(?:[a-zA-Z]:\\|\\\\[\w\s\.-]+\\[\w$]+)?(?:[\w\s\.-]+\\)*[\w\s\.-]+\.[a-zA-Z0-9]+$";

            // Check if the file path matches either the Unix-style or Windows-style regex
            Regex unixPattern = new Regex(unixPathRegex);
            Regex windowsPattern = new Regex(windowsPathRegex);
            return unixPattern.IsMatch(filePath) || windowsPattern.IsMatch(filePath);
        }

        /// <summary>
        /// This gives a list the entire directory tree of files. Including sub directory.
        /// </summary>
        /// <returns>a list of file information.</returns>
        public List<FileInfo> DirAll()
        {
            // Products are listed for every type. The switch adds the remaining directories by
            // concrete class, so an instance of a type not named in the cases returns products
            // only.
            List<FileInfo> list = new List<FileInfo>();
            list.AddRange(DirProducts());
            switch (this)
            {
                case iXFTP:
                case iXFTP2Dot1:
                    list.AddRange(DirBaseline());
                    list.AddRange(DirBurner());
                    list.AddRange(DirProfile());
                    list.AddRange(DirSetup());
                    break;

                // For 2.4 the baseline, burner and profile files all live in RECIPES, so one
                // listing replaces the three.
                case iXFTP2Dot4:
                    list.AddRange(DirRecipes2_4());
                    list.AddRange(DirSetup());
                    break;

                // Only T100FTP lists DEFAULT; DirDefault returns null for other types, which
                // AddRange would not accept.
                case T100FTP:
                    list.AddRange(DirBaseline());
                    list.AddRange(DirBurner());
                    list.AddRange(DirProfile());
                    list.AddRange(DirDefault());
                    break;
            }

            return list;
        }

        public bool DownloadAll(DirectoryInfo place2Copy)
        {
            // Returns false without touching LocalDir when place2Copy is null.
            if (place2Copy == null)
            {
                return false;
            }
            // LocalDir must be set before any Download* call, because each one builds its local
            // target from it.
            LocalDir = place2Copy;
            // && skips products when setup fails. The later &= always evaluates its right side, so
            // the device-specific directories are still downloaded, and only the result records
            // the earlier failure. Within each chain, && stops at the first directory that fails.
            bool success = DownloadAllSetup() && DownloadAllProducts();
            switch (this)
            {
                case iXFTP:
                case iXFTP2Dot1:
                    success &= DownloadAllBaseline() && DownloadAllBurner() && DownloadAllProfile();
                    break;

                case iXFTP2Dot4:
                    success &= DownloadAllRecipes2_4();
                    break;

                case T100FTP:
                    success &= DownloadAllBaseline() && DownloadAllBurner() && DownloadAllProfile() && DownloadAllDefault();
                    break;
            }
            return success;
        }

        public List<string> RootDirectory()
        {
            return ListDirectories("/");
        }

        /// <summary>
        /// A convenience method to combine a local directory path with a TFP directory path.
        /// </summary>
        /// <param name="path1">The base local directory.</param>
        /// <param name="path2">This is the FTP directory to append to the local base.</param>
        /// <returns>returns a string with the complete local file system path.</returns>

        public static string PathCombine2Win(string path1, string path2)
        {
            // Splits both inputs on '/' and '\', drops empty segments and rejoins them with the
            // platform separator, always ending with a trailing separator. Example on Windows:
            // "C:\work\x" plus "/RECIPE/BURNER" gives drive "C:\", segments work, x, RECIPE and
            // BURNER, and result "C:\work\x\RECIPE\BURNER\". Without a drive the result starts
            // with a separator, so "work" plus "A" gives "\work\A\".
            string driveLetter = String.Empty;
            string strippedFirst = path1;

            // Does c:\xxx\yyy\zzz  or xxx\yyy\zzz
            if (path1.Contains(":"))
            {
                string pattern = @"^[a-zA-Z]:";
                // Does it begin c:\xxx\....
                Regex r = new Regex(pattern);
                Match m = r.Match(path1);
                if (m.Success)
                {
                    driveLetter = m.Value + Path.DirectorySeparatorChar;
                    // Replace removes every occurrence of the drive prefix, not only the leading
                    // one.
                    strippedFirst = path1.Replace(driveLetter, "");
                }
                else
                {
                    // The colon is not at position 1 here. Everything before the first colon is
                    // dropped and any remaining colons are removed, so "ab:cd" leaves "cd".
                    int index = path1.IndexOf(":");
                    strippedFirst = path1.Substring(index).Replace(":", "");
                }
            }
            string[] parts1 = strippedFirst.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            string[] parts2 = path2.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            string ret = String.Empty;
            foreach (var part in parts1)
            {
                ret = ret + part + Path.DirectorySeparatorChar;
            }
            foreach (var part in parts2)
            {
                ret = ret + part + Path.DirectorySeparatorChar;
            }
            ret = (!String.IsNullOrEmpty(driveLetter) ? driveLetter : $"{Path.DirectorySeparatorChar}") + ret;
            return ret;
        }
        public bool UploadAll(DirectoryInfo newDir = null)
        {
            // If newDir is null, LocalDir must already be set, otherwise LocalDir.FullName throws.
            bool success = true;
            if (newDir != null)
            {
                LocalDir = newDir;
            }
            DirectoryInfo subDir = null;
            // Path.Join keeps LocalDir in front of the rooted remote path, where Path.Combine
            // would discard it. For example, "C:\work" plus "/RECIPE/PRODUCTS" gives
            // "C:\work/RECIPE/PRODUCTS".
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, PRODUCTSDIR));
            if (subDir.Exists)
            {
                // A missing local subdirectory is skipped and is not a failure. &= lets products
                // and setup both be attempted even if one fails.
                success &= this.UploadAllProducts(subDir);
            }
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, SETUPDIR));
            if (subDir.Exists)
            {
                success &= UploadAllSetup(subDir);
            }
            // Files from the baseline, burner and profile folders, SETUPDIR and RECIPES2_4 are
            // pooled here. Each is then parsed and routed by its recipe type, not by the folder it
            // came from.
            List<FileInfo> allFiles = new List<FileInfo>();
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, BaselineDirPath));
            if (subDir.Exists)
            {
                FileInfo[] files = subDir.GetFiles();
                if (files != null && files.Length > 0)
                {
                    allFiles.AddRange(files);
                }
            }
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, BurnerRecipeDirPath));
            if (subDir.Exists)
            {
                FileInfo[] files = subDir.GetFiles();
                if (files != null && files.Length > 0)
                {
                    allFiles.AddRange(files);
                }
            }
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, ProfileRecipeDirPath));
            if (subDir.Exists)
            {
                FileInfo[] files = subDir.GetFiles();
                if (files != null && files.Length > 0)
                {
                    allFiles.AddRange(files);
                }
            }
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, SETUPDIR));
            if (subDir.Exists)
            {
                FileInfo[] files = subDir.GetFiles();
                if (files != null && files.Length > 0)
                {
                    allFiles.AddRange(files);
                }
            }
            subDir = new DirectoryInfo(Path.Join(LocalDir.FullName, RECIPES2_4));
            if (subDir.Exists)
            {
                FileInfo[] files = subDir.GetFiles();
                if (files != null && files.Length > 0)
                {
                    allFiles.AddRange(files);
                }
            }


            if (allFiles.Count > 0)
            {
                foreach (FileInfo f in allFiles)
                {
                    // Recipe2XBase parses the opened stream. FileHandle keeps the original
                    // FileInfo, so the upload sends the file on disk rather than parsed content.
                    using (var stream = new StreamReader(f.FullName))
                    {
                        Recipe2XBase PotentialFile = new Recipe2XBase(stream.BaseStream) { FileHandle = f };
                        stream.Close();
                        // Files that fail the type check are skipped and do not change success.
                        if (PotentialFile.FileTypeOk && PotentialFile is object)
                        {
                            switch (this)
                            {
                                case iXFTP:
                                case iXFTP2Dot1:
                                case T100FTP:
                                    {
                                        // Recipe types other than 1, 2 and 3 fall through without
                                        // an upload.
                                        switch (PotentialFile.Recipe.RecipeType)
                                        {
                                            case 1: // baseline
                                                // The upload call sits before && success, so it
                                                // still runs after earlier failures; success only
                                                // remembers that some upload failed.
                                                success = UploadBaseline(PotentialFile.FileHandle) && success;
                                                break;
                                            case 2: // burner
                                                success = UploadBurner(PotentialFile.FileHandle) && success;
                                                break;
                                            case 3: // profile
                                                success = UploadProfile(PotentialFile.FileHandle) && success;
                                                break;
                                        } // end switch
                                        break;
                                    }//end 1X case

                                case iXFTP2Dot4:
                                    {
                                        // For 2.4, every recipe type goes to RECIPES2_4.
                                        success = UploadRecipes2_4(PotentialFile.FileHandle) && success; // we really shouldn't care of the recipe type.
                                        break;
                                    }//end 2.4 case

                            } // end outer switch
                        }
                    }
                }
            }

            return success;
        }

        public bool UploadSetup(FileInfo file2Upload)
        {
            bool success = false;
            // The result equals Upload's result. The debug line is written whether or not the
            // upload succeeded, as in the other single-file Upload methods.
            success = true
                        && this.Upload(file2Upload, SETUPDIR);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return success;
        }


        #region IDisposable Support





        /// <summary>
        /// Guards Dispose(bool) so that Disconnect and the base Dispose run at most once through
        /// this path.
        /// </summary>
        private bool _disposed = false;

        protected void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Disconnect runs only on explicit disposal, not from the finalizer, which passes
            // false.
            if (disposing)
            {
                Disconnect();
            }

            // note disposing has been done.
            _disposed = true;
            Dispose();
        }

        ~BeijerFTP()
        {
            // If the finalizer runs while _disposed is still false, that is logged as an error
            // before cleanup.
            if (!_disposed)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error(String.Format("{0}: DTOR found undisposed object {1}", System.DateTime.UtcNow.ToUniversalTime(), typeof(BeijerFTP).FullName));
            }
            Dispose(false);
        }

        #endregion IDisposable Support

        public List<FileInfo> DirRecipes2_4()
        {
            return ListFiles(RECIPES2_4);
        }

        public bool UploadRecipes2_4(FileInfo file2Upload)
        {
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload Recipes, {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return this.Upload(file2Upload, RECIPES2_4);
        }

        /// <summary>
        /// Uploads each file directly in dir2Upload (not its subdirectories) and stops at the first
        /// failure. An empty directory returns true; the other UploadAll* loops behave the same
        /// way.
        /// </summary>
        public bool UploadAllRecipes2_4(DirectoryInfo dir2Upload)
        {
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadRecipes2_4(file);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// Lists remote RECIPES2_4 and downloads each entry by name, stopping at the first failure;
        /// an empty listing returns true.
        /// </summary>
        public bool DownloadAllRecipes2_4()
        {
            bool success = true;
            var files = DirRecipes2_4();
            var localpath = LocalDir.FullName + "\\" + RECIPES2_4;
            foreach (var file in files)
            {
                success = success && this.DownloadRecipes2_4(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadRecipes2_4(string fileName)
        {
            bool success = true;
            // The local target is LocalDir joined with the remote path. Download receives the
            // local directory, remote directory and file name separately.
            var local = new DirectoryInfo(Path.Join(LocalDir.FullName, RECIPES2_4));
            success = success
                        && this.Download(local, RECIPES2_4, fileName);
            if (success)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Recipe {0}, {1}", local, fileName));
                return success;
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Download Error " + fileName);
                return success;
            }
        }

        #region ADDRESSING 1X CODE

        public List<FileInfo> DirBaseline()
        {
            return ListFiles(BaselineDirPath);
        }

        public bool UploadBaseline(FileInfo file2Upload)
        {
            bool success = false;
            success = true
                        && this.Upload(file2Upload, BaselineDirPath);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return success;
        }

        public bool UploadAllBaseline(DirectoryInfo dir2Upload)
        {
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadBaseline(file);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadAllBaseline()
        {
            bool success = true;
            var files = DirBaseline();
            var localpath = PathCombine2Win(LocalDir.FullName, BaselineDirPath.Replace('/', Path.DirectorySeparatorChar));
            foreach (var file in files)
            {
                success = success && this.DownloadBaseline(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadBaseline(string fileName)
        {
            // Rejects a null or empty name before reading LocalDir or contacting the device.
            if (String.IsNullOrEmpty(fileName))
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("'fileName' cannot be null or empty.");
                return false;
            }
            // On Windows this gives the same folder as the Path.Join form used by UploadAll, but
            // with backslashes and a trailing separator.
            var local = new DirectoryInfo(PathCombine2Win(LocalDir.FullName, BaselineDirPath.Replace('/', Path.DirectorySeparatorChar)));
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Baseline {0}, {1}", local, fileName));
            bool success = this.Download(local, BaselineDirPath, fileName);
            if (!success)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("Download Error " + fileName);
            }
            return success;
        }

        public bool UploadBurner(FileInfo file2Upload)
        {
            bool success = false;
            success = true
                        && this.Upload(file2Upload, BurnerRecipeDirPath);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return success;
        }

        public bool UploadAllBurner(DirectoryInfo dir2Upload)
        {
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadBurner(file);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public List<FileInfo> DirBurner()
        {
            return ListFiles(BurnerRecipeDirPath);
        }

        public bool DownloadAllBurner()
        {
            bool success = true;
            var files = DirBurner();
            var localpath = PathCombine2Win(LocalDir.FullName, BurnerRecipeDirPath.Replace('/', Path.DirectorySeparatorChar));
            foreach (var file in files)
            {
                success = success && this.DownloadBurner(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadBurner(string fileName)
        {
            // Uses the same local folder form as DownloadBaseline. There is no name check, so an
            // empty name goes straight to Download.
            var local = CreateLocalDirectoryFromWithTargetDirectory(BurnerRecipeDirPath);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Burner {0}, {1}", local, fileName));
            return this.Download(local, BurnerRecipeDirPath, fileName);
        }

        public bool UploadProfile(FileInfo file2Upload)
        {
            bool success = false;
            success = true
                        && this.Upload(file2Upload, ProfileRecipeDirPath);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return success;
        }

        public bool UploadAllProfile(DirectoryInfo dir2Upload)
        {
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadProfile(file);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public List<FileInfo> DirProfile()
        {
            return ListFiles(ProfileRecipeDirPath);
        }

        public bool DownloadAllProfile()
        {
            bool success = true;
            var files = DirProfile();
            var localpath = LocalDir.FullName + "\\" + ProfileRecipeDirPath;
            foreach (var file in files)
            {
                success = success && this.DownloadProfile(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadProfile(string fileName)
        {
            bool success = true;
            var local = new DirectoryInfo(Path.Join(LocalDir.FullName, ProfileRecipeDirPath));
            success = success
                        && this.Download(local, ProfileRecipeDirPath, fileName);
            if (success)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Profile {0}, {1}", local, fileName));
                return success;
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Download Error " + fileName);
                return success;
            }
        }

        public bool UploadAllSetup(DirectoryInfo dir2Upload)
        {
            // There is no break here, unlike the other UploadAll* loops. Even so, && skips
            // UploadSetup for every file after the first failure.
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadSetup(file);
            }
            return success;
        }

        public List<FileInfo> DirSetup()
        {
            return ListFiles(SETUPDIR);
        }

        public bool DownloadAllSetup()
        {
            bool success = true;
            var files = DirSetup();
            var localpath = LocalDir.FullName + "\\" + SETUPDIR;
            foreach (var file in files)
            {
                success = success && this.DownloadSetup(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadSetup(string fileName)
        {
            bool success = true;
            var local = new DirectoryInfo(Path.Join(LocalDir.FullName, SETUPDIR));
            success = success
                        && this.Download(local, SETUPDIR, fileName);
            if (success)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Setup {0}, {1}", local, fileName));
                return success;
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Download Error " + fileName);
                return success;
            }
        }

        public bool UploadProducts(FileInfo file2Upload)
        {
            bool success = false;
            success = true
                        && this.Upload(file2Upload, PRODUCTSDIR);
            RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
            return success;
        }

        public bool UploadAllProducts(DirectoryInfo dir2Upload)
        {
            bool success = true;
            var files = dir2Upload.GetFiles();
            foreach (var file in files)
            {
                success = success && this.UploadProducts(file);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public List<FileInfo> DirProducts()
        {
            return ListFiles(PRODUCTSDIR);
        }

        public bool DownloadAllProducts()
        {
            bool success = true;
            var files = DirProducts();

            var localpath = PathCombine2Win(LocalDir.FullName, PRODUCTSDIR.Replace('/', Path.DirectorySeparatorChar));
            foreach (var file in files)
            {
                // &= evaluates DownloadProducts on every pass, but the break right after ends the
                // loop at the first failure.
                success &= this.DownloadProducts(file.Name);
                if (!success)
                {
                    break;
                }
            }
            return success;
        }

        public bool DownloadProducts(string fileName)
        {
            bool success = true;
            var local = new DirectoryInfo(Path.Join(LocalDir.FullName, PRODUCTSDIR));
            success = success
                        && this.Download(local, PRODUCTSDIR, fileName);
            if (success)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading ScreenProducts {0}, {1}", local, fileName));
                return success;
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Download Error " + fileName);
                return success;
            }
        }


        public bool UploadDefaults(FileInfo file2Upload)
        {
            bool success = true;
            // Only a T100FTP instance uploads; every other type logs and returns false without
            // calling Upload. The default label is written first but is chosen only when no case
            // matches.
            switch (this)
            {
                default:
                    success = false;
                    RalrinorLoggingStatic.LLog.AppLog.Debug("Cannot download iX does not support a \"defaults\" directory.");
                    break;
                case T100FTP:
                    success = success
                        && this.Upload(file2Upload, DEFAULTDIRPATH);
                    RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Upload , {0}, {1}", file2Upload.Directory, file2Upload.Name));
                    break;
            }

            return success;
        }


        /// <summary>
        ///Upload a set of files from a directory.
        /// </summary>
        /// <param name="dir2Upload">Local directory.(not a FTP one.)</param>
        /// <returns>returns true if successful for all files.</returns>
        public bool UploadAllDefaults(DirectoryInfo dir2Upload)
        {
            // Non-T100FTP types return false without reading dir2Upload. T100FTP uploads each file
            // and stops at the first failure.
            bool success = true;
            switch (this)
            {
                default:
                    success = false;
                    RalrinorLoggingStatic.LLog.AppLog.Debug("Cannot upload iX does not support a \"defaults\" directory.");
                    break;
                case T100FTP:
                    {
                        var list = dir2Upload.GetFiles();
                        foreach (var file in list)
                        {
                            success = success && this.UploadDefaults(file);
                            if (!success) break;
                        }
                        break;
                    }
            }
            return success;
        }


        /// <summary>
        /// Return a list of files in the directory
        /// </summary>
        /// <returns>A list of FTP file containing only name, file size, and timestamp. returns null for 1X/2X.</returns>
        public List<FileInfo> DirDefault()
        {
            // Stays null for every type except T100FTP, including iXFTP2Dot4 and a plain
            // BeijerFTP, because the switch has no default branch.
            List<FileInfo> list = null;
            switch (this)
            {
                case iXFTP:
                case iXFTP2Dot1:
                    break;
                case T100FTP:
                    list = ListFiles(DEFAULTDIRPATH);
                    break;
            }
            return list;
        }


        public bool DownloadAllDefault()
        {
            bool success = true;
            List<FileInfo> list = DirDefault();
            // null means this type has no DEFAULT directory and counts as failure; an empty list
            // returns true.
            if (list is null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Cannot download iX does not support a \"defaults\" directory.");
                return false;
            }
            foreach (var file in list)
            {
                success &= DownloadDefault(file.Name);
                if (!success) break;
            }
            return success;
        }

        /// <summary>
        /// Download a single file from the DEFAULT directory.
        /// </summary>
        /// <param name="fileName">a name (string)</param>
        /// <returns>true on success false otherwise</returns>
        public bool DownloadDefault(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("'fileName' cannot be null or empty.");
                return false;
            }

            bool DownLoadSuccess = true;
            switch (this)
            {
                default:
                    DownLoadSuccess = false;
                    RalrinorLoggingStatic.LLog.AppLog.Error("Cannot download iX does not support a \"defaults\" directory.");
                    break;
                case T100FTP:
                    // The local target uses the same PathCombine2Win form as the baseline and
                    // burner downloads, for example "C:\work\RECIPE\DEFAULT\".
                    DirectoryInfo targetDirectory = new DirectoryInfo(BeijerFTP.PathCombine2Win(LocalDir.FullName, DEFAULTDIRPATH.Replace('/', Path.DirectorySeparatorChar)));
                    RalrinorLoggingStatic.LLog.AppLog.Debug(String.Format("Downloading Default {0}, {1}", targetDirectory, fileName));
                    string ftpFullPath = BeijerFTP.DEFAULTDIRPATH;
                    DownLoadSuccess = DownLoadSuccess
                                && this.Download(targetDirectory, ftpFullPath, fileName);
                    if (!DownLoadSuccess)
                        RalrinorLoggingStatic.LLog.AppLog.Error("Download Error " + fileName);
                    break;
            }
            return DownLoadSuccess;
        }

        #endregion ADDRESSING 1X CODE
    }
}
