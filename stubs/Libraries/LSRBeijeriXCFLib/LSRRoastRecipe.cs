// Stand-in for the maker's config/recipe file library (LSRBeijeriXCFLib), which no registry serves:
// the roast recipe (.lrcp, JSON) and its recipe type codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace LSRBeijeriXCFLib
{
    /// <summary>
    /// Recipe type codes: 1 baseline, 2 burner, 3 profile (set by the 1.x converters).
    /// </summary>
    public enum LSREEroastRecipeType : ushort
    {
        NotUsed = 0,
    }

    /// <summary>
    /// Older name of the recipe type codes; burner-variable is the code after profile.
    /// </summary>
    public static class DataRecipe
    {
        public enum RECIPE_TYPE : ushort
        {
            RECIPE_BURNER_VARIABLE = 4,
        }
    }

    /// <summary>
    /// A roast recipe: temperatures in tenths of a degree F, times as "mm:ss", the baseline curve in
    /// 6 s steps, burner percentages with their temperature schedule.
    /// </summary>
    public class LSRRoastRecipe
    {
        public const string RecipeRevision = "2.0";
        private const int BASELINE_WORDS = 200;
        private const int SCHEDULE_WORDS = 50;

        public string ObjectName => nameof(LSRRoastRecipe);
        public string ObjectRev = RecipeRevision;
        public string RecipeName = "";
        public string RoasterID = "";
        public string RecipeNotes = "";
        public DateTime RecipeDateUpdated = DateTime.UtcNow;
        public ushort RecipeType, BatchSize, GreenChargeTemp, InitialBurnerSetting, EORTemp,
            AutoCoolTriggerTemp, AutoCoolTime, AutoCoolBeforeEOR;
        public string EORTime = "00:00", TapTime = "00:00", ColorChangeTime = "00:00", FirstCrackTime = "00:00", SecondCrackTime = "00:00";
        public List<ushort> RecipeBaselineCurve = new List<ushort>();
        public List<ushort> RecipeBurnerSchedule = new List<ushort>();
        public List<ushort> TemperatureSchedule = new List<ushort>();

        [JsonConstructor]
        private LSRRoastRecipe()
        {
        }

        /// <summary>
        /// A blank recipe has zero-filled schedules of full length; otherwise they start empty.
        /// </summary>
        public LSRRoastRecipe(bool blank) : this(blank ? new ushort[BASELINE_WORDS + 2 * SCHEDULE_WORDS] : new ushort[0])
        {
        }

        /// <summary>
        /// The panel's word layout: 0-199 baseline curve, 200-249 burner schedule, 250-299 temperature
        /// schedule; words from 300 on are spare.
        /// </summary>
        public LSRRoastRecipe(ushort[] words)
        {
            RecipeBaselineCurve.AddRange(words.Take(BASELINE_WORDS));
            RecipeBurnerSchedule.AddRange(words.Skip(BASELINE_WORDS).Take(SCHEDULE_WORDS));
            TemperatureSchedule.AddRange(words.Skip(BASELINE_WORDS + SCHEDULE_WORDS).Take(SCHEDULE_WORDS));
        }

        /// <summary>
        /// Null when the text is not a recipe; the reader is left open.
        /// </summary>
        public static LSRRoastRecipe LoadRecipe(StreamReader reader)
        {
            return XcfFile.Read<LSRRoastRecipe>(reader, true);
        }

        public static LSRRoastRecipe LoadRecipe(FileInfo file)
        {
            return XcfFile.Read<LSRRoastRecipe>(file);
        }

        public void SaveRecipe(FileInfo file)
        {
            XcfFile.Write(this, file.FullName);
        }

        public static LSRRoastRecipe Clone(LSRRoastRecipe source)
        {
            if (source == null)
            {
                return null;
            }
            LSRRoastRecipe copy = (LSRRoastRecipe)source.MemberwiseClone();
            copy.RecipeBaselineCurve = new List<ushort>(source.RecipeBaselineCurve);
            copy.RecipeBurnerSchedule = new List<ushort>(source.RecipeBurnerSchedule);
            copy.TemperatureSchedule = new List<ushort>(source.TemperatureSchedule);
            return copy;
        }
    }
}
