using LSRBeijeriXCFLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using NotVisualBasic.FileIO;

using RalrinorLoggingStatic;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Loads and parses legacy (v1.x HMI) recipe files. 
    /// Bean temperatures may be stored as temperature or ROR.
    /// The type of file is determined using content, not filename. 
    /// </summary>
    public class Beijer1xProfileRecipe : LSRLegacyRecipeFiles
    {
        public Beijer1xProfileRecipe(Stream Stream2Open = null, string Path2Stream = null) : base(Stream2Open, Path2Stream){}
        protected override void SaveFile(FileInfo fiNew = null)
        {
            throw new NotImplementedException("Saving v1.x Profile Recipe Files is not Supported");
        }

        /// <summary>
        /// Tries to load a file as a profile recipe.
        /// </summary>
        /// <param name="passedStream">File to load</param>
        /// <returns>File is correct type and able to be read</returns>
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            CsvTextFieldParser legacyFile = new CsvTextFieldParser(passedStream);
            legacyFile.Delimiters = new string[] { "," };
            // Lets a quoted field contain commas.
            legacyFile.HasFieldsEnclosedInQuotes = true;

            string[] words = legacyFile.ReadFields();
            bool sentinelFound = false; //Once we have found a sentinel, don't look any more and just zero the remaining words...

            // Signature row: exactly four fields, V5000 first and 416 last. Its second field is
            // the batch weight.
            if (words != null && words.Length == 4 && words[0] == "V5000" && words[3] == "416") //F_RR_Recipe_FLAG
            {
                _fileTypeCorrect = true;
                _format = LSRFilesBase.LSRFormatTypes.Beijer1xProfileRecipe;

                // Always 416 here, since the signature requires it.
                int wordsInFile = int.Parse(words[3]);  //The size of the file is indicated second word of the csv file...
                int wordsLoaded = 0;

                // add batch weight
                _recipeWords.Add(ushort.Parse(words[1]));
                wordsLoaded++;

                // add greenTimeTempEntry (ignored for beta releases)
                wordsLoaded++;

                while (!legacyFile.EndOfData)
                {
                    words = legacyFile.ReadFields();

                    if (words[0] != "END" || (wordsInFile >= _recipeWords.Count))
                    {
                        // ushort.Parse throws on a non-numeric or out-of-range value. Nothing here
                        // catches it, so it leaves this method.
                        ushort val = (ushort.Parse(words[1]));


                        //The start of the burner points should be right after the legacy config and setup words - after about word 216
                        if ((wordsLoaded >= 216) && ((val == 0) || sentinelFound))
                        {
                            // Once set, every later word is stored as 0, nonzero or not, so the
                            // list still reaches full length.
                            _recipeWords.Add(0);

                            //Earlier version of the HMI had a bug where they would save 600+ points to the profile file even if they weren't all used.
                            //The extra values are usually set to 0xFFFF for some reason, which gets really confused with all the casting.
                            //We know that 0 will never be a valid burner setting, so this means the end of the file should be assumed.
                            //We just need to zero the remaining words in the file and move on.
                            sentinelFound = true;
                        }
                        else
                        {
                            _recipeWords.Add(val);
                        }

                        wordsInFile--;
                        wordsLoaded++;
                    }
                }

                //There is a concept of a "batch weight" in the HMI Recipe that we need to investigate. - Still unclear on how this works in the HMI if this is actually used.

                if (_recipeWords.Count == 416)
                {
                    //Checking on the 100th word seems to be legit, since there is a hole in the data structure there anyway.
                    //Profiles with more than 100 degC ROR (10 degC/Sec ROR) are probably garbage, and should be caught and fixed by this function.
                    if (_recipeWords[99] != 0 || _recipeWords[100] > 100 || _recipeWords[100] <= 0)
                    {
                        _fileTypeCorrect = true;
                    }
                }
            }

            // Decided by the signature row alone. Body length is checked only in Convert.
            return _fileTypeCorrect;
        }

        /// <summary>
        /// Returns null unless there are exactly 416 words and at least one nonzero point in words
        /// 216 to 415.
        /// </summary>
        public override LSRBeijeriXCFLib.LSRRoastRecipe Convert()
        {
            //Seems like the HMI will not accept any profile that is NOT 416 long.
            //I expect there are scenarios where this conversion does NOT work.
            if (_recipeWords.Count == 416)
            {
                //Need to convert this to a list of ints, so that 0xffff will go to a signed int to avoid overflows.
                //The 1x OIT HMI stores the ROR values at a factor of 10 too low. While this is correct for the HMI v1.X, it doesn't work with future versions.
                //The Beijer v2 HMI shows the MCU as the place where this component of the file comes from, so this should work but has not been tested.
                var profile = (_recipeWords.GetRange(216, 200).Select(r => r * 10).ToList()).ConvertAll(LSRLegacyRecipeFiles.Int2Ushort);

                //Check the first 200 points - if all the temperature values are zero - perhaps it made sense to treat this as an empty profile and just throw out attempt to convert.
                ushort recipemax = profile.Max();
                // Each point was multiplied by 10 as an int before Int2Ushort, so 45 became 450.
                // All zeros means an empty profile.
                if (recipemax <= 0) { return null; }

                List<ushort> LSR2Profile = new List<ushort>(profile);
                // 200 points plus 300 zeros gives the 500-point array passed below.
                LSR2Profile.AddRange(new ushort[300]); //Add the remaining 300 points, Since both odd and even would just be constant ROR.

                LSRRoastRecipe source = new LSRRoastRecipe(LSR2Profile.ToArray());

                //Copy over the tag info - the 1.x HMI keeps these all separate, but they are more logically group in the v2+ HMI
                //Add to the burner curve for the EOR, since the legacy files only set this to zero, which kills the profile FF graph.

                source.EORTemp = (ushort)this._recipeWords[200];  //The 1.x HMI actually stores this as the EOR ROR, but the ROR calculations must be wrong since this is almost always skipped over.
                // Stored ten times smaller, so 30 becomes 300. The ushort cast wraps instead of
                // throwing in the default unchecked context.
                source.AutoCoolTriggerTemp = (ushort)(_recipeWords[201] * 10);
                source.AutoCoolTime = (ushort)(_recipeWords[202] * 60); //This is stored in the legacy file as minutes, not seconds.
                if (source.AutoCoolTime > 0) { source.AutoCoolBeforeEOR = (ushort)1; }
                source.InitialBurnerSetting = _recipeWords[204];

                //This was obtained from a 1.x file 20191219 resource files
                source.RecipeType = 3;

                if (_recipeWords[213] > 0)
                {
                    TimeSpan rotationTime = new TimeSpan(0, 0, _recipeWords[213] * 60);
                    source.FirstCrackTime = rotationTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);
                }

                //Take the lowest 16 byte average, and call that the start of cooling.
                int k = 0;
                TimeSpan SearchedEORTime = new TimeSpan();
                TimeSpan SearchedCoolingTime = new TimeSpan();
                // Starts at the maximum so the first point can never count as a rise.
                ushort temp = ushort.MaxValue;
                ushort eor_temp = 0;
                bool found = false;

                //Iterate through the left side of the RecipeBaselineCurve, should be at 0 burner.
                //The right side would have some burner percentage.
                foreach (ushort val in source.RecipeBaselineCurve)
                {
                    if (val <= 0)
                    {
                        // Points are 6 s apart, and EOR is the last nonzero point. For example, a
                        // first zero at k = 50 gives 294 s, shown as 04:54.
                        SearchedEORTime = new TimeSpan(0, 0, (k - 1) * 6);
                        // Replaces the value taken from word 200 with the last nonzero curve
                        // point.
                        source.EORTemp = eor_temp;
                        break;
                    }
                    else
                    {
                        eor_temp = val;
                    }

                    //This is either a drop or a flat line...
                    if ((val - temp) > 0 && !found) //We should see the ROR go to zero or negativeeee, which would indicate the burner needs to be adjusted.
                    {
                        // Only the first rise is kept, timed at the point before it. For example,
                        // a rise at k = 10 gives 54 s.
                        SearchedCoolingTime = new TimeSpan(0, 0, (k - 1) * 6);
                        found = true;
                    }
                    else
                    {
                        temp = val;
                    }

                    k++;
                }

                // With no zero point, EORTime stays 00:00. The colon must be escaped in a TimeSpan
                // custom format.
                source.EORTime = SearchedEORTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);
                source.TapTime = SearchedCoolingTime.ToString("mm\\:ss", CultureInfo.InvariantCulture);

                //These are likely unavailable in the source object, since it was just a profile file, filled in with detection code above
                source.BatchSize = (ushort)300; //Not sure what this is, so set it to 300, since the valid profile will have set the length to 1200 * burner_point_size (300)

                source.ColorChangeTime = "00:00";
                if (_recipeWords[213] == 0) { source.FirstCrackTime = "00:00"; }
                source.SecondCrackTime = "00:00";

                source.RoasterID = "Roast Architect";
                if (FileHandle != null)
                {
                    // Recipe name is the file name without its extension, so Dark.csv gives Dark.
                    string rn = Path.GetFileNameWithoutExtension(FileHandle.Name);
                    source.RecipeName = rn;
                }
                else
                {
                    source.RecipeName = "Unknown";
                }

                // Conversion time in UTC, not a time read from the file.
                source.RecipeDateUpdated = DateTime.UtcNow;
                source.RecipeNotes = "";

                return source;
            }

            // Any word count other than 416 cannot be converted.
            return null;
        }
    }
}
