/*
 * Renames a numbered range of the fields found by the inherited parse. The caller first parses so
 * Fields is filled, then sets SourceStart, SourceEnd, DestType, DestStart and DestStep. ScanFields
 * then fills DestFields only, and RenumberFields returns the rewritten text. Both rebuild the
 * source list from Fields whose number lies in the range and walk every field name in the text in
 * order. A name in that list is given a new destination-kind name, numbered by first appearance,
 * and later uses reuse it; other names are written back in normalised form.
 */
using System;
using System.Text.RegularExpressions;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.ParseField
{
	public class ScriptFieldRenumber : ScriptFieldParser
	{
		private ScriptFieldCollection	sfcSourceFields = new ScriptFieldCollection();
		private ScriptFieldCollection.ReadOnlyVersion sfcroSourceFields;
		/// <summary>
		/// SourceStart and SourceEnd form an inclusive range on the field number, applied to fields
		/// of every kind in Fields.
		/// </summary>
		private short nSourceStart;
		private short nSourceEnd;

		private ScriptFieldCollection	sfcDestFields = new ScriptFieldCollection();
		private ScriptFieldCollection.ReadOnlyVersion sfcroDestFields;
		private ScriptField.Orientation sfoDestType;
		private short nDestStart;
		private short nDestStep = 1;

		/// <summary>
		/// Next destination number; set from DestStart at the start of a scan and reset to 0
		/// afterwards.
		/// </summary>
		private short nNewCount;


		public ScriptFieldRenumber()
		{
		}

		public short SourceStart
		{
			get { return nSourceStart; }
			set { nSourceStart = value; }
		}

		public short SourceEnd
		{
			get { return nSourceEnd; }
			set { nSourceEnd = value; }
		}

		public ScriptField.Orientation DestType
		{
			get { return sfoDestType; }
			set { sfoDestType = value; }
		}

		public short DestStart
		{
			get { return nDestStart; }
			set { nDestStart = value; }
		}

		public short DestStep
		{
			get { return nDestStep; }
			set { nDestStep = value; }
		}

		public ScriptFieldCollection.ReadOnlyVersion SourceFields
		{
			get
			{
				if (null == sfcroSourceFields) { sfcroSourceFields = sfcSourceFields.ReadOnly(); }
				return sfcroSourceFields;
			}
		}
		
		public ScriptFieldCollection.ReadOnlyVersion DestFields
		{
			get
			{
				if (null == sfcroDestFields) { sfcroDestFields = sfcDestFields.ReadOnly(); }
				return sfcroDestFields;
			}
		}

		/// <summary>
		/// Fields is sorted by kind before number, so this is the number of the first field in that
		/// order, or 1 when nothing was found.
		/// </summary>
		public short GetFirstTemp()
		{
			short nResult = 1;
			if (Fields.Count > 0)
			{
				nResult = Fields[0].Index;
			}
			return nResult;
		}

		public short GetLastTemp()
		{
			short nResult = 1;
			if (Fields.Count > 0)
			{
				nResult = Fields[Fields.Count - 1].Index;
			}
			return nResult;
		}

		public void ScanFields(string strSource)
		{
			// Rebuilding here means a change to the range or to Fields takes effect, and earlier
			// mappings are discarded.
			PrepareFieldCollections();
			nNewCount = nDestStart;

			foreach (Match m in FieldMatch.Matches(strSource))
			{
				ProcessMatch(m);
			}

			nNewCount = 0;
		}

		public string RenumberFields(string strSource)
		{
			PrepareFieldCollections();
			nNewCount = nDestStart;
			
			// Replace calls ProcessMatch once per name from left to right. Example: DestStart 10,
			// DestStep 5, DestType TemporaryLocal, source PI03 and PI07, text "PI07 PI03 PI07"
			// becomes "LF10 LF15 LF10".
			string strFinal = FieldMatch.Replace(
				strSource,
				new MatchEvaluator(ProcessMatch));

			nNewCount = 0;

			return strFinal;
		}


		private string ProcessMatch(Match m)
		{
			ScriptField fld = ScriptField.Parse(m.Groups["fld"].ToString());
			// Find matches ignoring case, because kind and prefix are compared that way, so "pi03"
			// maps like PI03.
			int nFind = sfcSourceFields.Find(fld);
			
			if (0 <= nFind)
			{
				// Destination slots share their position with the matching source field; null
				// means that field has not been renamed yet.
				ScriptField fldDest = sfcDestFields[nFind];
				if (null == fldDest)
				{
					fldDest = new ScriptField(
						ScriptField.GetOrientationPrefix(this.sfoDestType),
						nNewCount);
					this.sfcDestFields[nFind] = fldDest;
					this.nNewCount += this.nDestStep;
				}
				return fldDest.ToString();
			}
			else
			{
				// Even an unmapped name is rewritten padded, e.g. "PI1" becomes "PI01".
				return fld.ToString();
			}
		}

		private int PrepareFieldCollections()
		{
			this.sfcSourceFields.Clear();
			{
				ScriptField fld;
				for (int i = 0; i < this.Fields.Count; ++i)
				{
					fld = this.Fields[i];
					if (fld.Index >= this.nSourceStart && fld.Index <= this.nSourceEnd)
					{
						this.sfcSourceFields.Add(fld);
					}
				}
			}
			
			// One empty slot per parsed field, which is at least as many as the source list can
			// hold.
			this.sfcDestFields.ResetToSize(this.Fields.Count);

			return this.sfcSourceFields.Count;
		}
	}
}
