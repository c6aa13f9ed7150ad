// Stand-in for the collections of the maker's shared library (GalroRo.Interior.Collections).
using System;
using System.Collections;

namespace GalroRo.Interior.Collections
{
    public enum ArrayChangeType { Added, Removed, Changed, Cleared }

    public class ArrayChangedEventArgs : EventArgs
    {
        public ArrayChangedEventArgs(ArrayChangeType change, int index)
        {
            Change = change;
            Index = index;
        }

        public ArrayChangeType Change { get; }
        public int Index { get; }
    }

    public delegate void ArrayChangedEventHandler(object sender, ArrayChangedEventArgs e);

    /// <summary>Keeps one of each item, in the order of its comparer.</summary>
    public class SortedSet : IEnumerable
    {
        private readonly ArrayList items = new ArrayList();
        private readonly IComparer comparer;

        public SortedSet(IComparer comparer) { this.comparer = comparer; }

        public void Add(object item)
        {
            var index = items.BinarySearch(item, comparer);
            if (index < 0) items.Insert(~index, item);
        }

        public Array ToArray(Type type) => items.ToArray(type);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
