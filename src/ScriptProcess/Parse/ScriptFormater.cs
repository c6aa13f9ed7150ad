/*
 * Rebuilds a script with a uniform layout: each instruction starts on a new line indented by one
 * tab per open branch, commands are rewritten as "[&Name params]", and text lines are trimmed and
 * re-indented. The base pops a branch before a closing command's hook and pushes after an opening
 * one's. So an [&If] and its [&EndIf] both land at the outer depth, and the body sits one tab
 * deeper.
 */
using System;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse
{
	public class ScriptFormater : ScriptParser
	{
		public ScriptFormater()
		{
		}

		protected override void OnTextBlock(string strTextBlock)
		{
			string[] asLines;
			string strLine;

			char[] acTrim = {' ', '\t'};

			asLines = GalroRo.Interior.Text.Common.Format.LineBreak.Split(strTextBlock);
			for (int nLine = 0; nLine < asLines.Length; nLine++)
			{
				// The first line continues the current output line, and later non-empty lines go
				// on new indented lines. Empty lines keep their break, except an empty final line,
				// whose break comes from the next block's own start.
				strLine = asLines[nLine].TrimEnd(acTrim);
				if (nLine == 0)
				{
					OutputWrite(strLine);
				}
				else if (strLine.Length > 0)
				{
					OutputWrite("\r\n");
					OutputWrite('\t', BranchIndent);
					strLine = strLine.TrimStart(acTrim);
					OutputWrite(strLine);
				}
				else if (nLine < asLines.Length - 1)
				{
					OutputWrite("\r\n");
				}
			}
		}

		protected override void OnCodeBlock_Command(string strCodeBlock, ScriptCommand scCommand, string strParams)
		{
			OutputCodeBlock_Start();
			OutputWrite("[&");
			OutputWrite(scCommand.ToString());
			OutputParams(strParams, true);
			OutputWrite("]");
		}

		protected override void OnCodeBlock_Constant(string strCodeBlock, ScriptConstant scConstant, string strParams)
		{
			OutputCodeBlock_Start();
			OutputWrite("[");
			OutputWrite(scConstant.ToString());
			OutputParams(strParams, false);
			OutputWrite("]");
		}

		protected override void OnCodeBlock_Field(string strCodeBlock)
		{
			OutputCodeBlock_Start();
			OutputWrite(strCodeBlock);
		}

		protected override void OnCodeBlock_Unknown(string strCodeBlock)
		{
			OutputCodeBlock_Start();
			OutputWrite(strCodeBlock);
		}

		private void OutputParams(string strParams, bool bCommand)
		{
			if (strParams.Length > 0)
			{
				if (bCommand)
				{
					// Commands get a space before their parameters unless these start with ':';
					// constants get one only before a letter, digit, comma or quote.
					if (strParams[0] != ':')
					{
						OutputWrite(" ");
					}
				}
				else if (Char.IsLetterOrDigit(strParams[0]) || strParams[0] == ',' || 
					strParams[0] == '\"' || strParams[0] == '\'')
				{
					OutputWrite(" ");
				}
				OutputWrite(strParams);
			}
		}

		private void OutputCodeBlock_Start()
		{
			// No break at the very start, so the output never opens with an empty line.
			if (OutputLength > 0)
			{
				OutputWrite("\r\n");
				OutputWrite('\t', BranchIndent);
			}
		}
	}
}
