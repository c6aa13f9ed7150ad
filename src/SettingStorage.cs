using System;
using System.Collections.Generic;

using WelmeLio.Core.Settings;
using RCF = WelmeLio.Core.Forms.SettingsSpecialised;
using ICSharpCode.TextEditor;
using ASU = GalroRo.Utility.VisualFiles.ScriptEditor.Snippet;
using System.Drawing;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	/// <summary>
	/// Loads/saves settings for the script editor.
	/// </summary>
	public class SettingStorage
	{
		/// <summary>
		/// Loads the color settings for the script editor.
		/// </summary>
		public static void Colors_LoadSettings(SettingStore ssSettings, String strPath, HighlightColors hcTarget)
		{
			// Find the path that specified the block for the script editor colors.
			Setting setPath = ExecutionContext.Current.UserSettings;
			// AddPath yields the child block named by strPath under the user settings, and the
			// colours are read from that block.
			setPath = setPath.AddPath(strPath);

			// The fallbacks here match HighlightColors.SetDefaults, so a missing entry reads back
			// as the default colour.
			hcTarget.Commands = RCF.General.ColorRead(setPath, "Command", Color.Yellow);
			hcTarget.DataFields = RCF.General.ColorRead(setPath, "Data", Color.LightSkyBlue);
			hcTarget.ParamFields = RCF.General.ColorRead(setPath, "Param", Color.Plum);
			hcTarget.TempFields = RCF.General.ColorRead(setPath, "Temp", Color.PaleGreen);
		}

		/// <summary>
		/// Saves the color settings for the script editor.
		/// </summary>
		public static void Colors_SaveSettings(SettingStore ssSettings, String strPath, HighlightColors hcTarget)
		{
			// Find the path that specified the block for the script editor colors.
			Setting setPath = ssSettings;
			setPath = setPath.AddPath(strPath);
			// Old children are removed first, so only the four keys below remain in the block
			// after saving.
			setPath.Children.Clear();

			RCF.General.ColorWrite(setPath, "Command", hcTarget.Commands);
			RCF.General.ColorWrite(setPath, "Data", hcTarget.DataFields);
			RCF.General.ColorWrite(setPath, "Param", hcTarget.ParamFields);
			RCF.General.ColorWrite(setPath, "Temp", hcTarget.TempFields);

			// Nothing reaches storage until Save runs, and every save and reset method ends with
			// this call.
			ssSettings.Save();
		}

		/// <summary>
		/// Resets the color settings for the script editor to the defaults.
		/// </summary>
		public static void Colors_ResetSettings(SettingStore ssSettings, String strPath)
		{
			// Find the path that specified the block for the script editor colors.
			Setting setPath = ssSettings;
			setPath = setPath.AddPath(strPath);
			// Reset writes the defaults out explicitly instead of only clearing, so the stored
			// block is complete afterwards.
			setPath.Children.Clear();

			RCF.General.ColorWrite(setPath, "Command", Color.Yellow);
			RCF.General.ColorWrite(setPath, "Data", Color.LightSkyBlue);
			RCF.General.ColorWrite(setPath, "Param", Color.Plum);
			RCF.General.ColorWrite(setPath, "Temp", Color.PaleGreen);

			ssSettings.Save();
		}

		/// <summary>
		/// Loads the style settings for the script editor.
		/// </summary>
		public static void Style_LoadSettings(SettingStore ssSettings, String strPath, TextEditorControl tecTarget)
		{
			Font fontLoad;

			// Find the path that specified the block for the script editor style.
			Setting setPath = ssSettings;
			setPath = setPath.AddPath(strPath);

			// FontRead returns null when no font is stored, and that case falls back to 10-point
			// Consolas.
			fontLoad = RCF.General.FontRead(setPath, "Font");

			if (fontLoad != null)
				tecTarget.Font = fontLoad;
			else
				tecTarget.Font = new Font("Consolas", 10f, FontStyle.Regular);

			// A missing AntiAliasFont entry reads as false, which matches the value written by
			// Style_ResetSettings.
			tecTarget.UseAntiAliasFont = setPath.GetValue<Boolean>("AntiAliasFont", false);
		}

		/// <summary>
		/// Saves the style settings for the script editor.
		/// </summary>
		public static void Style_SaveSettings(SettingStore ssSettings, String strPath, TextEditorControl tecTarget)
		{
			// Find the path that specified the block for the script editor style.
			Setting setPath = ssSettings;
			setPath = setPath.AddPath(strPath);

			RCF.General.FontWrite(setPath, "Font", tecTarget.Font);
			setPath["AntiAliasFont"] = tecTarget.UseAntiAliasFont;

			ssSettings.Save();
		}

		/// <summary>
		/// Resets the style settings for the script editor to the defaults.
		/// </summary>
		public static void Style_ResetSettings(SettingStore ssSettings, String strPath)
		{
			Font fontReset;

			// Find the path that specified the block for the script editor style.
			Setting setPath = ssSettings;
			setPath = setPath.AddPath(strPath);
			// Clearing before writing removes any extra keys that had been stored under the style
			// block.
			setPath.Children.Clear();

			// This font must stay the same as the load fallback in Style_LoadSettings.
			fontReset = new Font("Consolas", 10f, FontStyle.Regular);

			RCF.General.FontWrite(setPath, "Font", fontReset);
			setPath["AntiAliasFont"] = false;

			ssSettings.Save();
		}

		/// <summary>
		/// Loads the snippet settings for the script editor.
		/// </summary>
		public static void SnippetLocations_Load(SettingStore ssSettings, String strPath, ASU.SnippetLocationCollection slcTarget)
		{
			// Find the path that specified the block for the snippet locations.
			Setting setPath = ExecutionContext.Current.UserSettings;
			setPath = setPath.AddPath(strPath);

			foreach (KeyValuePair<String, Setting> kvpLocation in setPath.Children)
			{
				// Children with an empty key are skipped. A value that is not a string is added as
				// null.
				if (kvpLocation.Key.Length > 0)
					slcTarget.Add(kvpLocation.Key, kvpLocation.Value.Value as String);
			}
		}

		/// <summary>
		/// Saves the snippet settings for the script editor.
		/// </summary>
		public static void SnippetLocations_Save(SettingStore ssSettings, String strPath, ASU.SnippetLocationCollection slcTarget)
		{
			// Find the path that specified the block for the snippet locations.
			Setting setPath = ExecutionContext.Current.UserSettings;
			setPath = setPath.AddPath(strPath);
			// The block is emptied so locations removed from the collection do not survive the
			// save.
			setPath.Children.Clear();

			foreach (ASU.SnippetLocation slcLocation in slcTarget)
			{
				// The location name becomes the key, so two locations with the same name keep only
				// the last directory.
				setPath[slcLocation.Name] = slcLocation.Directory;
			}

			ssSettings.Save();
		}
	}
}
