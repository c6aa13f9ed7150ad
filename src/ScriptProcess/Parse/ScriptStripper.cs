/*
 * Reduces a script to its instructions, copying each one verbatim. Text keeps only its line
 * layout, with every non-whitespace character removed, and LinesRemoved counts the lines that lost
 * something. Before the first instruction, only a text piece's last-line whitespace is kept, and a
 * script with no instructions yields empty output.
 */
using System;
using System.Text.RegularExpressions;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse
{
	public class ScriptStripper : ScriptParser
	{
		Regex reRemove;
		private int nRemovedCount;
		private int nCommandCount;

		public ScriptStripper()
		{
			reRemove = new Regex(@"[^\s]", RegexOptions.Compiled);
		}

		public int LinesRemoved
		{
			get
			{
				return nRemovedCount;
			}
		}

		public override void ProcessScript(string strSource)
		{
			nRemovedCount = 0;
			nCommandCount = 0;
			base.ProcessScript(strSource);

			if (nCommandCount == 0)
			{
				OutputReset();
			}
		}

		protected override void OnTextBlock(string strTextBlock)
		{
			string[] asLines;
			string strLine;

			char[] acTrim = {' ', '\t'};

			asLines = GalroRo.Interior.Text.Common.Format.LineBreak.Split(strTextBlock);
			for (int nLine = 0; nLine < asLines.Length; nLine++)
			{
				strLine = reRemove.Replace(asLines[nLine], String.Empty);
				if (strLine.Length < asLines[nLine].Length)
				{
					nRemovedCount++;
				}

				// Only the first and last line of a text piece are written, so a piece with
				// several lines collapses to a single break.
				if (nLine == 0)
				{
					if (nCommandCount > 0)
					{
						strLine = strLine.TrimStart(acTrim);
						OutputWrite(strLine);
					}
				}
				else if (nLine >= asLines.Length - 1)
				{
					if (nCommandCount > 0)
					{
						OutputWrite("\r\n");
					}
					OutputWrite(strLine);
				}
			}
		}

		protected override void OnCodeBlock(string strCodeBlock)
		{
			// Overriding OnCodeBlock skips classification, so no branch tracking or other code
			// hooks run.
			OutputWrite(strCodeBlock);
			nCommandCount++;
		}
	}
}
