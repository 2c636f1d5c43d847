/*
 * Writes configs, recipes, product lists, licence files, pass-through files and e-mail logs into a
 * temporary folder, then reads them back through RalrinorDataFileManager.DetectFile or the
 * manager's folder loading to check the detected type and the values kept. xUnit builds a new
 * instance of the class for each test, so every test gets its own _dir, and Dispose deletes it
 * afterwards. At, Write and Write1x build paths and files inside _dir. Write1x and Curve make 1.x
 * word files whose values the conversion test then finds again in the 2.x recipes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LSRBeijeriXCFLib;
using roaster_core.FileFormats;
using roaster_core.Managers;
using Xunit;

namespace roaster_core.Tests
{
    /// <summary>
    /// Data files (configs, recipes, products, licences, e-mail logs) written into a temp folder.
    /// </summary>
    public class DataFileTests : IDisposable
    {
        private readonly DirectoryInfo _dir = Directory.CreateTempSubdirectory("datafiles_");

        public void Dispose()
        {
            _dir.Delete(true);
        }

        /// <summary>
        /// Only builds the FileInfo; the file need not exist, which the missing-file check relies
        /// on.
        /// </summary>
        private FileInfo At(string name)
        {
            return new FileInfo(Path.Combine(_dir.FullName, name));
        }

        /// <summary>
        /// Parent folders are created first, so names such as "sub/c.txt" and "nested/deep.csv"
        /// work.
        /// </summary>
        private FileInfo Write(string name, string text)
        {
            FileInfo file = At(name);
            Directory.CreateDirectory(file.DirectoryName);
            File.WriteAllText(file.FullName, text);
            return file;
        }

        /// <summary>
        /// A 1.x word file: header "head,w0,X,count", then one "Vn,wn,X,1" row per word.
        /// </summary>
        private FileInfo Write1x(string name, string head, int count, Func<int, int> word)
        {
            // With head "V5330", count 3 and Curve this writes "V5330,400,X,3", "V1,390,X,1",
            // "V2,380,X,1" and then the END row, so count is the total number of words, word 0
            // included.
            StringBuilder sb = new StringBuilder(head + "," + word(0) + ",X," + count + "\n");
            for (int i = 1; i < count; i++)
            {
                sb.Append("V" + i + "," + word(i) + ",X,1\n");
            }
            return Write(name, sb.Append("END,0,X,0\n").ToString());
        }

        /// <summary>
        /// A baseline in whole degrees F, 6 s apart: falls to its turning point, rises to 390, ends after 101 points.
        /// </summary>
        private static int Curve(int k)
        {
            // Traced: k=0 gives 400, k=9 gives 310, k=10 gives 300 (the turning point), k=100
            // gives 390, and every k above 100 gives 0. Point 100 falls at 600 s, or 10:00, which
            // is why baselines from it end at 10:00 and 3900 in tenths.
            return k < 10 ? 400 - 10 * k : k <= 100 ? 290 + k : 0;
        }

        /// <summary>
        /// A T100 config in four-column rows ending in END; the merge test expects TSBMaxTmp 4500,
        /// DrpGreenTmr 300 and AutoEmail true to come out of it.
        /// </summary>
        private const string T100Config = "Y41,1,BI,1\nV1506,450,V,1\nV1532,3,V,1\nC237,0,BI,1\nNAME,ROASTER,ST,8\nEND,,,\n";

        [Fact]
        public void ManagerLoadsFolderTracksEventsReplacesAndCloses()
        {
            // The folder gets three kinds of file: a 2.1 config, a product list and a plain text
            // file in a subfolder, which LoadDirectory must also find.
            new LSRRoasterConfig2_1().LSR_SaveConfig(At("a.lcfg"));
            new LSRRoasterProducts { ProductNames = { "Kenya" } }.LSR_SaveProdList(At("b.lprd").FullName);
            Write("sub/c.txt", "text");
            RalrinorDataFileManager manager = new RalrinorDataFileManager();
            int listChanges = 0, fileChanges = 0;
            manager.FileListChanged += (s, m) => listChanges++;
            manager.FileChanged += (s, f) => fileChanges++;

            manager.LoadDirectory(_dir);
            Assert.Equal(3, manager.Files.Count);
            LSR2_1Configs config = Assert.Single(manager.Files.OfType<LSR2_1Configs>());
            Assert.Single(manager.Files.OfType<LSR2xProduct>());
            Assert.Single(manager.Files.OfType<LSRFileUnknown>());
            config.IsOpen = true;
            // Opening a managed file raises FileChanged once.
            Assert.Equal(1, fileChanges);

            LSR2_1Configs copy = new LSR2_1Configs(config);
            int at = manager.Files.IndexOf(config);
            Assert.True(manager.ReplaceFile(config, copy));
            // The copy takes the replaced file's index, and the old object no longer raises
            // FileChanged once it is out of the list.
            Assert.Same(copy, manager[at]);
            config.IsOpen = false;
            Assert.Equal(1, fileChanges);
            copy.Close();
            // Closing the copy drops it from Files, leaving two.
            Assert.Equal(2, manager.Files.Count);
            // listChanges counts every FileListChanged since the handler was added, including
            // those from loading, replacing and closing.
            Assert.Equal(5, listChanges);

            LSRFilesBase refused = null;
            manager.NotifyUnsupported += (s, f) => refused = f;
            // Files the manager can open go to RequestFileOpenDispatch, which opens them here;
            // unsupported files are passed to NotifyUnsupported instead.
            manager.RequestFileOpenDispatch += f => f.IsOpen = true;
            Assert.IsType<LSRFileUnknown>(manager.DetectAndRequestFileOpen(At("sub/c.txt")));
            Assert.IsType<LSRFileUnknown>(refused);
            Assert.IsType<LSR2xProduct>(manager.DetectAndRequestFileOpen(At("b.lprd")));
            // Opening b.lprd brings the list back to three files.
            Assert.Equal(3, manager.Files.Count);
            // A path that does not exist gives null, not LSRFileUnknown.
            Assert.Null(RalrinorDataFileManager.DetectFile(At("missing.lcfg")));
        }

        [Fact]
        public void ConfigsEditThroughWrappersSaveAndLoadAgain()
        {
            // Each config version is edited through its Configs_wr wrapper and saved to a file of
            // its own.
            LSR2_0xConfigs c20 = new LSR2_0xConfigs();
            c20.Configs_wr.TSBMaxTmp = 4500;
            LSR2_1Configs c21 = new LSR2_1Configs();
            c21.Configs_wr.DrumSpeed = 55;
            LSR2_4Configs c24 = new LSR2_4Configs();
            c24.Configs_wr.IdlCABMxCnt = 4095;
            c24.Configs_wr.IdlCIRMxCnt = 3000;
            c20.Save(At("20.lcfg"));
            c21.Save(At("21.lcfg"));
            c24.Save(At("24.lcfg"));

            // DetectFile must tell the three versions apart from their saved files and return the
            // edited values.
            Assert.Equal(4500, Assert.IsType<LSR2_0xConfigs>(RalrinorDataFileManager.DetectFile(At("20.lcfg"))).Configs_wr.TSBMaxTmp);
            Assert.Equal(55, Assert.IsType<LSR2_1Configs>(RalrinorDataFileManager.DetectFile(At("21.lcfg"))).Configs_wr.DrumSpeed);
            ConfigWrapper2_4 w24 = Assert.IsType<LSR2_4Configs>(RalrinorDataFileManager.DetectFile(At("24.lcfg"))).Configs_wr;
            Assert.Equal(4095, w24.IdlCABMxCnt);
            Assert.Equal(3000, w24.IdlCIRMxCnt);
            // TryParse works on the JSON text alone and yields the matching config class; it
            // returns false for an object with no $type and for cut-off JSON.
            Assert.True(LSR2xConfigsBase.TryParse(File.ReadAllText(At("24.lcfg").FullName), out ILSRRoasterConfig parsed));
            Assert.IsType<LSRRoasterConfig2_4>(parsed);
            Assert.False(LSR2xConfigsBase.TryParse("{}", out parsed));
            Assert.False(LSR2xConfigsBase.TryParse("{\"$type\":\"LSRRoasterConfig2_1\",", out parsed));
        }

        [Fact]
        public void WrapperMakeMethodsChangeWhatTheGridShows()
        {
            object[] wrappers = { new LSR2_0xConfigs().Configs_wr, new LSR2_1Configs().Configs_wr, new LSR2_4Configs().Configs_wr };
            // dynamic lets one loop call the Make methods on three wrapper types that share no
            // shown base type.
            foreach (dynamic wrapper in wrappers)
            {
                // The descriptor is fetched once before the Make calls, so the asserts rely on
                // that same descriptor reflecting each change; ACCABMax starts hidden.
                PropertyDescriptor acMax = TypeDescriptor.GetProperties(wrapper.GetType())["ACCABMax"];
                Assert.False(acMax.IsBrowsable);
                wrapper.MakeAllBrowsable();
                wrapper.MakeAllEditable();
                Assert.True(acMax.IsBrowsable);
                Assert.False(acMax.IsReadOnly);
                wrapper.MakeAllNotEditable();
                Assert.True(acMax.IsReadOnly);
            }
        }

        [Fact]
        public void EmbeddedDefaultConfigsListExportAndLoad()
        {
            // Two embedded defaults are expected; exporting writes one by name into _dir, and an
            // unknown name returns false.
            Assert.Equal(2, LSR2xConfigsBase.Get2xEmbeddedConfigNames().Count);
            Assert.True(LSR2xConfigsBase.ExportEmbeddedFile("DEFAULT CONFIG 2_1.lcfg", _dir));
            Assert.IsType<LSR2_1Configs>(RalrinorDataFileManager.DetectFile(At("DEFAULT CONFIG 2_1.lcfg")));
            Assert.False(LSR2xConfigsBase.ExportEmbeddedFile("NONE 2_9.lcfg", _dir));
            RalrinorDataFileManager manager = new RalrinorDataFileManager();
            // A new manager exposes the embedded defaults through ConfigFiles under short names.
            Assert.IsType<LSR2_0xConfigs>(manager.ConfigFiles["2_0x.lcfg"]);
            Assert.IsType<LSR2_1Configs>(manager.ConfigFiles["2_1.lcfg"]);
        }

        [Fact]
        public void T100ConfigConvertsAndMergesInto2x()
        {
            Beijer1xConfig t100 = Assert.IsType<Beijer1xConfig>(RalrinorDataFileManager.DetectFile(Write("T100.csv", T100Config)));
            // LSR1_xConfigs_2xMasq presents the 1.x T100 config as a 2.x one so that Merge can
            // take its values.
            LSR1_xConfigs_2xMasq masq = new LSR1_xConfigs_2xMasq(t100);
            LSR2_0xConfigs c20 = new LSR2_0xConfigs();
            c20.Merge(masq);
            c20.Save(At("T100.lcfg"));
            LSRRoasterConfig2_0x loaded = Assert.IsType<LSR2_0xConfigs>(RalrinorDataFileManager.DetectFile(At("T100.lcfg"))).CF_File;
            Assert.Equal(4500, loaded.TSBMaxTmp);
            Assert.Equal(300, loaded.DrpGreenTmr);
            Assert.True(loaded.AutoEmail);

            LSR2_4Configs c24 = new LSR2_4Configs();
            c24.Merge(masq);
            Assert.Equal(4500, c24.JSONFile.TSBMaxTmp);
            // Merging into 2.4 also stamps ObjectRev as "2.4".
            Assert.Equal("2.4", c24.JSONFile.ObjectRev);
            LSR2_1Configs c21 = new LSR2_1Configs();
            c21.Merge(c20);
            Assert.Equal(300, c21.CF_File.DrpGreenTmr);
            // Merging works from 2.0x into 2.1 but not back: merging a 2.1 into a 2.0x must throw.
            Assert.ThrowsAny<Exception>(() => c20.Merge(c21));
        }

        [Fact]
        public void RecipeKeepsMetricsNotesAndAnnotationsAcrossSaveAndClone()
        {
            // 500 words of Curve in tenths of a degree: points 0 to 100 carry the curve (3900 at
            // point 100), and the rest are 0.
            ushort[] words = Enumerable.Range(0, 500).Select(k => (ushort)(Curve(k) * 10)).ToArray();
            new LSRRoastRecipe(words) { EORTime = "10:00", EORTemp = 3900, FirstCrackTime = "08:00" }.SaveRecipe(At("r.lrcp"));

            Recipe2XBase recipe = Assert.IsType<Recipe2XBase>(RalrinorDataFileManager.DetectFile(At("r.lrcp")));
            // The first crack time set before saving makes the loaded notes show their
            // FirstCrackAnnotation.
            Assert.True(recipe.RecipeNotes.FirstCrackAnnotation.Visible);
            recipe.RecipeNotes.Annotations.Add(new ColorChangeAnnotation("CC"));
            // Save writes back to the file the recipe was loaded from, and the added annotation
            // must survive the reload.
            recipe.Save();
            Recipe2XBase again = Assert.IsType<Recipe2XBase>(RalrinorDataFileManager.DetectFile(At("r.lrcp")));
            Assert.Equal("10:00", again.Recipe.EORTime);
            Assert.Equal(3900, again.Recipe.EORTemp);
            Assert.Equal("08:00", again.Recipe.FirstCrackTime);
            // TapTime is never set in this test, yet it must not read 00:00 after the round trip.
            Assert.NotEqual("00:00", again.Recipe.TapTime);
            Assert.Equal(AnnotationType.COLOR_CHANGE, Assert.Single(again.RecipeNotes.Annotations).RAType);

            // The clone saves to a new path with the same recipe values.
            Recipe2XBase.Clone(again).Save(At("clone.lrcp"));
            Assert.Equal("10:00", Assert.IsType<Recipe2XBase>(RalrinorDataFileManager.DetectFile(At("clone.lrcp"))).Recipe.EORTime);
            // The .lrcp extension alone is not enough: text that does not parse is LSRFileUnknown.
            Assert.IsType<LSRFileUnknown>(RalrinorDataFileManager.DetectFile(Write("bad.lrcp", "not a recipe")));
        }

        [Fact]
        public void RecipeFactoryGivesTheExampleRecipes()
        {
            // Each example keeps the end of roast its notes find on its baseline curve; the ends
            // rise from light to extra dark.
            double[] ends = new[] { RecipeFactory.CreateLightRoast(), RecipeFactory.CreateMediumRoast(),
                RecipeFactory.CreateDarkRoast(), RecipeFactory.CreateExtraDarkRoast() }.Select(example =>
            {
                Recipe2XRoastNotes notes = example.RecipeNotes;
                // Interpolating the baseline at the roast-end time must give the stored roast-end
                // temperature to one decimal place, and EORTemp in tenths must match it.
                Assert.Equal(notes.RoastEnd.Fiducial.ResultValue, notes.PointsInterpolate(notes.RoastEnd.Fiducial.Time), 1);
                Assert.Equal(example.Recipe.EORTemp / 10.0, notes.RoastEnd.Fiducial.ResultValue, 1);
                return notes.RoastEnd.Fiducial.ResultValue;
            }).ToArray();
            // Distinct then OrderBy equals the original array only if the four ends all differ and
            // already rise.
            Assert.Equal(ends.Distinct().OrderBy(t => t), ends);
            // A recipe without a baseline curve saves and loads again.
            RecipeFactory.CreateProfileAnchorRecipe().Save(At("blank.lrcp"));
            Assert.IsType<Recipe2XBase>(RalrinorDataFileManager.DetectFile(At("blank.lrcp")));
        }

        [Fact]
        public void ConvertDirectoryTurns1xRecipesAndProductsInto2xFilesOnce()
        {
            Write1x("base.csv", "V5330", 200, Curve);
            // Burner and profile files hold 416 words, with the baseline curve starting at word
            // 216; they differ in words 99 and 100 and in the words below 216, and that is what
            // must make them convert to different recipe types.
            Write1x("burner.csv", "V5000", 416, i => i == 100 ? 50 : i == 99 ? 0 : i >= 216 ? Curve(i - 216) : i < 50 ? 350 : 30);
            Write1x("profile.csv", "V5000", 416, i => i >= 216 ? Curve(i - 216) : i == 99 ? 5 : 20);
            Write1x("nested/deep.csv", "V5330", 200, Curve);
            // The T100 config sits in the same folder, so the conversion must tell it apart from
            // the recipe files.
            Write("T100.csv", T100Config);
            RalrinorDataFileManager manager = new RalrinorDataFileManager();

            // With false the 1.x sources stay in place (base.csv still exists). Four files
            // convert, including nested/deep.csv from a subfolder, while the T100 config stays as
            // a Beijer1xConfig in Files.
            var messages = manager.ConvertDirectory(_dir, false);
            Assert.Equal(4, messages.Count(m => m.StartsWith("Converted")));
            Assert.True(At("base.csv").Exists);
            Assert.Single(manager.Files.OfType<Beijer1xConfig>());
            Recipe2XBase Load(string name) => Assert.IsType<Recipe2XBase>(RalrinorDataFileManager.DetectFile(At(name)));
            // The V5330 file becomes type 1, and its curve ends at point 100, which is 600 s,
            // hence 10:00.
            Assert.Equal(1, Load("base.lrcp").Recipe.RecipeType);
            Assert.Equal("10:00", Load("base.lrcp").Recipe.EORTime);
            Assert.Equal((ushort)DataRecipe.RECIPE_TYPE.RECIPE_BURNER_VARIABLE, Load("burner.lrcp").Recipe.RecipeType);
            Assert.Equal(3, Load("profile.lrcp").Recipe.RecipeType);
            // Word 213 is first crack in minutes: 30 in the burner file, 20 in the profile.
            Assert.Equal(("30:00", "20:00"), (Load("burner.lrcp").Recipe.FirstCrackTime, Load("profile.lrcp").Recipe.FirstCrackTime));
            // Curve's point 100 is 390, kept in tenths as 3900.
            Assert.Equal(3900, Load("nested/deep.lrcp").Recipe.EORTemp);

            // The call with its default argument removes the source after converting, so deep.csv
            // is gone.
            manager.ConvertDirectory(new DirectoryInfo(At("nested").FullName));
            Assert.False(At("nested/deep.csv").Exists);
        }

        [Fact]
        public void ProductCsvBecomes2xProductList()
        {
            FileInfo csv = Write("beans.csv", "C225,,BI,1\nX202,Colombia,ST,20\nX203,Kenya,ST,20\nEND,,,\n");
            Beijer1xProducts old = Assert.IsType<Beijer1xProducts>(RalrinorDataFileManager.DetectFile(csv));
            new LSR2xProduct(old).Save(At("beans.lprd"));
            LSR2xProduct products = Assert.IsType<LSR2xProduct>(RalrinorDataFileManager.DetectFile(At("beans.lprd")));
            // The names keep their CSV order in the 2.x list.
            Assert.Equal(new[] { "Colombia", "Kenya" }, products.ScreenProducts.ProductNames);
        }

        [Fact]
        public void LicenceFileIsRefusedByTheLicenceCheck()
        {
            FileInfo file = Write("roaster.llic", "LICENCE-TEXT");
            // The .llic text is not a valid licence, so DetectFile gives LSRFileUnknown.
            Assert.IsType<LSRFileUnknown>(RalrinorDataFileManager.DetectFile(file));
            using FileStream stream = file.OpenRead();
            // Reading the same file directly as LSR2_LicenseFile still reports the licence format,
            // but it fails the file type, validity and OPC feature checks.
            LSR2_LicenseFile licence = new LSR2_LicenseFile(stream);
            Assert.Equal(LSRFilesBase.LSRFormatTypes.LSRLicenseFormat, licence.Format);
            Assert.False(licence.FileTypeOk);
            Assert.False(licence.IsValid);
            Assert.False(licence.OPCFeatureIsValid());
        }

        [Fact]
        public void PassThroughFilesAreKeptByName()
        {
            LSRFilesBase backup = RalrinorDataFileManager.DetectFile(Write("save.LZIP", "zip"));
            LSRFilesBase plc = RalrinorDataFileManager.DetectFile(Write("prog.dli", "plc"));
            // Backup (.LZIP) and PLC (.dli) files are kept as they are under their own format
            // types.
            Assert.Equal(LSRFilesBase.LSRFormatTypes.LSRBackupFormat, Assert.IsType<LSRBackupFormat>(backup).Format);
            Assert.Equal(LSRFilesBase.LSRFormatTypes.LSRPLCFileFormat, Assert.IsType<LSRPLCFileFormat>(plc).Format);
            // A backup file refuses Save with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => backup.Save());
            // .lcfp is not among the extensions that pass through.
            Assert.IsType<LSRFileUnknown>(RalrinorDataFileManager.DetectFile(Write("x.lcfp", "?")));
            backup.Close();
            plc.Close();
        }

        [Fact]
        public void EmailCsvsGiveTimeSeriesAndRateOfRise()
        {
            // 40 samples, 6 s apart, with the bean temperature rising 3 F per sample, which is 30
            // F per minute. The 2.x rows carry an index and a timestamp, with the bean in tenths;
            // the 1.x rows carry separate date and time columns, with the bean in whole degrees.
            DateTime start = new DateTime(2024, 1, 2, 10, 0, 0);
            StringBuilder v2 = new StringBuilder(), v1 = new StringBuilder();
            for (int i = 0; i < 40; i++)
            {
                DateTime t = start.AddSeconds(6 * i);
                int bean = 300 + 3 * i;
                v2.Append(string.Join(",", i + 1, t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), 1, 6 * i,
                    4200, 5000, bean * 10, i == 0 ? -150 : 300, 5000, 4000, 6000, 3500, 0, 2, 0, 0, i > 30 ? 1 : 0, 0)).Append('\n');
                v1.Append(string.Join(",", t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), t.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                    1, 6 * i, 420, 50, bean, 350, 500, 400, 350, 0, 0, 1, 0, 600)).Append('\n');
            }

            LSREmail2xFormat log2 = Assert.IsType<LSREmail2xFormat>(RalrinorDataFileManager.DetectFile(Write("roast2.csv", v2.ToString())));
            Assert.Equal(40, log2.BeanTemps.AllSamples.Count);
            // Sample 0's bean value of 3000 tenths reads back as 300.0.
            Assert.Equal(300.0, log2.BeanTemps.AllSamples[0].ResultValue);
            // The last time, 6 × 39 = 234 s, is 3.9 min, so RoastTimes is in minutes.
            Assert.Equal(3.9, log2.RoastTimes.AllSamples.Last(), 6);
            Assert.NotEmpty(log2.BeanTempsRoR.AllSamples);
            // By sample 5 the raw rate of rise must show the steady 3 F per 6 s as 30 per minute.
            Assert.Equal(30.0, log2.BeanTempsRawRoR.AllSamples[5].ResultValue, 3);
            Assert.True(log2.IsBurnerRecipeMode.AllSamples[0].ResultValue);
            Assert.False(log2.RecordedBeanTempsRoR.DataInvalid);

            BeijerEmail1xFormat log1 = Assert.IsType<BeijerEmail1xFormat>(RalrinorDataFileManager.DetectFile(Write("roast1.csv", v1.ToString())));
            // The separate date and time columns are joined into Times, with sample 1 falling 6 s
            // after the start.
            Assert.Equal(start.AddSeconds(6), log1.Times[1]);
            // The last 1.x column, 600 in every row, must come out as the stack temperature.
            Assert.Equal(600.0, log1.StackTemps.AllSamples[0].ResultValue);
            Assert.NotEmpty(log1.BeanTempsRoR.AllSamples);
        }
    }
}
