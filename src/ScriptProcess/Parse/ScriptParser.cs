/*
 * Splits a script into plain text and bracketed instructions and passes each piece, in source
 * order, to virtual hooks that subclasses override, with OnBegin first and OnFinish last.
 * Instructions are classified as a command, a constant, a field reference or unknown. Opening and
 * closing commands push and pop a branch stack, whose depth and top subclasses read through
 * BranchIndent and BranchMarker. Subclasses write into one output buffer, read through Processed.
 * ProcessScript clears neither the buffer nor the stack, so reusing an instance carries both over.
 * Static helpers convert between bracket syntax and a starred brace form, and guess the context at
 * a cursor position.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse
{
	public class ScriptParser
	{
		public enum ScriptContext
		{
			String,
			Instruction,
			Text,
			Unknown,
		}

		public enum BranchType
		{
			If,
			ForEach,
			DoWhile,
			With,
			Import,
			Sub,
			None,
		}

		/// <summary>
		/// Member names double as script keywords through case-insensitive Enum.Parse. Subclasses
		/// test ranges such as CreateEntity to CreateRole and SelectEntity to SelectRole by
		/// declaration order, so inserting or reordering members changes those ranges. Unknown is
		/// the failure value.
		/// </summary>
		public enum ScriptCommand
		{
			AccessRun,
			Addressbook,
			Assign,
			Audit,
			Bill,
			Call,
			Close,
			CommObject,
			Conflict,
			CreateEntity,
			CreateFile,
			CreateRelation,
			CreateRole,
			Debug,
			Declare,
			Default,
			Delete,
			DeleteRelation,
			Desktop,
			Diary,
			Display,
			DoWhile,
			DraftBill,
			Else,
			EndDoWhile,
			EndFor,
			EndIf,
			EndImport,
			EndSub,
			EndWith,
			Field,
			FinalBill,
			FinalCredit,
			Finder,
			ForEach,
			GetDocument,
			Goto,
			Grid,
			Group,
			History,
			If,
			Import,
			Include,
			Item_Count,
			Kill,
			Label,
			Load,
			Lookup,
			Mail,
			Message,
			MileStone,
			NewAppointment,
			NewTask,
			NoKill,
			OSCommand,
			Open,
			Out,
			Output,
			OutputTo,
			Password,
			Post,
			PostTray,
			PutDocument,
			Quit,
			Request,
			Route,
			Schedule,
			Select,
			SelectCurrent,
			SelectEntity,
			SelectFile,
			SelectRelation,
			SelectRole,
			Sequence,
			Show,
			Sim,
			Sub,
			Table,
			Task,
			Unload,
			With,
			Unknown,
		}

		public enum ScriptConstant
		{
			Date,
			Quote,
			Time,
			Unknown,
		}

		private StringBuilder sbOutput;
		/// <summary>
		/// Holds the BranchType of each open block, innermost on top.
		/// </summary>
		private Stack stkIndent;
		private Regex reInstruction;
		private Regex reCommands;
		private Regex reField;
		private int nCurrentBlockPos;
		private int nCurrentBlockLength;

		public ScriptParser()
		{
			sbOutput = new StringBuilder();
			stkIndent = new Stack();

			// An instruction is '[' up to the next ']', with no nesting, and may span lines.
			reInstruction = new Regex(@"\[[^\]]*\]",
				RegexOptions.Multiline | RegexOptions.Compiled);

			// Splits an instruction into an optional '&', a name of letters, digits and
			// underscores, optional whitespace, and parameters up to ']'. "[&If x=1]" gives
			// command "If" and params "x=1". "[!AB12]" gives an empty command and params "!AB12",
			// because '!' cannot start a name.
			reCommands = new Regex(@"\[(&)?(?<command>[A-Z0-9_]*)?((\s*)?(?<params>[^\]]*))?\]",
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture |
				RegexOptions.Compiled);

			// Whole-string field code: optional '!', two or three letters, then two or three
			// digits, so "AB12" and "!abc123" match but "AB1" does not.
			reField = new Regex(@"^(!)?[A-Z]{2,3}\d{2,3}$",
				RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}

		public virtual void ProcessScript(string strSource)
		{
			Match mMatch;
			int nPosition = 0;
			string strNext;
			string strInstruction = String.Empty;

			OnBegin();

			mMatch = reInstruction.Match(strSource, nPosition);
			while (mMatch.Success)
			{
				// BlockPosition and BlockLength are set before each hook so they describe the
				// piece being handled. For "ab[&If x]cd" the pieces are text at 0 with length 2,
				// an instruction at 2 with length 7, and text at 9 with length 2. Empty text
				// between adjacent instructions produces no call.
				nCurrentBlockPos = nPosition;
				nCurrentBlockLength = mMatch.Index - nPosition;
				strNext = strSource.Substring(nCurrentBlockPos, nCurrentBlockLength);
				if (strNext.Length > 0) OnTextBlock(strNext);

				nCurrentBlockPos = mMatch.Index;
				nCurrentBlockLength = mMatch.Length;
				strInstruction = mMatch.Value;
				if (strInstruction.Length > 0) OnCodeBlock(strInstruction);

				nPosition = mMatch.Index + mMatch.Length;
				mMatch = reInstruction.Match(strSource, nPosition);
			}

			// Text after the last instruction, or the whole source when there is no instruction.
			nCurrentBlockPos = nPosition;
			nCurrentBlockLength = strSource.Length - nPosition;
			strNext = strSource.Substring(nCurrentBlockPos, nCurrentBlockLength);
			if (strNext.Length > 0) OnTextBlock(strNext);

			OnFinish();
		}

		public string Processed
		{
			get
			{
				return sbOutput.ToString();
			}
		}

		public bool IsField(string strTest)
		{
			return reField.IsMatch(strTest);
		}

		public static ScriptCommand ParseCommand(string strCommand)
		{
			// Case-insensitive. An unknown name, an empty string or null all return Unknown, since
			// ArgumentNullException derives from ArgumentException.
			try
			{
				return (ScriptCommand)Enum.Parse(typeof(ScriptCommand), strCommand, true);
			}
			catch(ArgumentException)
			{
				return ScriptCommand.Unknown;
			}
		}

		public static ScriptConstant ParseConstant(string strConstant)
		{
			try
			{
				return (ScriptConstant)Enum.Parse(typeof(ScriptConstant), strConstant, true);
			}
			catch(ArgumentException)
			{
				return ScriptConstant.Unknown;
			}
		}

		public static ScriptContext DetectContext(string strCheck, int nPosition)
		{
			// Walks backwards from nPosition, including it, and counts both kinds of quote
			// together until it meets a bracket. A '[' after an odd count means inside a quoted
			// string of an instruction, and an even count means inside the instruction. A ']'
			// means plain text, and reaching the start or starting past the end gives Unknown. In
			// [&If x="ab, any position from the quote on gives String.
			int nQuotes = 0;
			if (nPosition < strCheck.Length)
			{
				for (; nPosition >= 0; nPosition--)
				{
					switch(strCheck[nPosition])
					{
						case '\"':
						case '\'':
							nQuotes++;
							break;
						case '[':
							if (nQuotes % 2 == 1)
							{
								return ScriptContext.String;
							}
							return ScriptContext.Instruction;
						case ']':
							return ScriptContext.Text;
					}
				}
			}
			return ScriptContext.Unknown;
		}

		public static string CommentOut(string strSource)
		{
			// Turns each "[...]" into "{...}" and stars the lines; "[]" has no match and stays as
			// text.
			StringBuilder sbMarked = new StringBuilder();

			Regex reMark = new Regex("\\[(?<cmd>[^\\]]+)\\]");
			Match mMatch = reMark.Match(strSource);
			int nPos = 0;
			string strBlock;

			while (mMatch.Success)
			{
				strBlock = strSource.Substring(nPos, mMatch.Index - nPos);
				OutputCommentBlock(sbMarked, strBlock);

				strBlock = mMatch.Groups["cmd"].Value;
				if (strBlock.Length > 0)
				{
					sbMarked.Append("{");
					OutputCommentBlock(sbMarked, strBlock);
					sbMarked.Append("}");
				}

				nPos = mMatch.Index + mMatch.Length;
				mMatch = reMark.Match(strSource, nPos);
			}

			strBlock = strSource.Substring(nPos, strSource.Length - nPos);
			if (strBlock.Length > 0)OutputCommentBlock(sbMarked, strBlock);

			return sbMarked.ToString();
		}

		public static string UncommentOut(string strSource)
		{
			// Reverses CommentOut: "{...}" becomes "[...]", and a line's first '*' is dropped when
			// only whitespace precedes it. For "*{&If x}" the leading text loses its star, and the
			// brace content, having none, is kept, giving "[&If x]".
			StringBuilder sbMarked = new StringBuilder();

			Regex reMark = new Regex("{(?<cmd>[^}]+)}");
			Match mMatch = reMark.Match(strSource);
			int nPos = 0;
			string strBlock;

			while (mMatch.Success)
			{
				strBlock = strSource.Substring(nPos, mMatch.Index - nPos);
				if (strBlock.Length > 0)
				{
					// A text piece at offset 0 starts a real line, so its first line is stripped;
					// a piece that follows a brace continues a line whose star is already gone.
					OutputUnCommentBlock(sbMarked, strBlock, true, nPos == 0);
				}

				strBlock = mMatch.Groups["cmd"].Value;
				if (strBlock.Length > 0)
				{
					sbMarked.Append("[");
					OutputUnCommentBlock(sbMarked, strBlock, true, true);
					sbMarked.Append("]");
				}

				nPos = mMatch.Index + mMatch.Length;
				mMatch = reMark.Match(strSource, nPos);
			}

			strBlock = strSource.Substring(nPos, strSource.Length - nPos);
			if (strBlock.Length > 0)
			{
				OutputUnCommentBlock(sbMarked, strBlock, true, nPos == 0);
			}

			return sbMarked.ToString();
		}

		private static void OutputCommentBlock(StringBuilder sbOutput, string strSource)
		{
			string[] asLines;

			asLines = GalroRo.Interior.Text.Common.Format.LineBreak.Split(strSource);
			for (int nLine = 0; nLine < asLines.Length; nLine++)
			{
				if (nLine > 0)
				{
					sbOutput.Append("\r\n");
				}
				// Each line after a break gets a star, but the first line only when nothing has
				// been written yet, so a piece that continues a started line gets none.
				if (nLine > 0 || sbOutput.Length == 0)
				{
					sbOutput.Append('*');
				}
				sbOutput.Append(asLines[nLine]);
			}
		}

		private static void OutputUnCommentBlock(StringBuilder sbOutput, string strSource, bool bTrim, bool bOverride)
		{
			string[] asLines;
			string strLine;

			asLines = GalroRo.Interior.Text.Common.Format.LineBreak.Split(strSource);
			for (int nLine = 0; nLine < asLines.Length; nLine++)
			{
				strLine = asLines[nLine];

				if (nLine > 0)
				{
					sbOutput.Append("\r\n");
				}

				if (strLine.Length > 0)
				{
					// Lines after the first are always stripped, and the first line only when
					// bOverride says it starts a line.
					if (bTrim && (nLine > 0 || bOverride))
					{
						// Ends with nChar at the first '*', or at -1 on the first other non-space
						// character; a whitespace-only line leaves nChar at its length and is
						// written unchanged.
						int nChar = 0;
						for (; nChar < strLine.Length; nChar++)
						{
							if (strLine[nChar] == '*')
							{
								break;
							}
							else if(!Char.IsWhiteSpace(strLine[nChar]))
							{
								nChar = -1;
								break;
							}
						}

						if (nChar != -1)
						{
							if (nChar > 0)
							{
								sbOutput.Append(strLine.Substring(0, nChar));
							}
							nChar++;
							if (nChar < strLine.Length)
							{
								sbOutput.Append(strLine.Substring(nChar, strLine.Length - nChar));
							}
						}
						else
						{
							sbOutput.Append(strLine);
						}
					}
					else
					{
						sbOutput.Append(strLine);
					}
				}
			}
		}

		protected virtual void OnBegin()
		{
		}

		protected virtual void OnTextBlock(string strTextBlock)
		{
		}

		protected virtual void OnCodeBlock(string strCodeBlock)
		{
			// Tries the name as a command, then as a constant, then as a field code, and with no
			// name tests the parameters as a field. So "[AB12]" and "[ AB12]" both become fields,
			// "[Date]" a constant and "[Foo]" unknown.
			Match mMatch;
			string strCommand;
			ScriptCommand scCommand = ScriptCommand.Unknown;
			ScriptConstant scConstant = ScriptConstant.Unknown;
			string strParameters;
			bool bField = false;

			mMatch = reCommands.Match(strCodeBlock);
			if (mMatch.Success)
			{
				strCommand = mMatch.Groups["command"].Value;
				strParameters = mMatch.Groups["params"].Value;

				if (strCommand.Length > 0)
				{
					scCommand = ScriptParser.ParseCommand(strCommand);
					if (scCommand == ScriptCommand.Unknown)
					{
						scConstant = ScriptParser.ParseConstant(strCommand);

						if (scConstant == ScriptConstant.Unknown)
						{
							bField = IsField(strCommand);
						}
					}
				}
				else
				{
					bField = IsField(strParameters);
				}

				if (scCommand != ScriptCommand.Unknown)
				{
					// Closing commands pop before the hook and opening ones push after it, so the
					// hook sees the depth outside the block in both cases. Else pops its If and
					// then pushes a new one. Only commands change the stack.
					PreProcessInstruction(scCommand);
					OnCodeBlock_Command(strCodeBlock, scCommand, strParameters);
					PostProcessInstruction(scCommand);
				}
				else if (scConstant != ScriptConstant.Unknown)
				{
					OnCodeBlock_Constant(strCodeBlock, scConstant, strParameters);
				}
				else if (bField)
				{
					OnCodeBlock_Field(strCodeBlock);
				}
				else
				{
					OnCodeBlock_Unknown(strCodeBlock);
				}
			}
			else
			{
				OnCodeBlock_Unknown(strCodeBlock);
			}
		}

		protected virtual void OnCodeBlock_Command(string strCodeBlock, ScriptCommand scCommand, string strParams)
		{
		}

		protected virtual void OnCodeBlock_Constant(string strCodeBlock, ScriptConstant scConstant, string strParams)
		{
		}

		protected virtual void OnCodeBlock_Field(string strCodeBlock)
		{
		}

		protected virtual void OnCodeBlock_Unknown(string strCodeBlock)
		{
		}

		protected virtual void OnEnterBranch(BranchType btEnter)
		{
		}

		protected virtual void OnExitBranch(BranchType btExit)
		{
		}

		protected virtual void OnFinish()
		{
		}

		protected int BlockPosition
		{
			get
			{
				return nCurrentBlockPos;
			}
		}

		protected int BlockLength
		{
			get
			{
				return nCurrentBlockLength;
			}
		}

		/// <summary>
		/// The innermost open branch, or None when nothing is open.
		/// </summary>
		protected BranchType BranchMarker
		{
			get
			{
				if (stkIndent.Count > 0)
				{
					return (BranchType)stkIndent.Peek();
				}
				return BranchType.None;
			}
		}

		protected int BranchIndent
		{
			get
			{
				return stkIndent.Count;
			}
		}

		protected void OutputWrite(string strOut)
		{
			if (sbOutput != null)
			{
				sbOutput.Append(strOut);
			}
		}

		protected void OutputWrite(char cOut, int nCount)
		{
			if (sbOutput != null)
			{
				sbOutput.Append(cOut, nCount);
			}
		}

		protected void OutputReset()
		{
			if (sbOutput != null)
			{
				sbOutput.Length = 0;
			}
		}

		protected int OutputLength
		{
			get
			{
				if (sbOutput != null)
				{
					return sbOutput.Length;
				}
				return 0;
			}
		}

		private void PreProcessInstruction(ScriptCommand scCommand)
		{
			switch (scCommand)
			{
				case ScriptCommand.Else:
				case ScriptCommand.EndIf:
					ExitBranch(BranchType.If);
					break;
				case ScriptCommand.EndFor:
					ExitBranch(BranchType.ForEach);
					break;
				case ScriptCommand.EndDoWhile:
					ExitBranch(BranchType.DoWhile);
					break;
				case ScriptCommand.EndWith:
					ExitBranch(BranchType.With);
					break;
				case ScriptCommand.EndImport:
					ExitBranch(BranchType.Import);
					break;
				case ScriptCommand.EndSub:
					ExitBranch(BranchType.Sub);
					break;
			}
		}

		private void PostProcessInstruction(ScriptCommand scCommand)
		{
			switch (scCommand)
			{
				case ScriptCommand.Else:
				case ScriptCommand.If:
					EnterBranch(BranchType.If);
					break;
				case ScriptCommand.ForEach:
					EnterBranch(BranchType.ForEach);
					break;
				case ScriptCommand.DoWhile:
					EnterBranch(BranchType.DoWhile);
					break;
				case ScriptCommand.With:
					EnterBranch(BranchType.With);
					break;
				case ScriptCommand.Import:
					EnterBranch(BranchType.Import);
					break;
				case ScriptCommand.Sub:
					EnterBranch(BranchType.Sub);
					break;
			}
		}

		private void EnterBranch(BranchType btEnter)
		{
			stkIndent.Push(btEnter);
			OnEnterBranch(btEnter);
		}

		private void ExitBranch(BranchType btExit)
		{
			// Runs before anything is popped so the hook can compare BranchMarker with the kind
			// being closed.
			OnExitBranch(btExit);

			// A matching top is popped. Otherwise a deeper non-If target is reached by popping the
			// Ifs above it, and an If close that does not match the top pops nothing. Bottom to
			// top, [ForEach, If, If] with EndFor empties the stack, while [ForEach, With, If] pops
			// only the If.
			if (stkIndent.Count > 0)
			{
				if ((BranchType)stkIndent.Peek() == btExit)
				{
					stkIndent.Pop();
				}
				else if (btExit != BranchType.If && stkIndent.Contains(btExit))
				{
					// Stops after the block being closed, or at the first block that is neither If
					// nor that one, so only a run of Ifs and the target are removed.
					while (stkIndent.Count > 0)
					{
						BranchType btPop = (BranchType)stkIndent.Peek();
						if (btPop != BranchType.If && btPop != btExit)
						{
							break;
						}
						stkIndent.Pop();
						if (btPop == btExit)
						{
							break;
						}
					}
				}
			}
		}
	}
}
