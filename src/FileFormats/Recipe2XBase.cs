using LSRBeijeriXCFLib;
using System;
using System.IO;
using System.Linq;

using static RalrinorLoggingStatic.LLog;

namespace roaster_core.FileFormats
{
	public class Recipe2XBase : LSR2XBase
    {
        public bool Converted { get; set; }
		public bool HasBurnerData
		{
			get
			{
				if (Recipe == null)
					return false;

				// Only positive entries count; a schedule of zeros or negatives counts as having
				// no data.
				bool hasburnerdata = Recipe.RecipeBurnerSchedule.Any(v => v > 0);
				bool hastemperaturedata = Recipe.TemperatureSchedule.Any(t => t > 0);
				return hasburnerdata || hastemperaturedata;
			}
		}
		public LSRRoastRecipe Recipe { get; private set; }
		/// <summary>
		/// The cast picks this overload, since a bare null would match both the recipe and the
		/// Stream constructors.
		/// </summary>
		public Recipe2XBase() : this((LSRRoastRecipe)null)
        {
            
        }
		public Recipe2XBase(LSRRoastRecipe recipe2ecapsulate)
        {
            // our project contains the recipe file 
            Recipe = recipe2ecapsulate;
            RecipeNotes = new Recipe2XRoastNotes(Recipe);
        }
        /// <summary>
        /// Recipe and RecipeNotes are filled only by a successful FileTypeTestNLoad from the base
        /// constructor; otherwise they stay null.
        /// </summary>
        public Recipe2XBase(Stream Stream2Open) : base(Stream2Open)
        {            
        }

		public Recipe2XRoastNotes RecipeNotes { get; set; }

		protected override bool FileTypeTestNLoad(StreamReader passedStream)
		{
			// takes the codesching stream reader / csv file reader and processes it for a .sch or a .csv file
			LSRRoastRecipe recipe = LSRRoastRecipe.LoadRecipe(passedStream);
			if (recipe == null)
			{
				// file type or other reason to not load
				return false;
			}

			try
			{
				// Set before the steps that can throw, so a failed unpack leaves the format set
				// while FileTypeOk stays false.
				_format = LSRFormatTypes.LSR2xRecipeBase;

				// date is file 
				Updated = recipe.RecipeDateUpdated;

				// file load success... lets unpack the project notes and store the recipe object for later saves.
				UnpackRecipeToNotesData(recipe);

				_fileTypeCorrect = true;
				return _fileTypeCorrect;
			}
			catch (Exception ex)
			{
                AppLog.Error("Recipe2XBase FileTypeTestNLoad failed", ex); 
				return false;
			}
		}
		/// <summary>
		/// Avoid having to delete a recipe of a specific time based recipe.
		/// 
		/// This clears all the recipe data to be empty avoiding strange behavior clicking on the burnesr schedule.
		/// </summary>
		public void ClearBurnerData()
		{
			// TemperatureSchedule must hold at least as many entries as RecipeBurnerSchedule, or
			// indexing it throws.
			for(int at = 0; at < Recipe.RecipeBurnerSchedule.Count; at++)
			{
				Recipe.RecipeBurnerSchedule[at] = 0;
				Recipe.TemperatureSchedule[at] = 0;
			}
		}
		public static Recipe2XBase Clone(Recipe2XBase recipe2Clone)
		{
			if (recipe2Clone == null)
				return null;

			// Only Recipe is deep-copied; RecipeNotes, FileHandle and the event subscribers stay
			// shared with the source.
			Recipe2XBase retrecipe = (Recipe2XBase)recipe2Clone.MemberwiseClone();
			retrecipe.Recipe = LSRRoastRecipe.Clone(recipe2Clone.Recipe);
			return retrecipe;
		}
        public static Recipe2XBase Convert(LSREmailBaseFile emailFile)
        {
            return null;
        }
        public static Recipe2XBase Convert(LSRLegacyRecipeFiles LegacyRecipe)
		{
			LSRRoastRecipe projectRecipe = LegacyRecipe.Convert();
			if (projectRecipe == null)
				return null;

			// legacy converted roast -- note this roast was converted and
			Recipe2XBase ret = new Recipe2XBase(projectRecipe) { FileHandle = LegacyRecipe.FileHandle, Converted = true, IsSaved = false };
			ret.UnpackRecipeToNotesData(projectRecipe);
			return ret;
		}
        protected override void SaveFile(FileInfo fiNew = null)
		{ 
			// FileNew is not read; base Save has already put the target into FileHandle. With no
			// recipe or directory nothing is written and Converted stays set.
			if(Recipe != null && FileHandle.Directory.Exists)
			{
				if(RecipeNotes != null)
				{
					// Notes are packed before writing so the file carries their current state.
					PackRecipeWithNotesData();
				}

				Recipe.ObjectRev = LSRRoastRecipe.RecipeRevision;
				Recipe.RecipeDateUpdated = Updated;
				Recipe.SaveRecipe(FileHandle);

				// clear conversion flag as recipe is just "saved" properly under new format
				Converted = false;
			}

		}
		public void UnpackRecipeToNotesData(LSRRoastRecipe lrp)
		{
			Recipe = lrp;

			// extract out project notes
			RecipeNotes = Recipe2XRoastNotes.Convert(Recipe.RecipeNotes) ?? new Recipe2XRoastNotes(Recipe);
			RecipeNotes.RecipeSelf = Recipe;
			RecipeNotes.ExtractMetrics();
		}
		public LSRRoastRecipe PackRecipeWithNotesData()
		{
			RecipeNotes.PackMetrics();
			string JSON = RecipeNotes.ToJSONHexString();
			Recipe.RecipeNotes = JSON;
			return Recipe;
		}
	}

	
}
