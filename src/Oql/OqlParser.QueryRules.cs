/*
 * Parses OQL query text from an Antlr.Runtime token stream into query AST objects. oqlQuery calls
 * unionQuery, which parses one or more selectQuery bodies joined by UNION and then optional ORDER
 * BY, LIMIT and OFFSET parts. Each selectQuery pairs a selectClause with a tableExpression (FROM,
 * optional WHERE and GROUP BY), and each FROM element is a table path, a parenthesised union or a
 * service call. Each rule picks its branch by peeking at token types with input.LA, consumes
 * tokens with Match, and catches RecognitionException by reporting it and resynchronising, so the
 * rule's return object still comes back. Name scopes (OqlScope) are passed down and given child
 * scopes; when autoCompletionEnabled is set, clauses post-process their elements into those child
 * scopes and push and pop states on the shared autoCompletion stack, using the context field that
 * oqlQuery sets first.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

using System;
using System.Collections;
using System.Text.RegularExpressions;
using Antlr.Runtime.Tree;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Utility.TextEditor;


using System.Collections;

namespace  Zenranix.Modeler.Oql 
{
public partial class OqlParser : Parser
    {
        // $ANTLR start "oqlQuery"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:62:1: oqlQuery [OqlQueryContext context] returns [OqlQuery result] : unionQuery[scope] ( SEMICOLON )? EOF ;
        public OqlQuery oqlQuery( OqlQueryContext context)
        {   
            // Stays null if a RecognitionException reaches the catch below before the OqlQuery is
            // built, because the catch does not assign it.
            OqlQuery result = default(OqlQuery);
            OqlParser.unionQuery_return unionQuery1 = default(OqlParser.unionQuery_return);
            // Stored on the parser so that the PostProcess, AddToScope and ScopeState calls made
            // by nested rules all use the context object passed in here.
            this.context=context;

                // With autocompletion on, an EmptyState is pushed first, before any rule below
                // runs, so the states pushed later after SELECT and FROM go on top of it.
                if (autoCompletionEnabled)
                {
                	autoCompletion.Push(new EmptyState());
                }
                // Root scope created with no parent argument; nested rules pass it, or scopes
                // built from it, as the parent of their own child scopes.
                OqlScope scope = new OqlScope();

    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:72:3: ( unionQuery[scope] ( SEMICOLON )? EOF )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:72:5: unionQuery[scope] ( SEMICOLON )? EOF
            {
            	// PushFollow records which tokens may follow unionQuery at this point, so error
            	// recovery inside it knows where to resynchronise; PopFollow removes that entry
            	// once the call returns.
            	PushFollow(FOLLOW_unionQuery_in_oqlQuery81);
            	unionQuery1 = unionQuery(scope);
            	PopFollow();

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:72:23: ( SEMICOLON )?
            	int alt1 = 2;
            	// Peeks at the next token's type without consuming it; when it is not a semicolon,
            	// alt1 stays 2 and nothing is matched, which is how the semicolon is made
            	// optional.
            	int LA1_0 = input.LA(1);

            	if ( (LA1_0 == SEMICOLON) )
            	{
            	    alt1 = 1;
            	}
            	switch (alt1) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: SEMICOLON
            	        {
            	        	Match(input,SEMICOLON,FOLLOW_SEMICOLON_in_oqlQuery84); 

            	        }
            	        break;

            	}

            	// Requires the whole token stream to be consumed; tokens that unionQuery left
            	// over, such as an ORDER BY written after LIMIT, are reported as a mismatch
            	// against EOF here.
            	Match(input,EOF,FOLLOW_EOF_in_oqlQuery87); 
            				// Nested rules catch and recover from their own errors, so an OqlQuery
            				// can be built around a partly filled tree even when errors were
            				// reported during parsing.
            				result = new OqlQuery((unionQuery1 != null) ? unionQuery1.result : null);
            				

            }

        }
          catch ( RecognitionException ex ) {
          		// ReportError passes the error to the parser's reporting, which stays quiet while
          		// the parser is already in error-recovery mode; Recover then discards tokens until
          		// one in the current follow set, so the method returns normally instead of
          		// propagating the exception.
          		ReportError(ex);
          		Recover(input,ex);
          	}

        return result;

        }

        // $ANTLR start "unionQuery"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:75:1: unionQuery[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.UnionQuery result] : selectQuery[scope] ( UNION ( ALL )? selectQuery[scope] )* ( orderByClause[innerScope] )? ( limitClause[$result] )? ( offsetClause[$result] )? ;
        public OqlParser.unionQuery_return unionQuery( OqlScope scope)
        {   
            // The return object is created before the try, so the caller gets it back even when an
            // error is caught; Start is the first token of the rule and is used together with Stop
            // to compute Range.
            OqlParser.unionQuery_return retval = new OqlParser.unionQuery_return();
            retval.Start = input.LT(1);
            OqlParser.selectQuery_return selectQuery2 = default(OqlParser.selectQuery_return);

            OqlParser.selectQuery_return selectQuery3 = default(OqlParser.selectQuery_return);

            OqlParser.orderByClause_return orderByClause4 = default(OqlParser.orderByClause_return);


                // Child of the caller's scope. With autocompletion on, it receives the first
                // SELECT's output so that ORDER BY can be resolved against it, while the SELECT
                // bodies themselves are all parsed against the caller's scope.
                OqlScope innerScope = new OqlScope(scope);

    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:83:3: ( selectQuery[scope] ( UNION ( ALL )? selectQuery[scope] )* ( orderByClause[innerScope] )? ( limitClause[$result] )? ( offsetClause[$result] )? )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:83:5: selectQuery[scope] ( UNION ( ALL )? selectQuery[scope] )* ( orderByClause[innerScope] )? ( limitClause[$result] )? ( offsetClause[$result] )?
            {
            	PushFollow(FOLLOW_selectQuery_in_unionQuery120);
            	// The first SELECT is mandatory; each further one is reached through the UNION
            	// loop below.
            	selectQuery2 = selectQuery(scope);
            	PopFollow();

            	// Only the first SELECT is post-processed and added to innerScope (when
            	// autocompletion is on), so ORDER BY names come from it alone; later union
            	// branches are only appended to SelectQueries.
            	retval.result = new Zenranix.Modeler.Oql.Ast.UnionQuery((selectQuery2 != null) ? selectQuery2.result : null);
            	                        if (autoCompletionEnabled)
            	                        {
            	                        	((selectQuery2 != null) ? selectQuery2.result : null).PostProcess(context, scope);
            	                        	((selectQuery2 != null) ? selectQuery2.result : null).AddToScope(context, innerScope);
            	                        }

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:91:3: ( UNION ( ALL )? selectQuery[scope] )*
            	do 
            	{
            	    int alt3 = 2;
            	    int LA3_0 = input.LA(1);

            	    // Each pass consumes UNION, an optional ALL and one more SELECT. For 'SELECT a
            	    // FROM t UNION ALL SELECT b FROM u' the first query goes to the UnionQuery
            	    // constructor and one query is appended here.
            	    if ( (LA3_0 == UNION) )
            	    {
            	        alt3 = 1;
            	    }


            	    switch (alt3) 
            		{
            			case 1 :
            			    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:92:7: UNION ( ALL )? selectQuery[scope]
            			    {
            			    	Match(input,UNION,FOLLOW_UNION_in_unionQuery131); 
            			    	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:92:13: ( ALL )?
            			    	int alt2 = 2;
            			    	int LA2_0 = input.LA(1);

            			    	if ( (LA2_0 == ALL) )
            			    	{
            			    	    alt2 = 1;
            			    	}
            			    	switch (alt2) 
            			    	{
            			    	    case 1 :
            			    	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: ALL
            			    	        {
            			    	        	Match(input,ALL,FOLLOW_ALL_in_unionQuery133); 

            			    	        }
            			    	        break;

            			    	}

            			    	PushFollow(FOLLOW_selectQuery_in_unionQuery140);
            			    	selectQuery3 = selectQuery(scope);
            			    	PopFollow();

            			    	retval.result.SelectQueries.Add((selectQuery3 != null) ? selectQuery3.result : null);

            			    }
            			    break;

            			default:
            			    // This goto is the only way out of the do/while(true) loop, taken as
            			    // soon as the next token is not UNION.
            			    goto loop3;
            	    }
            	} while (true);

            	loop3:
            		;	// Stops C# compiler whinging that label 'loop3' has no statements

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:94:5: ( orderByClause[innerScope] )?
            	int alt4 = 2;
            	// The optional tails are checked once each in the fixed order ORDER, LIMIT,
            	// OFFSET, so in 'LIMIT 5 ORDER BY x' the ORDER BY part is left unconsumed for the
            	// caller.
            	switch ( input.LA(1) ) 
            	{
            	    case ORDER:
            	        {
            	        alt4 = 1;
            	        }
            	        break;
            	}

            	switch (alt4) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: orderByClause[innerScope]
            	        {
            	        	PushFollow(FOLLOW_orderByClause_in_unionQuery152);
            	        	orderByClause4 = orderByClause(innerScope);
            	        	PopFollow();

            	        	// ORDER BY is parsed against innerScope, the child scope that the
            	        	// first SELECT's output was added to.
            	        	retval.result.OrderBy = (orderByClause4 != null) ? orderByClause4.result : null;

            	        }
            	        break;

            	}

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:95:5: ( limitClause[$result] )?
            	int alt5 = 2;
            	switch ( input.LA(1) ) 
            	{
            	    case LIMIT:
            	        {
            	        alt5 = 1;
            	        }
            	        break;
            	}

            	switch (alt5) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: limitClause[$result]
            	        {
            	        	PushFollow(FOLLOW_limitClause_in_unionQuery164);
            	        	// limitClause and offsetClause are given the UnionQuery being built,
            	        	// and nothing they return is used here.
            	        	limitClause(retval.result);
            	        	PopFollow();


            	        }
            	        break;

            	}

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:96:5: ( offsetClause[$result] )?
            	int alt6 = 2;
            	switch ( input.LA(1) ) 
            	{
            	    case OFFSET:
            	        {
            	        alt6 = 1;
            	        }
            	        break;
            	}

            	switch (alt6) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: offsetClause[$result]
            	        {
            	        	PushFollow(FOLLOW_offsetClause_in_unionQuery174);
            	        	offsetClause(retval.result);
            	        	PopFollow();


            	        }
            	        break;

            	}

            	// Stop is the last consumed token (LT(-1)). Range holds the start token's line and
            	// column plus the length of the stream text from Start through that last token;
            	// for example, tokens a . b written without spaces give a length of 3.
            	retval.Stop = input.LT(-1);
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        // Returned even after a caught error; Range is only set when the rule reaches the end of
        // its try block.
        return retval;

        }

        // $ANTLR start "selectQuery"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:193:1: selectQuery[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.SelectQuery result] : ( selectClause[innerScope] tableExpression[$result, scope] | tableExpression[$result, scope] selectClause[innerScope] );
        public OqlParser.selectQuery_return selectQuery( OqlScope scope)
        {   
            // Accepts both SELECT ... FROM and FROM ... SELECT, and chooses between them by the
            // first token alone.
            OqlParser.selectQuery_return retval = new OqlParser.selectQuery_return();
            retval.Start = input.LT(1);
            OqlParser.selectClause_return selectClause5 = default(OqlParser.selectClause_return);

            OqlParser.selectClause_return selectClause6 = default(OqlParser.selectClause_return);


                // Child scope for the select list; what it holds when selectClause runs depends on
                // which order was written.
                OqlScope innerScope = new OqlScope(scope);

    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:200:3: ( selectClause[innerScope] tableExpression[$result, scope] | tableExpression[$result, scope] selectClause[innerScope] )
            int alt7 = 2;
            // A first token other than SELECT or FROM throws NoViableAltException, which the catch
            // below reports and recovers from; neither clause is parsed and Range is not set.
            switch ( input.LA(1) ) 
            {
            case SELECT:
            	{
                alt7 = 1;
                }
                break;
            case FROM:
            	{
                alt7 = 2;
                }
                break;
            	default:
            	    NoViableAltException nvae_d7s0 =
            	        new NoViableAltException("", 7, 0, input);

            	    throw nvae_d7s0;
            }

            switch (alt7) 
            {
                case 1 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:200:5: selectClause[innerScope] tableExpression[$result, scope]
                    {
                    	PushFollow(FOLLOW_selectClause_in_selectQuery205);
                    	selectClause5 = selectClause(innerScope);
                    	PopFollow();

                    	// retval.result is not created in this method, so these assignments need
                    	// the SelectQuery to exist already on the return object.
                    	retval.result.Select = (selectClause5 != null) ? selectClause5.result : null;
                    	// In this order selectClause has already run before any FROM element could
                    	// be added to innerScope. tableExpression receives the caller's scope and
                    	// the SelectQuery, and fills in From, Where and GroupBy itself.
                    	PushFollow(FOLLOW_tableExpression_in_selectQuery212);
                    	tableExpression(retval.result, scope);
                    	PopFollow();


                    }
                    break;
                case 2 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:201:5: tableExpression[$result, scope] selectClause[innerScope]
                    {
                    	PushFollow(FOLLOW_tableExpression_in_selectQuery218);
                    	// tableExpression writes From, Where and GroupBy into retval.result
                    	// directly rather than returning them.
                    	tableExpression(retval.result, scope);
                    	PopFollow();

                    	// Adding the FROM elements to innerScope before selectClause runs lets the
                    	// select list, which is parsed afterwards, resolve against them when
                    	// autocompletion is on.
                    	if (autoCompletionEnabled)
                    	{
                    		retval.result.From.PostProcess(context, scope);
                    		retval.result.From.AddToScope(context, innerScope);
                    	}
                    	PushFollow(FOLLOW_selectClause_in_selectQuery227);
                    	selectClause6 = selectClause(innerScope);
                    	PopFollow();

                    	retval.result.Select = (selectClause6 != null) ? selectClause6.result : null;

                    }
                    break;

            }
            retval.Stop = input.LT(-1);
            // Set on both branches; the range starts at whichever clause came first and ends at
            // the last token of the second.
            retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "tableExpression"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:219:1: tableExpression[Zenranix.Modeler.Oql.Ast.SelectQuery query, OqlScope scope] : fromClause[scope] ( whereClause[innerScope] )? ( groupByClause[innerScope] )? ;
        public void tableExpression(Zenranix.Modeler.Oql.Ast.SelectQuery query,  OqlScope scope)
        {   
            OqlParser.fromClause_return fromClause7 = default(OqlParser.fromClause_return);

            OqlParser.whereClause_return whereClause8 = default(OqlParser.whereClause_return);

            OqlParser.groupByClause_return groupByClause9 = default(OqlParser.groupByClause_return);


                // Child scope that receives the FROM elements when autocompletion is on, so WHERE
                // and GROUP BY can see the tables, while FROM itself is parsed against the
                // caller's scope.
                OqlScope innerScope = new OqlScope(scope);

    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:232:3: ( fromClause[scope] ( whereClause[innerScope] )? ( groupByClause[innerScope] )? )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:232:5: fromClause[scope] ( whereClause[innerScope] )? ( groupByClause[innerScope] )?
            {
            	PushFollow(FOLLOW_fromClause_in_tableExpression248);
            	fromClause7 = fromClause(scope);
            	PopFollow();

            	// The results go into the SelectQuery passed by the caller, because this rule has
            	// no return value.
            	query.From = (fromClause7 != null) ? fromClause7.result : null;
            	            if (autoCompletionEnabled)
            	            {
            	            	query.From.PostProcess(context, scope);
            	            	query.From.AddToScope(context, innerScope);
            	            }
            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:238:3: ( whereClause[innerScope] )?
            	int alt8 = 2;
            	// WHERE and then GROUP BY are each optional and each tried once in that order, so
            	// a WHERE written after GROUP BY is left for the caller.
            	switch ( input.LA(1) ) 
            	{
            	    case WHERE:
            	        {
            	        alt8 = 1;
            	        }
            	        break;
            	}

            	switch (alt8) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: whereClause[innerScope]
            	        {
            	        	PushFollow(FOLLOW_whereClause_in_tableExpression259);
            	        	whereClause8 = whereClause(innerScope);
            	        	PopFollow();

            	        	query.Where = (whereClause8 != null) ? whereClause8.result : null;

            	        }
            	        break;

            	}

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:240:3: ( groupByClause[innerScope] )?
            	int alt9 = 2;
            	switch ( input.LA(1) ) 
            	{
            	    case GROUP:
            	        {
            	        alt9 = 1;
            	        }
            	        break;
            	}

            	switch (alt9) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: groupByClause[innerScope]
            	        {
            	        	PushFollow(FOLLOW_groupByClause_in_tableExpression271);
            	        	groupByClause9 = groupByClause(innerScope);
            	        	PopFollow();

            	        	query.GroupBy = (groupByClause9 != null) ? groupByClause9.result : null;

            	        }
            	        break;

            	}


            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return ;

        }

        // $ANTLR start "selectClause"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:258:1: selectClause[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.SelectClause result] : SELECT ( DISTINCT )? ( ASTERISK | selectColumn[scope] ( COMMA selectColumn[scope] )* ) ;
        public OqlParser.selectClause_return selectClause( OqlScope scope)
        {   
            // Start is the SELECT token, so Range covers the keyword, DISTINCT and every column.
            OqlParser.selectClause_return retval = new OqlParser.selectClause_return();
            retval.Start = input.LT(1);
            IToken ASTERISK10 = default(IToken);
            OqlParser.selectColumn_return selectColumn11 = default(OqlParser.selectColumn_return);

            OqlParser.selectColumn_return selectColumn12 = default(OqlParser.selectColumn_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:270:3: ( SELECT ( DISTINCT )? ( ASTERISK | selectColumn[scope] ( COMMA selectColumn[scope] )* ) )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:270:5: SELECT ( DISTINCT )? ( ASTERISK | selectColumn[scope] ( COMMA selectColumn[scope] )* )
            {
            	// Right after SELECT, a ScopeState for the given scope is pushed. It is popped at
            	// the end only when IsAfter(retval.Stop) returns true; otherwise it stays on the
            	// stack after this rule returns.
            	Match(input,SELECT,FOLLOW_SELECT_in_selectClause302); 
            			if (autoCompletionEnabled)
            			{
            				autoCompletion.Push(new ScopeState(context, scope));
            			}
            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:277:3: ( DISTINCT )?
            	int alt10 = 2;
            	switch ( input.LA(1) ) 
            	{
            	    case DISTINCT:
            	        {
            	        alt10 = 1;
            	        }
            	        break;
            	}

            	switch (alt10) 
            	{
            	    case 1 :
            	        {
            	        	Match(input,DISTINCT,FOLLOW_DISTINCT_in_selectClause312); 
            	        			// DISTINCT only sets a flag on the clause and does not change
            	        			// how the column list below is parsed.
            	        			retval.result.Distinct = true;
            	        			

            	        }
            	        break;

            	}

            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:283:3: ( ASTERISK | selectColumn[scope] ( COMMA selectColumn[scope] )* )
            	int alt12 = 2;
            	int LA12_0 = input.LA(1);

            	// Next comes either ASTERISK or a column list. The second test is the set of token
            	// types with which a selectColumn may begin, and any other token throws
            	// NoViableAltException.
            	if ( (LA12_0 == ASTERISK) )
            	{
            	    alt12 = 1;
            	}
            	else if ( (LA12_0 == IDENTIFIER || LA12_0 == 14 || LA12_0 == 16 || LA12_0 == 33 || LA12_0 == 37 || LA12_0 == 40 || (LA12_0 >= REAL && LA12_0 <= CAST) || (LA12_0 >= COALESCE && LA12_0 <= DATEDIFF) || (LA12_0 >= ROUND && LA12_0 <= CASE) || LA12_0 == MINUS) )
            	{
            	    alt12 = 2;
            	}
            	else 
            	{
            	    NoViableAltException nvae_d12s0 =
            	        new NoViableAltException("", 12, 0, input);

            	    throw nvae_d12s0;
            	}

            	switch (alt12) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: ASTERISK
            	        {
            	        	ASTERISK10=(IToken)Match(input,ASTERISK,FOLLOW_ASTERISK_in_selectClause326); 
            	        			// The star becomes a single SelectColumn wrapping a ColumnExpr
            	        			// over a PathIdentifier built from the star token. No comma
            	        			// loop follows it, so in 'SELECT *, a' the text ', a' is left
            	        			// for the caller.
            	        			retval.result.Columns.Add(new SelectColumn(new ColumnExpr(new PathIdentifier(ASTERISK10))));
            	        			

            	        }
            	        break;
            	    case 2 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:289:5: selectColumn[scope] ( COMMA selectColumn[scope] )*
            	        {
            	        	PushFollow(FOLLOW_selectColumn_in_selectClause338);
            	        	selectColumn11 = selectColumn(scope);
            	        	PopFollow();

            	        	// Columns are added in source order, one per selectColumn call;
            	        	// 'SELECT a, b AS x, c' yields three entries.
            	        	retval.result.Columns.Add((selectColumn11 != null) ? selectColumn11.result : null);
            	        	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:290:5: ( COMMA selectColumn[scope] )*
            	        	do 
            	        	{
            	        	    int alt11 = 2;
            	        	    int LA11_0 = input.LA(1);

            	        	    if ( (LA11_0 == COMMA) )
            	        	    {
            	        	        alt11 = 1;
            	        	    }


            	        	    switch (alt11) 
            	        		{
            	        			// The loop stops at the first token that is not a comma, such
            	        			// as FROM in 'SELECT a, b FROM t'.
            	        			case 1 :
            	        			    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:291:7: COMMA selectColumn[scope]
            	        			    {
            	        			    	Match(input,COMMA,FOLLOW_COMMA_in_selectClause348); 
            	        			    	PushFollow(FOLLOW_selectColumn_in_selectClause354);
            	        			    	selectColumn12 = selectColumn(scope);
            	        			    	PopFollow();

            	        			    	retval.result.Columns.Add((selectColumn12 != null) ? selectColumn12.result : null);

            	        			    }
            	        			    break;

            	        			default:
            	        			    goto loop11;
            	        	    }
            	        	} while (true);

            	        	loop11:
            	        		;	// Stops C# compiler whinging that label 'loop11' has no statements


            	        }
            	        break;

            	}

            	retval.Stop = input.LT(-1);
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);
            	// The pop sits inside the try after the column list, so it is also skipped when a
            	// RecognitionException is caught.
            	if (autoCompletionEnabled && IsAfter(retval.Stop))
            			{
            				autoCompletion.Pop();
            			}

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "selectColumn"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:317:1: selectColumn[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.SelectColumn result] : arithmeticExpr[scope] ( ( AS )? IDENTIFIER )? ;
        public OqlParser.selectColumn_return selectColumn( OqlScope scope)
        {   
            OqlParser.selectColumn_return retval = new OqlParser.selectColumn_return();
            retval.Start = input.LT(1);
            IToken IDENTIFIER13 = default(IToken);
            OqlParser.arithmeticExpr_return arithmeticExpr14 = default(OqlParser.arithmeticExpr_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:324:3: ( arithmeticExpr[scope] ( ( AS )? IDENTIFIER )? )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:324:5: arithmeticExpr[scope] ( ( AS )? IDENTIFIER )?
            {
            	PushFollow(FOLLOW_arithmeticExpr_in_selectColumn386);
            	// The expression is parsed and wrapped before the alias is looked at, so every
            	// column gets its SelectColumn even when it has no alias.
            	arithmeticExpr14 = arithmeticExpr(scope);
            	PopFollow();

            	retval.result = new SelectColumn((arithmeticExpr14 != null) ? arithmeticExpr14.result : null);
            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:327:5: ( ( AS )? IDENTIFIER )?
            	int alt14 = 2;
            	int LA14_0 = input.LA(1);

            	// One range test over the token types from AS to IDENTIFIER decides whether an
            	// alias follows. After that, AS is optional and IDENTIFIER is required, so both 'a
            	// AS x' and 'a x' set AliasToken to the x token.
            	if ( (LA14_0 >= AS && LA14_0 <= IDENTIFIER) )
            	{
            	    alt14 = 1;
            	}

            	switch (alt14) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:328:7: ( AS )? IDENTIFIER
            	        {
            	        	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:328:9: ( AS )?
            	        	int alt13 = 2;
            	        	switch ( input.LA(1) ) 
            	        	{
            	        	    case AS:
            	        	        {
            	        	        alt13 = 1;
            	        	        }
            	        	        break;
            	        	}

            	        	switch (alt13) 
            	        	{
            	        	    case 1 :
            	        	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: AS
            	        	        {
            	        	        	Match(input,AS,FOLLOW_AS_in_selectColumn395); 

            	        	        }
            	        	        break;

            	        	}

            	        	IDENTIFIER13=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_selectColumn398); 
            	        	retval.result.AliasToken = IDENTIFIER13;

            	        }
            	        break;

            	}

            	retval.Stop = input.LT(-1);
            	// Stop is taken after the optional alias, so Range includes the alias when one is
            	// present.
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "fromClause"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:335:1: fromClause[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.FromClause result] : FROM fromElement[scope] ( join[innerScope] )* ;
        public OqlParser.fromClause_return fromClause( OqlScope scope)
        {   
            OqlParser.fromClause_return retval = new OqlParser.fromClause_return();
            retval.Start = input.LT(1);
            OqlParser.fromElement_return fromElement15 = default(OqlParser.fromElement_return);

            OqlParser.join_return join16 = default(OqlParser.join_return);


            		// innerScope collects the FROM elements; fromScope is the scope handed to each
            		// join, and it is refreshed from innerScope with GetCopy after every element
            		// is added.
            		OqlScope innerScope = new OqlScope(scope);
            		OqlScope fromScope = null;
            		// The flag is set before the try and cleared only at the end of the try block,
            		// so it stays set if a RecognitionException is caught in this rule.
            		inFromClause = true;

    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:351:3: ( FROM fromElement[scope] ( join[innerScope] )* )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:351:5: FROM fromElement[scope] ( join[innerScope] )*
            {
            	Match(input,FROM,FOLLOW_FROM_in_fromClause433); 
            			if (autoCompletionEnabled)
            			{
            				// FromClauseState is built on the caller's scope; like the SELECT
            				// state, it is popped only if IsAfter(retval.Stop) returns true at the
            				// end of the rule.
            				autoCompletion.Push(new FromClauseState(scope));
            			}
            	PushFollow(FOLLOW_fromElement_in_fromClause441);
            	// The first element is parsed against the caller's scope, not innerScope.
            	fromElement15 = fromElement(scope);
            	PopFollow();

            	// FromClause is built around the first element; each joined element reaches it
            	// through Joins instead.
            	retval.result = new FromClause((fromElement15 != null) ? fromElement15.result : null);
            			// The first element is post-processed and added to innerScope only when
            			// autocompletion is on, whereas each joined element below is added
            			// whatever that flag is.
            			if (autoCompletionEnabled)
            			{
            				((fromElement15 != null) ? fromElement15.result : null).PostProcess(context, scope);
            				((fromElement15 != null) ? fromElement15.result : null).AddToScope(context, innerScope);
            			}
            	// This is the scope given to the first join, taken after the first element was
            	// added.
            	fromScope=innerScope.GetCopy();
            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:360:5: ( join[innerScope] )*
            	do 
            	{
            	    int alt15 = 2;
            	    int LA15_0 = input.LA(1);

            	    // A comma, or a token in the INNER..LEFT or RIGHT..FULL ranges, starts another
            	    // join; any other token ends the loop.
            	    if ( (LA15_0 == COMMA || (LA15_0 >= INNER && LA15_0 <= LEFT) || (LA15_0 >= RIGHT && LA15_0 <= FULL)) )
            	    {
            	        alt15 = 1;
            	    }


            	    switch (alt15) 
            		{
            			case 1 :
            			    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:362:7: join[fromScope]
            			    {
            			    	PushFollow(FOLLOW_join_in_fromClause455);
            			    	// Each join receives the scope taken before its own element is
            			    	// added. In 'FROM a JOIN b ON ... JOIN c ON ...', b's join gets
            			    	// the scope taken after a was added, and c's join gets the one
            			    	// taken after a and b were added.
            			    	join16 = join(fromScope);
            			    	PopFollow();

            			    	retval.result.Joins.Add((join16 != null) ? join16.result : null);
            			    				((join16 != null) ? join16.result : null).FromElement.AddToScope(context, innerScope);
            			    				// Without this refresh every later join would get the
            			    				// scope taken after the first element only.
            			    				fromScope = innerScope.GetCopy();
            			    			

            			    }
            			    break;

            			default:
            			    goto loop15;
            	    }
            	} while (true);

            	loop15:
            		;	// Stops C# compiler whinging that label 'loop15' has no statements

            	retval.Stop = input.LT(-1);
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);
            	inFromClause = false;
            	if (autoCompletionEnabled && IsAfter(retval.Stop))
            			{
            				autoCompletion.Pop();
            			}

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "fromElement"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:387:1: fromElement[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.FromElement result] : ( table ( ( AS )? IDENTIFIER )? | subQuery[scope] ( ( AS )? IDENTIFIER )? );
        public OqlParser.fromElement_return fromElement( OqlScope scope)
        {   
            // Picks either a table path or a sub-query (a parenthesised union or a service call),
            // then reads an optional alias by the same rule selectColumn uses.
            OqlParser.fromElement_return retval = new OqlParser.fromElement_return();
            retval.Start = input.LT(1);
            IToken IDENTIFIER17 = default(IToken);
            IToken IDENTIFIER18 = default(IToken);
            OqlParser.table_return table19 = default(OqlParser.table_return);

            OqlParser.subQuery_return subQuery20 = default(OqlParser.subQuery_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:394:3: ( table ( ( AS )? IDENTIFIER )? | subQuery[scope] ( ( AS )? IDENTIFIER )? )
            int alt21 = 2;
            // An identifier alone does not settle the branch, because both a table path and a
            // service call can begin with one; up to four tokens of look-ahead are used below.
            switch ( input.LA(1) ) 
            {
            case IDENTIFIER:
            case QUOTED_IDENTIFIER:
            	{
                // Second token: DOT leads to deeper look-ahead, a token in the listed set means a
                // one-part table name, and anything else throws NoViableAltException.
                int LA21_1 = input.LA(2);

                if ( (LA21_1 == DOT) )
                {
                    int LA21_5 = input.LA(3);

                    // Third token after DOT: another identifier needs LA(4) to decide, while EOF
                    // or ASTERISK chooses the table branch, so 'x.' at the end of the input and
                    // 'x.*' are both parsed as table paths.
                    if ( (LA21_5 == IDENTIFIER || LA21_5 == QUOTED_IDENTIFIER) )
                    {
                        int LA21_7 = input.LA(4);

                        // The sequence identifier, DOT, identifier, LPAREN is how oqlQueryCall
                        // begins, so it is taken as a sub-query. 'Svc.Get(1)' goes to branch 2;
                        // 'Sch.Orders o' goes to branch 1 because IDENTIFIER is in the set below.
                        if ( (LA21_7 == LPAREN) )
                        {
                            alt21 = 2;
                        }
                        else if ( (LA21_7 == EOF || (LA21_7 >= SEMICOLON && LA21_7 <= UNION) || LA21_7 == SELECT || (LA21_7 >= COMMA && LA21_7 <= IDENTIFIER) || LA21_7 == RPAREN || (LA21_7 >= DOT && LA21_7 <= LEFT) || (LA21_7 >= RIGHT && LA21_7 <= GROUP) || LA21_7 == 29 || LA21_7 == 32 || LA21_7 == 34 || LA21_7 == SLASH) )
                        {
                            alt21 = 1;
                        }
                        else 
                        {
                            NoViableAltException nvae_d21s5 =
                                new NoViableAltException("", 21, 5, input);

                            throw nvae_d21s5;
                        }
                    }
                    else if ( (LA21_5 == EOF || LA21_5 == ASTERISK) )
                    {
                        alt21 = 1;
                    }
                    else 
                    {
                        NoViableAltException nvae_d21s3 =
                            new NoViableAltException("", 21, 3, input);

                        throw nvae_d21s3;
                    }
                }
                else if ( (LA21_1 == EOF || (LA21_1 >= SEMICOLON && LA21_1 <= UNION) || LA21_1 == SELECT || (LA21_1 >= COMMA && LA21_1 <= IDENTIFIER) || LA21_1 == RPAREN || (LA21_1 >= ON && LA21_1 <= LEFT) || (LA21_1 >= RIGHT && LA21_1 <= GROUP) || LA21_1 == 29 || LA21_1 == 32 || LA21_1 == 34 || LA21_1 == SLASH) )
                {
                    alt21 = 1;
                }
                else 
                {
                    NoViableAltException nvae_d21s1 =
                        new NoViableAltException("", 21, 1, input);

                    throw nvae_d21s1;
                }
                }
                break;
            // An opening parenthesis always means a nested union query.
            case LPAREN:
            	{
                alt21 = 2;
                }
                break;
            	default:
            	    NoViableAltException nvae_d21s0 =
            	        new NoViableAltException("", 21, 0, input);

            	    throw nvae_d21s0;
            }

            switch (alt21) 
            {
                case 1 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:394:5: table ( ( AS )? IDENTIFIER )?
                    {
                    	PushFollow(FOLLOW_table_in_fromElement493);
                    	table19 = table(scope);
                    	PopFollow();

                    	// The Table node itself becomes the FromElement result, so the alias below
                    	// is set on that same object.
                    	retval.result = (table19 != null) ? table19.result : null;
                    	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:395:4: ( ( AS )? IDENTIFIER )?
                    	int alt17 = 2;
                    	int LA17_0 = input.LA(1);

                    	// Same AS-to-IDENTIFIER range test and alias handling as in selectColumn.
                    	if ( (LA17_0 >= AS && LA17_0 <= IDENTIFIER) )
                    	{
                    	    alt17 = 1;
                    	}

                    	switch (alt17) 
                    	{
                    	    case 1 :
                    	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:396:6: ( AS )? IDENTIFIER
                    	        {
                    	        	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:396:8: ( AS )?
                    	        	int alt16 = 2;
                    	        	switch ( input.LA(1) ) 
                    	        	{
                    	        	    case AS:
                    	        	        {
                    	        	        alt16 = 1;
                    	        	        }
                    	        	        break;
                    	        	}

                    	        	switch (alt16) 
                    	        	{
                    	        	    case 1 :
                    	        	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: AS
                    	        	        {
                    	        	        	Match(input,AS,FOLLOW_AS_in_fromElement503); 

                    	        	        }
                    	        	        break;

                    	        	}

                    	        	IDENTIFIER17=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_fromElement510); 
                    	        	retval.result.AliasToken = IDENTIFIER17;

                    	        }
                    	        break;

                    	}


                    }
                    break;
                case 2 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:400:5: subQuery[scope] ( ( AS )? IDENTIFIER )?
                    {
                    	PushFollow(FOLLOW_subQuery_in_fromElement521);
                    	subQuery20 = subQuery(scope);
                    	PopFollow();

                    	// The sub-query result, either a UnionQuery or an OqlQueryCall, is used
                    	// directly as the element, and the alias is attached to it.
                    	retval.result = (subQuery20 != null) ? subQuery20.result : null;
                    	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:401:4: ( ( AS )? IDENTIFIER )?
                    	int alt19 = 2;
                    	int LA19_0 = input.LA(1);

                    	if ( (LA19_0 >= AS && LA19_0 <= IDENTIFIER) )
                    	{
                    	    alt19 = 1;
                    	}

                    	switch (alt19) 
                    	{
                    	    case 1 :
                    	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:402:6: ( AS )? IDENTIFIER
                    	        {
                    	        	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:402:8: ( AS )?
                    	        	int alt18 = 2;
                    	        	switch ( input.LA(1) ) 
                    	        	{
                    	        	    case AS:
                    	        	        {
                    	        	        alt18 = 1;
                    	        	        }
                    	        	        break;
                    	        	}

                    	        	switch (alt18) 
                    	        	{
                    	        	    case 1 :
                    	        	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:0:0: AS
                    	        	        {
                    	        	        	Match(input,AS,FOLLOW_AS_in_fromElement531); 

                    	        	        }
                    	        	        break;

                    	        	}

                    	        	IDENTIFIER18=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_fromElement538); 
                    	        	retval.result.AliasToken = IDENTIFIER18;

                    	        }
                    	        break;

                    	}


                    }
                    break;

            }
            retval.Stop = input.LT(-1);
            // Assigned to the same object that table or subQuery returned, so this replaces the
            // Range they set with one that starts at the element's first token and spans the alias
            // as well.
            retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "table"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:415:1: table[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.Table result] : pathIdentifier[scope] ;
        public OqlParser.table_return table( OqlScope scope)
        {   
            OqlParser.table_return retval = new OqlParser.table_return();
            retval.Start = input.LT(1);
            OqlParser.pathIdentifier_return pathIdentifier21 = default(OqlParser.pathIdentifier_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:421:3: ( pathIdentifier[scope] )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:421:5: pathIdentifier[scope]
            {
            	PushFollow(FOLLOW_pathIdentifier_in_table569);
            	pathIdentifier21 = pathIdentifier(scope);
            	PopFollow();

            	// A table is exactly the one path returned by pathIdentifier; any alias is handled
            	// by fromElement.
            	retval.result = new Table((pathIdentifier21 != null) ? pathIdentifier21.result : null);
            	retval.Stop = input.LT(-1);
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "subQuery"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:426:1: subQuery[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.Query result] : ( LPAREN unionQuery[scope] RPAREN | oqlQueryCall[scope] );
        public OqlParser.subQuery_return subQuery( OqlScope scope)
        {   
            OqlParser.subQuery_return retval = new OqlParser.subQuery_return();
            retval.Start = input.LT(1);
            OqlParser.unionQuery_return unionQuery22 = default(OqlParser.unionQuery_return);

            OqlParser.oqlQueryCall_return oqlQueryCall23 = default(OqlParser.oqlQueryCall_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:431:3: ( LPAREN unionQuery[scope] RPAREN | oqlQueryCall[scope] )
            int alt22 = 2;
            // LPAREN selects a nested union, an identifier start is taken as a service call, and
            // anything else throws NoViableAltException.
            switch ( input.LA(1) ) 
            {
            case LPAREN:
            	{
                alt22 = 1;
                }
                break;
            case IDENTIFIER:
            case QUOTED_IDENTIFIER:
            	{
                alt22 = 2;
                }
                break;
            	default:
            	    NoViableAltException nvae_d22s0 =
            	        new NoViableAltException("", 22, 0, input);

            	    throw nvae_d22s0;
            }

            switch (alt22) 
            {
                case 1 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:431:5: LPAREN unionQuery[scope] RPAREN
                    {
                    	Match(input,LPAREN,FOLLOW_LPAREN_in_subQuery594); 
                    	PushFollow(FOLLOW_unionQuery_in_subQuery596);
                    	// The nested union is given the caller's scope itself, not a child of it.
                    	unionQuery22 = unionQuery(scope);
                    	PopFollow();

                    	// Any ORDER BY, LIMIT or OFFSET inside the parentheses belongs to the
                    	// nested union, since unionQuery consumes them before this RPAREN is
                    	// matched.
                    	Match(input,RPAREN,FOLLOW_RPAREN_in_subQuery599); 
                    	retval.result = (unionQuery22 != null) ? unionQuery22.result : null;

                    }
                    break;
                case 2 :
                    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:432:5: oqlQueryCall[scope]
                    {
                    	PushFollow(FOLLOW_oqlQueryCall_in_subQuery606);
                    	oqlQueryCall23 = oqlQueryCall(scope);
                    	PopFollow();

                    	retval.result = (oqlQueryCall23 != null) ? oqlQueryCall23.result : null;

                    }
                    break;

            }
            retval.Stop = input.LT(-1);
            // Replaces the Range that unionQuery or oqlQueryCall set on the same object, so for
            // '(SELECT ...)' the range starts at the parenthesis rather than at SELECT and
            // includes the closing one.
            retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }

        // $ANTLR start "oqlQueryCall"
        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:435:1: oqlQueryCall[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.OqlQueryCall result] : ( IDENTIFIER | QUOTED_IDENTIFIER ) DOT ( IDENTIFIER | QUOTED_IDENTIFIER ) LPAREN ( arithmeticExpr[scope] ( COMMA arithmeticExpr[scope] )* )? RPAREN ;
        public OqlParser.oqlQueryCall_return oqlQueryCall( OqlScope scope)
        {   
            OqlParser.oqlQueryCall_return retval = new OqlParser.oqlQueryCall_return();
            retval.Start = input.LT(1);
            IToken service = default(IToken);
            IToken method = default(IToken);
            OqlParser.arithmeticExpr_return arithmeticExpr24 = default(OqlParser.arithmeticExpr_return);

            OqlParser.arithmeticExpr_return arithmeticExpr25 = default(OqlParser.arithmeticExpr_return);


    		try 
    		{
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:444:3: ( ( IDENTIFIER | QUOTED_IDENTIFIER ) DOT ( IDENTIFIER | QUOTED_IDENTIFIER ) LPAREN ( arithmeticExpr[scope] ( COMMA arithmeticExpr[scope] )* )? RPAREN )
            // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:444:6: ( IDENTIFIER | QUOTED_IDENTIFIER ) DOT ( IDENTIFIER | QUOTED_IDENTIFIER ) LPAREN ( arithmeticExpr[scope] ( COMMA arithmeticExpr[scope] )* )? RPAREN
            {
            	// The service name may be either kind of identifier; LT(1) is captured before
            	// consuming so that the token itself can be handed to OqlQueryCall.
            	service = input.LT(1);
            	if ( input.LA(1) == IDENTIFIER || input.LA(1) == QUOTED_IDENTIFIER ) 
            	{
            	    input.Consume();
            	    // Clearing errorRecovery after a successful consume lets ReportError report
            	    // the next error rather than suppress it.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // MismatchedSetException is a RecognitionException, so this rule's own catch
            	    // handles it.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}

            	Match(input,DOT,FOLLOW_DOT_in_oqlQueryCall645); 
            	method = input.LT(1);
            	if ( input.LA(1) == IDENTIFIER || input.LA(1) == QUOTED_IDENTIFIER ) 
            	{
            	    input.Consume();
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}

            	Match(input,LPAREN,FOLLOW_LPAREN_in_oqlQueryCall661); 
            			// The call node is created only after LPAREN has matched, so arguments can
            			// be appended to it; if an error is caught earlier, no node is created
            			// here and Range is not set.
            			retval.result = new OqlQueryCall(service, method);
            	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:451:5: ( arithmeticExpr[scope] ( COMMA arithmeticExpr[scope] )* )?
            	int alt24 = 2;
            	int LA24_0 = input.LA(1);

            	// Same start set as a select column; a token outside it means an empty argument
            	// list, so 'Svc.List()' leaves Arguments empty.
            	if ( (LA24_0 == IDENTIFIER || LA24_0 == 14 || LA24_0 == 16 || LA24_0 == 33 || LA24_0 == 37 || LA24_0 == 40 || (LA24_0 >= REAL && LA24_0 <= CAST) || (LA24_0 >= COALESCE && LA24_0 <= DATEDIFF) || (LA24_0 >= ROUND && LA24_0 <= CASE) || LA24_0 == MINUS) )
            	{
            	    alt24 = 1;
            	}

            	switch (alt24) 
            	{
            	    case 1 :
            	        // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:453:7: arithmeticExpr[scope] ( COMMA arithmeticExpr[scope] )*
            	        {
            	        	PushFollow(FOLLOW_arithmeticExpr_in_oqlQueryCall678);
            	        	arithmeticExpr24 = arithmeticExpr(scope);
            	        	PopFollow();

            	        	// Arguments are appended in source order; 'Svc.Get(1, x + 2)' yields
            	        	// two entries.
            	        	retval.result.Arguments.Add((arithmeticExpr24 != null) ? arithmeticExpr24.result : null);
            	        	// D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:455:7: ( COMMA arithmeticExpr[scope] )*
            	        	do 
            	        	{
            	        	    int alt23 = 2;
            	        	    int LA23_0 = input.LA(1);

            	        	    if ( (LA23_0 == COMMA) )
            	        	    {
            	        	        alt23 = 1;
            	        	    }


            	        	    switch (alt23) 
            	        		{
            	        			case 1 :
            	        			    // D:\\Sources\\Antlr2\\Controls\\OperationLogicParser\\Grammar\\oql.g:455:8: COMMA arithmeticExpr[scope]
            	        			    {
            	        			    	Match(input,COMMA,FOLLOW_COMMA_in_oqlQueryCall688); 
            	        			    	PushFollow(FOLLOW_arithmeticExpr_in_oqlQueryCall694);
            	        			    	arithmeticExpr25 = arithmeticExpr(scope);
            	        			    	PopFollow();

            	        			    	retval.result.Arguments.Add((arithmeticExpr25 != null) ? arithmeticExpr25.result : null);

            	        			    }
            	        			    break;

            	        			default:
            	        			    goto loop23;
            	        	    }
            	        	} while (true);

            	        	loop23:
            	        		;	// Stops C# compiler whinging that label 'loop23' has no statements


            	        }
            	        break;

            	}

            	// The closing parenthesis is required, and Range then runs from the service token
            	// through it.
            	Match(input,RPAREN,FOLLOW_RPAREN_in_oqlQueryCall709); 
            	retval.Stop = input.LT(-1);
            	retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

            }

        }
          catch ( RecognitionException ex ) {
          		ReportError(ex);
          		Recover(input,ex);
          	}
        return retval;

        }
    }
}
