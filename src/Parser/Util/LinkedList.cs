/*
 * Implements List over System.Collections.ArrayList, so get(i) is indexed access, and iterator
 * returns an index-based Itr.
 */
namespace Parser.Util
{
	using System;
	
	/// <summary> data structure</summary>
	internal class LinkedList:List
	{
		
		private System.Collections.ArrayList list = new System.Collections.ArrayList();

		public void add(object o)
		{
			list.Add(o);
		}

		public int size()
		{
			return list.Count;
		}

		public bool contains(object o)
		{
			return list.Contains(o);
		}
		
		public Iterator iterator()
		{
			return new Itr(this);
		}
		
		public object[] toArray()
		{
			return list.ToArray();
		}
		
		public object get(int i)
		{
			return list[i];
		}

		/// <summary>
		/// Removes the first element equal to o; the int overload removes by position.
		/// </summary>
		public void remove(object o)
		{
			list.Remove(o);
		}

		public void remove(int i)
		{
			list.RemoveAt(i);
		}
	}
}
