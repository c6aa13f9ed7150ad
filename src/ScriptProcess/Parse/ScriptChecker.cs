/*
 * Collects, from one parse of a script, the commands it uses, the quoted Ref values, the field
 * codes that appear, and a list of positioned errors, by overriding the ScriptParser hooks. Each
 * hook records into sets and lists held by the instance. Every error takes the position and length
 * of the block being handled at that moment from the base parser. Select tracking follows script
 * order: each Status(...) check is compared with the latest Select-style command seen before it.
 * Results are read afterwards through GetCommands, GetReferences, Fields, GetErrors or
 * MakeCopyBlock.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

using GalroRo.Interior.Collections;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse
{
	public class ScriptChecker : ScriptParser
	{
		/// <summary>
		/// Built on the first read of Fields from sfcFields.ReadOnly(), then returned on every
		/// later read.
		/// </summary>
		private ScriptFieldCollection.ReadOnlyVersion sfcroFields;
		private SortedSet ssCommands = new SortedSet(new System.Collections.CaseInsensitiveComparer());
		private SortedSet ssReferences = new SortedSet(new System.Collections.CaseInsensitiveComparer());
		private ScriptFieldCollection sfcFields = new ScriptFieldCollection();

		private ArrayList alErrors = new ArrayList();

		/// <summary>
		/// Field codes in free text: two or three letters, then one to three digits, with a
		/// non-word character or a string edge on each side; for "X=AB12+1" the fld group is
		/// "AB12".
		/// </summary>
		private Regex reField = new Regex(@"((?<=\W)|^)(?<fld>[A-Z]{2,3}\d{1,3})((?=\W)|$)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Captures the text between the quotes of Ref="...", allowing at most one whitespace
		/// character on each side of '='; the captured value may be empty.
		/// </summary>
		private Regex reReference = new Regex("Ref(\\s)?=(\\s)?\"(?<ref>[^\"]*)\"",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Captures the argument of Status(...) up to the first ')'.
		/// </summary>
		private Regex reStatus = new Regex(@"Status\((\s)?(?<command>[^\)]*)(\s)?\)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Stays Unknown until a select appears, so any Status check with a known command that
		/// comes before one is reported as a mismatch.
		/// </summary>
		private ScriptCommand scLastSelect = ScriptCommand.Unknown;

		private char[] acCmdMarks = { '[', ']' };

		public ScriptChecker()
		{
		}

		public string[] GetCommands()
		{
			return (string[])ssCommands.ToArray(typeof(string));
		}

		public string[] GetReferences()
		{
			return (string[])ssReferences.ToArray(typeof(string));
		}

		public ScriptFieldCollection.ReadOnlyVersion Fields
		{
			get
			{
				if (sfcroFields == null)
				{
					sfcroFields = sfcFields.ReadOnly();
				}
				return sfcroFields;
			}
		}

		public Error[] GetErrors()
		{
			return (Error[])alErrors.ToArray(typeof(Error));
		}

		/// <summary>
		/// Writes "Commands" and then each command on a tab-indented line, "References" the same
		/// way, and then the fields.
		/// </summary>
		public string MakeCopyBlock()
		{
			StringBuilder sbCopy = new StringBuilder();

			ScriptField sfNext;
			ScriptField.Orientation oriNext = ScriptField.Orientation.None;

			sbCopy.Append("Commands");
			foreach (string strCommand in ssCommands)
			{
				sbCopy.Append("\r\n\t");
				sbCopy.Append(strCommand);
			}
			sbCopy.Append("\r\nReferences");
			foreach (string strReference in ssReferences)
			{
				sbCopy.Append("\r\n\t");
				sbCopy.Append(strReference);
			}

			for (int nField = 0; nField < sfcFields.Count; nField++)
			{
				sfNext = sfcFields[nField];

				// A heading is written whenever a field's VFType differs from the previous
				// field's, so fields are grouped only as far as the collection already keeps equal
				// types together; because the tracker starts at None, a first field of type None
				// gets no heading.
				if (oriNext != sfNext.VFType)
				{
					sbCopy.Append("\r\n");
					sbCopy.Append(ScriptField.GetOrientationName(sfNext.VFType));
					oriNext = sfNext.VFType;
				}

				sbCopy.Append("\r\n\t");
				sbCopy.Append(sfcFields[nField].ToString());
			}

			return sbCopy.ToString();
		}

		protected override void OnTextBlock(string strTextBlock)
		{
			// Instructions are taken as '[' up to the next ']', so any bracket left in plain text
			// did not pair up into an instruction.
			if (strTextBlock.IndexOfAny(acCmdMarks) > -1)
			{
				AddError("Possible '[' missing");
			}
		}

		protected override void OnCodeBlock_Command(string strCodeBlock, ScriptCommand scCommand, string strParams)
		{
			AddCommand(scCommand.ToString());

			AddReferences(strParams);

			AddFields(strParams);

			// Index 0 is always '[' because instructions are matched from '[', so index 1 is where
			// a command's '&' must sit; "[If x]" is reported and "[&If x]" is not.
			if (strCodeBlock[1] != '&')
			{
				AddError("Missing '&'");
			}

			CheckParams(scCommand, strParams);

			// This runs last, so a command that carries Status(...) is compared with the previous
			// select before scLastSelect takes this command.
			CheckStatusSelect(scCommand, strParams);
		}

		protected override void OnCodeBlock_Constant(string strCodeBlock, ScriptConstant scConstant, string strParams)
		{
			AddField(scConstant.ToString());
			AddFields(strParams);
			// Constants have no command, so passing Unknown makes any leading comma an error.
			CheckParams(ScriptCommand.Unknown, strParams);
		}

		protected override void OnCodeBlock_Field(string strCodeBlock)
		{
			AddFields(strCodeBlock);
		}

		protected override void OnCodeBlock_Unknown(string strCodeBlock)
		{
			AddFields(strCodeBlock);
			// Field codes are still harvested from an unrecognised block before it is reported.
			AddError("Command is unknown");
		}

		protected override void OnEnterBranch(BranchType btEnter)
		{
		}

		protected override void OnExitBranch(BranchType btExit)
		{
			// The base calls this before popping, so BranchMarker is still the innermost open
			// branch; a close of another kind, or a close with nothing open (marker None), is
			// reported.
			if (BranchMarker != btExit)
			{
				AddError("Unexpected end block: " + btExit.ToString());
			}
		}

		protected override void OnFinish()
		{
			// Anything still on the branch stack was opened and never closed, but only the
			// innermost is named.
			BranchType btMarker = BranchMarker;
			if (btMarker != BranchType.None)
			{
				AddError("Outstanding end block: " + btMarker.ToString());
			}
		}

		private void CheckStatusSelect(ScriptCommand scCommand, string strParams)
		{
			// Example: after [&SelectEntity ...], a later block containing Status(SelectRole) gets
			// a mismatch naming SelectEntity, while Status(selectentity) passes because
			// ParseCommand ignores case. An empty Status() is reported as unknown.
			Match mReference = reStatus.Match(strParams);
			if (mReference.Success)
			{
				string strSelect = mReference.Groups["command"].Value;
				ScriptCommand scSelect = ScriptCommand.Unknown;
				if (strSelect.Length > 0)
				{
					scSelect = ParseCommand(strSelect);
				}
				if (scSelect == ScriptCommand.Unknown)
				{
					AddError("Unknow command in status check");
				}
				else if (scSelect != scLastSelect)
				{
					AddError("Status check does not match last Select command (" + scLastSelect.ToString() + ")");
				}
			}

			// By enum order, the range covers SelectEntity, SelectFile, SelectRelation and
			// SelectRole; create and delete commands leave the latest select unchanged.
			if (scCommand == ScriptCommand.Select || 
				(scCommand >= ScriptCommand.SelectEntity && scCommand <= ScriptCommand.SelectRole))
			{
				scLastSelect = scCommand;
			}
		}

		private void CheckParams(ScriptCommand scCommand, string strParams)
		{
			if (strParams.Length > 0)
			{
				// Parameters come from a capture that stops at the first ']', so this fires on a
				// second '[' inside one instruction, as in "[&If x [y]".
				if (strParams.IndexOfAny(acCmdMarks) > -1)
				{
					AddError("Possible ']' missing");
				}
				// A leading comma is accepted only for Schedule.
				if (strParams[0] == ',' && scCommand != ScriptCommand.Schedule)
				{
					AddError("Comma out of place");
				}
			}
		}

		private void AddCommand(string strCommand)
		{
			ssCommands.Add(strCommand);
		}

		private void AddReferences(string strInstructionBlock)
		{
			string strRef;
			foreach (Match mMatch in reReference.Matches(strInstructionBlock))
			{
				strRef = mMatch.Groups["ref"].Value;
				ssReferences.Add(strRef);
			}
		}

		private void AddField(string strField)
		{
			try
			{
				// Only constants come through here; a name that ScriptField.Parse rejects with
				// FormatException is skipped without an error.
				ScriptField sfField = ScriptField.Parse(strField);
				sfcFields.Add(sfField);
			}
			catch (System.FormatException)
			{
			}
		}

		private void AddFields(string strInstructionBlock)
		{
			foreach (Match mMatch in reField.Matches(strInstructionBlock))
			{
				sfcFields.Add(ScriptField.Parse(mMatch.Groups["fld"].Value));
			}
		}

		private void AddError(string strMessage)
		{
			// The error spans the whole current block, as given by the base parser's BlockPosition
			// and BlockLength.
			alErrors.Add(new Error(strMessage, BlockPosition, BlockLength));
		}

		private void AddError(string strMessage, int nStart, int nLength)
		{
			alErrors.Add(new Error(strMessage, nStart, nLength));
		}

		/// <summary>
		/// Holds one problem: a message plus the character offset and length of the block in the
		/// source passed to ProcessScript, set once at construction and only read afterwards.
		/// </summary>
		public class Error
		{
			private string strDescription;
			private int nPosition;
			private int nLength;

			internal Error(string strDescription, int nPosition, int nLength)
			{
				this.strDescription = strDescription;
				this.nPosition = nPosition;
				this.nLength = nLength;
			}

			public string Description
			{
				get
				{
					return strDescription;
				}
			}

			public int Position
			{
				get
				{
					return nPosition;
				}
			}

			public int Length
			{
				get
				{
					return nLength;
				}
			}

			public override string ToString()
			{
				return strDescription;
			}
		}
	}
}
