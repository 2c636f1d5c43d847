/*
 * Wraps a roast recipe together with a notes object that is stored inside the recipe as a string.
 * It loads from a stream, reloads from disk, converts legacy recipes, clones and saves. Each load
 * path turns the stored notes string back into a notes object, or builds a fresh one if that
 * fails. It then points the notes at the recipe through RecipeSelf and extracts metrics. SaveFile
 * does the reverse: it packs the metrics and writes the notes back as a hex JSON string before
 * saving to FileHandle.
 */
using System;
using System.IO;
using System.Linq;
using RalrinorLoggingStatic;
using LSRBeijeriXCFLib;
using roaster_core.Globals;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class Recipe2XBase : LSR2XBase
    {
        private LSRRoastRecipe _recipe;

        protected override void SaveFile(FileInfo fiNew = null)
        {
            // Saving quietly does nothing when no recipe is loaded or the target directory does
            // not exist.
            if (_recipe != null && FileHandle.Directory.Exists)
            {
                if (RecipeNotes != null)
                {
                    // Metrics are packed first so they travel inside the notes string; the load
                    // paths read them back with ExtractMetrics.
                    RecipeNotes.PackMetrics();
                    var RecipeJSONString = RecipeNotes.ToJSONHexString();
                    _recipe.RecipeNotes = RecipeJSONString;
                }
                _recipe.ObjectRev = LSRRoastRecipe.RecipeRevision;
                _recipe.RecipeDateUpdated = Updated;
                _recipe.SaveRecipe(FileHandle);
                Converted = false;
            }
        }

        /// <summary>
        /// Any value other than 1, 2 or 3, including 0, gives "Unknown".
        /// </summary>
        public static string RecipeTypeString(ushort RecipeType)
        {
            switch (RecipeType)
            {
                case 1:
                    return "Baseline";
                case 2:
                    return "Burner Recipe";
                case 3:
                    return "Profile Roast";
                default:
                    return "Unknown";
            }
        }

        public LSRRoastRecipe Recipe => _recipe;
        public Recipe2XRoastNotes RecipeNotes { get; set; }
        /// <summary>
        /// Only element 0 of each schedule is checked. A burner schedule starting at 0 with a
        /// temperature schedule starting at 350 still counts as having data. An empty schedule
        /// throws here.
        /// </summary>
        public bool HasBurnerData => (Recipe.RecipeBurnerSchedule[0] > 0) || (Recipe.TemperatureSchedule[0] > 0);

        public void ClearBurnerData()
        {
            // The burner schedule's count bounds both lists, so the temperature schedule must be
            // at least as long.
            for (int Counter = 0; Counter < Recipe.RecipeBurnerSchedule.Count; Counter++)
            {
                Recipe.RecipeBurnerSchedule[Counter] = 0;
                Recipe.TemperatureSchedule[Counter] = 0;
            }
        }

        public static Recipe2XBase Clone(Recipe2XBase recipe2Clone)
        {
            // The notes are deep-copied and then re-pointed at the cloned recipe, so the clone's
            // notes do not reference the source recipe. If the copy yields null, fresh notes are
            // built instead.
            Recipe2XBase RetVal = new Recipe2XBase(LSRRoastRecipe.Clone(recipe2Clone.Recipe));
            // The clone gets a separate FileInfo for the same path, so saving it writes over the
            // source's file.
            RetVal.FileHandle = new FileInfo(recipe2Clone.FileHandle.FullName);
            RetVal.RecipeNotes = CoreCommon.GenericCopier<Recipe2XRoastNotes>.DeepCopy(recipe2Clone.RecipeNotes);
            if (RetVal.RecipeNotes == null)
            {
                RetVal.RecipeNotes = new Recipe2XRoastNotes(RetVal.Recipe);
            }
            else
            {
                RetVal.RecipeNotes.RecipeSelf = RetVal.Recipe;
            }

            return RetVal;
        }

        public void Revert()
        {
            // Nothing changes if the file is missing or fails to load. If the stored notes cannot
            // be converted, the current notes are kept but re-pointed at the reloaded recipe.
            if (FileHandle.Exists)
            {
                _recipe = LSRRoastRecipe.LoadRecipe(FileHandle);
                if (_recipe != null)
                {
                    var tempNotes = Recipe2XRoastNotes.Convert(_recipe.RecipeNotes);
                    if (tempNotes != null)
                    {
                        RecipeNotes = tempNotes;
                    }

                    RecipeNotes.RecipeSelf = _recipe;
                    RecipeNotes.ExtractMetrics();
                    RecipeNotes.UpdateAnchorCurve();
                    IsSaved = true;
                    Converted = false;
                }
            }
        }

        public Recipe2XBase(Stream Stream2Open) : base(Stream2Open)
        {
        }

        public static Recipe2XBase Convert(LSRLegacyRecipeFiles LegacyRecipe)
        {
            var NewRecipe = LegacyRecipe.Convert();
            if (NewRecipe == null)
            {
                return null;
            }
            // The legacy file handle is reused. Converted = true and IsSaved = false mark the
            // result as not yet written in this format.
            Recipe2XBase RetVal = new Recipe2XBase(NewRecipe);
            RetVal.FileHandle = LegacyRecipe.FileHandle;
            RetVal.Converted = true;
            var NewNotes = Recipe2XRoastNotes.Convert(NewRecipe.RecipeNotes);
            if (NewNotes != null)
            {
                RetVal.RecipeNotes = NewNotes;
            }
            else
            {
                RetVal.RecipeNotes = new Recipe2XRoastNotes(NewRecipe);
            }
            RetVal.RecipeNotes.RecipeSelf = NewRecipe;
            RetVal.RecipeNotes.ExtractMetrics();
            RetVal.RecipeNotes.UpdateAnchorCurve();
            RetVal.IsSaved = false;
            return RetVal;
        }

        public Recipe2XBase(LSRRoastRecipe recipe2ecapsulate)
        {
            _recipe = recipe2ecapsulate;
            Converted = false;
            // Every instance built from a recipe ends up with a notes object bound to it.
            if (RecipeNotes == null)
            {
                RecipeNotes = new Recipe2XRoastNotes(_recipe);
            }
        }

        public bool Converted { get; set; }
        public bool GeneratedData { get; set; }
        public object AttachedEditor { get; set; }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // If the stream is not a recipe, false is returned and no fields are changed.
            LSRRoastRecipe Recipe = LSRRoastRecipe.LoadRecipe(passedStream);

            if (Recipe == null)
            {
                return false;
            }

            try
            {
                _format = LSRFormatTypes.LSR2xRecipeBase;
                _updated = Recipe.RecipeDateUpdated;
                _recipe = Recipe;
                Recipe2XRoastNotes Notes = null;
                Notes = Recipe2XRoastNotes.Convert(_recipe.RecipeNotes);
                if (Notes == null)
                {
                    Notes = new Recipe2XRoastNotes(_recipe);
                }

                RecipeNotes = Notes;
                RecipeNotes.RecipeSelf = _recipe;
                RecipeNotes.ExtractMetrics();
                _fileTypeCorrect = true;
                return _fileTypeCorrect;
            }
            catch (Exception e)
            {
                // If building the notes throws, false is returned, but _format, _updated and
                // _recipe may already hold the new values.
                LLog.AppLog.Error("Recipe2XBase FileTypeTestNLoad failed", e);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the baseline from 200 samples at steps of 0.1 (0.0 to 19.9). Each interpolated
        /// °F value is converted to LSR units. Samples past the last marker's time become 0, so a
        /// cutoff of 12.05 gives 121 converted samples and 79 zeros. Last() throws if there are no
        /// marker points.
        /// </summary>
        public void UpdateBaselineFromAnchorCurve()
        {
            Recipe.RecipeBaselineCurve.Clear();
            var cutoff = RecipeNotes.MarkerPoints.Last().Time;
            for (int counter = 0; counter < 200; counter++)
            {
                double time = counter * 0.1;
                double outTemp = RecipeNotes.AnchorInterpolate(time);
                if (time <= cutoff)
                {
                    Recipe.RecipeBaselineCurve.Add(CoreCommon.CovertToLSRTempFromDegF(outTemp));
                }
                else
                {
                    Recipe.RecipeBaselineCurve.Add(0);
                }
            }
        }
    }
}
