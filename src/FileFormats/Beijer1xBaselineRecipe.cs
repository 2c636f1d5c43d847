/*
 * Reads a CSV recipe export whose header row starts with V5330 and declares 200 words. It stores
 * one temperature word per row until the first zero and turns that curve into an LSRRoastRecipe.
 * FileTypeTestNLoad must fill _recipeWords before Convert runs; apart from the file name, Convert
 * reads nothing else from the file. Convert scales the words by ten and pads them. It then scans
 * the curve in 6-second steps for the tap and end-of-roast points and gives every other recipe
 * field a fixed default. Saving is refused.
 */
using NotVisualBasic.FileIO;
using LSRBeijeriXCFLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace roaster_core.FileFormats
{
    public class Beijer1xBaselineRecipe : LSRLegacyRecipeFiles
    {

        public Beijer1xBaselineRecipe(Stream                  Stream2Open = null,
                                      String                  Path2Stream = null)
               : base(Stream2Open: Stream2Open, 
                      Path2Stream: Path2Stream)
        { }

        protected override void SaveFile(FileInfo fiNew = null)
        {
            throw new NotImplementedException("Saving v1.x Baseline Files is not Supported");
        }

        public override LSRRoastRecipe Convert()
        {
            // Each stored word is multiplied by ten in int arithmetic and narrowed back through
            // Int2Ushort, so 420 becomes 4200.
            List<UInt16> lcurve = new List<UInt16>(_recipeWords).
                Select(r => r * 10).
                ToList().
                ConvertAll(Int2Ushort);
            // Appends 300 zero words after the scaled curve before the array goes to the recipe
            // constructor.
            lcurve.AddRange(new UInt16[300]);
            LSRRoastRecipe Recipe = new LSRRoastRecipe(lcurve.ToArray());

            Recipe.BatchSize = 300;

            Recipe.ColorChangeTime  = "00:00";
            Recipe.FirstCrackTime   = "00:00";
            Recipe.SecondCrackTime  = "00:00";

            int currentDrum = 0;
            TimeSpan EORTime = new TimeSpan();
            TimeSpan TapTime = new TimeSpan();
            UInt16 lastReading = UInt16.MaxValue;
            UInt16 lastGoodReading = 0;
            bool Found = false;

            // Each curve sample is one 6-second step, and currentDrum counts the samples already
            // passed, so (currentDrum - 1) * 6 is the time of the sample before the current one.
            foreach (UInt16 drum in Recipe.RecipeBaselineCurve)
            {
                if (drum <= 0)
                {
                    // At the first zero the roast is taken as ended one step earlier. A zero at
                    // index 101 gives 100 * 6 = 600 s, written as "10:00", and EORTemp is set to
                    // the last non-zero sample.
                    EORTime = new TimeSpan(0, 0, (currentDrum - 1) * 6);
                    Recipe.EORTemp = lastGoodReading;
                    break;
                }
                else
                    lastGoodReading = drum;

                // lastReading starts at UInt16.MaxValue, so the first sample can never count as a
                // rise. It then follows the curve down, and the first sample above it sets TapTime
                // at the previous, lowest sample. For 4000, 3500, 3200, 3300 the rise comes at
                // index 3, giving 2 * 6 = 12 s.
                if (drum - lastReading > 0 && !Found)
                {
                    TapTime = new TimeSpan(0, 0, (currentDrum - 1) * 6);
                    Found = true;
                }
                else
                    lastReading = drum;

                currentDrum++;
            }

            // The mm\:ss pattern shows only the minutes component and the seconds, so whole hours
            // are dropped.
            Recipe.EORTime = EORTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);
            Recipe.TapTime = TapTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);

            Recipe.RoasterID = "Roast Architect";
            if (FileHandle != null)
            {
                string Name = Path.GetFileNameWithoutExtension(FileHandle.Name);
                Recipe.RecipeName = Name;
            }
            else
                Recipe.RecipeName = "Unknown";

            Recipe.RecipeType = 1;

            Recipe.AutoCoolTriggerTemp = 0;
            Recipe.AutoCoolTime = 0;
            Recipe.InitialBurnerSetting = 20;
            Recipe.GreenChargeTemp = 0;
            Recipe.AutoCoolBeforeEOR = 0;
            Recipe.RecipeDateUpdated = DateTime.UtcNow;
            Recipe.RecipeNotes = "";
            return Recipe;
        }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            CsvTextFieldParser csv = new CsvTextFieldParser(passedStream);
            csv.Delimiters = new String[] { "," };
            csv.HasFieldsEnclosedInQuotes = true;

            String[] HeaderRow = csv.ReadFields();
            Boolean DoneMT = false;
            // The marker and the word count are both compared as text, so "200" must appear
            // exactly. A file that fails this check loads nothing and returns false.
            if (HeaderRow != null && HeaderRow.Length == 4
                && HeaderRow[0] == "V5330"
                && HeaderRow[3] == "200")
            {
                _fileTypeCorrect = true;
                _format = LSRFilesBase.LSRFormatTypes.Beijer1xBaselineRecipe;

                // WordCount starts at 200 and drops by one per data row. An END row is skipped
                // only once WordCount is below the stored count, which with a non-zero header word
                // happens from the 101st data row on.
                Int32 WordCount = Int32.Parse(HeaderRow[3]);
                Int32         i = 0;
                // The header's second field is the first curve word. When it is zero nothing is
                // stored for it and DoneMT is set, so every later row stores 0.
                if (UInt16.Parse(HeaderRow[1]) > 0)
                {
                    _recipeWords.Add(UInt16.Parse(HeaderRow[1]));
                    i++;
                }
                else
                {
                    DoneMT = true;
                }
                while (!csv.EndOfData)
                {
                    String[] TestFields = csv.ReadFields();
                    if (TestFields[0] == "END" && WordCount < _recipeWords.Count)
                    {
                        continue;
                    };
                    // Field 1 of each row holds the value. After the first zero every later row
                    // stores 0, however large its value.
                    UInt16 Temp = UInt16.Parse(TestFields[1]);
                    if (Temp > 0 && !DoneMT)
                    {
                        _recipeWords.Add(Temp);
                    }
                    else
                    {
                        _recipeWords.Add(0);
                        DoneMT = true;
                    }
                    WordCount--;
                    i++;
                }
            }

            return _fileTypeCorrect;
        }
    }
}
