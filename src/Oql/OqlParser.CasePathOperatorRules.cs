/*
 * Parses the CASE expression, dot- or slash-separated path identifiers and the single-token
 * operator rules of the OQL grammar, as part of a recursive-descent parser built on the ANTLR
 * runtime. Each rule looks at the next token with input.LA to choose a branch, consumes or matches
 * tokens, and records its first and last token in Start and Stop on the return object. caseExpr
 * and pathIdentifier also attach a TextRange to the node they build. When auto-completion is
 * enabled, caseExpr and pathIdentifierPart push completion states onto the shared autoCompletion
 * stack and pop them only once the caret lies past the relevant token. Each rule catches, reports
 * and recovers from recognition errors itself, so callers get back a possibly partial result
 * instead of an exception.
 */
using System;
using Antlr.Runtime;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Utility.TextEditor;

namespace  Zenranix.Modeler.Oql 
{
	public partial class OqlParser : Parser 
	{
        /// <summary>
        /// Parses CASE [operand] WHEN condition THEN value ... [ELSE value] END into retval.result
        /// and passes the given scope to every nested expr call. With an operand, the operand is
        /// also kept in switchExpr for completion; without one, switchExpr stays default. After a
        /// recognition error, the partly filled result is returned with its Range and retval.Stop
        /// left unset.
        /// </summary>
        public OqlParser.caseExpr_return caseExpr(
    OqlScope scope    )
	{   
        OqlParser.caseExpr_return retval = new OqlParser.caseExpr_return();
        // Start is the CASE token, the point the range at the end is measured from.
        retval.Start = input.LT(1);

        OqlParser.expr_return expr_return =  null;

        OqlParser.expr_return thenReturn =  null;


        Expr switchExpr  = default(Expr);

        try 
    	{
            // CASE ( expr )? ( WHEN expr THEN expr )+ ( ELSE expr )? END
            {
            	// CASE must come first; on any other token Match throws a RecognitionException,
            	// which ends the rule in the catch below.
            	Match(input,CASE,FOLLOW_CASE_in_caseExpr2698); 
            	// ( expr )?
            	int alt48 = 2;
            	int LA48_0 = input.LA(1);

            	// The optional operand is parsed only when the token after CASE can begin an
            	// expression; otherwise parsing moves straight to the WHEN loop.
            	if ( (LA48_0 == IDENTIFIER || LA48_0 == 14 || LA48_0 == QUOTED_IDENTIFIER || LA48_0 == 33 || LA48_0 == 35 || LA48_0 == PLUS || (LA48_0 >= NULL && LA48_0 <= CAST) || (LA48_0 >= COALESCE && LA48_0 <= DATEDIFF) || (LA48_0 >= ROUND && LA48_0 <= CASE) || LA48_0 == MINUS) )
            	{
            	    alt48 = 1;
            	}
            	switch (alt48) 
            	{
            	    case 1 :
            	        // expr
            	        {
            	        	PushFollow(FOLLOW_expr_in_caseExpr2706);
            	        	expr_return = expr(scope);
            	        	PopFollow();


            	        	// The operand is stored on the node and also kept locally, so that
            	        	// every WHEN condition's completion state can refer to it.
            	        	switchExpr = retval.result.SwitchExpr = (expr_return != null ? expr_return.result : default(Expr));

            	        }
            	        break;

            	}

            	// ( WHEN expr THEN expr )+
            	int cnt49 = 0;
            	// Each pass handles one WHEN branch, and cnt49 counts finished branches so that at
            	// least one branch can be required.
            	do 
            	{
            	    int alt49 = 2;
            	    int LA49_0 = input.LA(1);

            	    if ( (LA49_0 == WHEN) )
            	    {
            	        alt49 = 1;
            	    }


            	    if (alt49 == 1) 
            		{
            			    // WHEN expr THEN expr
            			    {
            			    	Match(input,WHEN,FOLLOW_WHEN_in_caseExpr2721); 

            			    	  // The state is pushed before the condition is parsed, so it is
            			    	  // on the stack while the condition is read. It carries the scope
            			    	  // and the CASE operand.
            			    	  if (autoCompletionEnabled)
            			    	    autoCompletion.Push(new RhsState(context, scope, switchExpr));
            			    	  
            			    	PushFollow(FOLLOW_expr_in_caseExpr2735);
            			    	expr_return = expr(scope);
            			    	PopFollow();


            			    	
            			    	    if (autoCompletionEnabled) {
            			    	       // The state is popped only once the caret lies past the
            			    	       // end of the condition; while the caret is still inside
            			    	       // it, the state stays on the stack for the editor to use.
            			    	       if (IsAfter((expr_return != null ? ((IToken)expr_return.Stop) : default(IToken)))) {
            			    	          autoCompletion.Pop();
            			    	        }
            			    	     }
            			    	  
            			    	Match(input,THEN,FOLLOW_THEN_in_caseExpr2746); 
            			    	PushFollow(FOLLOW_expr_in_caseExpr2752);
            			    	thenReturn = expr(scope);
            			    	PopFollow();

            			    	// Branches are added in source order. When a side's expr return is
            			    	// null, the default Expr is passed in its place.
            			    	retval.result.AddWhen((expr_return != null ? expr_return.result : default(Expr)), (thenReturn != null ? thenReturn.result : default(Expr)));

            			    }
            	    }
            	    else
            	    {
            			    // After one or more branches, any token other than WHEN ends the loop.
            			    // If the first token is not WHEN, the exception is caught below, so
            			    // "CASE x END" gives a node with an operand but no branches.
            			    if ( cnt49 >= 1 ) break;
            		            EarlyExitException eee49 =
            		                new EarlyExitException(60, input);
            		            throw eee49;
            	    }
            	    cnt49++;
            	} while (true);

            	// ( ELSE expr )?
            	int alt50 = 2;
            	int LA50_0 = input.LA(1);

            	if ( (LA50_0 == ELSE) )
            	{
            	    alt50 = 1;
            	}
            	switch (alt50) 
            	{
            	    case 1 :
            	        // ELSE expr
            	        {
            	        	Match(input,ELSE,FOLLOW_ELSE_in_caseExpr2766); 
            	        	PushFollow(FOLLOW_expr_in_caseExpr2772);
            	        	// Reusing expr_return is harmless here because the last condition was
            	        	// already handed to AddWhen.
            	        	expr_return = expr(scope);
            	        	PopFollow();


            	        	retval.result.ElseExpr = (expr_return != null ? expr_return.result : default(Expr));

            	        }
            	        break;

            	}

            	Match(input,END,FOLLOW_END_in_caseExpr2782); 
            	 retval.Stop = input.LT(-1);
            	 // The range holds the line and column of CASE and the character length of the
            	 // text from CASE through END.
            	 retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(retval.Start,input.LT(-1)).Length);
            }

    	}
    	catch (RecognitionException e) 
    	{
    		// ReportError records the failure and Recover skips input so the enclosing rule can go
    		// on; retval is still returned.
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }   
    // $ANTLR end "caseExpr"

    
    
    // $ANTLR start "pathIdentifier"
    // pathIdentifier[OqlScope scope] returns [PathIdentifier result] : t= ( IDENTIFIER | QUOTED_IDENTIFIER ) ( pathIdentifierPart[$result, scope] )? ;
    public OqlParser.pathIdentifier_return pathIdentifier(
    OqlScope scope    )
	{   
        // Builds a PathIdentifier from a leading plain or quoted identifier, then passes it to
        // pathIdentifierPart, which appends every later separator and segment to that same object.
        OqlParser.pathIdentifier_return retval = new OqlParser.pathIdentifier_return();
        retval.Start = input.LT(1);

        IToken t = null;
        try 
    	{
            // t= ( IDENTIFIER | QUOTED_IDENTIFIER ) ( pathIdentifierPart[$result, scope] )?
            {
            	t = (IToken)input.LT(1);
            	// Clearing errorRecovery after a successful consume lets later errors be reported
            	// again after an earlier recovery.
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

            	
            	   // The node is created from the first token before further segments are read, so
            	   // that pathIdentifierPart has an object to append to.
            	   retval.result = new PathIdentifier(t); 
            	  
            	// ( pathIdentifierPart[$result, scope] )?
            	int alt51 = 2;
            	int LA51_0 = input.LA(1);

            	// A following dot or slash starts more segments; any other token ends the path
            	// after one name.
            	if ( (LA51_0 == DOT || LA51_0 == SLASH) )
            	{
            	    alt51 = 1;
            	}
            	switch (alt51) 
            	{
            	    case 1 :
            	        // pathIdentifierPart[$result, scope]
            	        {
            	        	PushFollow(FOLLOW_pathIdentifierPart_in_pathIdentifier2827);
            	        	pathIdentifierPart(retval.result, scope);
            	        	PopFollow();


            	        }
            	        break;

            	}

            	 retval.Stop = input.LT(-1);
            	 retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(retval.Start,input.LT(-1)).Length);
            }

            	retval.Stop = input.LT(-1);
    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }   
    // $ANTLR end "pathIdentifier"

    
    // $ANTLR start "pathIdentifierPart"
    // pathIdentifierPart[PathIdentifier result, OqlScope scope] : s= ( DOT | SLASH ) ( y= ( IDENTIFIER | QUOTED_IDENTIFIER ) ( pathIdentifierPart[result, scope] )? | z= ASTERISK | EOF );
    public void pathIdentifierPart(
    PathIdentifier result, 
    OqlScope scope    )
	
    {
        // Consumes one separator and the segment after it, appends both tokens to result.Tokens,
        // and recurses while more separators follow. For "a.b/c" the calls append ".", "b", "/",
        // "c" in that order.
        IToken separator = null;
        IToken y = null;
        IToken z = null;

        try 
    	{
            separator = (IToken)input.LT(1);
            if ( input.LA(1) == DOT || input.LA(1) == SLASH ) 
            {
                input.Consume();
                state.errorRecovery = false;
            }
            else 
            {
                MismatchedSetException mse = new MismatchedSetException(null,input);
                throw mse;
            }

            // The separator is added before its segment is checked, so an incomplete path such as
            // "a." still records its trailing dot.
            result.Tokens.Add(separator);
            if (autoCompletionEnabled) 
            { 
              // The state is pushed right after the separator, so completion can offer segments
              // while the caret sits after it. The state also carries the parser's inFromClause
              // flag.
              autoCompletion.Push(new PathIdentifierState(result, this.context, scope, inFromClause));
            }

            // ( y= ( IDENTIFIER | QUOTED_IDENTIFIER ) ( pathIdentifierPart[result, scope] )? | z= ASTERISK | EOF )
            int alt53 = 3;
            int LA53_0 = input.LA(1);

            // Token type 9 is the one that the grammar line above and the Match call below name
            // ASTERISK, and -1 is end of input. Any other token raises NoViableAltException.
            if ( (LA53_0 == IDENTIFIER || LA53_0 == QUOTED_IDENTIFIER) )
            {
                alt53 = 1;
            }
            else if ( (LA53_0 == 9) )
            {
                alt53 = 2;
            }
            else if ( (LA53_0 == -1) )
            {
                alt53 = 3;
            }
            else 
            {
                NoViableAltException nvae_d53s0 =
                    new NoViableAltException("", 64, 0, input);

                throw nvae_d53s0;
            }
            switch (alt53) 
            {
                case 1 :
                    // y= ( IDENTIFIER | QUOTED_IDENTIFIER ) ( pathIdentifierPart[result, scope] )?
                    {
                    	y = (IToken)input.LT(1);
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

                    	
                    	  result.Tokens.Add(y);
                    	  // The state pushed for this separator is popped only when the caret lies
                    	  // past the segment. With the caret inside b of "a.b", the state stays
                    	  // for the editor.
                    	  if (autoCompletionEnabled && IsAfter(y)) 
                    	  { 
                    	    autoCompletion.Pop();
                    	  }
                    	  
                    	// ( pathIdentifierPart[result, scope] )?
                    	int alt52 = 2;
                    	int LA52_0 = input.LA(1);

                    	if ( (LA52_0 == DOT || LA52_0 == SLASH) )
                    	{
                    	    alt52 = 1;
                    	}
                    	switch (alt52) 
                    	{
                    	    case 1 :
                    	        // pathIdentifierPart[result, scope]
                    	        {
                    	        	PushFollow(FOLLOW_pathIdentifierPart_in_pathIdentifierPart2893);
                    	        	// The nested call pushes its own state, so a path with several
                    	        	// separators can leave more than one state on the stack.
                    	        	pathIdentifierPart(result, scope);
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    }
                    break;
                case 2 :
                    // z= ASTERISK
                    {
                    	z = (IToken)Match(input,9,FOLLOW_ASTERISK_in_pathIdentifierPart2903); 

                    	  result.Tokens.Add(z);
                    	  if (autoCompletionEnabled && IsAfter(z)) 
                    	  { 
                    	    autoCompletion.Pop();
                    	  }
                    	  
                    }
                    break;
                case 3 :
                    // EOF
                    {
                    	// At end of input nothing is popped, so the state pushed for the trailing
                    	// separator stays available when completing "a." with the caret at its
                    	// end.
                    	Match(input,-1,FOLLOW_EOF_in_pathIdentifierPart2914); 
                    }
                    break;

            }
        }
        catch (RecognitionException e) 
    	{
    		// Tokens already added to result stay there after recovery.
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return ;
    }
	
	
    

    
    
    // $ANTLR start "andOrOperator"
    // andOrOperator : ( AND | OR );
    public OqlParser.andOrOperator_return andOrOperator()
	{   
        // Accepts AND or OR through a token-type range, which relies on those types lying next to
        // each other. No node is built, so the caller reads the operator from Start, which equals
        // Stop after a successful match.
        OqlParser.andOrOperator_return retval = new OqlParser.andOrOperator_return();
        retval.Start = input.LT(1);

        try 
    	{
            // ( AND | OR )
            {
            	if ( (input.LA(1) >= AND && input.LA(1) <= OR) ) 
            	{
            	    input.Consume();
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            	// A mismatch throws before this line, so Stop stays unset after recovery.
            	retval.Stop = input.LT(-1);
    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }
	
	
    // $ANTLR end "andOrOperator"

    
    
    // $ANTLR start "comparisonOperator"
    // comparisonOperator : ( EQUAL | NOT_EQUAL | LESS_THAN | NOT_LESS_THAN | GREATER_THEN | LESS_OR_EQUAL | GREATER_OR_EQUAL );
    public OqlParser.comparisonOperator_return comparisonOperator()
	{   
        // Accepts any token type from EQUAL to GREATER_OR_EQUAL inclusive, the same range test as
        // andOrOperator, and returns only Start and Stop for the caller to inspect.
        OqlParser.comparisonOperator_return retval = new OqlParser.comparisonOperator_return();
        retval.Start = input.LT(1);

        try 
    	{
            // ( EQUAL | NOT_EQUAL | LESS_THAN | NOT_LESS_THAN | GREATER_THEN | LESS_OR_EQUAL | GREATER_OR_EQUAL )
            {
            	if ( (input.LA(1) >= EQUAL && input.LA(1) <= GREATER_OR_EQUAL) ) 
            	{
            	    input.Consume();
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            	retval.Stop = input.LT(-1);
    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }
	
	
    // $ANTLR end "comparisonOperator"

    
    
    // $ANTLR start "arithmeticOperator"
    // arithmeticOperator : ( ASTERISK | PLUS | MINUS | DIV | MOD | EXP );
    public OqlParser.arithmeticOperator_return arithmeticOperator()
	{   
        // ASTERISK is the same token type that pathIdentifierPart matches as a path wildcard, so
        // which meaning applies depends only on which rule the caller invokes.
        OqlParser.arithmeticOperator_return retval = new OqlParser.arithmeticOperator_return();
        retval.Start = input.LT(1);

        try 
    	{
            // ( ASTERISK | PLUS | MINUS | DIV | MOD | EXP )
            {
            	// ASTERISK and PLUS are checked on their own, while MINUS through EXP
            	// must stay one contiguous run of token numbers.
            	if ( input.LA(1) == ASTERISK || input.LA(1) == PLUS || (input.LA(1) >= MINUS && input.LA(1) <= EXP) ) 
            	{
            	    input.Consume();
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            	// As in the other operator rules, the single consumed token is both Start and
            	// Stop.
            	retval.Stop = input.LT(-1);
    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }
	
	
    // $ANTLR end "arithmeticOperator"

    
    
    // $ANTLR start "unaryOperator"
    // unaryOperator : ( PLUS | MINUS );
    public OqlParser.unaryOperator_return unaryOperator()
	{   
        // PLUS and MINUS are accepted by arithmeticOperator too, so the caller's position in the
        // grammar decides which rule consumes a sign.
        OqlParser.unaryOperator_return retval = new OqlParser.unaryOperator_return();
        retval.Start = input.LT(1);

        try 
    	{
            // ( PLUS | MINUS )
            {
            	if ( input.LA(1) == PLUS || input.LA(1) == MINUS ) 
            	{
            	    input.Consume();
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            	retval.Stop = input.LT(-1);
    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	} 
        finally 
    	{
        }
        return retval;
    }
	
    /// <summary>
    /// Initializes DFA's
    /// </summary>
    private void InitializeCyclicDFAs()
    {
    	// Each parser instance gets its own DFA49, built with a reference back to this parser.
    	this.dfa49 = new DFA49(this);
    }
	
    }
}
