/*
 * Loads a CSV burner recipe whose header row starts with V5000 and declares 416 or 206 words,
 * checks the loaded words, and converts them into an LSRRoastRecipe. FileTypeTestNLoad fills
 * _recipeWords and sets _fileTypeCorrect only when the word count and words 99 and 100 pass;
 * Convert depends on that fill. A 416-word file also carries a baseline curve at words 216 to 415,
 * which BaselineExists reports. A 206-word file yields only burner and temperature schedules. Both
 * paths share the tap and end-of-roast scan and a final pass that ties each burner step to its
 * temperature step.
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
    public class Beijer1xBurnerRecipe : LSRLegacyRecipeFiles
    {
        public Beijer1xBurnerRecipe(     Stream Stream2Open = null,
                                         String Path2Stream = null)
               : base(Stream2Open: Stream2Open, 
                      Path2Stream: Path2Stream)
        { }

        protected override void SaveFile(FileInfo fiNew = null)
        {
            throw new NotImplementedException("Saving v1.x Burner Recipe Files is not Supported");
        }

        public Boolean BaselineExists
        { get
            {
                // True once at least 416 words are loaded, the size of a file that carries the
                // baseline curve block.
                return _recipeWords.Count >= 416;
            }
        }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            CsvTextFieldParser csv = new CsvTextFieldParser(passedStream);
            csv.Delimiters = new String[] { "," };
            csv.HasFieldsEnclosedInQuotes = true;

            String[] HeaderRow = csv.ReadFields();
            Boolean DoneMT = false;
            // && binds tighter than ||, so this accepts either a 416 or a 206 header. The format
            // is set here, but _fileTypeCorrect waits for the checks after loading.
            if (HeaderRow != null && HeaderRow.Length == 4
                && HeaderRow[0] == "V5000"
                && HeaderRow[3]=="416"
                || HeaderRow != null && HeaderRow.Length == 4
                && HeaderRow[0] == "V5000"
                && HeaderRow[3] == "206")  //test for 216 splits UW version field... keep to minimal word count test.
            {
                _format = LSRFilesBase.LSRFormatTypes.Beijer1xBurnerRecipe;


                Int32 WordCount = Int32.Parse(HeaderRow[3]);
                Int32 i = 0;
                // The header's second field is stored as word 0 even when it is zero.
                _recipeWords.Add(UInt16.Parse(HeaderRow[1]));
                i++;
                while (!csv.EndOfData)
                {
                    String[] TestFields = csv.ReadFields();
                    // WordCount drops by one per data row, so an END row is skipped only from the
                    // 208th data row on for a 416 header, and from the 103rd for a 206 header.
                    if (TestFields[0] == "END" && WordCount < _recipeWords.Count)
                    {
                        continue;
                    }
                    UInt16 Temp = UInt16.Parse(TestFields[1]);
                    // && binds before ||, so words below index 216 are stored exactly, zeros
                    // included. From index 216 on, the first zero ends the curve and every later
                    // word is stored as 0.
                    if (i < 216 || Temp > 0 && !DoneMT)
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

                // The file is accepted only at exactly the declared size, with word 99 zero and
                // word 100 between 1 and 100. Otherwise false is returned, although _recipeWords
                // stays filled.
                if (_recipeWords.Count == 416 && _recipeWords[99] == 0 && _recipeWords[100] <= 100 && _recipeWords[100] > 0)
                {
                    _fileTypeCorrect = true;
                }
                if (_recipeWords.Count == 206 && _recipeWords[99] == 0 && _recipeWords[100] <= 100 && _recipeWords[100] > 0)
                {
                    _fileTypeCorrect = true;
                }

            }

            return _fileTypeCorrect;
        }

        public override LSRRoastRecipe Convert()
        {

            // Stays null for any word count other than 416 or 206, so the first property
            // assignment below throws if Convert runs without a valid load.
            LSRBeijeriXCFLib.LSRRoastRecipe Recipe = null;
            if (_recipeWords.Count == 416)
            {
                // Builds one 500-word array from four parts. It holds the 200 baseline words from
                // index 216 times ten, then 48 unscaled words from index 102 plus two zeros, then
                // 48 words from index 2 times ten plus two zeros, then 200 zeros.
                List<UInt16> lcurve = new List<UInt16>(_recipeWords.GetRange(216, 200)).
                    Select(r => r * 10).
                    ToList().
                    ConvertAll(Int2Ushort);
                List<UInt16> curvelist = _recipeWords.GetRange(102, 48);
                curvelist.Add(0);
                curvelist.Add(0);

                List<UInt16> heatlist = new List<UInt16>(_recipeWords.GetRange(2, 48)).
                    Select(r => r * 10).
                    ToList().
                    ConvertAll(Int2Ushort);
                heatlist.Add(0);
                heatlist.Add(0);

                lcurve.AddRange(curvelist);
                lcurve.AddRange(heatlist);
                lcurve.AddRange(new UInt16[200]);


                Recipe = new LSRBeijeriXCFLib.LSRRoastRecipe(lcurve.ToArray());
                // Word 213 is first crack in minutes. For example, 9 gives 540 s. When it is zero,
                // the "00:00" assignment below applies.
                if (_recipeWords[213] > 0)
                {
                    TimeSpan FirstCrackTime = new TimeSpan(0, 0, _recipeWords[213] * 60);
                    Recipe.FirstCrackTime = FirstCrackTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);
                }
            }
            else if (_recipeWords.Count == 206)
            {
                Recipe = new LSRRoastRecipe(true);

                // With no baseline, two 50-entry lists are set by name: words 102 to 149 unscaled
                // as the burner schedule, and words 2 to 49 times ten as the temperature schedule.
                // GetRange returns a new list, so the added zeros do not touch _recipeWords.
                Recipe.RecipeBurnerSchedule = _recipeWords.GetRange(102, 48);
                Recipe.RecipeBurnerSchedule.Add(0);
                Recipe.RecipeBurnerSchedule.Add(0);

                Recipe.TemperatureSchedule = new List<UInt16>(_recipeWords.GetRange(2, 48)).
                    Select(r => r * 10).
                    ToList().
                    ConvertAll(Int2Ushort);
                Recipe.TemperatureSchedule.Add(0);
                Recipe.TemperatureSchedule.Add(0);
            }



            Recipe.BatchSize = 300;

            Recipe.ColorChangeTime = "00:00";
            // Keeps the first-crack time set from word 213 in the 416 path; every other case gets
            // "00:00".
            if (_recipeWords.Count != 416 || _recipeWords[213] == 0)
                Recipe.FirstCrackTime = "00:00";
            Recipe.SecondCrackTime = "00:00";


            int currentDrum = 0;
            TimeSpan EORTime = new TimeSpan();
            TimeSpan TapTime = new TimeSpan();
            UInt16 lastReading = UInt16.MaxValue;
            Boolean Found = false;

            // Runs the same 6-second step scan as the baseline format, but here EORTemp is taken
            // from word 200 instead of the last curve sample.
            foreach (UInt16 drum in Recipe.RecipeBaselineCurve)
            {
                if (drum <= 0)
                {
                    EORTime = new TimeSpan(0, 0, (currentDrum - 1) * 6);
                    break;
                }
                if (drum - lastReading > 0 && !Found)
                {
                    TapTime = new TimeSpan(0, 0, (currentDrum - 1) * 6);
                    Found = true;
                }
                else
                    lastReading = drum;

                currentDrum++;
            }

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

            // Word 200 is scaled by ten, so 420 gives 4200. The UInt16 cast wraps any product
            // above 65535.
            Recipe.EORTemp = (UInt16)(_recipeWords[200] * 10);

            // Loading already required word 100 to be between 1 and 100, so this clamp in practice
            // lifts 1 to 19 up to 20.
            Recipe.InitialBurnerSetting = Math.Min(Math.Max(_recipeWords[100], (UInt16)20), (UInt16)100);

            // Word 0 times ten is capped at 6500, so 700 gives 7000, stored as 6500.
            Recipe.GreenChargeTemp = (UInt16)Math.Min(Math.Max(_recipeWords[0] * 10, 0), (UInt16)6500);

            Recipe.RecipeType = 2;

            Recipe.AutoCoolTriggerTemp = (UInt16)(_recipeWords[201] * 10);
            // Word 202 is multiplied by 60, so 3 gives 180. A non-zero result sets
            // AutoCoolBeforeEOR; otherwise the recipe's own value stands.
            Recipe.AutoCoolTime = (UInt16)(_recipeWords[202] * 60);
            if (Recipe.AutoCoolTime > 0)
            {
                Recipe.AutoCoolBeforeEOR = 1;
            }

            // The loop runs over the temperature schedule's length, so the burner schedule must be
            // at least as long. In the 206 path both have 50 entries.
            for (int i = 0; i < Recipe.TemperatureSchedule.Count; i++)
            {
                // A step with a temperature needs a burner value of at least 20, and a step
                // without one gets burner 0. Temperature 3800 with burner 10 gives 20; temperature
                // 0 with burner 45 gives 0.
                if (Recipe.TemperatureSchedule[i] > 0 && Recipe.RecipeBurnerSchedule[i] < 20)
                    Recipe.RecipeBurnerSchedule[i] = 20;
                if (Recipe.TemperatureSchedule[i] == 0)
                    Recipe.RecipeBurnerSchedule[i] = 0;
                // Temperatures above 5000 are cut to 5000 and their burner raised to at least 20.
                // Non-zero steps within range clamp the burner to 20..100, so 130 becomes 100.
                if (Recipe.TemperatureSchedule[i] < 0 || Recipe.TemperatureSchedule[i] > 5000)
                {
                    Recipe.TemperatureSchedule[i] = (UInt16)Math.Max(Math.Min((int)Recipe.TemperatureSchedule[i], 5000), 1);
                    if (Recipe.RecipeBurnerSchedule[i] < 20)
                        Recipe.RecipeBurnerSchedule[i] = 20;
                }
                else if (Recipe.TemperatureSchedule[i] > 0)
                    Recipe.RecipeBurnerSchedule[i] = (UInt16)Math.Max(Math.Min((int)Recipe.RecipeBurnerSchedule[i], 100), 20);
            }
            return Recipe;
        }

    }
}
