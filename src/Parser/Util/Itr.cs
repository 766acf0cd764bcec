/*
 * Index-based forward iterator; it checks the list size on every call, so elements appended during
 * iteration are still visited.
 */
namespace Parser.Util
{
	/// <summary> data structure</summary>
	internal class Itr:Iterator
	{
		public bool hasNext()
		{
			return cursor != parent.size();
		}
		
		
		public object next()
		{
			return parent.get(cursor++);
		}
		
		public void remove()
		{
			// Deletes the element next returned last and steps back so the following one is not
			// skipped.
			parent.remove(--cursor);
		}
		
		public Itr(LinkedList p)
		{
			parent = p;
		}
		
		private LinkedList parent;
		private int cursor;
	}
}
