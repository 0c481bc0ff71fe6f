// Stand-ins for Unity's UnityScript and Boo runtimes, which the scripts converted from UnityScript call:
// the growable UnityScript Array, the length extension and Boo's string addition.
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

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) => lhs + rhs;
	}
}
