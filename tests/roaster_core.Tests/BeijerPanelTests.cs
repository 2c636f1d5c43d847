using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using LSRBeijeriXCFLib;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.Beijer.FTP;
using roaster_core.InterfaceLibrary.Beijer.Tags;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.Managers;
using Xunit;

namespace roaster_core.Tests
{
    /// <summary> The panel jobs against panel stand-ins on 127.0.0.30-39. </summary>
    public class BeijerPanelTests
    {
        /// <summary>
        /// The minimum is raised to 32 worker and 32 I/O threads for the whole process, so pool
        /// callbacks start at once instead of waiting for the pool to grow; a static constructor
        /// runs this once, before the first test of the class.
        /// </summary>
        static BeijerPanelTests()
        {
            // The panel probes wait 200 ms for a pool callback, which a pool busy with the other
            // test classes can miss.
            ThreadPool.SetMinThreads(32, 32);
        }

        /// <summary> A panel stand-in serving a fresh folder, which goes with it. </summary>
        private sealed class Panel : IDisposable
        {
            /// <summary>
            /// Each Panel gets its own new temporary directory, so files seeded or uploaded in one
            /// test never appear in another.
            /// </summary>
            public readonly DirectoryInfo Root = Directory.CreateTempSubdirectory("panel");
            public readonly IPAddress IP;
            /// <summary>
            /// Dispose stops this device before the folder it serves is deleted.
            /// </summary>
            private readonly StandIn _standIn;

            /// <summary>
            /// Seed paths are relative to the RECIPE folder, and each seeded file holds its own
            /// path as text: "BURNER/U.txt" becomes Root/RECIPE/BURNER/U.txt containing
            /// "BURNER/U.txt". The files are written before the device starts, so they are served
            /// from its first request.
            /// </summary>
            public Panel(string ip, string model, params string[] seed)
            {
                IP = IPAddress.Parse(ip);
                foreach (string file in seed)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(File(file)));
                    System.IO.File.WriteAllText(File(file), file);
                }
                // The model string picks the panel type the device reports; every panel reports
                // the id R2ABC123, which the pairing test matches against its controller.
                _standIn = StandIn.Device($"panel {ip} --model {model} --id R2ABC123 --root {Root.FullName}");
            }

            /// <summary>
            /// Maps a path under the panel's RECIPE folder to local disk; File("") gives the RECIPE
            /// folder itself.
            /// </summary>
            public string File(string path) => Path.Combine(Root.FullName, "RECIPE", path);

            /// <summary>
            /// Stopping the device first means no request still uses the folder when Delete(true)
            /// removes it with all its contents.
            /// </summary>
            public void Dispose()
            {
                _standIn.Dispose();
                Root.Delete(true);
            }
        }

        /// <summary>
        /// Relative, sorted paths let a local backup tree and the panel tree compare equal only
        /// when they hold the same files at the same relative places, whatever order the disk lists
        /// them in.
        /// </summary>
        private static string[] Files(DirectoryInfo dir)
        {
            return dir.GetFiles("*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(dir.FullName, f.FullName)).Order().ToArray();
        }

        [Fact]
        public void TellsWhichPanelStandsAtAnAddress()
        {
            using Panel ix = new Panel("127.0.0.30", "2.0"), ix21 = new Panel("127.0.0.31", "2.1"), t100 = new Panel("127.0.0.32", "T100");
            // Each address runs a different model, so each call must return the class matching
            // what that device reports: 2.0, 2.1 and T100.
            Assert.IsType<BeijerIX>(DeviceInterface.DetermineDevice("127.0.0.30"));
            Assert.IsType<BeijerIX2Dot1>(DeviceInterface.DetermineDevice("127.0.0.31"));
            Assert.IsType<BeijerT100>(DeviceInterface.DetermineDevice("127.0.0.32"));
        }

        [Theory]
        [InlineData("2.0", DeviceTypes.BEIJER_IX_2_0x)]
        [InlineData("2.1", DeviceTypes.BEIJER_IX_2_1)]
        [InlineData("T100", DeviceTypes.BEIJER_T100)]
        public void BuildsFromItsStoredTypeConnectsAndDisconnects(string model, DeviceTypes type)
        {
            using Panel panel = new Panel("127.0.0.33", model);
            // DeviceFactory builds the class from the given DeviceTypes value, so DeviceType must
            // come back as the same value.
            DeviceInterface device = DeviceInterface.DeviceFactory(type, panel.IP);
            Assert.Equal(type, device.DeviceType);
            Assert.True(device.Connect());
            Assert.True(device.IsConnected);
            device.Disconnect();
            Assert.False(device.IsConnected);
            Assert.False(DeviceInterface.DeviceFactory(type, IPAddress.Parse("127.0.0.39")).Connect());
        }

        [Fact]
        public void ReadsThePanelIdentityAndPairsItWithItsRoaster()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.34 --id R2ABC123");
            using Panel panel = new Panel("127.0.0.35", "2.1");
            BeijerIX2Dot1 ix = (BeijerIX2Dot1)DeviceInterface.DeviceFactory(DeviceTypes.BEIJER_IX_2_1, panel.IP);
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.34"));
            DeviceManager manager = new DeviceManager();
            manager.Devices.Add(ix);
            manager.Devices.Add(roaster);
            manager.AutoGroup();
            BeijerTagInterface.InfoTags info = ix.Modbus.Info;
            Assert.Equal(("R2ABC123", "2.10", "2.1.0", "10020001"), (info.RoasterID.Text, info.HMIVer.Value, info.PLCRevString.Value, info.PLCPartNo.Value));
            // OrderBy(d => d == roaster) sorts false before true, putting the panel first and the
            // roaster second whatever order the group keeps them in.
            Assert.Equal(new DeviceInterface[] { ix, roaster }, manager.GetGroup("R2ABC123").OrderBy(d => d == roaster));
        }

        [Fact]
        public void ListsThePanelFolders()
        {
            using Panel t100 = new Panel("127.0.0.36", "T100"), ix24 = new Panel("127.0.0.37", "2.4");
            // Each Dir method lists one folder under RECIPE; the test expects two files in each
            // listed folder, ten from DirAll and only RECIPE at the top.
            BeijerFTP ftp = new BeijerT100(t100.IP).FTPConn;
            Assert.Equal(new[] { "SAMPLE_1.txt", "SAMPLE_2.txt" }, ftp.DirBaseline().Select(f => f.Name).Order());
            Assert.All(new[] { ftp.DirBurner(), ftp.DirProfile(), ftp.DirSetup(), ftp.DirProducts(), ftp.DirDefault() }, list => Assert.Equal(2, list.Count));
            Assert.Equal(10, ftp.DirAll().Count);
            Assert.Equal(new[] { "RECIPE" }, ftp.RootDirectory());
            // The 2.4 model uses its own FTP class, iXFTP2Dot4, whose DirRecipes2_4 lists its
            // recipes folder.
            Assert.Equal(2, new iXFTP2Dot4(ix24.IP).DirRecipes2_4().Count);
        }

        [Theory]
        [InlineData("2.1")]
        [InlineData("2.4")]
        [InlineData("T100")]
        public void DownloadsAFileAFolderAndTheWholePanel(string model)
        {
            using Panel panel = new Panel("127.0.0.38", model);
            // The backup folder does not belong to the Panel, so the finally block deletes it even
            // when an assert fails.
            DirectoryInfo local = Directory.CreateTempSubdirectory("backup");
            try
            {
                // The 2.4 case builds iXFTP2Dot4 directly, while the T100 and 2.1 cases take the
                // FTPConn of their device class.
                BeijerFTP ftp = model == "2.4" ? new iXFTP2Dot4(panel.IP) : model == "T100" ? new BeijerT100(panel.IP).FTPConn : new BeijerIX2Dot1(panel.IP).FTPConn;
                ftp.LocalDir = local;
                // A name missing on the panel must throw FtpException rather than return false.
                Assert.Throws<FtpException>(() => ftp.DownloadBaseline("MISSING.txt"));
                Assert.True(ftp.DownloadBaseline("SAMPLE_1.txt"));
                // A single download lands under LocalDir at the same relative folder the panel
                // uses, BaselineDirPath.
                Assert.True(File.Exists(Path.Join(local.FullName, ftp.BaselineDirPath, "SAMPLE_1.txt")));
                Assert.True(ftp.DownloadAllProfile());
                Assert.Equal(2, Directory.GetFiles(Path.Join(local.FullName, ftp.ProfileRecipeDirPath)).Length);
                Assert.True(ftp.DownloadAll(local));
                // After DownloadAll the local tree must match the panel's file for file, which
                // shows that the whole RECIPE folder was copied with its layout.
                Assert.Equal(Files(panel.Root), Files(local));
            }
            finally
            {
                local.Delete(true);
            }
        }

        [Theory]
        [InlineData("2.1", "BASELINE", "BURNER/R.lrcp")]
        [InlineData("2.4", "RECIPES", "RECIPES/R.lrcp")]
        public void UploadsAFileAFolderAndRestoresThePanel(string model, string localRecipes, string landsAt)
        {
            using Panel panel = new Panel("127.0.0.39", model);
            DirectoryInfo local = Directory.CreateTempSubdirectory("restore");
            try
            {
                BeijerFTP ftp = model == "2.4" ? new iXFTP2Dot4(panel.IP) : new BeijerIX2Dot1(panel.IP).FTPConn;
                // The local tree looks like a backup: RECIPE/PRODUCTS with one product file, plus
                // a recipe folder named BASELINE for 2.1 and RECIPES for 2.4.
                DirectoryInfo products = local.CreateSubdirectory("RECIPE/PRODUCTS"), recipes = local.CreateSubdirectory("RECIPE/" + localRecipes);
                FileInfo product = new FileInfo(Path.Combine(products.FullName, "P.txt"));
                File.WriteAllText(product.FullName, "products");
                // In the 2.1 case the recipe is saved under BASELINE but must end up in BURNER, so
                // UploadAll is expected to place it by its recipe type rather than by its local
                // folder.
                new LSRRoastRecipe(true) { RecipeType = 2 }.SaveRecipe(new FileInfo(Path.Combine(recipes.FullName, "R.lrcp")));
                // The && skips the File.Exists check when the upload returns false; the file is
                // looked for under BaselineDirPath on the panel side.
                Assert.True(ftp.UploadBaseline(product) && File.Exists(Path.Join(panel.Root.FullName, ftp.BaselineDirPath, "P.txt")));
                // UploadAllSetup sends the whole local folder into the panel's SETUPDIR, whatever
                // the local folder is named.
                Assert.True(ftp.UploadAllSetup(products) && File.Exists(panel.File("SETUPDIR/P.txt")));
                Assert.True(ftp.UploadAll(local));
                Assert.True(File.Exists(panel.File("PRODUCTS/P.txt")));
                // Searching the whole panel tree for R.lrcp checks that the recipe landed exactly
                // once and only at landsAt, relative to RECIPE.
                Assert.Equal(new[] { landsAt }, Directory.GetFiles(panel.Root.FullName, "R.lrcp", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(panel.File(""), f)));
            }
            finally
            {
                local.Delete(true);
            }
        }

        [Fact]
        public void CopiesAPanelFileIntoTheSandbox()
        {
            using Panel panel = new Panel("127.0.0.30", "2.0");
            BeijerFTP ftp = new BeijerIX(panel.IP).FTPConn;
            // The returned path must lie in a SandBox folder under the system temp path and hold
            // the same text as the panel file.
            string local = ftp.Copy2Sandbox("/RECIPE/ROASTP/SAMPLE_2.txt");
            Assert.StartsWith(Path.Combine(Path.GetTempPath(), "SandBox") + Path.DirectorySeparatorChar, local);
            Assert.Equal(File.ReadAllText(panel.File("ROASTP/SAMPLE_2.txt")), File.ReadAllText(local));
            // A folder path is not a file, so null is expected.
            Assert.Null(ftp.Copy2Sandbox("/RECIPE/ROASTP"));
            // Building a new iXFTP for the panel is expected to clear the sandbox, so the file
            // copied above is gone afterwards.
            new iXFTP(panel.IP);
            Assert.False(File.Exists(local));
        }

        [Fact]
        public void MovesOlderRecipesAsFarAsTheMigrationGoes()
        {
            using Panel panel = new Panel("127.0.0.31", "2.0", "BURNER/U.txt", "ROASTP/P.txt");
            BeijerIX ix = new BeijerIX(panel.IP);
            // The migration from 2.0x throws partway; the asserts after it check what was already
            // moved before the throw.
            Assert.Throws<NotSupportedException>(() => ix.Migrate2Latest(DeviceTypes.BEIJER_IX_2_0x));
            // The seeded files from BURNER and ROASTP must now sit directly in RECIPE next to the
            // sample files, and BURNER must be left empty.
            Assert.Equal(new[] { "P.txt", "SAMPLE_1.txt", "SAMPLE_2.txt", "U.txt" }, Directory.GetFiles(panel.File("")).Select(Path.GetFileName).Order());
            Assert.Empty(Directory.GetFiles(panel.File("BURNER")));
        }

        [Fact]
        public void The24PanelIsToldApartAndStopsAtTheOpcLicence()
        {
            using Panel panel = new Panel("127.0.0.32", "2.4");
            // The 2.4 model is told apart here without any OPC connection.
            Assert.Equal(DeviceTypes.BEIJER_IX_2_4, BEIJERDevice.DetermineBeijerType(panel.IP));
            // Building the 2.4 device reaches the Opc.UaFx licence check, and LicenseInfo always
            // reports the licence as expired, so the call throws; the message may sit on an inner
            // exception if the throw is wrapped.
            Exception e = Assert.ThrowsAny<Exception>(() => DeviceInterface.DetermineDevice("127.0.0.32"));
            Assert.Contains("license is expired", (e.InnerException ?? e).Message);
        }
    }
}
