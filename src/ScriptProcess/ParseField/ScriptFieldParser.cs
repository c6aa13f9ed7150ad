/*
 * Collects the distinct field names used in a script's code blocks while the base ScriptParser
 * reports each block. OnBegin empties the set. Command, constant, field and unknown blocks are
 * searched for standalone names of two or three letters followed by one to three digits. A match
 * is kept only when its kind shares a bit with Filter. Text blocks and branch events add nothing.
 * The result is offered through a read-only view that is sorted, holds no duplicates and wraps the
 * live collection.
 */
using System.Text.RegularExpressions;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.ParseField
{
	public class ScriptFieldParser : ScriptParser
	{
		private ScriptFieldCollection	sfcFields = new ScriptFieldCollection();
		private ScriptFieldCollection.ReadOnlyVersion sfcroFields;
		/// <summary>
		/// The look-arounds make the name a whole word, so "x=PI01;" yields PI01 but "PI0123"
		/// yields nothing.
		/// </summary>
		private Regex reField = new Regex(
			@"((?<=\W)|^)(?<fld>[A-Z]{2,3}\d{1,3})((?=\W)|$)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// Filter defaults to None (zero), which lets no field through until a mask is set.
		/// </summary>
		private ScriptField.Orientation ftFilter;


		public ScriptFieldParser()
		{
		}

		public ScriptField.Orientation Filter
		{
			get	{ return ftFilter; }
			set	{ ftFilter = value; }
		}
		
		public ScriptFieldCollection.ReadOnlyVersion Fields
		{
			get
			{
				// The view is created once and reads through to sfcFields, so a later parse shows
				// in the same view.
				if (null == sfcroFields) { sfcroFields = sfcFields.ReadOnly(); }
				return sfcroFields;
			}
		}


		protected Regex FieldMatch { get { return reField; } }


		protected override void OnBegin()
		{
			// Without this, a second parse would keep the fields found in the previous script.
			sfcFields.Clear();
		}

		protected override void OnTextBlock(string strTextBlock)
		{
		}
		
		protected override void OnCodeBlock_Command(string strCodeBlock, ScriptCommand scCommand, string strParams)
		{
			AddFields(strParams);
		}
		
		protected override void OnCodeBlock_Constant(string strCodeBlock, ScriptConstant scConstant, string strParams)
		{
			AddFields(strParams);
		}
		
		protected override void OnCodeBlock_Field(string strCodeBlock)
		{
			AddFields(strCodeBlock);
		}
		
		protected override void OnCodeBlock_Unknown(string strCodeBlock)
		{
			AddFields(strCodeBlock);
		}
		
		protected override void OnEnterBranch(BranchType btEnter)
		{
		}
		
		protected override void OnExitBranch(BranchType btExit)
		{
		}
		
		protected override void OnFinish()
		{
		}


		private void AddFields(string strInstructionBlock)
		{
			ScriptField fld;
			foreach (Match m in reField.Matches(strInstructionBlock))
			{
				fld = ScriptField.Parse(m.Groups["fld"].Value);
				// Example: with Filter = ParamInput | ParamOutput, PI and PO fields are kept and
				// TF or data fields are dropped.
				if ((fld.VFType & ftFilter) != 0)
				{
					// Add skips a field equal to one already held, so repeated uses of a name
					// count once.
					sfcFields.Add(fld);
				}
			}
		}
	}
}
