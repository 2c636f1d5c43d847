using LoringLoggingStatic;
using LSRBeijeriXCFLib;
using System;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Builds starter recipes from sample files embedded in this assembly, each reset so it carries
    /// no burner profile and reads as already saved.
    /// </summary>
    public class RecipeFactory
    {
        private const string EXTRA_DARK_ROAST = "roaster_core.Resources.EXAMPLE EXTRA DARK ROAST.lrcp";
        private const string DARK_ROAST = "roaster_core.Resources.EXAMPLE DARK ROAST.lrcp";
        private const string LIGHT_ROAST = "roaster_core.Resources.EXAMPLE LIGHT ROAST.lrcp";
        private const string MEDIUM_ROAST = "roaster_core.Resources.EXAMPLE MEDIUM ROAST.lrcp";

        private static Recipe2XBase ConditionNewRecipe(Recipe2XBase ret)
        {
            //make sure we don't carry old burner profiles, an empty CurveCount will indicate the Roaster should assume manual burner control
            ret.ClearBurnerData();

            //XCF includes the ability to put some metadata into the recipe itself
            //this handles the packing in a fashion such that the content will be unpacked on load
            ret.PackRecipeWithNotesData();
            // Every conditioned recipe, sample or blank, ends up with the NotUsed recipe type,
            // whatever type the source file held.
            ret.Recipe.RecipeType = (UInt16)LSREEroastRecipeType.NotUsed;
            // Marked saved so a freshly created starter recipe does not count as unsaved changes.
            ret.IsSaved = true;
            return ret;
        }

        /// <summary>
        /// Returns null when the resource exists but fails to load or condition, yet throws when
        /// the resource name is not found, so callers must handle both outcomes.
        /// </summary>
        private static Recipe2XBase GetRecipeFromEmbeddedResource(string resourceName)
        {
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null for an unknown name, so a renamed or
                // relocated resource file surfaces here.
                if (stream == null)
                {
                    throw new InvalidOperationException("Could not find embedded resource " + resourceName);
                }

                try
                {
                    // Loaded as a recipe file, which unpacks its notes from its curve, so the
                    // packing below keeps its end of roast.
                    return ConditionNewRecipe(new Recipe2XBase(stream));
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Error("Error creating roast recipe from embedded resource", ex);
                    return null;
                }
            }
        }

        public static Recipe2XBase CreateLightRoast()
        {
            return GetRecipeFromEmbeddedResource(LIGHT_ROAST);
        }

        public static Recipe2XBase CreateMediumRoast()
        {
            return GetRecipeFromEmbeddedResource(MEDIUM_ROAST);
        }

        public static Recipe2XBase CreateDarkRoast()
        {
            return GetRecipeFromEmbeddedResource(DARK_ROAST);
        }

        public static Recipe2XBase CreateExtraDarkRoast()
        {
            return GetRecipeFromEmbeddedResource(EXTRA_DARK_ROAST);
        }

        /// <summary>
        /// This is used to display a simple background for the chart when we don't have a proper recipe yet. 
        /// Needed for the the built in DX chart implementation. 
        /// </summary>
        /// <returns></returns>
        public static Recipe2XBase CreateProfileAnchorRecipe()
        {
            // A blank recipe run through the same conditioning, so it also has no burner curves
            // and packed notes.
            LSRRoastRecipe newRecipe = new LSRRoastRecipe(true);
            return ConditionNewRecipe(new Recipe2XBase(newRecipe));
        }
    }
}
