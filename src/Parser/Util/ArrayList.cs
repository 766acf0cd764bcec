/*
 * Wraps System.Collections.ArrayList behind the List interface, adding a forward-only iterator
 * that reads elements by index through the wrapper.
 */
using System;

namespace Parser.Util
{
	/// <summary>
	/// Summary description for ArrayList.
	/// </summary>
	class ArrayList : List
	{
	  private System.Collections.ArrayList list;

	  public ArrayList(){
		list = new System.Collections.ArrayList();
	  }

	  public ArrayList(int capacity)
	  {
	    list = new System.Collections.ArrayList(capacity);
	  }

	  /// <summary>
	  /// Appends the elements of al after the current ones, in al's iteration order.
	  /// </summary>
	  public void addAll(ArrayList al)
	  {
		Iterator itor = al.iterator();
		while( itor.hasNext() ){
		  list.Add(itor.next());
		}
	  }

	  public void add(System.Object o){
		list.Add(o);
	  }

	  public bool contains(System.Object o){
		return list.Contains(o);
	  }

	  public int  size(){
		return list.Count;
	  }

	  public Iterator iterator(){
		return new Itr(this);
	  }


	  public System.Object[] toArray() {
		return list.ToArray();
	  }

	  public System.Object get(int i){
		return list[i];
	  }
		
	  class Itr: Iterator
	  {   
	     private ArrayList parent ;
	     /// <summary>
	     /// Starts at zero; next returns the element at cursor and then advances, so hasNext turns
	     /// false once cursor equals size.
	     /// </summary>
	     private int cursor;

	     public Itr(ArrayList p){
		   parent = p;
	     }
		
	     public bool hasNext() {
		   return cursor == parent.size() ? false : true;
	     }

	     public System.Object next() {
		   return parent.get(cursor++);
	     }
	
		 public void remove() {
			// Removal is not supported, so callers get NotImplementedException.
			throw new NotImplementedException( "remove method not implements" );
		 }
	  }
	}
}
