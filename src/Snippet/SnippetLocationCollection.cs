/*
 * An unsorted list of SnippetLocation entries, in insertion order, whose names are unique ignoring
 * case. It raises ArrayChanged, when handlers are attached, on each add, insert, remove, clear or
 * in-place update. Each change runs an OnX hook before and an OnXComplete hook after it alters the
 * list. The complete hooks re-stamp owner and index on entries from the changed slot to the end,
 * and clear the owner of entries that leave. Adding an existing name updates that entry's
 * directory, while Insert refuses a duplicate. Entries call back into OnSetComplete and
 * _RelocateEntry when renamed.
 */
using System;
using System.Collections;
using GalroRo.Interior.Collections;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.Snippet
{
	public class SnippetLocationCollection : ICollection, ICloneable
	{
		private ArrayList m_alContainer;
		private event ArrayChangedEventHandler m_onArrayChanged;

		#region --- (XXXX) | CONSTRUCTORS ---

		internal SnippetLocationCollection()
		{
			m_alContainer = new ArrayList();
		}

		private SnippetLocationCollection(object objContainer)
		{
			m_alContainer = (ArrayList)objContainer;
		}
		
		public SnippetLocationCollection Clone()
		{
			// The list is copied but the entries are shared, and they still name the original
			// collection as owner.
			return new SnippetLocationCollection(m_alContainer.Clone());
		}

		object ICloneable.Clone()
		{
			return new SnippetLocationCollection(m_alContainer.Clone());
		}

		#endregion --- ~~~~ | CONSTRUCTORS ---


		#region --- (XXXX) | METHODS ---

		public int Add(SnippetLocation value)
		{
			// Found by name ignoring case, through SnippetLocation equality.
			int nAdd = IndexOf(value);
			if (nAdd >= 0)
			{
				// The stored entry is kept and only takes the directory; value itself is not
				// stored and stays unowned.
				this[nAdd].Directory = value.Directory;
				OnSetComplete(nAdd, this[nAdd]);
			}
			else
			{
				nAdd = m_alContainer.Count;
				OnInsert(nAdd, value);
				m_alContainer.Add(value);
				// The complete hook stamps the new entry with this owner and its index.
				OnInsertComplete(nAdd, value);
			}
			
			return nAdd;
		}

		public int Add(string strName, string strDirectory)
		{
			int nAdd = IndexOf(strName);
			if (nAdd >= 0)
			{
				this[nAdd].Directory = strDirectory;
				OnSetComplete(nAdd, this[nAdd]);
			}
			else
			{
				SnippetLocation iaNew = new SnippetLocation(strName, strDirectory);
				nAdd = m_alContainer.Count;
				OnInsert(nAdd, iaNew);
				m_alContainer.Add(iaNew);
				OnInsertComplete(nAdd, iaNew);
			}
			
			return nAdd;
		}

		public void Insert(int nIndex, SnippetLocation value)
		{
			// Names are checked before the index; ArrayList.Insert throws for an index outside
			// 0..Count.
			if (IndexOf(value) >= 0)
			{
				throw new ArgumentException("Entry already exists.");
			}

			OnInsert(nIndex, value);
			m_alContainer.Insert(nIndex, value);
			OnInsertComplete(nIndex, value);
		}

		public void Remove(SnippetLocation value)
		{
			int nRemove = IndexOf(value);
			if (nRemove >= 0)
			{
				OnRemove(nRemove, value);
				m_alContainer.RemoveAt(nRemove);
				OnRemoveComplete(nRemove, value);
			}
		}

		public void Remove(string value)
		{
			int nRemove = IndexOf(value);
			if (nRemove >= 0)
			{
				SnippetLocation iaRemove = (SnippetLocation)m_alContainer[nRemove];
				OnRemove(nRemove, iaRemove);
				m_alContainer.RemoveAt(nRemove);
				OnRemoveComplete(nRemove, iaRemove);
			}
		}

		public void RemoveAt(int index)
		{
			// A bad index throws here, before any hook runs.
			SnippetLocation value = this[index];
			OnRemove(index, value);
			m_alContainer.RemoveAt(index);
			OnRemoveComplete(index, value);
		}

		public bool Contains(SnippetLocation value)
		{
			return (IndexOf(value) >= 0);
		}

		public bool Contains(string value)
		{
			return (IndexOf(value) >= 0);
		}

		public void Clear()
		{
			// Entries are unowned while they are still in the list, since OnClear walks the list.
			OnClear();
			m_alContainer.Clear();
			OnClearComplete();
		}

		public int IndexOf(SnippetLocation value)
		{
			return m_alContainer.IndexOf(value);
		}

		public int LastIndexOf(SnippetLocation value)
		{
			return m_alContainer.LastIndexOf(value);
		}

		public int IndexOf(string value)
		{
			// ArrayList asks each entry's Equals about the string, and SnippetLocation compares a
			// string with its name ignoring case.
			return m_alContainer.IndexOf(value);
		}

		public SnippetLocation this[int index]
		{
			get { return (SnippetLocation)m_alContainer[index]; }
		}

		public SnippetLocation this[string strIndex]
		{
			get
			{
				int nIndex = IndexOf(strIndex);
				// Returns null when no entry has that name.
				return (-1 != nIndex ? (SnippetLocation)m_alContainer[nIndex] : null);
			}
		}

		public bool IsFixedSize
		{
			get { return m_alContainer.IsFixedSize; }
		}

		public bool IsReadOnly
		{
			get { return m_alContainer.IsReadOnly; }
		}

		public SnippetLocation[] ToArray()
		{
			object[] oaCopy = m_alContainer.ToArray();
			SnippetLocation[] iaResult = new SnippetLocation[oaCopy.Length];
			oaCopy.CopyTo(iaResult, 0);
			return iaResult;
		}

		public void CopyTo(SnippetLocation[] array, int index)
		{
			m_alContainer.CopyTo(array, index);
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			m_alContainer.CopyTo(array, index);
		}

		public int Count
		{
			get { return m_alContainer.Count; }
		}

		public bool IsSynchronized
		{
			// No locking is done here.
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_alContainer.GetEnumerator();
		}

		#endregion --- ~~~~ | METHODS ---

		#region --- (XXXX) | EVENTS ---

		protected virtual void OnClear()
		{
			foreach (object iaEntry in m_alContainer)
			{
				((SnippetLocation)(iaEntry))._SetOwner(null, -1);
			}
		}

		protected virtual void OnClearComplete()
		{
			// A clear reports index -1 since no single slot is affected.
			if (null != m_onArrayChanged) { m_onArrayChanged(this, new ArrayChangedEventArgs(ArrayChangeType.Cleared, -1)); }
		}

		protected virtual void OnInsert(int index, SnippetLocation value) { }

		protected virtual void OnInsertComplete(int index, SnippetLocation value)
		{
			// Entries after the insert point moved up one slot: inserting at 1 in [A, B, C] moves
			// B to 2 and C to 3, so both are re-stamped.
			for (int i = index; i < m_alContainer.Count; ++i)
			{
				this[i]._SetOwner(this, i);
			}
			
			if (null != m_onArrayChanged) { m_onArrayChanged(this, new ArrayChangedEventArgs(ArrayChangeType.Added, index)); }
		}

		protected virtual void OnRemove(int index, SnippetLocation value) { }

		protected virtual void OnRemoveComplete(int index, SnippetLocation value) 
		{
			// The event fires first, so handlers run while the removed entry and the later entries
			// still carry their old indexes.
			if (null != m_onArrayChanged) { m_onArrayChanged(this, new ArrayChangedEventArgs(ArrayChangeType.Removed, index)); }
			
			value._SetOwner(null, -1);
			// Entries after the removed slot moved down one, so each is re-stamped with its new
			// index.
			for (int i = index; i < m_alContainer.Count; ++i)
			{
				this[i]._SetOwner(this, i);
			}
		}

		protected virtual void OnSet(int index, SnippetLocation value) 
		{
			this[index]._SetOwner(null, -1);
		}

		protected internal virtual void OnSetComplete(int index, SnippetLocation value)
		{
			// Protected internal so an entry can report its own change through the owner.
			value._SetOwner(this, index);
			if (null != m_onArrayChanged) { m_onArrayChanged(this, new ArrayChangedEventArgs(ArrayChangeType.Changed, index)); }
		}

		protected virtual void OnArrayChanged(ArrayChangeType lctChange, int nIndex) { if (null != m_onArrayChanged) { m_onArrayChanged(this, new ArrayChangedEventArgs(lctChange, nIndex)); } }

		public event ArrayChangedEventHandler ArrayChanged { add { m_onArrayChanged += value; } remove { m_onArrayChanged -= value; } }

		#endregion --- ~~~~ | EVENTS ---

		#region --- (XXXX) | HELPER METHODS ---
		/// <summary>
		/// Called by an entry's Name setter before its name changes. It throws if another entry
		/// already has the new name. If the entry sits in the slot of its current name, it returns
		/// that index. If that slot holds a different object, it returns -1 and the rename is
		/// dropped. If the current name is not in the list, the entry is appended under its current
		/// name and the new index is returned.
		/// </summary>
		internal int _RelocateEntry(SnippetLocation iaChild, string strNewName)
		{
			int nResult = -1;
			
			int nOldIndex;
			int nNewIndex = IndexOf(strNewName);
			if(0 <= nNewIndex)
			{
				throw new ArgumentException("Entry already exists.");
			}
			
			nOldIndex = IndexOf(iaChild.Name);
			if(0 <= nOldIndex)
			{
				if(m_alContainer[nOldIndex] == iaChild)
				{
					// The entry stays in its own slot, so no entry's index changes; the name
					// setter raises the change event.
					nResult = nOldIndex;
				}
			}
			else
			{
				nResult = Add(iaChild);
			}
			
			return nResult;
		}

		private SnippetLocation[] ICollectionToArray(ICollection c)
		{
			SnippetLocation[] saHold = new SnippetLocation[c.Count];
			c.CopyTo(saHold, 0);
			return saHold;
		}
		#endregion --- ~~~~ | HELPER METHODS ---
	}
}
