namespace Parser.Item
{
	/// <summary>
	/// Summary description for MatheOperator.
	/// </summary>
	interface MatheOperator
	{
	   /// <summary>
	   /// Implementations cast the argument to their own class, so mixing DataVector and TypeInfo
	   /// fails the cast.
	   /// </summary>
	   MatheOperator plus(MatheOperator m); //[PLUS, plus]
	   MatheOperator minus(MatheOperator m); //[MINUS, minus]
	   MatheOperator star(MatheOperator m); //[STAR, mul]
	   MatheOperator div(MatheOperator m); //[DIV, div]
	   MatheOperator negate(); //[UNARY_MINUS, negate]
	   bool eq(MatheOperator item);
	   bool ne(MatheOperator item);
	   bool lt(MatheOperator item);
	   bool le(MatheOperator item);
	   bool gt(MatheOperator item);
	   bool ge(MatheOperator item);
	   bool like(MatheOperator item, MatheOperator literal, bool neg);
	   bool isNull();
	   int getItemType();
	}
}
