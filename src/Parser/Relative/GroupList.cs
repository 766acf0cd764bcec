/*
 * Sorts tuples into groups keyed by the values of the group-by expressions. addAST registers each
 * expression. insertTuple evaluates all of them on a tuple, in registration order, to build its
 * key, then adds the tuple to the group with an equal key or starts a new group. Expressions
 * should be added before any tuple, or earlier keys would hold fewer values.
 */
using System;
using Parser.Util;
using Parser.Relative;
using Parser.Item;
using Parser.Walker;
using Parser.Source;

namespace Parser.Relative
{
	/// <summary>
	/// Summary description for GroupList.
	/// </summary>
	class GroupList
	{
		private List headList;

		private List groupList;

		private int headIndex ;

		private TupleWalker walker;
		
		public GroupList(){
			headIndex = 0;
			headList = new ArrayList();
			groupList = new LinkedList();
			walker = new TupleWalker();
		}

		private void addGroup(Group g){
			groupList.add( g );
		}

		public void addAST(antlr.collections.AST head, int type){
			// The first head is named GS0.GT0.GI0, the second GS1.GT1.GI1, and so on.
			headList.add( new GroupHead( head, "GS" + headIndex + ".GT" + headIndex + ".GI" + headIndex, type) );
			headIndex++;
		}
      
		public Iterator groups(){
			return groupList.iterator();
		}

		public Iterator heads() {
			return headList.iterator();
		}

		/// <summary>
		/// Linear scan that returns null when no group has an equal ID.
		/// </summary>
		private Group getGroup(ArrayList groupID){
			Iterator itor = groups();
			while( itor.hasNext() ){
				Group g = (Group)itor.next();
				if( g.equalID( groupID ) ){
					return g;
				}
			}
			return null;
		}

		private void insertTuple(ArrayList groupID, Tuple tup)
		{
			Group g;
			if( (g = getGroup( groupID )) != null ){
				g.addTuple( tup );
			}
			else{
				g = new Group(headList, groupID);
				g.addTuple( tup );
				addGroup( g );
			}
		}

		public void insertTuple(Tuple tup){
			ArrayList gID =  new ArrayList();
			walker.setTuple( tup );
			Iterator itor = heads();
			while( itor.hasNext() ) {
			   antlr.collections.AST tree = ((GroupHead)itor.next()).getAST();
			   gID.add(walker.arith_expr( tree ));
			}
			insertTuple( gID, tup );
		}
	}
}
