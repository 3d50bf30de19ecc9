/*
 * Parses the join, WHERE, GROUP BY/HAVING, ORDER BY, LIMIT and OFFSET clauses and the boolean
 * expression chain expr → andOrExpr → notExpr → predicateExpr → likeClause, using the ANTLR 3
 * runtime. Each rule peeks with input.LA to pick an alternative, consumes tokens with Match, calls
 * lower rules and builds an Ast node. Most rules return that node in a holder whose Start and Stop
 * tokens become a TextRange. When autoCompletionEnabled is set, rules push completion states
 * before a sub-part and pop them once IsAfter holds for their last token. A RecognitionException
 * is reported and recovered inside the rule, and the partly built result is still returned.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using Antlr.Runtime;

namespace Zenranix.Modeler.Oql
{
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Utility.TextEditor;

public partial class OqlParser : Parser 
{
	// $ANTLR start "join"
	public OqlParser.join_return join(OqlScope scope)
	{   
		// Start is recorded from the first lookahead token before anything is consumed. Stop and
		// the node's Range are filled only on the success path at the end of the try.
		OqlParser.join_return ret = new OqlParser.join_return();
		ret.Start = input.LT(1);

		OqlParser.fromElement_return fromElement54 = default(OqlParser.fromElement_return);
		OqlParser.fromElement_return fromElement56 = default(OqlParser.fromElement_return);
		System.Nullable<JoinType> joinType55 = default(System.Nullable<JoinType>);
		OqlParser.expr_return expr58 = default(OqlParser.expr_return);
		// The joined element is registered in this copy rather than in the caller's scope, because
		// this method never calls AddToScope on scope itself. The ON condition is then parsed
		// against the copy.
		OqlScope joinScope = scope.GetCopy();
		try
		{
			int alt16 = 2;
			// One token of lookahead decides the form. A comma starts an implicit join, INNER,
			// LEFT, RIGHT or FULL start an explicit one, and any other token raises the exception
			// below.
			int LA16_0 = input.LA(1);

			if ((LA16_0==COMMA))
			{
				alt16 = 1;
			}
			else if (((LA16_0>=INNER && LA16_0<=LEFT)||(LA16_0>=RIGHT && LA16_0<=FULL)))
			{
				alt16 = 2;
			}
			else 
			{
				// The catch at the end reports this error and recovers, so the caller gets ret
				// back with no result node.
				NoViableAltException nvae_d16s0 =
					new NoViableAltException("", WHERE, 0, input);

				throw nvae_d16s0;
			}
			switch (alt16) 
			{
			case 1:
				{
				Match(input,COMMA,FOLLOW_COMMA_in_join736); 

				if (autoCompletionEnabled)
				{
				   // The from-clause completion state is pushed with the outer scope before the
				   // element is parsed, so completion inside the element sees only what was
				   // visible before this join.
				   autoCompletion.Push(new FromClauseState(scope));
				}
				// PushFollow and PopFollow bracket every subrule call so the runtime's error
				// recovery knows which tokens may follow. They must stay paired.
				PushFollow(FOLLOW_fromElement_in_join748);
				fromElement54 = fromElement(scope);
				PopFollow();

				 // A comma join never has an ON condition and is recorded as JoinType.Cross.
				 ret.result = new JoinElement(JoinType.Cross, (fromElement54!=null?fromElement54.result:default(FromElement))); 
				// PostProcess runs against the outer scope while AddToScope fills joinScope. Both
				// run only when completion is enabled.
				if (autoCompletionEnabled)
				{
				   (fromElement54!=null?fromElement54.result:default(FromElement)).PostProcess(context, scope); (fromElement54!=null?fromElement54.result:default(FromElement)).AddToScope(context, joinScope);
				}
				}
				break;
			case 2:
				{
				PushFollow(FOLLOW_joinType_in_join758);
				joinType55 = joinType();
				PopFollow();

				if (autoCompletionEnabled)
				{
				   autoCompletion.Push(new FromClauseState(scope));
				}
				PushFollow(FOLLOW_fromElement_in_join770);
				fromElement56 = fromElement(scope);
				PopFollow();

				 // The kind comes from joinType; for example LEFT OUTER JOIN yields JoinType.Left.
				 ret.result = new JoinElement(joinType55.Value, (fromElement56!=null?fromElement56.result:default(FromElement))); 
				if (autoCompletionEnabled)
				{
				   (fromElement56!=null?fromElement56.result:default(FromElement)).PostProcess(context, scope); (fromElement56!=null?fromElement56.result:default(FromElement)).AddToScope(context, joinScope);
				}
				// ON is optional. If the next token is anything else, the join is left without a
				// Condition.
				int alt15 = 2;
				int LA15_0 = input.LA(1);

				if ((LA15_0==ON))
				{
					alt15 = 1;
				}
				switch (alt15) 
				{
				case 1:
					{
					Match(input,ON,FOLLOW_ON_in_join784); 
					if (autoCompletionEnabled)
					{
					   // When completion is enabled, joinScope already holds the element just
					   // joined, so completion inside the ON condition can offer its names.
					   autoCompletion.Push(new ScopeState(context, joinScope));
					}
					PushFollow(FOLLOW_expr_in_join794);
					// The condition is parsed in joinScope. Because AddToScope ran only under
					// autoCompletionEnabled, with completion off joinScope is just the copy made
					// on entry.
					expr58 = expr(joinScope);
					PopFollow();

					 ret.result.Condition = (expr58!=null?expr58.result:default(Expr)); 
					if (autoCompletionEnabled)
					{
					   // The condition's ScopeState is popped only when IsAfter is true for the
					   // condition's last token; otherwise it stays on the stack.
					   if (IsAfter(expr58!=null?((IToken)expr58.Stop):null)) { autoCompletion.Pop(); }
					}
					}
					break;

				}

				}
				break;

			}

			// LT(-1) is the last token this rule consumed, whichever alternative ran.
			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
			// This pops the FromClauseState pushed by either alternative, under the same IsAfter
			// test used for the ON condition.
			if (autoCompletionEnabled && IsAfter(((IToken)(ret.Stop)))) { autoCompletion.Pop(); }
		}
		catch (RecognitionException re)
		{
			// The runtime reports the problem and resynchronises the stream. If the error came
			// before the lines above, Stop and Range stay unset.
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "join"

	// $ANTLR start "joinType"
	public System.Nullable<JoinType> joinType()
	{   
		// This stays null unless one of the four forms is matched completely. After a recovered
		// error the caller receives null.
		System.Nullable<JoinType> ret = default(System.Nullable<JoinType>);

		try
		{
			int alt20 = 4;
			// INNER and a bare JOIN both lead to alternative 1, where INNER is optional.
			switch (input.LA(1)) 
			{
			case INNER:
			case JOIN:
				{
				alt20 = 1;
				}
				break;
			case LEFT:
				{
				alt20 = 2;
				}
				break;
			case RIGHT:
				{
				alt20 = 3;
				}
				break;
			case FULL:
				{
				alt20 = 4;
				}
				break;
			default:
				{
					NoViableAltException nvae_d20s0 =
						new NoViableAltException("", ASC, 0, input);

					throw nvae_d20s0;
				}
			}

			switch (alt20) 
			{
			case 1:
				{
				// INNER is consumed only if present, so both JOIN and INNER JOIN end as
				// JoinType.Inner.
				int alt21 = 2;
				int LA21_0 = input.LA(1);

				if ((LA21_0==INNER))
				{
					alt21 = 1;
				}
				switch (alt21) 
				{
				case 1:
					{
					Match(input,INNER,FOLLOW_INNER_in_joinType820); 

					}
					break;

				}

				Match(input,JOIN,FOLLOW_JOIN_in_joinType823); 

				 ret = JoinType.Inner; 

				}
				break;
			case 2:
				{
				Match(input,LEFT,FOLLOW_LEFT_in_joinType832); 

				// OUTER is optional, so LEFT JOIN and LEFT OUTER JOIN both give JoinType.Left; the
				// RIGHT and FULL branches follow the same pattern.
				int alt17 = 2;
				int LA17_0 = input.LA(1);

				if ((LA17_0==OUTER))
				{
					alt17 = 1;
				}
				switch (alt17) 
				{
				case 1:
					{
					Match(input,OUTER,FOLLOW_OUTER_in_joinType834); 

					}
					break;

				}

				Match(input,JOIN,FOLLOW_JOIN_in_joinType837); 

				 ret = JoinType.Left; 

				}
				break;
			case 3:
				{
				Match(input,RIGHT,FOLLOW_RIGHT_in_joinType844); 

				int alt18 = 2;
				int LA18_0 = input.LA(1);

				if ((LA18_0==OUTER))
				{
					alt18 = 1;
				}
				switch (alt18) 
				{
				case 1:
					{
					Match(input,OUTER,FOLLOW_OUTER_in_joinType846); 

					}
					break;

				}

				Match(input,JOIN,FOLLOW_JOIN_in_joinType849); 

				 ret = JoinType.Right; 

				}
				break;
			case 4:
				{
				Match(input,FULL,FOLLOW_FULL_in_joinType856); 

				int alt19 = 2;
				int LA19_0 = input.LA(1);

				if ((LA19_0==OUTER))
				{
					alt19 = 1;
				}
				switch (alt19) 
				{
				case 1:
					{
					Match(input,OUTER,FOLLOW_OUTER_in_joinType858); 

					}
					break;

				}

				Match(input,JOIN,FOLLOW_JOIN_in_joinType861); 

				 // FULL JOIN and FULL OUTER JOIN are both recorded as JoinType.Outer.
				 ret = JoinType.Outer; 

				}
				break;

			}

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "joinType"

	// $ANTLR start "whereClause"
	public OqlParser.whereClause_return whereClause(OqlScope scope)
	{   
		// This builds a WhereClause around one expr parsed in the given scope. The ScopeState is
		// pushed first, so completion inside the condition sees that scope.
		OqlParser.whereClause_return ret = new OqlParser.whereClause_return();
		ret.Start = input.LT(1);

		OqlParser.expr_return expr72 = default(OqlParser.expr_return);

		try
		{
			Match(input,WHERE,FOLLOW_WHERE_in_whereClause888); 

			if (autoCompletionEnabled)
			{
			   autoCompletion.Push(new ScopeState(context, scope));
			}
			PushFollow(FOLLOW_expr_in_whereClause896);
			expr72 = expr(scope);
			PopFollow();

			 ret.result = new WhereClause((expr72!=null?expr72.result:default(Expr))); 

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
			// The state stays pushed until IsAfter holds for the clause's last token.
			if (autoCompletionEnabled && IsAfter(((IToken)(ret.Stop)))) { autoCompletion.Pop(); }
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "whereClause"

	// $ANTLR start "groupByClause"
	public OqlParser.groupByClause_return groupByClause(OqlScope scope)
	{   
		OqlParser.groupByClause_return ret = new OqlParser.groupByClause_return();
		ret.Start = input.LT(1);

		OqlParser.arithmeticExpr_return arithmeticExpr73 = default(OqlParser.arithmeticExpr_return);
		OqlParser.arithmeticExpr_return arithmeticExpr74 = default(OqlParser.arithmeticExpr_return);
		OqlParser.havingClause_return havingClause75 = default(OqlParser.havingClause_return);

		try
		{
			// GROUP and BY must be consecutive tokens. The completion state is pushed only after
			// both have matched.
			Match(input,GROUP,FOLLOW_GROUP_in_groupByClause925); 
			Match(input,BY,FOLLOW_BY_in_groupByClause927); 
			if (autoCompletionEnabled)
			{
			   autoCompletion.Push(new ScopeState(context, scope));
			}
			PushFollow(FOLLOW_arithmeticExpr_in_groupByClause939);
			arithmeticExpr73 = arithmeticExpr(scope);
			PopFollow();

			 // The first key is required. Further keys from the comma loop below are appended in
			 // source order.
			 ret.result.Expressions.Add((arithmeticExpr73!=null?arithmeticExpr73.result:default(Expr))); 
			// The loop runs while the next token is a comma. Each comma must be followed by
			// another arithmeticExpr, so a trailing comma raises a RecognitionException.
			while (true)
			{
				int alt21 = 2;
				int LA21_0 = input.LA(1);

				if ((LA21_0==COMMA))
				{
					alt21 = 1;
				}

				if (alt21 != 1)
				{
					break;
				}

				Match(input,COMMA,FOLLOW_COMMA_in_groupByClause948); 
				PushFollow(FOLLOW_arithmeticExpr_in_groupByClause954);
				arithmeticExpr74 = arithmeticExpr(scope);
				PopFollow();

				 ret.result.Expressions.Add((arithmeticExpr74!=null?arithmeticExpr74.result:default(Expr))); 
			}

			// HAVING is accepted only here, after the grouping keys. It is stored in the Having
			// property of the same node rather than as a separate clause.
			int alt22 = 2;
			int LA22_0 = input.LA(1);

			if ((LA22_0==HAVING))
			{
				alt22 = 1;
			}
			switch (alt22) 
			{
			case 1:
				{
				PushFollow(FOLLOW_havingClause_in_groupByClause966);
				// havingClause pushes its own ScopeState on top of the GROUP BY one and pops it
				// under its own IsAfter test.
				havingClause75 = havingClause(scope);
				PopFollow();

				 ret.result.Having = (havingClause75!=null?havingClause75.result:default(HavingClause)); 

				}
				break;

			}

			ret.Stop = input.LT(-1);

			 // Stop is taken after the optional HAVING, so the range runs from GROUP through the
			 // end of the HAVING condition when one is present.
			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
			if (autoCompletionEnabled && IsAfter(((IToken)(ret.Stop)))) { autoCompletion.Pop(); }
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "groupByClause"

	// $ANTLR start "havingClause"
	public OqlParser.havingClause_return havingClause(OqlScope scope)
	{   
		// This mirrors whereClause: the HAVING keyword, a ScopeState for completion, then one expr
		// wrapped in a HavingClause.
		OqlParser.havingClause_return ret = new OqlParser.havingClause_return();
		ret.Start = input.LT(1);

		OqlParser.expr_return expr77 = default(OqlParser.expr_return);

		try
		{
			Match(input,HAVING,FOLLOW_HAVING_in_havingClause994); 

			if (autoCompletionEnabled)
			{
			   autoCompletion.Push(new ScopeState(context, scope));
			}
			PushFollow(FOLLOW_expr_in_havingClause1002);
			expr77 = expr(scope);
			PopFollow();

			 ret.result = new HavingClause((expr77!=null?expr77.result:default(Expr))); 

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
			if (autoCompletionEnabled && IsAfter(((IToken)(ret.Stop)))) { autoCompletion.Pop(); }
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "havingClause"

	// $ANTLR start "orderByClause"
	public OqlParser.orderByClause_return orderByClause(OqlScope scope)
	{   
		OqlParser.orderByClause_return ret = new OqlParser.orderByClause_return();
		ret.Start = input.LT(1);

		OqlParser.orderByElement_return orderByElement78 = default(OqlParser.orderByElement_return);

		OqlParser.orderByElement_return orderByElement79 = default(OqlParser.orderByElement_return);

		try
		{
			// ORDER and BY must be consecutive tokens, and the completion state is pushed only
			// after both.
			Match(input,ORDER,FOLLOW_ORDER_in_orderByClause1030); 

			Match(input,BY,FOLLOW_BY_in_orderByClause1032); 

			if (autoCompletionEnabled)
			{
			   autoCompletion.Push(new ScopeState(context, scope));
			}
			PushFollow(FOLLOW_orderByElement_in_orderByClause1044);
			orderByElement78 = orderByElement(scope);
			PopFollow();

			 // Elements keep source order; for example, ORDER BY a, b DESC yields two elements, a
			 // and then b with Descending.
			 ret.result.Elements.Add((orderByElement78!=null?orderByElement78.result:default(OrderByElement))); 
			while (true)
			{
				int alt24 = 2;
				int LA24_0 = input.LA(1);

				if ((LA24_0==COMMA))
				{
					alt24 = 1;
				}

				if (alt24 != 1)
				{
					break;
				}

				Match(input,COMMA,FOLLOW_COMMA_in_orderByClause1053); 

				PushFollow(FOLLOW_orderByElement_in_orderByClause1059);
				orderByElement79 = orderByElement(scope);
				PopFollow();

				 ret.result.Elements.Add((orderByElement79!=null?orderByElement79.result:default(OrderByElement))); 
			}

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
			if (autoCompletionEnabled && IsAfter(((IToken)(ret.Stop)))) { autoCompletion.Pop(); }
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "orderByClause"

	// $ANTLR start "orderByElement"
	public OqlParser.orderByElement_return orderByElement(OqlScope scope)
	{   
		// Unlike the clause rules, this rule pushes and pops no completion state, so the ORDER BY
		// clause's state covers it.
		OqlParser.orderByElement_return ret = new OqlParser.orderByElement_return();
		ret.Start = input.LT(1);

		OqlParser.columnExpr_return columnExpr83 = default(OqlParser.columnExpr_return);

		System.Nullable<OrderByType> orderByType84 = default(System.Nullable<OrderByType>);

		try
		{
			PushFollow(FOLLOW_columnExpr_in_orderByElement1087);
			columnExpr83 = columnExpr(scope);
			PopFollow();

			 // The node is created before the direction is read. Type is assigned only when ASC or
			 // DESC follows; otherwise it keeps whatever value OrderByElement starts with.
			 ret.result = new OrderByElement((columnExpr83!=null?columnExpr83.result:default(ColumnExpr))); 
			int alt25 = 2;
			int LA25_0 = input.LA(1);

			// ASC and DESC are adjacent token types, so one range test covers both.
			if (((LA25_0>=ASC && LA25_0<=DESC)))
			{
				alt25 = 1;
			}
			switch (alt25) 
			{
			case 1:
				{
				PushFollow(FOLLOW_orderByType_in_orderByElement1096);
				orderByType84 = orderByType();
				PopFollow();

				 ret.result.Type = orderByType84.Value; 

				}
				break;

			}

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "orderByElement"

	// $ANTLR start "orderByType"
	public System.Nullable<OrderByType> orderByType()
	{   
		// This stays null unless ASC or DESC was matched.
		System.Nullable<OrderByType> ret = default(System.Nullable<OrderByType>);

		try
		{
			int alt26 = 2;
			int LA26_0 = input.LA(1);

			if ((LA26_0==ASC))
			{
				alt26 = 1;
			}
			else if ((LA26_0==DESC))
			{
				alt26 = 2;
			}
			else 
			{
				NoViableAltException nvae_d26s0 =
					new NoViableAltException("", NOT, 0, input);

				throw nvae_d26s0;
			}
			switch (alt26) 
			{
			case 1:
				{
				Match(input,ASC,FOLLOW_ASC_in_orderByType1116); 

				 ret = OrderByType.Ascending; 

				}
				break;
			case 2:
				{
				Match(input,DESC,FOLLOW_DESC_in_orderByType1124); 

				 ret = OrderByType.Descending; 

				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "orderByType"

	// $ANTLR start "limitClause"
	public void limitClause(UnionQuery query)
	{
		// LIMIT writes straight into the UnionQuery instead of returning a node, and it records no
		// text range.
		IToken NATURAL87 = null;

		try
		{
			Match(input,LIMIT,FOLLOW_LIMIT_in_limitClause1142); 
			NATURAL87=(IToken)Match(input,NATURAL,FOLLOW_NATURAL_in_limitClause1144); 
			 // The NATURAL token's text is parsed with int.Parse, so LIMIT 10 sets Limit to 10. A
			 // value above int.MaxValue makes int.Parse throw OverflowException, which the
			 // RecognitionException handler does not catch.
			 query.Limit = int.Parse(NATURAL87.Text); 

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ;

	}
	// $ANTLR end "limitClause"

	// $ANTLR start "offsetClause"
	public void offsetClause(UnionQuery query)
	{
		IToken NATURAL88 = null;

		try
		{
			Match(input,OFFSET,FOLLOW_OFFSET_in_offsetClause1159); 
			NATURAL88=(IToken)Match(input,NATURAL,FOLLOW_NATURAL_in_offsetClause1161); 
			 // This works like LIMIT: OFFSET 20 sets Offset to 20, and the same int.Parse overflow
			 // behaviour applies.
			 query.Offset = int.Parse(NATURAL88.Text); 

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ;

	}
	// $ANTLR end "offsetClause"

	// $ANTLR start "expr"
	public OqlParser.expr_return expr(OqlScope scope)
	{   
		// expr is the entry point for conditions and forwards to andOrExpr. Its Range below
		// overwrites the one andOrExpr set, using the same start and end tokens.
		OqlParser.expr_return ret = new OqlParser.expr_return();
		ret.Start = input.LT(1);

		OqlParser.andOrExpr_return andOrExpr89 = default(OqlParser.andOrExpr_return);

		try
		{
			PushFollow(FOLLOW_andOrExpr_in_expr1192);
			andOrExpr89 = andOrExpr(scope);
			PopFollow();

			 ret.result = (andOrExpr89!=null?andOrExpr89.result:default(Expr)); 

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "expr"

	// $ANTLR start "andOrExpr"
	public OqlParser.andOrExpr_return andOrExpr(OqlScope scope)
	{   
		OqlParser.andOrExpr_return ret = new OqlParser.andOrExpr_return();
		ret.Start = input.LT(1);

		OqlParser.notExpr_return notExpr90 = default(OqlParser.notExpr_return);
		OqlParser.andOrOperator_return andOrOperator91 = default(OqlParser.andOrOperator_return);
		OqlParser.notExpr_return notExpr92 = default(OqlParser.notExpr_return);

		try
		{
			PushFollow(FOLLOW_notExpr_in_andOrExpr1221);
			notExpr90 = notExpr(scope);
			PopFollow();

			 // The first operand becomes the running result, and each following AND or OR wraps it
			 // as the left side.
			 ret.result = (notExpr90!=null?notExpr90.result:default(Expr)); 
			while (true)
			{
				int alt27 = 2;
				int LA27_0 = input.LA(1);

				// AND and OR are adjacent token types handled by one loop, so they share one
				// precedence and associate to the left. For example, a AND b OR c becomes
				// OR(AND(a, b), c).
				if (((LA27_0>=AND && LA27_0<=OR)))
				{
					alt27 = 1;
				}

				if (alt27 != 1)
				{
					break;
				}

				PushFollow(FOLLOW_andOrOperator_in_andOrExpr1234);
				andOrOperator91 = andOrOperator();
				PopFollow();

				PushFollow(FOLLOW_notExpr_in_andOrExpr1240);
				notExpr92 = notExpr(scope);
				PopFollow();

				 // The operator string is the source text of the operator's tokens, so its
				 // spelling follows the input.
				 ret.result = new BinaryExpr((andOrOperator91!=null ? input.ToString(((IToken)(andOrOperator91.Start)),((IToken)(andOrOperator91.Stop))) : null), ret.result, (notExpr92!=null?notExpr92.result:default(Expr))); 
			}

			ret.Stop = input.LT(-1);

			 // Start was captured before the first operand, so the range spans the whole chain.
			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "andOrExpr"

	// $ANTLR start "notExpr"
	public OqlParser.notExpr_return notExpr(OqlScope scope)
	{   
		OqlParser.notExpr_return ret = new OqlParser.notExpr_return();
		ret.Start = input.LT(1);

		OqlParser.predicateExpr_return predicateExpr94 = default(OqlParser.predicateExpr_return);

		// Only a single leading NOT is taken here; the operand itself comes from predicateExpr.
		bool hasNot = false;
		try
		{
			int alt28 = 2;
			int LA28_0 = input.LA(1);

			if ((LA28_0==NOT))
			{
				alt28 = 1;
			}
			switch (alt28) 
			{
			case 1:
				{
				Match(input,NOT,FOLLOW_NOT_in_notExpr1276); 
				 hasNot = true; 

				}
				break;

			}

			PushFollow(FOLLOW_predicateExpr_in_notExpr1289);
			predicateExpr94 = predicateExpr(scope);
			PopFollow();

			 ret.result = (predicateExpr94!=null?predicateExpr94.result:default(Expr)); 
			if ( hasNot ) 
			{
			   // The wrapper is built after the operand. Its range, set below, starts at the NOT
			   // token because Start was taken before it.
			   ret.result = new UnaryExpr("NOT", ret.result);
			}

			ret.Stop = input.LT(-1);

			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "notExpr"

	// $ANTLR start "predicateExpr"
	public OqlParser.predicateExpr_return predicateExpr(OqlScope scope)
	{   
		OqlParser.predicateExpr_return ret = new OqlParser.predicateExpr_return();
		ret.Start = input.LT(1);

		OqlParser.comparisonExpr_return comparisonExpr95 = default(OqlParser.comparisonExpr_return);
		LikeExpr likeClause96 = default(LikeExpr);
		InExpr inClause97 = default(InExpr);
		IsNullExpr isNullClause98 = default(IsNullExpr);
		Expr existsExpr99 = default(Expr);

		try
		{
			int alt30 = 2;
			int LA30_0 = input.LA(1);

			// Tokens that can start a comparison operand, such as REAL, CAST, COALESCE, CASE or
			// MINUS, choose alternative 1. EXISTS chooses alternative 2.
			if ((LA30_0==12 || LA30_0==14 || LA30_0==16 || LA30_0==33 || LA30_0==37 || LA30_0==40 || (LA30_0>=REAL && LA30_0<=CAST) || (LA30_0>=COALESCE && LA30_0<=DATEDIFF) || (LA30_0>=ROUND && LA30_0<=CASE) || LA30_0==MINUS))
			{
				alt30 = 1;
			}
			else if ((LA30_0==EXISTS))
			{
				alt30 = 2;
			}
			else 
			{
				NoViableAltException nvae_d30s0 =
					new NoViableAltException("", IS, 0, input);

				throw nvae_d30s0;
			}
			switch (alt30) 
			{
			case 1:
				{
				PushFollow(FOLLOW_comparisonExpr_in_predicateExpr1320);
				comparisonExpr95 = comparisonExpr(scope);
				PopFollow();

				 ret.result = (comparisonExpr95!=null?comparisonExpr95.result:default(Expr)); 
				// alt29 starts at 4, which means no suffix: the comparison alone becomes the
				// result.
				int alt29 = 4;
				switch (input.LA(1)) 
				{
					case NOT:
					{
					// After NOT a second token of lookahead is needed. NOT LIKE and NOT IN pick
					// their clauses, while NOT followed by anything else leaves alt29 at 4 and
					// consumes nothing.
					int LA29_1 = input.LA(2);

					if ((LA29_1==LIKE))
					{
						alt29 = 1;
					}
					else if ((LA29_1==IN))
					{
						alt29 = 2;
					}
					}
					break;
					case LIKE:
					{
					alt29 = 1;
					}
					break;
					case IN:
					{
					alt29 = 2;
					}
					break;
					case IS:
					{
					alt29 = 3;
					}
					break;
				}

				switch (alt29) 
				{
				case 1:
					{
					PushFollow(FOLLOW_likeClause_in_predicateExpr1336);
					// The comparison is passed in as the left operand and becomes part of the
					// returned LikeExpr, which replaces ret.result. The IN and IS branches work
					// the same way.
					likeClause96 = likeClause((comparisonExpr95!=null?comparisonExpr95.result:default(Expr)));
					PopFollow();

					 ret.result = likeClause96; 

					}
					break;
				case 2:
					{
					PushFollow(FOLLOW_inClause_in_predicateExpr1350);
					inClause97 = inClause((comparisonExpr95!=null?comparisonExpr95.result:default(Expr)), scope);
					PopFollow();

					 ret.result = inClause97; 

					}
					break;
				case 3:
					{
					PushFollow(FOLLOW_isNullClause_in_predicateExpr1364);
					isNullClause98 = isNullClause((comparisonExpr95!=null?comparisonExpr95.result:default(Expr)));
					PopFollow();

					 ret.result = isNullClause98; 

					}
					break;

				}

				}
				break;
			case 2:
				{
				PushFollow(FOLLOW_existsExpr_in_predicateExpr1382);
				existsExpr99 = existsExpr(scope);
				PopFollow();

				 // existsExpr returns an Expr directly, without a return holder.
				 ret.result = existsExpr99; 

				}
				break;

			}

			ret.Stop = input.LT(-1);

			 // likeClause sets no range itself, so the LikeExpr gets its range here, spanning from
			 // the left operand through the pattern.
			 ret.result.Range = new TextRange(((IToken)(ret.Start)).Line, ((IToken)(ret.Start)).CharPositionInLine, input.ToString(((IToken)(ret.Start)), input.LT(-1)).Length);
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "predicateExpr"

	// $ANTLR start "likeClause"
	public LikeExpr likeClause(Expr expr)
	{   
		// The LikeExpr is built before any token is consumed, so even after a recovered error the
		// caller gets a node holding the left operand.
		LikeExpr ret = new LikeExpr(expr);

		OqlParser.likePattern_return likePattern102 = default(OqlParser.likePattern_return);

		try
		{
			int alt31 = 2;
			int LA31_0 = input.LA(1);

			// This optional NOT is the one predicateExpr saw through two-token lookahead. It sets
			// Not on the node instead of producing a UnaryExpr.
			if ((LA31_0==NOT))
			{
				alt31 = 1;
			}
			switch (alt31) 
			{
			case 1:
				{
				Match(input,NOT,FOLLOW_NOT_in_likeClause1404); 
				 ret.Not = true; 

				}
				break;

			}

			Match(input,LIKE,FOLLOW_LIKE_in_likeClause1411); 
			PushFollow(FOLLOW_likePattern_in_likeClause1413);
			// Unlike the other subrule calls in this file, the pattern is parsed without a scope
			// argument.
			likePattern102 = likePattern();
			PopFollow();

			 ret.Pattern = (likePattern102!=null?likePattern102.result:default(Expr)); 

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		return ret;

	}
	// $ANTLR end "likeClause"
}
}
