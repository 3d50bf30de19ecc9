/*
 * Parses the expression part of OQL text into AST nodes by recursive descent over an ANTLR token
 * stream, with one method per grammar rule. Precedence comes from the call chain: comparisonExpr
 * calls arithmeticExpr, which calls unaryExpr, which calls primaryExpr. primaryExpr then
 * dispatches to a literal, a variable, a column, an aggregate, a function call, a subquery, a CASE
 * expression or a parenthesized expr, while the IN, IS NULL and EXISTS methods take a left side or
 * scope their caller already has. Each method looks ahead with input.LA, consumes tokens with
 * Match, and wraps every nested rule call in PushFollow/PopFollow so the follow-set stack used for
 * error recovery stays balanced. Most rules record their first and last tokens and set a TextRange
 * on the node they return, and a syntax error is reported and recovered inside the rule that hit
 * it, so the caller still gets a return object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using Stack = System.Collections.Generic.Stack<object>;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Oql.Ast;


namespace  Zenranix.Modeler.Oql 
{
	public partial class OqlParser : Parser 
	{
			#region Rules
	        /**
	         * <summary>Parses a like pattern.</summary>
	         * <returns>A like pattern.</returns>
	         */
	        // $ANTLR start "likePattern"
			  public OqlParser.likePattern_return likePattern() 
			  {
			    // Concatenation chain made of one literal or variable followed by any number of "+
			    // operand" pairs, folded to the left. For operands written x + y + z, the loop
			    // yields BinaryExpr("+", BinaryExpr("+", x, y), z). Start is captured before
			    // anything is consumed so the range can later be measured from it.
			    OqlParser.likePattern_return retval = new OqlParser.likePattern_return();
			    retval.Start = input.LT(1);
			    OqlParser.literalOrVariableExpr_return e = default(OqlParser.literalOrVariableExpr_return);
			
			    OqlParser.literalOrVariableExpr_return tmp = default(OqlParser.literalOrVariableExpr_return);
			
			
			
			    try 
				    {
				        {
				        	// PushFollow records which tokens may follow this call so that
				        	// recovery inside literalOrVariableExpr can resynchronise. The
				        	// matching PopFollow is still reached after a syntax error, because
				        	// the nested rule catches its own RecognitionException.
				        	PushFollow(FOLLOW_literalOrVariableExpr_in_likePattern1439);
				        	e = literalOrVariableExpr();
				        	PopFollow();
				        	retval.result = e != null ? e.result : null;
				        	 
				        	// One token of lookahead drives the loop: only PLUS continues it, and
				        	// any other token ends the pattern without being consumed.
				        	for ( ; ; ) 
				        	{
				        	    int alt41 = 2;
				        	    int LA41_0 = input.LA(1);
				        	    if ( (LA41_0 == PLUS) ) 
				        	    {
				        	        alt41 = 1;
				        	    }
				        	    if ( alt41 != 1 )
				        	    {
				        	        break;
				        	    }
				        	    Match(input, PLUS, FOLLOW_PLUS_in_likePattern1447);
				        	    PushFollow(FOLLOW_literalOrVariableExpr_in_likePattern1453);
				        	    tmp = literalOrVariableExpr();
				        	    PopFollow();
				        	    // A null operand result is passed on as null rather than rejected,
				        	    // so a failed operand still yields a BinaryExpr node.
				        	    retval.result = new BinaryExpr("+", retval.result, tmp != null ? tmp.result : null);
				        	}
				        	
				        	// LT(-1) is the last token consumed, so Start..Stop covers exactly the
				        	// tokens of this pattern.
				        	retval.Stop = input.LT(-1);
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        // ReportError reports the problem and Recover skips input so parsing can
				        // continue. retval is still returned, possibly with a partial or null
				        // result and no range.
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "likePattern"


			
	
			/**
			 * <summary>Parses an in-expression.</summary>
			 * <param name="expr">The left-hand side of the in-expression</param>
			 * <returns>An in-expression.</returns>
			 */
			// $ANTLR start "inClause"
	        public InExpr inClause(Expr expr, OqlScope scope) 
	        {
			    // The left-hand side is parsed by the caller and passed in, and the node is
			    // created up front so its flags and operands can be filled in as tokens are
			    // matched. Unlike the rules that return a *_return object, this one returns the
			    // node itself and sets no TextRange.
			    InExpr retval = new InExpr(expr);
			
			    OqlParser.literalOrVariableExpr_return arg = default(OqlParser.literalOrVariableExpr_return);
			
			    OqlParser.literalOrVariableExpr_return arg1 = default(OqlParser.literalOrVariableExpr_return);
			
			    OqlParser.subQuery_return subquery = default(OqlParser.subQuery_return);
			
			    OqlParser.variableExpr_return varArg = default(OqlParser.variableExpr_return);
			
			
			
			    try 
				    {
				        {
				        	// An optional NOT before IN sets the Not flag, and only when it is
				        	// present.
				        	int alt42 = 2;
				        	int LA42_0 = input.LA(1);
				        	if ( (LA42_0 == NOT) )
				        	{
				        	    alt42 = 1;
				        	}
				        	if ( alt42 == 1 ) 
				        	{
				        	    Match(input, NOT, FOLLOW_NOT_in_inClause1477);
				        	    retval.Not = true;
				        	}
				        	
				        	Match(input, IN, FOLLOW_IN_in_inClause1484);
				        	// Selects the right-hand form: 1 is a subquery, 2 is a parenthesized
				        	// list of literals or variables, and 3 is a single variable. Token
				        	// types 12 and 16 lead straight to the subquery form.
				        	int alt44 = 3;
				        	switch ( input.LA(1) ) 
				        	{
				        	case 12:
				        	case 16:
				        	    {
				        	    alt44 = 1;
				        	    }
				        	    break;
				        	case LPAREN:
				        		{
				        	    // An opening parenthesis can begin either the list or a subquery,
				        	    // so the second token decides. A literal or variable means a value
				        	    // list, while token type 7 or FROM means a subquery. The
				        	    // REAL..VARIABLE test relies on those token types being numbered
				        	    // consecutively. For IN (1, 2) the second token is NATURAL, which
				        	    // selects alternative 2.
				        	    int LA44_2 = input.LA(2);
				        	    if ( (LA44_2 == NATURAL || LA44_2 == NULL || (LA44_2 >= REAL && LA44_2 <= VARIABLE)) )
				        	    {
				        	        alt44 = 2;
				        	    }
				        	    else if ( (LA44_2 == 7 || LA44_2 == FROM) )
				        	    {
				        	        alt44 = 1;
				        	    }
				        	    else 
				        	    {
				        	        // Any other second token throws. The catch below reports it
				        	        // and returns the InExpr with only the left side and the NOT
				        	        // flag set.
				        	        NoViableAltException nvae_d44s1 =
				        	            new NoViableAltException("", 44, 1, input);
				        	    
				        	        throw nvae_d44s1;
				        	    }
				        	    }
				        	    break;
				        	case VARIABLE:
				        		{
				        	    alt44 = 3;
				        	    }
				        	    break;
				        		// A token that can begin none of the three forms is reported
				        		// through the same catch.
				        		default:
				        		    NoViableAltException nvae_d44s0 =
				        		        new NoViableAltException("", 44, 0, input);
				        		
				        		    throw nvae_d44s0;
				        	}
				        	
				        	switch (alt44) 
				        	{
				        	    case 1 :
				        	        {
				        	        	PushFollow(FOLLOW_subQuery_in_inClause1493);
				        	        	// The subquery is parsed in the caller's scope, and its
				        	        	// result, which is null if subQuery returned nothing, goes
				        	        	// into SubQuery.
				        	        	subquery = subQuery(scope);
				        	        	PopFollow();
				        	        	retval.SubQuery = subquery != null ? subquery.result : null;
				        	
				        	        }
				        	        break;
				        	    case 2 :
				        	        {
				        	        	{
				        	        		// The list needs at least one element, and each
				        	        		// further element must be preceded by a COMMA; the
				        	        		// closing RPAREN is matched after the loop. Elements
				        	        		// are appended to Constants in source order, with null
				        	        		// entries for operands that failed.
				        	        		Match(input, LPAREN, FOLLOW_LPAREN_in_inClause1502);
				        	        		PushFollow(FOLLOW_literalOrVariableExpr_in_inClause1511);
				        	        		arg = literalOrVariableExpr();
				        	        		PopFollow();
				        	        		retval.Constants.Add(arg != null ? arg.result : null);
				        	        		 
				        	        		for ( ; ; ) 
				        	        		{
				        	        		    int alt43 = 2;
				        	        		    int LA43_0 = input.LA(1);
				        	        		    if ( (LA43_0 == COMMA) )
				        	        		    {
				        	        		        alt43 = 1;
				        	        		    }
				        	        		    if ( alt43 != 1 )
				        	        		    {
				        	        		        break;
				        	        		    }
				        	        		    Match(input, COMMA, FOLLOW_COMMA_in_inClause1520);
				        	        		    PushFollow(FOLLOW_literalOrVariableExpr_in_inClause1526);
				        	        		    arg1 = literalOrVariableExpr();
				        	        		    PopFollow();
				        	        		    retval.Constants.Add(arg1 != null ? arg1.result : null);
				        	        		}
				        	        		
				        	        		Match(input, RPAREN, FOLLOW_RPAREN_in_inClause1536);
				        	        	}
				        	
				        	        }
				        	        break;
				        	    case 3 :
				        	        {
				        	        	// A bare variable with no parentheses is stored in
				        	        	// Variable, and neither SubQuery nor Constants is touched.
				        	        	PushFollow(FOLLOW_variableExpr_in_inClause1542);
				        	        	varArg = variableExpr();
				        	        	PopFollow();
				        	        	retval.Variable = varArg != null ? varArg.result : null;
				        	
				        	        }
				        	        break;
				        	
				        	}
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "inClause"


			
	
			/**
			 * <summary>Parses an is-null-expression.</summary>
			 * <param name="expr">The object that is to be checked for being null.</param>
			 * <returns>An is-null-expression.</returns>
			 */
			// $ANTLR start "isNullClause"
	        public IsNullExpr isNullClause(Expr expr) 
	        {
			    // Parses IS [NOT] NULL after an operand the caller already parsed. The node itself
			    // is returned and no TextRange is set.
			    IsNullExpr retval = new IsNullExpr(expr);
			
			
			    try 
				    {
				        {
				        	Match(input, IS, FOLLOW_IS_in_isNullClause1565);
				        	int alt45 = 2;
				        	int LA45_0 = input.LA(1);
				        	if ( (LA45_0 == NOT) )
				        	{
				        	    alt45 = 1;
				        	}
				        	if ( alt45 == 1 ) 
				        	{
				        	    Match(input, NOT, FOLLOW_NOT_in_isNullClause1569);
				        	    retval.Not = true;
				        	}
				        	
				        	// NULL must come last. If it is missing, the mismatch is reported and
				        	// the node is still returned, with Not possibly already set.
				        	Match(input, NULL, FOLLOW_NULL_in_isNullClause1576);
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "isNullClause"


			
	
			/**
			 * <summary>Parses an exists-expression.</summary>
			 * <param name="scope">The table scope the statement is in, as a symbol table.</param>
			 * <returns>An exists-expression.</returns>
			 */
			// $ANTLR start "existsExpr"
	        public Expr existsExpr(OqlScope scope) 
	        {
			    // retval starts as null, so if a RecognitionException is raised before the node is
			    // built, the caller receives null rather than an ExistsExpr.
			    Expr retval = null;
			
			    OqlParser.subQuery_return subquery = default(OqlParser.subQuery_return);
			
			
			    try 
				    {
				        {
				        	Match(input, EXISTS, FOLLOW_EXISTS_in_existsExpr1593);
				        	PushFollow(FOLLOW_subQuery_in_existsExpr1595);
				        	subquery = subQuery(scope);
				        	PopFollow();
				        	// The ExistsExpr is built even when the subquery result is null.
				        	retval = new ExistsExpr(subquery != null ? subquery.result : null);
				
				        }
				        
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "existsExpr"


			
	
			/**
			 * <summary>Parses a comparison expression.</summary>
			 * <param name="scope">The table scope the expression is in, as a symbol table.</param>
			 * <returns>An expression.</returns>
			 */
			// $ANTLR start "comparisonExpr"
	        public OqlParser.comparisonExpr_return comparisonExpr(OqlScope scope) 
	        {
			    // Parses one arithmetic operand and at most one comparison. No loop follows, so a
			    // second comparison operator is not consumed here: in a = b = c, the "= c" is left
			    // to the caller. Without an operator, the left operand's node is returned as it
			    // is.
			    OqlParser.comparisonExpr_return retval = new OqlParser.comparisonExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.arithmeticExpr_return expr1 = default(OqlParser.arithmeticExpr_return);
			
			    OqlParser.comparisonOperator_return comparisonOperator2 = default(OqlParser.comparisonOperator_return);
			
			    OqlParser.arithmeticExpr_return expr2 = default(OqlParser.arithmeticExpr_return);
			
			
			
			    try 
				    {
				        {
				        	PushFollow(FOLLOW_arithmeticExpr_in_comparisonExpr1625);
				        	expr1 = arithmeticExpr(scope);
				        	PopFollow();
				        	retval.result = expr1 != null ? expr1.result : null;
				        	int alt46 = 2;
				        	int LA46_0 = input.LA(1);
				        	// Comparison operators are recognised by the EQUAL..GREATER_OR_EQUAL
				        	// token range, which relies on their token types being consecutive.
				        	if ( ((LA46_0 >= EQUAL && LA46_0 <= GREATER_OR_EQUAL)) )
				        	{
				        	    alt46 = 1;
				        	}
				        	if ( alt46 == 1 ) 
				        	{
				        	    PushFollow(FOLLOW_comparisonOperator_in_comparisonExpr1641);
				        	    comparisonOperator2 = comparisonOperator();
				        	    PopFollow();
				        	    // When autocompletion is enabled, an RhsState holding the context,
				        	    // the scope and the left operand is pushed before the right
				        	    // operand is parsed. It is therefore on the autocompletion stack
				        	    // while that operand's tokens are consumed.
				        	    if (autoCompletionEnabled) { autoCompletion.Push(new RhsState(context, scope, expr1 != null ? expr1.result : null)); }
				        	    PushFollow(FOLLOW_arithmeticExpr_in_comparisonExpr1655);
				        	    expr2 = arithmeticExpr(scope);
				        	    PopFollow();
				        	    // The operator is stored as its source text, taken from the
				        	    // operator rule's start and stop tokens. For a = 3 the node is
				        	    // BinaryExpr("=", a, 3).
				        	    retval.result = new BinaryExpr(comparisonOperator2 != null ? input.ToString((IToken)comparisonOperator2.Start, (IToken)comparisonOperator2.Stop) : null, retval.result, expr2 != null ? expr2.result : null);
				        	    // The RhsState is popped only when IsAfter holds for the right
				        	    // operand's last token; otherwise it stays on the stack after this
				        	    // rule returns.
				        	    if (autoCompletionEnabled) { if(IsAfter(expr2 != null ? (IToken)expr2.Stop : null)){ autoCompletion.Pop(); } }
				        	}
				        	
				        	retval.Stop = input.LT(-1);
				        	// Range is reassigned on whatever node is returned. When no operator
				        	// follows, the arithmetic operand's node gets its range set again over
				        	// the same tokens.
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "comparisonExpr"


			
	
			/**
			 * <summary>Parses an arithmetic expression.</summary>
			 * <param name="scope">The table scope the expression is in, as a symbol table.</param>
			 * <returns>An expression.</returns>
			 */
			// $ANTLR start "arithmeticExpr"
	        public OqlParser.arithmeticExpr_return arithmeticExpr(OqlScope scope) 
	        {
			    // All arithmetic operators share one level and fold from left to right: a - b * c
			    // becomes BinaryExpr("*", BinaryExpr("-", a, b), c). The lookahead test in the
			    // loop decides which token types count as operators.
			    OqlParser.arithmeticExpr_return retval = new OqlParser.arithmeticExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.unaryExpr_return expr1 = default(OqlParser.unaryExpr_return);
			
			    OqlParser.arithmeticOperator_return op = default(OqlParser.arithmeticOperator_return);
			
			    OqlParser.unaryExpr_return expr2 = default(OqlParser.unaryExpr_return);
			
			
			
			    try 
				    {
				        {
				        	PushFollow(FOLLOW_unaryExpr_in_arithmeticExpr1692);
				        	expr1 = unaryExpr(scope);
				        	PopFollow();
				        	retval.result = expr1 != null ? expr1.result : null;
				        	 
				        	for ( ; ; ) 
				        	{
				        	    int alt47 = 2;
				        	    int LA47_0 = input.LA(1);
				        	    // ASTERISK, PLUS and the MINUS..EXP token range begin another
				        	    // operator/operand pair; any other token ends the expression
				        	    // without being consumed.
				        	    if ( (LA47_0 == ASTERISK || LA47_0 == PLUS || (LA47_0 >= MINUS && LA47_0 <= EXP)) )
				        	    {
				        	        alt47 = 1;
				        	    }
				        	    if ( alt47 != 1 )
				        	    {
				        	        break;
				        	    }
				        	    PushFollow(FOLLOW_arithmeticOperator_in_arithmeticExpr1705);
				        	    op = arithmeticOperator();
				        	    PopFollow();
				        	    PushFollow(FOLLOW_unaryExpr_in_arithmeticExpr1711);
				        	    expr2 = unaryExpr(scope);
				        	    PopFollow();
				        	    // Each pass wraps the result so far as the left operand, which
				        	    // makes the fold left-associative.
				        	    retval.result = new BinaryExpr(op != null ? input.ToString((IToken)op.Start, (IToken)op.Stop) : null, retval.result, expr2 != null ? expr2.result : null);
				        	}
				        	
				        	retval.Stop = input.LT(-1);
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "arithmeticExpr"


			
	
			/**
			 * <summary>Parses a subexpression which may be preceded by a unary operator.</summary>
			 * <param name="scope">The table scope the expression is in, as a symbol table.</param>
			 * <returns>An expression.</returns>
			 */
			// $ANTLR start "unaryExpr"
	        public OqlParser.unaryExpr_return unaryExpr(OqlScope scope) 
	        {
			    OqlParser.unaryExpr_return retval = new OqlParser.unaryExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.unaryOperator_return op = default(OqlParser.unaryOperator_return);
			
			    OqlParser.primaryExpr_return subexpr = default(OqlParser.primaryExpr_return);
			
			
			
			        // An empty string means no unary operator was seen; the test below compares it
			        // by value.
			        string oper = "";
			    
			
			    try 
				    {
				        {
				        	int alt48 = 2;
				        	int LA48_0 = input.LA(1);
				        	// Only PLUS or MINUS can begin a unary operator here, and at most one
				        	// is consumed before the primary expression.
				        	if ( (LA48_0 == PLUS || LA48_0 == MINUS) )
				        	{
				        	    alt48 = 1;
				        	}
				        	if ( alt48 == 1 ) 
				        	{
				        	    PushFollow(FOLLOW_unaryOperator_in_unaryExpr1750);
				        	    op = unaryOperator();
				        	    PopFollow();
				        	    oper =  op != null ? input.ToString((IToken)op.Start, (IToken)op.Stop) : null;
				        	}
				        	
				        	PushFollow(FOLLOW_primaryExpr_in_unaryExpr1763);
				        	subexpr = primaryExpr(scope);
				        	PopFollow();
				        	retval.result = subexpr != null ? subexpr.result : null;
				        	// A UnaryExpr wrapper is added only when an operator was read. For -x
				        	// the result is UnaryExpr("-", x); for plain x the primary node is
				        	// returned unwrapped.
				        	if ( oper != "" )
				        	{
				        	    retval.result = new UnaryExpr(oper, retval.result);
				        	}
				        	retval.Stop = input.LT(-1);
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				        
				        }
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "unaryExpr"


	        #endregion
		
			
	
			/**
			 * <summary>Parses a constant (possibly negative), a column reference, an
			 * aggregate column expression, a function call, a subquery,
			 * or a string representation of an expression enclosed by brackets.</summary>
			 * <param name="scope">The table scope the expression is in, as a symbol table.</param>
			 * <returns>An expression.</returns>
			 */
			// $ANTLR start "primaryExpr"
	        public OqlParser.primaryExpr_return primaryExpr(OqlScope scope) 
	        {
			    // The alternative is chosen by the prediction automaton dfa49 rather than by a
			    // single-token test. Every alternative except the subquery returns the node built
			    // by the rule it calls.
			    OqlParser.primaryExpr_return retval = new OqlParser.primaryExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.literalOrVariableExpr_return constant = default(OqlParser.literalOrVariableExpr_return);
			
			    OqlParser.columnExpr_return column = default(OqlParser.columnExpr_return);
			
			    OqlParser.aggregateColumn_return aggregateColumn = default(OqlParser.aggregateColumn_return);
			
			    OqlParser.functionCall_return functionCall = default(OqlParser.functionCall_return);
			
			    OqlParser.subQuery_return subQuery = default(OqlParser.subQuery_return);
			
			    OqlParser.caseExpr_return caseExpression = default(OqlParser.caseExpr_return);
			
			    OqlParser.expr_return expression = default(OqlParser.expr_return);
			
			
			
			    try 
				    {
				    	int alt49 = 7;
				    	// Predict inspects the upcoming tokens without consuming them and returns
				    	// 1 to 7, matching the cases below. A failed prediction surfaces as a
				    	// RecognitionException handled by the catch.
				    	alt49 = dfa49.Predict(input);
				    	switch (alt49) 
				    	{
				    	    case 1 :
				    	        {
				    	        	PushFollow(FOLLOW_literalOrVariableExpr_in_primaryExpr1790);
				    	        	constant = literalOrVariableExpr();
				    	        	PopFollow();
				    	        	retval.result = constant != null ? constant.result : null;
				    	
				    	        }
				    	        break;
				    	    case 2 :
				    	        {
				    	        	PushFollow(FOLLOW_columnExpr_in_primaryExpr1798);
				    	        	column = columnExpr(scope);
				    	        	PopFollow();
				    	        	retval.result = column != null ? column.result : null;
				    	
				    	        }
				    	        break;
				    	    case 3 :
				    	        {
				    	        	PushFollow(FOLLOW_aggregateColumn_in_primaryExpr1808);
				    	        	aggregateColumn = this.aggregateColumn(scope);
				    	        	PopFollow();
				    	        	retval.result = aggregateColumn != null ? aggregateColumn.result : null;
				    	
				    	        }
				    	        break;
				    	    case 4 :
				    	        {
				    	        	PushFollow(FOLLOW_functionCall_in_primaryExpr1817);
				    	        	functionCall = this.functionCall(scope);
				    	        	PopFollow();
				    	        	retval.result = functionCall != null ? functionCall.result : null;
				    	
				    	        }
				    	        break;
				    	    case 5 :
				    	        {
				    	        	PushFollow(FOLLOW_subQuery_in_primaryExpr1827);
				    	        	subQuery = this.subQuery(scope);
				    	        	PopFollow();
				    	        	// A subquery result is wrapped in a SubQueryExpr, and the
				    	        	// wrapper is created even when subQuery returned null.
				    	        	retval.result = new SubQueryExpr(subQuery != null ? subQuery.result : null);
				    	
				    	        }
				    	        break;
				    	    case 6 :
				    	        {
				    	        	PushFollow(FOLLOW_caseExpr_in_primaryExpr1838);
				    	        	caseExpression = caseExpr(scope);
				    	        	PopFollow();
				    	        	retval.result = caseExpression != null ? caseExpression.result : null;
				    	
				    	        }
				    	        break;
				    	    case 7 :
				    	        {
				    	        	// Parentheses produce no node of their own: the inner
				    	        	// expression's node is returned, and the Range assignment
				    	        	// below replaces its range with one that includes both
				    	        	// parentheses. For (a+b) starting at column 0, the node's
				    	        	// range becomes column 0 with length 5.
				    	        	Match(input, LPAREN, FOLLOW_LPAREN_in_primaryExpr1849);
				    	        	PushFollow(FOLLOW_expr_in_primaryExpr1851);
				    	        	expression = expr(scope);
				    	        	PopFollow();
				    	        	Match(input, RPAREN, FOLLOW_RPAREN_in_primaryExpr1854);
				    	        	retval.result = expression != null ? expression.result : null;
				    	
				    	        }
				    	        break;
				    	
				    	}
				    	
				    	retval.Stop = input.LT(-1);
				    	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "primaryExpr"


			
	

	        // $ANTLR start "literalOrVariableExpr"
			  public OqlParser.literalOrVariableExpr_return literalOrVariableExpr() 
			  {
			    // The choice rests on a single token. Literal token types go to literalExpr and
			    // VARIABLE goes to variableExpr. Anything else throws a NoViableAltException,
			    // which this method's own catch reports.
			    OqlParser.literalOrVariableExpr_return retval = new OqlParser.literalOrVariableExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.literalExpr_return literalExpr1 = default(OqlParser.literalExpr_return);
			
			    OqlParser.variableExpr_return variable = default(OqlParser.variableExpr_return);
			
			
			    try 
				    {
				    	int alt50 = 2;
				    	int LA50_0 = input.LA(1);
				    	// The REAL..STRING_LITERAL range relies on consecutive token-type
				    	// numbering, as in inClause.
				    	if ( (LA50_0 == NATURAL || LA50_0 == NULL || (LA50_0 >= REAL && LA50_0 <= STRING_LITERAL)) )
				    	{
				    	    alt50 = 1;
				    	}
				    	else if ( (LA50_0 == VARIABLE) )
				    	{
				    	    alt50 = 2;
				    	}
				    	else 
				    	{
				    	    NoViableAltException nvae_d50s0 =
				    	        new NoViableAltException("", 50, 0, input);
				    	
				    	    throw nvae_d50s0;
				    	}
				    	switch (alt50) 
				    	{
				    	    case 1 :
				    	        {
				    	        	PushFollow(FOLLOW_literalExpr_in_literalOrVariableExpr1876);
				    	        	literalExpr1 = literalExpr();
				    	        	PopFollow();
				    	        	retval.result = literalExpr1 != null ? literalExpr1.result : null;
				    	
				    	        }
				    	        break;
				    	    case 2 :
				    	        {
				    	        	PushFollow(FOLLOW_variableExpr_in_literalOrVariableExpr1887);
				    	        	variable = variableExpr();
				    	        	PopFollow();
				    	        	retval.result = variable != null ? variable.result : null;
				    	
				    	        }
				    	        break;
				    	
				    	}
				    	
				    	retval.Stop = input.LT(-1);
				    	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "literalOrVariableExpr"


	 
	
			// $ANTLR start "literalExpr"
	        public OqlParser.literalExpr_return literalExpr() 
	        {
			    // Builds a LiteralExpr from one token. NATURAL text is parsed as a long and REAL
			    // text as a double. NULL gives a null value, and for STRING_LITERAL the token
			    // itself is passed rather than its text.
			    OqlParser.literalExpr_return retval = new OqlParser.literalExpr_return();
			    retval.Start = input.LT(1);
			    IToken l2 = null;
			    IToken s2 = null;
			    IToken string_literal1 = null;
			
			    try 
				    {
				    	int alt51 = 4;
				    	switch ( input.LA(1) ) 
				    	{
				    	case NATURAL:
				    	    {
				    	    alt51 = 1;
				    	    }
				    	    break;
				    	case REAL:
				    		{
				    	    alt51 = 2;
				    	    }
				    	    break;
				    	case NULL:
				    		{
				    	    alt51 = 3;
				    	    }
				    	    break;
				    	case STRING_LITERAL:
				    		{
				    	    alt51 = 4;
				    	    }
				    	    break;
				    		default:
				    		    NoViableAltException nvae_d51s0 =
				    		        new NoViableAltException("", 51, 0, input);
				    		
				    		    throw nvae_d51s0;
				    	}
				    	
				    	switch (alt51) 
				    	{
				    	    case 1 :
				    	        {
				    	        	l2 = (IToken)Match(input,NATURAL,FOLLOW_NATURAL_in_literalExpr1912);
				    	        	// Converting the token text is left to AntlrUtil.ParseLong,
				    	        	// which is also given the input stream.
				    	        	retval.result = new LiteralExpr(AntlrUtil.ParseLong(l2.Text, input));
				    	
				    	        }
				    	        break;
				    	    case 2 :
				    	        {
				    	        	s2 = (IToken)Match(input,REAL,FOLLOW_REAL_in_literalExpr1925);
				    	        	retval.result = new LiteralExpr(AntlrUtil.ParseDouble(s2.Text, input));
				    	
				    	        }
				    	        break;
				    	    case 3 :
				    	        {
				    	        	Match(input,NULL,FOLLOW_NULL_in_literalExpr1938);
				    	        	// NULL produces a real LiteralExpr node whose value is null;
				    	        	// it is not the same as a missing result.
				    	        	retval.result = new LiteralExpr(null);
				    	
				    	        }
				    	        break;
				    	    case 4 :
				    	        {
				    	        	string_literal1 = (IToken)Match(input,STRING_LITERAL,FOLLOW_STRING_LITERAL_in_literalExpr1951);
				    	        	// The whole token is handed to LiteralExpr, so its text as
				    	        	// well as its position is available to the node.
				    	        	retval.result = new LiteralExpr(string_literal1);
				    	
				    	        }
				    	        break;
				    	
				    	}
				    	
				    	retval.Stop = input.LT(-1);
				    	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "literalExpr"


	
	

	        // $ANTLR start "variableExpr"
			  public OqlParser.variableExpr_return variableExpr() 
			  {
			    // A single VARIABLE token becomes a VariableExpr built from that token. A missing
			    // VARIABLE is reported, and retval is returned without a result.
			    OqlParser.variableExpr_return retval = new OqlParser.variableExpr_return();
			    retval.Start = input.LT(1);
			    IToken VARIABLE2 = null;
			
			    try 
				    {
				        {
				        	VARIABLE2 = (IToken)Match(input,VARIABLE,FOLLOW_VARIABLE_in_variableExpr1977);
				        	retval.result = new VariableExpr(VARIABLE2);
				        	retval.Stop = input.LT(-1);
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				        }
				        
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "variableExpr"

	
	

	        // $ANTLR start "columnExpr"
			  public OqlParser.columnExpr_return columnExpr(OqlScope scope) 
			  {
			    // A column reference is parsed as a path identifier in the given scope and wrapped
			    // in a ColumnExpr. The wrapper is created even when pathIdentifier returned null.
			    OqlParser.columnExpr_return retval = new OqlParser.columnExpr_return();
			    retval.Start = input.LT(1);
			    OqlParser.pathIdentifier_return columnPath = default(OqlParser.pathIdentifier_return);
			
			
			    try 
				    {
				        {
				        	PushFollow(FOLLOW_pathIdentifier_in_columnExpr2001);
				        	columnPath = pathIdentifier(scope);
				        	PopFollow();
				        	retval.result = new ColumnExpr(columnPath != null ? columnPath.result : null);
				        	retval.Stop = input.LT(-1);
				        	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				        }
				        
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "columnExpr"


			
	
			/**
			 * <summary>Parses an aggregate column.</summary>
			 * <param name="scope">The table scope the expression is in, as a symbol table.</param>
			 * <returns>An aggregate column.</returns>
			 */
			// $ANTLR start "aggregateColumn"
	        public OqlParser.aggregateColumn_return aggregateColumn(OqlScope scope) 
	        {
			    // COUNT needs up to three tokens of lookahead. COUNT ( * takes the star form,
			    // while COUNT ( followed by DISTINCT or a token that can begin an arithmetic
			    // operand takes the general form. Tokens in the SUM..MAX range always take the
			    // general form.
			    OqlParser.aggregateColumn_return retval = new OqlParser.aggregateColumn_return();
			    retval.Start = input.LT(1);
			    IToken star3 = null;
			    AggregateFunction? function = default(AggregateFunction?);
			    OqlParser.arithmeticExpr_return expr = default(OqlParser.arithmeticExpr_return);
			
			
			    try 
				    {
				    	int alt53 = 2;
				    	int LA53_0 = input.LA(1);
				    	if ( (LA53_0 == COUNT) )
				    	{
				    	    // If COUNT is not followed by LPAREN, or COUNT ( is followed by a
				    	    // token outside the listed set, a NoViableAltException is thrown and
				    	    // reported by the catch below.
				    	    int LA53_1 = input.LA(2);
				    	    if ( (LA53_1 == LPAREN) )
				    	    {
				    	        int LA53_3 = input.LA(3);
				    	        if ( (LA53_3 == ASTERISK) )
				    	        {
				    	            alt53 = 1;
				    	        }
				    	        else if ( (LA53_3 == DISTINCT || LA53_3 == 12 || LA53_3 == LPAREN || LA53_3 == 16 || LA53_3 == NATURAL || LA53_3 == PLUS || LA53_3 == NULL || (LA53_3 >= REAL && LA53_3 <= CAST) || (LA53_3 >= COALESCE && LA53_3 <= DATEDIFF) || (LA53_3 >= ROUND && LA53_3 <= CASE) || LA53_3 == MINUS) )
				    	        {
				    	            alt53 = 2;
				    	        }
				    	        else 
				    	        {
				    	            NoViableAltException nvae_d53s3 =
				    	                new NoViableAltException("", 53, 3, input);
				    	        
				    	            throw nvae_d53s3;
				    	        }
				    	    }
				    	    else 
				    	    {
				    	        NoViableAltException nvae_d53s1 =
				    	            new NoViableAltException("", 53, 1, input);
				    	    
				    	        throw nvae_d53s1;
				    	    }
				    	}
				    	else if ( ((LA53_0 >= SUM && LA53_0 <= MAX)) )
				    	{
				    	    alt53 = 2;
				    	}
				    	else 
				    	{
				    	    NoViableAltException nvae_d53s0 =
				    	        new NoViableAltException("", 53, 0, input);
				    	
				    	    throw nvae_d53s0;
				    	}
				    	switch (alt53) 
				    	{
				    	    case 1 :
				    	        {
				    	        	Match(input, COUNT, FOLLOW_COUNT_in_aggregateColumn2026);
				    	        	Match(input, LPAREN, FOLLOW_LPAREN_in_aggregateColumn2028);
				    	        	star3 = (IToken)Match(input,ASTERISK,FOLLOW_ASTERISK_in_aggregateColumn2030);
				    	        	Match(input, RPAREN, FOLLOW_RPAREN_in_aggregateColumn2032);
				    	        	// COUNT(*) is represented as a Count aggregate over a
				    	        	// ColumnExpr whose path is built from the asterisk token
				    	        	// itself.
				    	        	retval.result = new AggregateExpr(AggregateFunction.Count, new ColumnExpr(new PathIdentifier(star3)));
				    	
				    	        }
				    	        break;
				    	    case 2 :
				    	        {
				    	        	PushFollow(FOLLOW_aggregateFunction_in_aggregateColumn2039);
				    	        	// aggregateFunction returns a nullable AggregateFunction, and
				    	        	// its Value below selects which aggregate is built.
				    	        	function = aggregateFunction();
				    	        	PopFollow();
				    	        	Match(input, LPAREN, FOLLOW_LPAREN_in_aggregateColumn2041);
				    	        	int alt52 = 2;
				    	        	int LA52_0 = input.LA(1);
				    	        	// DISTINCT is optional and is consumed by Match only when it
				    	        	// is the next token.
				    	        	if ( (LA52_0 == DISTINCT) )
				    	        	{
				    	        	    alt52 = 1;
				    	        	}
				    	        	if ( alt52 == 1 ) 
				    	        	{
				    	        	    Match(input, DISTINCT, FOLLOW_DISTINCT_in_aggregateColumn2043);
				    	        	}
				    	        	
				    	        	PushFollow(FOLLOW_arithmeticExpr_in_aggregateColumn2046);
				    	        	// The argument is a full arithmetic expression parsed in the
				    	        	// same scope, so an argument such as a * b is parsed through
				    	        	// the same chain as any other operand.
				    	        	expr = arithmeticExpr(scope);
				    	        	PopFollow();
				    	        	Match(input, RPAREN, FOLLOW_RPAREN_in_aggregateColumn2049);
				    	        	retval.result = new AggregateExpr(function.Value, expr != null ? expr.result : null);
				    	
				    	        }
				    	        break;
				    	
				    	}
				    	
				    	retval.Stop = input.LT(-1);
				    	// On success, the range runs from the aggregate keyword through the
				    	// closing parenthesis.
				    	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start, input.LT(-1)).Length); 
				
				    }
				
				      catch (RecognitionException re) 
				      {
				        ReportError(re);
				        Recover(input,re);
				    }
				    
				
			    return retval;
			  }
			  // $ANTLR end "aggregateColumn"

	 
	}
}
