/*
 * Rewrites generic Select commands into specific ones and copies everything else through, except
 * that Status(...) arguments are updated to name the latest select. For "[&Select Relation, X,
 * delete]" the type prefix and action are matched, mapped to a command and cut from the
 * parameters, giving "[&DeleteRelation X]". Commands already in a specific form are rebuilt the
 * same way. ProcessScript resets the count and the latest select, so both reflect one script.
 */
using System;
using System.Text.RegularExpressions;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse
{
	public class ScriptSelectChecker : ScriptParser
	{
		private int nUpdatedCount;

		/// <summary>
		/// The type must open the parameters and be followed by a comma.
		/// </summary>
		private Regex reType = new Regex(@"^(?<type>entity|relation|role)(\s)?,(\s)?",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// The action may follow any comma in the parameters.
		/// </summary>
		private Regex reAction = new Regex(@",(\s)?(?<action>create|delete)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private Regex reStatus = new Regex(@"Status\((\s)?(?<command>[^\)]*)(\s)?\)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private ScriptCommand scLastSelect = ScriptCommand.Unknown;

		public ScriptSelectChecker()
		{
		}

		public int SelectsUpdated
		{
			get
			{
				return nUpdatedCount;
			}
		}
		
		/// <summary>
		/// Resets the count and the latest select so they reflect only this script.
		/// </summary>
		public override void ProcessScript(string strSource)
		{
			nUpdatedCount = 0;
			scLastSelect = ScriptCommand.Unknown;
			base.ProcessScript(strSource);
		}

		protected override void OnTextBlock(string strTextBlock)
		{
			OutputWrite(strTextBlock);
		}

		protected override void OnCodeBlock_Command(string strCodeBlock, ScriptCommand scCommand, string strParams)
		{
			ScriptCommand scConvert = ScriptCommand.Unknown;
			Match mType, mAction;

			if (scCommand == ScriptCommand.Select)
			{
				mType = reType.Match(strParams);
				if (mType.Success)
				{
					string strType = mType.Groups["type"].Value;
					string strAction = String.Empty;

					mAction = reAction.Match(strParams);
					if (mAction.Success)
					{
						strAction = mAction.Groups["action"].Value;
					}
	
					switch(strType.ToLower())
					{
						case "entity":
							switch (strAction.ToLower())
							{
								case "create":
									scConvert = ScriptCommand.CreateEntity;
									break;
								case "delete":
								// For entity and role, a delete action maps to the select form,
								// the same as no action; only relation maps delete to a command of
								// its own.
								default:
									scConvert = ScriptCommand.SelectEntity;
									break;
							}
							break;
						case "relation":
							switch (strAction.ToLower())
							{
								case "create":
									scConvert = ScriptCommand.CreateRelation;
									break;
								case "delete":
									scConvert = ScriptCommand.DeleteRelation;
									break;
								default:
									scConvert = ScriptCommand.SelectRelation;
									break;
							}
							break;
						case "role":
							switch (strAction.ToLower())
							{
								case "create":
									scConvert = ScriptCommand.CreateRole;
									break;
								case "delete":
								default:
									scConvert = ScriptCommand.SelectRole;
									break;
							}
							break;
					}
					// Counted once for each Select with a leading type, whatever its action.
					nUpdatedCount++;
				}
			}
			else if (scCommand >= ScriptCommand.CreateEntity && scCommand <= ScriptCommand.CreateRole ||
				scCommand == ScriptCommand.DeleteRelation ||
				scCommand >= ScriptCommand.SelectEntity && scCommand <= ScriptCommand.SelectRole)
			{
				scConvert = scCommand;
			}

			if (scConvert == ScriptCommand.Unknown)
			{
				// A Select without a leading type, and any other command, is copied with each
				// Status(...) replaced by Status(latest select) once a select has been seen; a
				// bare Select then becomes the latest select itself.
				if (scLastSelect != ScriptCommand.Unknown)
				{
					string strStatus = "Status(" + scLastSelect.ToString() + ")";

					OutputWrite(reStatus.Replace(strCodeBlock, strStatus));
				}
				else
				{
					OutputWrite(strCodeBlock);
				}

				MarkLastSelect(scCommand);
				return;
			}

			OutputWrite("[&");
			OutputWrite(scConvert.ToString());
			
			// Cuts the leading type and the first ", action" text, leaving the remaining
			// parameters, and does the same for specific commands being rebuilt.
			string strRemaining = reType.Replace(strParams, String.Empty);
			strRemaining = reAction.Replace(strRemaining, String.Empty);
			if (strRemaining.Length > 0)
			{
				OutputWrite(" ");
				OutputWrite(strRemaining);
			}
			
			OutputWrite("]");

			MarkLastSelect(scConvert);
		}

		protected override void OnCodeBlock_Constant(string strCodeBlock, ScriptConstant scConstant, string strParams)
		{
			OutputWrite(strCodeBlock);
		}

		protected override void OnCodeBlock_Field(string strCodeBlock)
		{
			OutputWrite(strCodeBlock);
		}

		protected override void OnCodeBlock_Unknown(string strCodeBlock)
		{
			OutputWrite(strCodeBlock);
		}

		private void MarkLastSelect(ScriptCommand scCommand)
		{
			// Create commands and DeleteRelation do not count as selects, so Status checks after
			// them keep naming the earlier select.
			if (scCommand == ScriptCommand.Select ||
				scCommand >= ScriptCommand.SelectEntity && scCommand <= ScriptCommand.SelectRole)
			{
				scLastSelect = scCommand;
			}
		}
	}
}
