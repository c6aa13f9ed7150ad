/*
 * A named snippet directory that can belong to a SnippetLocationCollection. Identity is the name
 * compared without case: Equals, CompareTo and GetHashCode all use it. CompareTo also accepts a
 * plain string, which lets the collection find entries by name. While owned, an entry keeps its
 * owner and its index there, and renaming or NotifyChange reports to the owner so the owner raises
 * its change event.
 */
using System;
using System.Windows.Forms;
using GalroRo.Interior.Collections;
using System.IO;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.Snippet
{
	public class SnippetLocation : IComparable, ICloneable
	{
		private SnippetLocationCollection m_slcOwner;
		private string m_strName;
		private string m_strDirectory;
		private int m_nIndex = -1;

		public SnippetLocation()
		{
			m_strName = "New Entry";
			m_strDirectory = String.Empty;
		}

		public SnippetLocation(string strName, string strDirectory)
		{
			m_strName = strName;
			m_strDirectory = strDirectory;
		}

		/// <summary>
		/// The copy gets name and directory but no owner, and its index stays -1.
		/// </summary>
		private SnippetLocation(SnippetLocation slCopy)
		{
			m_strName = (string)slCopy.m_strName.Clone();
			m_strDirectory = (string)slCopy.m_strDirectory.Clone();
		}

		public object Clone()
		{
			return new SnippetLocation(this);
		}

		public string Name
		{
			get { return m_strName; }
			set
			{
				if (null == m_slcOwner)
				{
					m_strName = value;
					return;
				}

				// A name that differs beyond case goes through the owner, which throws if another
				// entry already has it. A case-only change, e.g. "docs" to "Docs", skips that
				// check.
				if (0 != String.Compare(m_strName, value, true))
				{
					int nIndex = m_slcOwner._RelocateEntry(this, value);
					// -1 means the owner did not accept the entry, and the old name stays.
					if (-1 != nIndex)
					{
						m_nIndex = nIndex;
						m_strName = value;
						_NotifyChange();
					}
				}
				else
				{
					m_strName = value;
					_NotifyChange();
				}
			}
		}

		public string Directory
		{
			get { return m_strDirectory; }
			// A directory change does not notify the owner; call NotifyChange afterwards.
			set { m_strDirectory = value; }
		}

		public void NotifyChange()
		{
			_NotifyChange();
		}

		public override bool Equals(object obj)
		{
			// A string argument is compared with the name, so an entry "Docs" equals "docs". Any
			// other non-SnippetLocation object makes the cast in CompareTo throw.
			return (0 == ((IComparable)this).CompareTo(obj));
		}

		public override int GetHashCode()
		{
			// Equality ignores case, so the hash does too.
			return m_strName.ToLower().GetHashCode();
		}

		int IComparable.CompareTo(object obj)
		{
			SnippetLocation slComp = obj as SnippetLocation;
			if (null != slComp)
			{
				return String.Compare(m_strName, slComp.m_strName, true);
			}
			else
			{
				return String.Compare(m_strName, (string)obj, true);
			}
		}

		internal void _SetOwner(SnippetLocationCollection slcOwner, int nIndex)
		{
			m_slcOwner = slcOwner;
			m_nIndex = nIndex;
		}

		private void _NotifyChange()
		{
			if (null != m_slcOwner)
			{
				m_slcOwner.OnSetComplete(m_nIndex, this);
			}
		}
	}
}
