using Parser.Relative;

namespace Parser.Source
{
	/// <summary>
	/// Data provider interface.
	/// </summary>
	interface IProvider
	{
	   Relation GetRelation();
	}
}
