/*
 * Keeps ScriptField objects in an ArrayList ordered by ScriptField.CompareTo. Lookups are binary
 * searches, and Add skips a field equal to one already held. ResetToSize fills the list with null
 * slots, which callers then set by index. ReadOnlyVersion wraps a collection and passes reads
 * through to it, so it reflects later changes.
 */
using System;
using System.Collections;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess
{
	public class ScriptFieldCollection
	{
		private ArrayList alFields = new ArrayList();


		public ScriptFieldCollection()
		{
		}

		public void Add(ScriptField fldAdd)
		{
			int nFind = alFields.BinarySearch(fldAdd);
			if (0 > nFind)
			{
				// The complement of a failed search is the insertion point: adding PI03 to [PI01,
				// PI05] inserts at 1.
				alFields.Insert(~(nFind), fldAdd);
			}
		}

		public void Remove(ScriptField fldRemove)
		{
			int nFind = alFields.BinarySearch(fldRemove);
			if (0 <= nFind)
			{
				alFields.RemoveAt(nFind);
			}
		}

		public void ResetToSize(int nSize)
		{
			alFields.Clear();
			while (alFields.Count < nSize)
			{
				alFields.Add(null);
			}
		}

		public void Clear()
		{
			alFields.Clear();
		}

		public bool Contains(ScriptField fldFind)
		{
			return (0 <= alFields.BinarySearch(fldFind));
		}

		public int Find(ScriptField fldFind)
		{
			int nFind = alFields.BinarySearch(fldFind);
			// Any miss becomes -1, hiding the insertion point.
			if (0 <= nFind) { return nFind; } else { return -1; }
		}
		
		public int Count { get { return alFields.Count; } }

		public ScriptField this[int nIndex]
		{
			get { return (ScriptField)alFields[nIndex]; }
			set { alFields[nIndex] = value; }
		}

		public ScriptField[] GetFields()
		{
			return (ScriptField[])alFields.ToArray(typeof(ScriptField));
		}

		public ReadOnlyVersion ReadOnly()
		{
			return new ReadOnlyVersion(this);
		}

		public class ReadOnlyVersion
		{
			private ScriptFieldCollection sfcSource;
			
			internal ReadOnlyVersion(ScriptFieldCollection sfcSource)
			{
				this.sfcSource = sfcSource;
			}

			public bool Contains(ScriptField fldFind)
			{
				return sfcSource.Contains(fldFind);
			}

			public int Find(ScriptField fldFind)
			{
				return sfcSource.Find(fldFind);
			}

			public int Count { get { return sfcSource.Count; } }

			public ScriptField this[int nIndex] { get { return sfcSource[nIndex]; } }

			public ScriptField[] GetFields()
			{
				return sfcSource.GetFields();
			}
		}
	}
}
