/*
 * Holds a column of data items with a type code and a grouping state, and combines two such
 * vectors item by item. Arithmetic pairs this vector's items with the other's up to the shorter
 * length, and merges the two type codes and states into the result's. Comparisons instead reduce
 * each side to a single item through toDataItem, and the state decides what that item is. Two
 * vectors are equal when every item pair is equal.
 */
using System;
using System.Text;
using Parser.Relative;

namespace Parser.Item
{
	/// <summary>
	/// Summary description for DataVector.
	/// </summary>
	class DataVector : MatheOperator
	{
		/// <summary>
		/// Type codes, which resultType ranks from strongest to weakest as REAL, INTEGER, STRING,
		/// NULL.
		/// </summary>
		private const int NULL_TYPE = 0;
		private const int INTEGER_TYPE = 1;
		private const int REAL_TYPE = 2;
		private const int STRING_TYPE = 3;

		private const int UNKNOWN_STATE = -1;
		private const int NORMAL_STATE = 0;
		private const int COUNT_STATE = 1;

		/// <summary>
		/// Shared by reference: vectorValue returns this same array, and arithmetic fills its
		/// results through it.
		/// </summary>
		private DataItem[] values;
		private int type = -1;
		private int state;
		private string name;
		private object vecID;

		public DataVector( DataItem[] items, int state, int type){
			values = items;
			this.state = state;
			this.type = type;
		}

		public int getState(){
		   return state;
		}

		public void setID(object id){
		   vecID = id;
		}

		public object getID( ){
		   return vecID;
		}

		public void setName(string names){
		   this.name = names;
		}

		public string getName(){
		   return name;
		}

		/// <summary>
		/// Picks the type of an arithmetic result by precedence. For example, INTEGER with STRING
		/// gives INTEGER, and REAL with anything gives REAL. Codes outside 0 to 3 on both sides
		/// throw.
		/// </summary>
		private static int resultType(int t1, int t2)
		{
			if( t1==REAL_TYPE || t2==REAL_TYPE )
				return REAL_TYPE;
			if( t1==INTEGER_TYPE || t2==INTEGER_TYPE )
				return INTEGER_TYPE;
			if( t1==STRING_TYPE || t2==STRING_TYPE )
				return STRING_TYPE;
			if( t1==NULL_TYPE || t2==NULL_TYPE )
				return NULL_TYPE;
			throw new SQLException("Unknow data type information");
		}

		/// <summary>
		/// Equal states pass through. Otherwise an UNKNOWN_STATE side yields the other, larger
		/// state, so -1 and 1 give 1, while NORMAL with COUNT (0 and 1) throws.
		/// </summary>
		private static int resultState(int st1, int st2) {
			if(st1 == st2)
				return st1;
			if(st1 == UNKNOWN_STATE || st2 == UNKNOWN_STATE) {
				if( st1 <= st2 )
					return st2;
				else
					return st1;
			}
			else {
				throw new SQLException("Not a GROUP BY expression");
			}
		}


		public MatheOperator plus(MatheOperator m){
			// A non-vector operand fails this cast with InvalidCastException, not SQLException.
			DataVector vec = (DataVector)m;
			// Lengths 3 and 5 give a 3-item result, and the extra items of the longer vector are
			// dropped.
			int minLen = this.length() < vec.length()? this.length() : vec.length();
			DataVector vector = new DataVector(new DataItem[minLen], resultState(this.state, vec.getState()), 
			                                     resultType(this.type,vec.getItemType()));
			DataItem[] items = vec.vectorValue();
			for( int i=0; i<minLen; i++ ){
			   // Each item's plus result must be a DataItem, or the cast throws.
			   vector.vectorValue()[i] = (DataItem)values[i].plus(items[i]);
			}
			return vector;
		}

		public MatheOperator minus(MatheOperator m){
			DataVector vec = (DataVector)m;
			int minLen = this.length() < vec.length()? this.length() : vec.length();
			DataVector vector = new DataVector(new DataItem[minLen], resultState(this.state, vec.getState()),
			                                     resultType(this.type, vec.getItemType()));
			DataItem[] items = vec.vectorValue();
			for( int i=0; i<minLen; i++ ){
			   vector.vectorValue()[i] = (DataItem)values[i].minus(items[i]);
			}
			return vector;
		}

		public MatheOperator star(MatheOperator m){
			DataVector vec = (DataVector)m;
			int minLen = this.length() < vec.length()? this.length() : vec.length();
			DataVector vector = new DataVector(new DataItem[minLen], resultState(this.state, vec.getState()),
			                                      resultType(this.type, vec.getItemType()));
			DataItem[] items = vec.vectorValue();
			for( int i=0; i<minLen; i++ ){
			   vector.vectorValue()[i] = (DataItem)values[i].star(items[i]);
			}
			return vector;
		}
		public MatheOperator div(MatheOperator m){
			DataVector vec = (DataVector)m;
			int minLen = this.length() < vec.length()? this.length() : vec.length();
			DataVector vector = new DataVector(new DataItem[minLen], resultState(this.state, vec.getState()),
			                                    resultType(this.type, vec.getItemType()));
			DataItem[] items = vec.vectorValue();
			for( int i=0; i<minLen; i++ ){
			   vector.vectorValue()[i] = (DataItem)values[i].div(items[i]);
			}
			return vector;
		}

		public MatheOperator negate(){
			DataVector vector = new DataVector(new DataItem[values.Length], this.state,this.type);
			for( int i=0; i<values.Length; i++ ){
			   vector.vectorValue()[i] = (DataItem)values[i].negate();
			}
			return vector;
		}

		public bool isNull()
		{
			if(getItemType() == NULL_TYPE)
				return true;
			return false;
		}

		public int length(){
			return values.Length;
		}

		public DataItem[] vectorValue(){
			return values;
		}

		public int getItemType()
		{
			return type;
		}
		
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			// Every item is followed by a space, so the text ends with a space and an empty vector
			// gives an empty string.
			for(int i=0; i<values.Length; i++)
				sb.Append(values[i]).Append(" ");   
			return sb.ToString();
		}

		//DataVector must convert to IntegerItem|FloatItem|StringItem to do compare operation
		//if not throw sql exception.
		private static DataVector convert(MatheOperator item) {
			try {
				return (DataVector)item;
			}
			catch(Exception)
			{
				throw new SQLException("Invalidate compare operator");
			}
		}


		/// <summary>
		/// Reduces a vector to one item for comparison. NORMAL_STATE or an empty vector throws, and
		/// UNKNOWN_STATE returns the first item even when there are more. COUNT_STATE returns its
		/// item only when there is exactly one.
		/// </summary>
		private DataItem toDataItem()
		{
			if(getState() == NORMAL_STATE || vectorValue().Length <1)
				throw new SQLException("Invalidate compare operand");

			if(getState() == UNKNOWN_STATE)	
				return vectorValue()[0];

			if( getState() == COUNT_STATE && vectorValue().Length == 1)
				return vectorValue()[0];

			if(vectorValue().Length > 1)
				throw new SQLException("Invalidate compare operand");

			// Reached only for a single-item vector whose state is none of the three known codes.
			throw new SQLException("Nested too deeply");
		}
		
		//compare
		public bool eq(MatheOperator item){
			// Both sides are reduced first, so either side's state can make the comparison throw.
			return this.toDataItem().eq(convert(item).toDataItem());
		}
		public bool ne(MatheOperator item){
			return this.toDataItem().ne(convert(item).toDataItem());
		}
		public bool lt(MatheOperator item){
			return this.toDataItem().lt(convert(item).toDataItem());
		}
		public bool le(MatheOperator item){
			return this.toDataItem().le(convert(item).toDataItem());
		}
		public bool gt(MatheOperator item){
		   return this.toDataItem().gt(convert(item).toDataItem());
		}
		public bool ge(MatheOperator item){
			return this.toDataItem().ge(convert(item).toDataItem());
		}
		public bool like(MatheOperator item, MatheOperator literal, bool neg){
			throw new SQLException("like operator not implement");
		}

		public override bool Equals(System.Object obj) {
			DataVector vec;
			if(obj is DataVector)
			{
				vec = (DataVector)obj;
				DataItem[] vector1 = vectorValue();
				DataItem[] vector2 = vec.vectorValue();

				if(vector1.Length != vector2.Length)
					return false;

				//按照列顺序比较
				for( int i=0;i<vector1.Length;i++){					
					// Uses each item's eq, so equality follows the items' own comparison rules
					// rather than reference identity.
					if(vector1[i].eq(vector2[i])!=true)
						return false;
				}
				return true;
			}
			else
			{
				return false;			
			}
		}

		public override int GetHashCode() {
			int hash = 0;
			DataItem[] vector = this.vectorValue();
			// XOR ignores order, so [a, b] and [b, a] hash alike, and an empty vector hashes to 0.
			for( int i=0; i<vector.Length; i++ )
				hash ^= vector[i].GetHashCode();
			return hash;
		}
	}
}
