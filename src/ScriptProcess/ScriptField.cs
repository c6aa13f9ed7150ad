/*
 * Represents a script field name made of a two- or three-letter prefix and a number, and
 * classifies it by prefix into a kind flag. Parse reads a name out of text. GetOrientation maps a
 * prefix to a kind, with any unlisted prefix counting as Data. GetOrientationPrefix and
 * GetOrientationName map a kind back to a prefix or a heading. CompareTo orders by kind, then
 * prefix ignoring case, then number; ScriptFieldCollection's binary search depends on that order.
 */
using System;
using System.Text.RegularExpressions;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess
{
	public class ScriptField : IComparable
	{
		/// <summary>
		/// Kinds are single bits so a filter can OR several together; Data uses the top bit.
		/// </summary>
		public enum Orientation : uint	{	
			None					= 0,
			Import					= 0x00000001,
			ParamInput				= 0x00000002,
			ParamOutput				= 0x00000004,
			TemporaryLocal			= 0x00000008,
			TemporarySession		= 0x00000010,
			TemporaryGlobal			= 0x00000020,
			Data					= 0x80000000,
		}

		/// <summary>
		/// Not anchored, so Parse takes the first letters-and-digits run anywhere, e.g. "x=TF12"
		/// gives TF and 12.
		/// </summary>
		private static Regex reField = new Regex(
			@"(?<name>[A-Z]{2,3})(?<num>\d{1,3})",
			RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		private static Regex rePrefix = new Regex(
			@"^[A-Z]{2,3}",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);
		
		private string strPrefix;
		private Orientation orVFType;
		private short nIndex;
		
		
		public ScriptField()
		{
			strPrefix = string.Empty;
			// -1 marks a field with no number.
			nIndex = -1;
		}

		public ScriptField(string strPrefix, short nIndex)
		{
			this.strPrefix = strPrefix;
			this.nIndex = nIndex;
		}
		
		public string Prefix { get { return strPrefix; } }
		
		public short Index { get { return nIndex; } }


		/// <summary>
		/// The kind is worked out on first read and cached. None serves both as "not yet worked
		/// out" and as the result for a prefix under two characters, so such a field is recomputed
		/// on every read.
		/// </summary>
		public Orientation VFType { get
			{
				if (Orientation.None == orVFType)
				{
					orVFType = GetOrientation(strPrefix);
				}
				return orVFType;
			}
		}
		
		public static ScriptField Parse(string strSource)
		{
			Match m = reField.Match(strSource);
			if (m.Success)
			{
				ScriptField sfResult = new ScriptField();
				short nNum;
				// The group holds one to three digits, so the value always fits a short and the
				// parse succeeds.
				Int16.TryParse(m.Groups["num"].Value, out nNum);

				sfResult.strPrefix = m.Groups["name"].Value;
				sfResult.nIndex = nNum;
				return sfResult;
			}
			else
			{
				// Thrown when no letters-then-digits run exists, e.g. for "12" or "X1".
				throw new FormatException(strSource + " is not a valid field.");
			}
		}
		
		public static Orientation GetOrientation(string strField)
		{
			string strPrefix;
			// An empty or one-character string gives None. A longer string without leading letters
			// gives an empty prefix and so Data, e.g. "12".
			if (strField.Length > 1)
			{
				// Upper-casing makes the lookup case-insensitive, so "pi" is ParamInput.
				strPrefix = rePrefix.Match(strField).Value.ToUpper();
				switch (strPrefix)
				{
					case "IF":
						return Orientation.Import;
					case "PI":
						return Orientation.ParamInput;
					case "PO":
						return Orientation.ParamOutput;
					case "TF":
						return Orientation.TemporarySession;
					case "LF":
						return Orientation.TemporaryLocal;
					case "GF":
						return Orientation.TemporaryGlobal;
					default:
						return Orientation.Data;
				}
			}
			else
			{
				return Orientation.None;
			}
		}

		public static string GetOrientationPrefix(Orientation orField)
		{
			switch (orField)
			{
				case Orientation.Import:
					return "IF";
				case Orientation.ParamInput:
					return "PI";
				case Orientation.ParamOutput:
					return "PO";
				case Orientation.TemporarySession:
					return "TF";
				case Orientation.TemporaryLocal:
					return "LF";
				case Orientation.TemporaryGlobal:
					return "GF";
				default:
					// Data, None and combined flags all give "--".
					return "--";
			}
		}

		public static string GetOrientationName(Orientation orField)
		{
			switch (orField)
			{
				case Orientation.Import:
					return "Import Field";
				case Orientation.ParamInput:
					return "Input Parameter";
				case Orientation.ParamOutput:
					return "Output Parameter";
				case Orientation.TemporarySession:
					return "Session Temporary";
				case Orientation.TemporaryLocal:
					return "Local Temporary";
				case Orientation.TemporaryGlobal:
					return "Global Temporary";
				case Orientation.Data:
					return "Data Field";
				default:
					return "None";
			}
		}
		
		public override string ToString()
		{
			// The number is padded to at least two digits: PI with 3 gives "PI03", with 123 gives
			// "PI123".
			return string.Format("{0}{1:00}", strPrefix, nIndex);
		}

		public string ToString(int nZeros)
		{
			// nZeros sets the minimum width, e.g. ToString(3) gives "PI003".
			return string.Format(@"{0}{1:" + new string('0', nZeros) + @"}", strPrefix, nIndex);
		}
		
		public int CompareTo(object obj)
		{
			int nResult = 0;
			// The argument must be a ScriptField, or the cast throws.
			ScriptField sfComp = (ScriptField)obj;

			if (this.VFType != sfComp.VFType)
			{
				// Kinds are compared by their flag values, so Import sorts before ParamInput and
				// so on; Data, the high bit, is negative as an int and comes first, as in the
				// script parts tree. Fields of one kind are compared by prefix text.
				nResult = ((int)this.VFType < (int)sfComp.VFType) ? -1 : 1;
			}
			else
			{
				// Every kind except Data has a single prefix, so prefixes differ here only between
				// data fields, e.g. "AB" and "XY".
				nResult = string.Compare(this.strPrefix, sfComp.strPrefix, true);
			}

			if (0 == nResult)
			{
				// Two shorts subtracted always fit an int, so the difference gives the order
				// directly.
				nResult = this.nIndex - sfComp.nIndex;
			}
			
			return nResult;
		}
	}
}
