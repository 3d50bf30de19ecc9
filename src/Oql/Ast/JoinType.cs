/*
 * Join kinds in the query syntax tree: inner, left, right, outer and cross.
 */
namespace Zenranix.Modeler.Oql.Ast
{
	public enum JoinType
	{
		Inner,
		Left,
		Right,
		Outer,
		Cross
	}
}
