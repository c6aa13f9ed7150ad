/*
 * Turns the fields gathered by the inherited parse into two text blocks: one of assignment tags
 * and one of comment lines. Each block puts a heading line before each run of fields of one kind.
 * Fields is kept sorted by kind first, so each kind gets one heading.
 */
using System.Text;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.ParseField
{
	public class ScriptFieldFormater : ScriptFieldParser
	{
		public ScriptFieldFormater()
		{
		}

		public string MakeAssignBlock()
		{
			StringBuilder sbResult = new StringBuilder();

			ScriptField fldCur;
			ScriptField.Orientation otPrev = ScriptField.Orientation.None;

			for (int i = 0; i < Fields.Count; ++i)
			{
				fldCur = Fields[i];
				// otPrev starts as None, and a parsed field always has two or three prefix letters
				// and so never has kind None, so the first field always gets a heading. For
				// example, PI01, PI02, TF01 give the headings "Input Parameter" and "Session
				// Temporary".
				if (otPrev != fldCur.VFType)
				{
					sbResult.Append("*\t");
					sbResult.Append(ScriptField.GetOrientationName(fldCur.VFType));
					sbResult.Append("\r\n");
					otPrev = fldCur.VFType;
				}
				
				// Each field becomes a line such as [&Assign PI01=""]; the number is padded to two
				// digits.
				sbResult.Append("[&Assign ");
				sbResult.Append(fldCur.ToString());
				sbResult.Append("=\"\"]\r\n");
			}
			
			return sbResult.ToString();
		}

		public string MakeCommentBlock()
		{
			StringBuilder sbResult = new StringBuilder();

			ScriptField fldCur;
			ScriptField.Orientation otPrev = ScriptField.Orientation.None;

			for (int i = 0; i < Fields.Count; ++i)
			{
				fldCur = Fields[i];
				if (otPrev != fldCur.VFType)
				{
					sbResult.Append("*\t");
					sbResult.Append(ScriptField.GetOrientationName(fldCur.VFType));
					sbResult.Append("\r\n");
					otPrev = fldCur.VFType;
				}
				
				// Each field becomes a line such as "*<tab>PI01<tab>-".
				sbResult.Append("*\t");
				sbResult.Append(fldCur.ToString());
				sbResult.Append("\t-\r\n");
			}
			
			return sbResult.ToString();
		}
	}
}
