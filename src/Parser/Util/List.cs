/*
 * Minimal list contract with index access, membership test, iteration and array export.
 */
using System;

namespace Parser.Util
{
	interface List{   
	  void add(System.Object o);
	  System.Object get(int i);
	  int size();
	  bool contains(System.Object o);
	  Iterator iterator();
	  System.Object[] toArray();
	}
}
