namespace Parser.Util
{
	/// <summary>
	/// Summary description for Iterator.
	/// </summary>
	interface Iterator
	{
	  bool hasNext();
	  object next();
	  void remove();
	}
}
