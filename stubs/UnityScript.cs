// Stand-in for Unity's UnityScript runtime, which the scripts converted from UnityScript call:
// the growable UnityScript Array.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		/// <summary>Setting the length grows the array with empty entries or cuts it short.</summary>
		public int length
		{
			get => items.Count;
			set
			{
				while (items.Count < value) items.Add(null);
				if (items.Count > value) items.RemoveRange(value, items.Count - value);
			}
		}

		/// <summary>Setting an entry past the end grows the array to hold it.</summary>
		public object this[int index]
		{
			get => items[index];
			set { if (length <= index) length = index + 1; items[index] = value; }
		}

		public int Push(object value) { items.Add(value); return items.Count; }
		public IEnumerator GetEnumerator() => items.ToArray().GetEnumerator();
	}
}
