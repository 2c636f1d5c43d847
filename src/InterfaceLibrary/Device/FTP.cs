// The project's FTP client for the panels: passive-mode FTP through FluentFTP. Failures are raised
// as Common.FtpException; an empty user name logs in anonymously.
using FluentFTP;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using FtpException = roaster_core.InterfaceLibrary.Common.FtpException;

namespace roaster_core.InterfaceLibrary.Device
{
    public class FTP : IDisposable
    {
        /// <summary>
        /// The panel account is not known here; empty means an anonymous login, as on the T100.
        /// </summary>
        public const string BEIJER_FTPUSER = "";
        public const string BEIJER_FTPPASS = "";
        protected DirectoryInfo _localEditdir;
        private FtpClient _client;

        public IPAddress DeviceIP { get; set; }
        public string FtpUsername { get; set; } = "";
        public string FtpPassword { get; set; } = "";
        public bool IsConnected => _client != null && _client.IsConnected;

        public FTP(IPAddress ip)
        {
            DeviceIP = ip;
        }

        /// <summary>
        /// Logs in unless already connected; a failure returns false, or throws when throwOnError.
        /// </summary>
        public bool Connect(bool throwOnError)
        {
            try
            {
                return Run("connect", c => true);
            }
            catch (FtpException) when (!throwOnError)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                Run("disconnect", c =>
                {
                    c.Disconnect();
                    return true;
                });
            }
        }

        /// <summary>
        /// Disconnects and drops the client; the next call builds a new one.
        /// </summary>
        public void CloseConnection()
        {
            FtpClient client = _client;
            _client = null;
            client?.Dispose();
        }

        /// <summary>
        /// Files in dir; each FileInfo holds the file name only, not a local path.
        /// </summary>
        public List<FileInfo> ListFiles(string dir)
        {
            return Run("list " + dir, c => c.GetListing(dir).Where(i => i.Type == FtpObjectType.File).Select(i => new FileInfo(i.Name)).ToList());
        }

        public List<string> ListDirectories(string dir)
        {
            return Run("list " + dir, c => c.GetListing(dir).Where(i => i.Type == FtpObjectType.Directory).Select(i => i.Name).ToList());
        }

        public bool Download(FileInfo local, string ftpPath)
        {
            return Run("download " + ftpPath, c => c.DownloadFile(local.FullName, ftpPath, FtpLocalExists.Overwrite) == FtpStatus.Success);
        }

        /// <summary>
        /// Downloads ftpDir/fileName into localDir, creating localDir first.
        /// </summary>
        public bool Download(DirectoryInfo localDir, string ftpDir, string fileName)
        {
            localDir.Create();
            return Download(new FileInfo(Path.Combine(localDir.FullName, fileName)), ftpDir.TrimEnd('/') + "/" + fileName);
        }

        public bool Upload(FileInfo file, string ftpDir)
        {
            string ftpPath = ftpDir.TrimEnd('/') + "/" + file.Name;
            return Run("upload " + ftpPath, c => c.UploadFile(file.FullName, ftpPath, FtpRemoteExists.Overwrite) == FtpStatus.Success);
        }

        public void Rename(string from, string to)
        {
            Run("rename " + from, c =>
            {
                c.Rename(from, to);
                return true;
            });
        }

        public void Dispose()
        {
            CloseConnection();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs one operation on the client, built on first use with the current credentials and
        /// connected when it is not.
        /// </summary>
        private T Run<T>(string what, Func<FtpClient, T> action)
        {
            try
            {
                if (_client == null)
                {
                    bool anonymous = string.IsNullOrEmpty(FtpUsername);
                    _client = new FtpClient(DeviceIP.ToString(), anonymous ? "anonymous" : FtpUsername, anonymous ? "anonymous" : FtpPassword);
                    _client.Config.DataConnectionType = FtpDataConnectionType.PASV;
                }
                if (!_client.IsConnected)
                {
                    _client.Connect();
                }
                return action(_client);
            }
            catch (Exception e) when (e is not FtpException)
            {
                throw new FtpException($"FTP {what} at {DeviceIP} failed: {e.Message}", e);
            }
        }
    }
}
