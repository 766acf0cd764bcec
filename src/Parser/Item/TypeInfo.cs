/*
 * Models the types of expression values. Arithmetic on two TypeInfo operands yields the type its
 * result would have, and every comparison throws an SQLException. Equality and hashing go by the
 * type code alone.
 */
using System;
using antlr;
using Parser.Relative;

namespace Parser.Item
{
	/// <summary>
	/// 类型信息。
	/// </summary>
	class TypeInfo: MatheOperator
	{
		private const int UNDEF_TYPE = -1;
		private const int NULL_TYPE = 0;
		private const int INTEGER_TYPE = 1;
		private const int REAL_TYPE = 2;
		private const int STRING_TYPE = 3;

		/// <summary>
		/// These five are the only instances, since the constructor is private.
		/// </summary>
		public static TypeInfo INTEGER = new TypeInfo(INTEGER_TYPE);
		public static TypeInfo REAL = new TypeInfo(REAL_TYPE);
		public static TypeInfo STRING = new TypeInfo(STRING_TYPE);
		public static TypeInfo NULL = new TypeInfo(NULL_TYPE);
		public static TypeInfo UNDEF = new TypeInfo(UNDEF_TYPE);		

		private int type;
		private TypeInfo(int type){
			this.type = type;
		}

		/// <summary>
		/// 算术操作的结果类型
		/// </summary>
		/// <param name="t1">类型1</param>
		/// <param name="t2">类型2</param>
		/// <returns>结果类型</returns>
		private static TypeInfo resultType(int t1, int t2)
		{
			// Uses the same precedence as DataVector's rule, but unknown codes on both sides give
			// UNDEF instead of throwing. For example, UNDEF with UNDEF gives UNDEF.
			if( t1==REAL_TYPE || t2==REAL_TYPE )
				return REAL;
			if( t1==INTEGER_TYPE || t2==INTEGER_TYPE )
				return INTEGER;
			if( t1==STRING_TYPE || t2==STRING_TYPE )
				return STRING;
			if( t1==NULL_TYPE || t2==NULL_TYPE )
				return NULL;
			return UNDEF;
		}

		public MatheOperator arithType(MatheOperator m)
		{
			// The operand must be a TypeInfo, or this cast throws InvalidCastException.
			TypeInfo ti = (TypeInfo) m;
			return resultType(this.getItemType(), ti.getItemType());
		}

		//[PLUS, plus]
		public MatheOperator plus(MatheOperator m){
			return arithType(m);
		}
		 //[MINUS, minus]
		public MatheOperator minus(MatheOperator m){
			return arithType(m);
		}
		//[STAR, mul]
		public MatheOperator star(MatheOperator m){
			return arithType(m);
		}
		//[DIV, div]
		public MatheOperator div(MatheOperator m){
			return arithType(m);
		}
		//[UNARY_MINUS, negate]
		public MatheOperator negate(){
			// Negation keeps the type, so the shared instance itself is returned.
			return this;
		}

		public bool isNull()
		{
			// Returns false for every instance, NULL included.
			return false;
		}

		public int getItemType()
		{
			return type;
		}
		
		public override string ToString()
		{
			return "type is " + type;
		}

		
		public bool eq(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool ne(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool lt(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool le(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool gt(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool ge(MatheOperator item){
			throw new SQLException("Invalidate compare operator");
		}
		public bool like(MatheOperator item, MatheOperator literal, bool neg){
			throw new SQLException("Invalidate compare operator");
		}

		public override bool Equals(System.Object obj) {
			if(obj is TypeInfo) {
				TypeInfo ti =(TypeInfo)obj;
				return getItemType() == ti.getItemType();
			}
			return false;
		}

		public override int GetHashCode() {
			return getItemType().GetHashCode();
		}
	}
}
