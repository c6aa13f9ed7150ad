/*
 * Expands a snippet template into text. ProcessScript walks the template's <~ tag ~> markers in
 * order and copies the text between them unchanged. A Selection or Document tag inserts the
 * caller's selection or document text and records which of the two the result replaces. The name,
 * user, machine, date and time tags insert their values, and an unknown tag is copied as written.
 * Callers set Document, Selection and DocumentName, then read Processed, Replace and Position.
 * ProcessScript resets neither the output nor these results, so a second call appends to the
 * first.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.Snippet
{
	public class SnippetCompiler
	{
		public enum ReplaceScope
		{
			None,
			Selection,
			Document,
		}
		
		private enum SnippetTag
		{
			Selection,
			Document,
			DocumentName,
			UserName,
			ComputerName,
			Date,
			Time,
			DateTime,
			Unknown,
		}

		private string	m_strInputDocument;
		private string	m_strInputSelection;
		private string	m_strDocumentName = string.Empty;
		private StringBuilder	m_sbOutput;
		private Regex	m_reTags;
		private int		m_nCurrentBlockPos;
		private int		m_nCurrentBlockLength;
		private ReplaceScope m_rsResult = ReplaceScope.None;
		private int		m_nResultPos = -1;

		public SnippetCompiler()
		{
			m_sbOutput = new StringBuilder();
			// A tag runs from "<~" to the first "~>" and cannot span lines, because "." skips line
			// breaks. For example, "Hi <~UserName~>!" holds one tag.
			m_reTags = new Regex(@"<~\s*(?<tag>(.(?!~>))*.)\s*~>",
				RegexOptions.IgnoreCase | RegexOptions.Multiline
				| RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		
		public string Document
		{
			get { return m_strInputDocument; }
			set { m_strInputDocument = value; }
		}

		public string Selection
		{
			get { return m_strInputSelection; }
			set { m_strInputSelection = value; }
		}

		public string DocumentName
		{
			get { return m_strDocumentName; }
			set { m_strDocumentName = value; }
		}

		public string Processed
		{
			get { return m_sbOutput.ToString(); }
		}

		public ReplaceScope Replace
		{
			get { return m_rsResult; }
		}

		public int Position
		{
			get { return m_nResultPos; }
		}

		public virtual void ProcessScript(string strSnippetSource)
		{
			// nCurrent is where the text after the previous tag starts, 0 before the first tag.
			int nCurrent = 0;
			string strNonTagBlock;
			string strTag = string.Empty;
			foreach (Match m in m_reTags.Matches(strSnippetSource))
			{
				// Text BEFORE the tag block
				m_nCurrentBlockPos = nCurrent;
				// Position and length are kept in fields so derived classes can read the current
				// block through BlockPosition and BlockLength.
				m_nCurrentBlockLength = m.Index - nCurrent;
				strNonTagBlock = strSnippetSource.Substring(
					m_nCurrentBlockPos,
					m_nCurrentBlockLength
				);
				if (strNonTagBlock.Length > 0)
				{
					OutputWrite(strNonTagBlock);
				}
				
				// Tag INSIDE of the tag block
				m_nCurrentBlockPos = m.Index;
				m_nCurrentBlockLength = m.Length;
				strTag = m.Groups["tag"].Value;
				if (strTag.Length > 0)
				{
					switch (ParseTag(strTag))
					{
						case SnippetTag.Selection:
							// Only the first Selection or Document tag inserts anything; a later
							// tag of either kind writes nothing. For example,
							// "<~Selection~>-<~Document~>" gives the selection plus "-", with
							// Replace = Selection.
							if (ReplaceScope.None == m_rsResult)
							{
								// Recorded before the write, so Position points at the start of
								// the inserted text.
								OutputUpdateResultPos();
								OutputWrite(m_strInputSelection);
								m_rsResult = ReplaceScope.Selection;
							}
							break;
						case SnippetTag.Document:
							if (ReplaceScope.None == m_rsResult)
							{
								OutputUpdateResultPos();
								OutputWrite(m_strInputDocument);
								m_rsResult = ReplaceScope.Document;
							}
							break;
						case SnippetTag.DocumentName:
							OutputWrite(m_strDocumentName);
							break;
						case SnippetTag.UserName:
							OutputWrite(Environment.UserName);
							break;
						case SnippetTag.ComputerName:
							OutputWrite(Environment.MachineName);
							break;
						case SnippetTag.Date:
							// The short date and time use the current culture's format.
							OutputWrite(DateTime.Now.ToShortDateString());
							break;
						case SnippetTag.Time:
							OutputWrite(DateTime.Now.ToShortTimeString());
							break;
						case SnippetTag.DateTime:
							OutputWrite(DateTime.Now.ToShortDateString());
							OutputWrite(" ");
							OutputWrite(DateTime.Now.ToShortTimeString());
							break;
						case SnippetTag.Unknown:
						default:
							// The whole marker, delimiters included, is copied, e.g. "<~Foo~>".
							OutputWrite(m.Value);
							break;
					}
				}
				nCurrent = m.Index + m.Length;
			}

			// Text AFTER the last tag block
			m_nCurrentBlockPos = nCurrent;
			m_nCurrentBlockLength = strSnippetSource.Length - nCurrent;
			strNonTagBlock = strSnippetSource.Substring(
				m_nCurrentBlockPos,
				m_nCurrentBlockLength
			);
			if (strNonTagBlock.Length > 0)
			{
				OutputWrite(strNonTagBlock);
			}

			// With no Selection or Document tag, this records the end of the output as Position.
			OutputUpdateResultPos();
		}

		private SnippetTag ParseTag(string strTag)
		{
			try
			{
				// Names match ignoring case. A numeric string also parses, e.g. "4" gives
				// ComputerName; a number with no member falls to the default branch and is copied
				// as written.
				return (SnippetTag)Enum.Parse(typeof(SnippetTag), strTag, true);
			}
			catch (ArgumentException)
			{
				return SnippetTag.Unknown;
			}
		}

		protected int BlockPosition
		{
			get { return m_nCurrentBlockPos; }
		}

		protected int BlockLength
		{
			get { return m_nCurrentBlockLength; }
		}

		protected void OutputWrite(string strOut)
		{
			if (m_sbOutput != null)
			{
				m_sbOutput.Append(strOut);
			}
		}

		protected void OutputWrite(char cOut, int nCount)
		{
			if (m_sbOutput != null)
			{
				m_sbOutput.Append(cOut, nCount);
			}
		}

		/// <summary>
		/// Clears only the text; Replace and Position keep their values.
		/// </summary>
		protected void OutputReset()
		{
			if (m_sbOutput != null)
			{
				m_sbOutput.Length = 0;
			}
		}

		protected int OutputLength
		{
			get
			{
				if (m_sbOutput != null)
				{
					return m_sbOutput.Length;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Records the position once; -1 means none is recorded yet. A later call keeps the first
		/// value, which is 0 when the insertion tag opens the snippet.
		/// </summary>
		protected void OutputUpdateResultPos()
		{
			if (-1 == m_nResultPos)
			{
				m_nResultPos = m_sbOutput.Length;
			}
		}
	}
}
