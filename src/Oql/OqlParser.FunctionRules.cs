/*
 * Recognizes the function-like forms of the query language: aggregate keywords, CAST, COALESCE,
 * DATEDIFF, DATEPART, ROUND, range begin/end and calls of a named function. Each form is a
 * recursive-descent method on the ANTLR parser that builds an AST node from the matched tokens.
 * functionCall chooses an alternative from the single next token and delegates to one sub-method.
 * Most sub-methods match their keyword and parentheses and call expr with the shared OqlScope for
 * nested arguments. Each method that builds an AST node also records a TextRange running from its
 * first token to the last consumed token. A RecognitionException is caught inside the method that
 * raised it, reported and resynchronised using the follow-set stack that PushFollow/PopFollow keep
 * around nested calls, and the method then returns whatever it had built so far; when
 * autoCompletionEnabled is set, CAST and the date functions push a completion state while their
 * type or date-part keyword is parsed.
 */
using System;
using System.Collections.Generic;

using Zenranix.Modeler.Oql.Ast;

using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
using Stack = System.Collections.Generic.Stack<object>;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DomainModels;

namespace  Zenranix.Modeler.Oql {
	public partial class OqlParser : Parser
	{

    // $ANTLR start "aggregateFunction"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:777:1: aggregateFunction returns [AggregateFunction? result] : ( K_SUM | K_COUNT | K_AVG | K_MIN | K_MAX );
    public AggregateFunction? aggregateFunction() // throws RecognitionException [1]
    {   
        // Stays null when the next token is not one of the five aggregate keywords, because the
        // resulting exception is caught below and this value is then returned unchanged.
        AggregateFunction? result = null;

        

        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:778:2: ( K_SUM | K_COUNT | K_AVG | K_MIN | K_MAX )
            int alt2 = 5;
            // The choice rests on one token of lookahead; LA(1) only peeks at the next token's
            // type and consumes nothing, so a wrong token leaves the stream where it was.
            switch ( input.LA(1) ) 
            {
            case SUM:
            	{
                alt2 = 1;
                }
                break;
            case COUNT:
            	{
                alt2 = 2;
                }
                break;
            case AVG:
            	{
                alt2 = 3;
                }
                break;
            case MIN:
            	{
                alt2 = 4;
                }
                break;
            case MAX:
            	{
                alt2 = 5;
                }
                break;
            // Any other token raises NoViableAltException before anything is consumed; the catch
            // block reports it and recovers.
            default:
            	NoViableAltException nvae_d2s0 =
            	    new NoViableAltException("", 2, 0, input);

            	throw nvae_d2s0;
            }

            // The second switch consumes the token and maps it to the enum. For example, with
            // "count(" ahead, LA(1) is COUNT, alt2 becomes 2, Match consumes COUNT and result
            // becomes AggregateFunction.Count; the "(" is left for the caller.
            switch (alt2) 
            {
                case 1 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:778:4: K_SUM
                    {
                    	Match(input,SUM,FOLLOW_SUM_in_aggregateFunction2068); 
                    	result = AggregateFunction.Sum;

                    }
                    break;
                case 2 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:779:4: K_COUNT
                    {
                    	Match(input,COUNT,FOLLOW_COUNT_in_aggregateFunction2076); 
                    	result = AggregateFunction.Count;

                    }
                    break;
                case 3 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:780:4: K_AVG
                    {
                    	Match(input,AVG,FOLLOW_AVG_in_aggregateFunction2083); 
                    	result = AggregateFunction.Average;

                    }
                    break;
                case 4 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:781:4: K_MIN
                    {
                    	Match(input,MIN,FOLLOW_MIN_in_aggregateFunction2091); 
                    	result = AggregateFunction.Minimum;

                    }
                    break;
                case 5 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:782:4: K_MAX
                    {
                    	Match(input,MAX,FOLLOW_MAX_in_aggregateFunction2099); 
                    	result = AggregateFunction.Maximum;

                    }
				break;

            }
        }
        catch (RecognitionException re) 
    	{
            // ReportError emits a diagnostic unless the parser is already in error-recovery mode.
            // Recover then skips tokens until it reaches one in the follow sets on the follow
            // stack, so the enclosing rule can continue parsing.
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        // Returns a bare nullable enum rather than a return object, so no Start/Stop tokens or
        // text range are recorded for an aggregate keyword.
        return result;
    }
    // $ANTLR end "aggregateFunction"

    // $ANTLR start "functionCall"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:785:1: functionCall[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.FunctionCallExpr result] : ( castExpr[scope] | coalesceExpr[scope] | dateDiffExpr[scope] | datePartExpr[scope] | roundExpr[scope] | rangeExpr[scope] | functionCallExpr[scope] );
    public OqlParser.functionCall_return functionCall(OqlScope scope) // throws RecognitionException [1]
    {   
        // The return object carries the AST node together with its Start and Stop tokens. Start is
        // taken before anything is consumed, so it is the function keyword or identifier itself.
        OqlParser.functionCall_return retval = new OqlParser.functionCall_return();
        retval.Start = input.LT(1);

        // Only the local for the chosen alternative is assigned; the others stay null.
        OqlParser.castExpr_return castExpr3 = default(OqlParser.castExpr_return);

        OqlParser.coalesceExpr_return coalesceExpr4 = default(OqlParser.coalesceExpr_return);

        OqlParser.dateDiffExpr_return dateDiffExpr5 = default(OqlParser.dateDiffExpr_return);

        OqlParser.datePartExpr_return datePartExpr6 = default(OqlParser.datePartExpr_return);

        OqlParser.roundExpr_return roundExpr7 = default(OqlParser.roundExpr_return);

        OqlParser.rangeExpr_return rangeExpr8 = default(OqlParser.rangeExpr_return);

        OqlParser.functionCallExpr_return functionCallExpr9 = default(OqlParser.functionCallExpr_return);


        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:786:2: ( castExpr[scope] | coalesceExpr[scope] | dateDiffExpr[scope] | datePartExpr[scope] | roundExpr[scope] | rangeExpr[scope] | functionCallExpr[scope] )
            int alt3 = 7;
            // One token decides the form: CAST, COALESCE, DATEDIFF, DATEPART and ROUND each select
            // their own rule, RANGEBEGIN and RANGEEND share alternative 6, and a plain IDENTIFIER
            // selects the generic named-function form.
            switch ( input.LA(1) ) 
            {
            case CAST:
            	{
                alt3 = 1;
                }
                break;
            case COALESCE:
            	{
                alt3 = 2;
                }
                break;
            case DATEDIFF:
            	{
                alt3 = 3;
                }
                break;
            case DATEPART:
            	{
                alt3 = 4;
                }
                break;
            case ROUND:
            	{
                alt3 = 5;
                }
                break;
            case RANGEBEGIN:
            case RANGEEND:
            	{
                alt3 = 6;
                }
                break;
            case IDENTIFIER:
            	{
                alt3 = 7;
                }
                break;
            // Nothing has been consumed at this point. The catch block reports the error and
            // resynchronises, and retval is returned without a result.
            default:
            	NoViableAltException nvae_d3s0 =
            	    new NoViableAltException("", 3, 0, input);

            	throw nvae_d3s0;
            }

            switch (alt3) 
            {
                case 1 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:786:4: castExpr[scope]
                    {
                    	// PushFollow records which tokens may follow this call site, so that error
                    	// recovery inside castExpr can stop at one of them. Each push must be
                    	// paired with the PopFollow after the call, or later recoveries would use
                    	// a stale follow set.
                    	PushFollow(FOLLOW_castExpr_in_functionCall2125);
                    	castExpr3 = castExpr(scope);
                    	PopFollow();

                    	// The node built by the sub-rule becomes this rule's result; every branch
                    	// below follows the same push, call, pop, copy pattern.
                    	retval.result = (castExpr3 != null ? castExpr3.result : null);

                    }
                    break;
                case 2 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:787:4: coalesceExpr[scope]
                    {
                    	PushFollow(FOLLOW_coalesceExpr_in_functionCall2135);
                    	coalesceExpr4 = coalesceExpr(scope);
                    	PopFollow();

                    	retval.result = (coalesceExpr4 != null ? coalesceExpr4.result : null);

                    }
                    break;
                case 3 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:788:4: dateDiffExpr[scope]
                    {
                    	PushFollow(FOLLOW_dateDiffExpr_in_functionCall2144);
                    	dateDiffExpr5 = dateDiffExpr(scope);
                    	PopFollow();

                    	retval.result = (dateDiffExpr5 != null ? dateDiffExpr5.result : null);

                    }
                    break;
                case 4 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:789:4: datePartExpr[scope]
                    {
                    	PushFollow(FOLLOW_datePartExpr_in_functionCall2153);
                    	datePartExpr6 = datePartExpr(scope);
                    	PopFollow();

                    	retval.result = (datePartExpr6 != null ? datePartExpr6.result : null);

                    }
                    break;
                case 5 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:790:4: roundExpr[scope]
                    {
                    	PushFollow(FOLLOW_roundExpr_in_functionCall2162);
                    	roundExpr7 = roundExpr(scope);
                    	PopFollow();

                    	retval.result = (roundExpr7 != null ? roundExpr7.result : null);

                    }
                    break;
                case 6 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:791:4: rangeExpr[scope]
                    {
                    	PushFollow(FOLLOW_rangeExpr_in_functionCall2173);
                    	rangeExpr8 = rangeExpr(scope);
                    	PopFollow();

                    	// A single rangeExpr call covers both the begin and end keywords; it reads
                    	// which one it was from the token itself.
                    	retval.result = (rangeExpr8 != null ? rangeExpr8.result : null);

                    }
                    break;
                case 7 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:792:4: functionCallExpr[scope]
                    {
                    	PushFollow(FOLLOW_functionCallExpr_in_functionCall2184);
                    	functionCallExpr9 = functionCallExpr(scope);
                    	PopFollow();

                    	// The generic form is reached only for an IDENTIFIER, so keyword-led forms
                    	// never fall through to it.
                    	retval.result = (functionCallExpr9 != null ? functionCallExpr9.result : null);

                    }
				break;

            }
            // LT(-1) is the last token consumed, which is the closing parenthesis when the chosen
            // form matched in full.
            retval.Stop = input.LT(-1);

                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "functionCall"

    // $ANTLR start "castExpr"
    public OqlParser.castExpr_return castExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes CAST ( expr AS dataType ) and builds a CastExpr from the inner expression and
        // the target type.
        OqlParser.castExpr_return retval = new OqlParser.castExpr_return();
        retval.Start = input.LT(1);

        OqlParser.dataType_return dataType10 = default(OqlParser.dataType_return);

        OqlParser.expr_return expr11 = default(OqlParser.expr_return);


        try 
    	{
            {
            	// The tokens are matched in order. Match may repair a single missing or extra
            	// token; otherwise it throws, skipping to the catch with retval.result unset.
            	Match(input,CAST,FOLLOW_CAST_in_castExpr2209); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_castExpr2211); 
            	PushFollow(FOLLOW_expr_in_castExpr2213);
            	expr11 = expr(scope);
            	PopFollow();

            	Match(input,AS,FOLLOW_AS_in_castExpr2216); 
            	// The completion state is pushed only after AS has been consumed, so a caret
            	// sitting just after AS is treated as being in the type position.
            	if (this.autoCompletionEnabled) { this.autoCompletion.Push(new CastAsState()); }
            	PushFollow(FOLLOW_dataType_in_castExpr2224);
            	dataType10 = dataType();
            	PopFollow();

            	if ( this.autoCompletionEnabled ) { 
            	// The state is popped once the parser has moved past the type keyword. The check
            	// uses the type's Start token, which dataType sets before matching anything; the
            	// date functions use Stop, which dataType-like rules set only after a successful
            	// match. Because dataType matches exactly one token, Start and Stop coincide when
            	// it succeeds.
            	if ( this.IsAfter(dataType10!=null?((IToken)dataType10.Start):null) ) { this.autoCompletion.Pop(); }
            	}
            	Match(input,RPAREN,FOLLOW_RPAREN_in_castExpr2232); 
            	// The nullable type returned by dataType is unwrapped with Value. For example,
            	// "cast(amount as long)" yields CastExpr(amountExpr, AttributeType.Long).
            	retval.result = new CastExpr(expr11!=null?expr11.result:null, (dataType10!=null?dataType10.result:null).Value);
            }
            retval.Stop = input.LT(-1);

                    // The range spans from CAST through the closing parenthesis.
                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "castExpr"

    // $ANTLR start "dataType"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:806:1: dataType returns [DomainModels.AttributeType? result] : ( K_BOOLEAN | K_DATETIME | K_FLOAT | K_INTEGER | K_LONG | K_STRING );
    public OqlParser.dataType_return dataType() // throws RecognitionException [1]
    {   
        // Maps one type keyword to AttributeType; no AST node and no text range are produced, only
        // the enum value in retval.result.
        OqlParser.dataType_return retval = new OqlParser.dataType_return();
        retval.Start = input.LT(1);

        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:807:3: ( K_BOOLEAN | K_DATETIME | K_FLOAT | K_INTEGER | K_LONG | K_STRING )
            int alt6 = 6;
            // One token of lookahead selects among the six type keywords. For example, FLOAT gives
            // alt6 = 3, which consumes FLOAT and yields AttributeType.Float.
            switch ( input.LA(1) ) 
            {
            case BOOLEAN:
            	{
                alt6 = 1;
                }
                break;
            case DATETIME:
            	{
                alt6 = 2;
                }
                break;
            case FLOAT:
            	{
                alt6 = 3;
                }
                break;
            case INTEGER:
            	{
                alt6 = 4;
                }
                break;
            case LONG:
            	{
                alt6 = 5;
                }
                break;
            case STRING:
            	{
                alt6 = 6;
                }
                break;
            // Any token that is not a type keyword throws here before being consumed, so
            // retval.result stays null.
            default:
            	NoViableAltException nvae_d6s0 =
            	    new NoViableAltException("", 6, 0, input);

            	throw nvae_d6s0;
            }

            switch (alt6) 
            {
                case 1 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:807:5: K_BOOLEAN
                    {
                    	Match(input,BOOLEAN,FOLLOW_BOOLEAN_in_dataType2249); 
                    	retval.result = AttributeType.Boolean;

                    }
                    break;
                case 2 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:808:5: K_DATETIME
                    {
                    	Match(input,DATETIME,FOLLOW_DATETIME_in_dataType2257); 
                    	retval.result = AttributeType.DateTime;

                    }
                    break;
                case 3 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:809:5: K_FLOAT
                    {
                    	Match(input,FLOAT,FOLLOW_FLOAT_in_dataType2264); 
                    	retval.result = AttributeType.Float;

                    }
                    break;
                case 4 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:810:5: K_INTEGER
                    {
                    	Match(input,INTEGER,FOLLOW_INTEGER_in_dataType2272); 
                    	retval.result = AttributeType.Integer;

                    }
                    break;
                case 5 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:811:5: K_LONG
                    {
                    	Match(input,LONG,FOLLOW_LONG_in_dataType2280); 
                    	retval.result = AttributeType.Long;

                    }
                    break;
                case 6 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:812:5: K_STRING
                    {
                    	Match(input,STRING,FOLLOW_STRING_in_dataType2288); 
                    	retval.result = AttributeType.String;

                    }
				break;

            }
            // Stop is assigned only on success; after a caught error it remains unset while Start
            // is already set.
            retval.Stop = input.LT(-1);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "dataType"

    // $ANTLR start "coalesceExpr"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:815:1: coalesceExpr[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.CoalesceExpr result] : K_COALESCE LPAREN expr[scope] ( COMMA expr[scope] )* RPAREN ;
    public OqlParser.coalesceExpr_return coalesceExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes COALESCE ( expr , expr ... ). At least one argument is required, since expr
        // is called directly after the opening parenthesis with no check for an empty list.
        OqlParser.coalesceExpr_return retval = new OqlParser.coalesceExpr_return();
        retval.Start = input.LT(1);

        OqlParser.expr_return expr12 = default(OqlParser.expr_return);

        OqlParser.expr_return expr13 = default(OqlParser.expr_return);


        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:816:2: ( K_COALESCE LPAREN expr[scope] ( COMMA expr[scope] )* RPAREN )
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:816:4: K_COALESCE LPAREN expr[scope] ( COMMA expr[scope] )* RPAREN
            {
            	Match(input,COALESCE,FOLLOW_COALESCE_in_coalesceExpr2313); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_coalesceExpr2315); 
            	PushFollow(FOLLOW_expr_in_coalesceExpr2321);
            	expr12 = expr(scope);
            	PopFollow();

            	// The node is created as soon as the first argument is parsed, so the loop below
            	// can append further arguments to it.
            	retval.result = new CoalesceExpr(expr12!=null?expr12.result:null);
            	// F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:817:69: ( COMMA expr[scope] )*
            	do 
            	{
            	    // The loop decides on a single lookahead token: a COMMA means another argument
            	    // follows (alt7 = 1); anything else leaves alt7 at 2 and ends the loop.
            	    int alt7 = 2;
            	    int LA7_0 = input.LA(1);

            	    if ( (LA7_0 == COMMA) )
            	    {
            	        alt7 = 1;
            	    }


            	    if (alt7 != 1)
            	    {
            	        break;
            	    }

            	    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:817:71: COMMA expr[scope]
            	    Match(input,COMMA,FOLLOW_COMMA_in_coalesceExpr2330); 
            	    PushFollow(FOLLOW_expr_in_coalesceExpr2336);
            	    expr13 = expr(scope);
            	    PopFollow();

            	    // For example, "coalesce(a, b, c)" constructs the node around a, then appends
            	    // b and c to Arguments, in source order.
            	    retval.result.Arguments.Add(expr13!=null?expr13.result:null);
            	} while (true);

            	// Once the loop exits, the closing parenthesis must come next; any other token
            	// fails here.
            	Match(input,RPAREN,FOLLOW_RPAREN_in_coalesceExpr2344); 
            }
            retval.Stop = input.LT(-1);

                    // The range covers the whole call, from COALESCE through the closing
                    // parenthesis, however many arguments it has.
                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "coalesceExpr"

    // $ANTLR start "datePartExpr"
    public OqlParser.datePartExpr_return datePartExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes DATEPART ( datePartType , expr ), with the part keyword first and the date
        // expression second.
        OqlParser.datePartExpr_return retval = new OqlParser.datePartExpr_return();
        retval.Start = input.LT(1);

        OqlParser.datePartType_return datePartType14 = default(OqlParser.datePartType_return);

        OqlParser.expr_return expr15 = default(OqlParser.expr_return);


        try 
    	{
            {
            	Match(input,DATEPART,FOLLOW_DATEPART_in_datePartExpr2367); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_datePartExpr2369); 
            	// The completion state is pushed after the opening parenthesis, so a caret right
            	// after "datepart(" is treated as being in the date-part keyword position.
            	if (this.autoCompletionEnabled) { this.autoCompletion.Push(new DatePartState()); }
            	PushFollow(FOLLOW_datePartType_in_datePartExpr2377);
            	datePartType14 = datePartType();
            	PopFollow();

            	if ( this.autoCompletionEnabled ) { 
            	// The state is popped only if the part keyword matched, so that Stop is set, and
            	// the parser has moved past it.
            	if ( this.IsAfter(datePartType14!=null?((IToken)datePartType14.Stop):null) ) { this.autoCompletion.Pop(); }
            	}
            	Match(input,COMMA,FOLLOW_COMMA_in_datePartExpr2385); 
            	PushFollow(FOLLOW_expr_in_datePartExpr2387);
            	expr15 = expr(scope);
            	PopFollow();

            	Match(input,RPAREN,FOLLOW_RPAREN_in_datePartExpr2390); 
            	// For example, "datepart(month, d)" yields DatePartExpr(DatePartType.Month,
            	// dExpr). The nullable part type is unwrapped with Value.
            	retval.result = new DatePartExpr((datePartType14!=null?datePartType14.result:null).Value, expr15!=null?expr15.result:null);
            }
            retval.Stop = input.LT(-1);

                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "datePartExpr"

    // $ANTLR start "dateDiffExpr"
    public OqlParser.dateDiffExpr_return dateDiffExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes DATEDIFF ( datePartType , expr , expr ). Note that expr16 and expr17 hold the
        // first and second date arguments, while datePartType18 holds the part keyword parsed
        // before both.
        OqlParser.dateDiffExpr_return retval = new OqlParser.dateDiffExpr_return();
        retval.Start = input.LT(1);

        OqlParser.expr_return expr16 = default(OqlParser.expr_return);

        OqlParser.expr_return expr17 = default(OqlParser.expr_return);

        OqlParser.datePartType_return datePartType18 = default(OqlParser.datePartType_return);


        try 
    	{
            {
            	Match(input,DATEDIFF,FOLLOW_DATEDIFF_in_dateDiffExpr2414); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_dateDiffExpr2416); 
            	// The same DatePartState as DATEPART is used, since the first argument position
            	// accepts the same keywords.
            	if (this.autoCompletionEnabled) { this.autoCompletion.Push(new DatePartState()); }
            	PushFollow(FOLLOW_datePartType_in_dateDiffExpr2424);
            	datePartType18 = datePartType();
            	PopFollow();

            	if ( this.autoCompletionEnabled ) { 
            	if ( this.IsAfter(datePartType18!=null?((IToken)datePartType18.Stop):null) ) { this.autoCompletion.Pop(); }
            	}
            	// Exactly two date expressions follow the part keyword, each preceded by a comma;
            	// a missing comma fails the Match.
            	Match(input,COMMA,FOLLOW_COMMA_in_dateDiffExpr2432); 
            	PushFollow(FOLLOW_expr_in_dateDiffExpr2438);
            	expr16 = expr(scope);
            	PopFollow();

            	Match(input,COMMA,FOLLOW_COMMA_in_dateDiffExpr2441); 
            	PushFollow(FOLLOW_expr_in_dateDiffExpr2447);
            	expr17 = expr(scope);
            	PopFollow();

            	Match(input,RPAREN,FOLLOW_RPAREN_in_dateDiffExpr2450); 
            	// The argument order is preserved. For example, "datediff(day, start, end)" yields
            	// DateDiffExpr(DatePartType.Day, startExpr, endExpr).
            	retval.result = new DateDiffExpr((datePartType18!=null?datePartType18.result:null).Value, expr16!=null?expr16.result:null, expr17!=null?expr17.result:null);
            }
            retval.Stop = input.LT(-1);

                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "dateDiffExpr"

    // $ANTLR start "datePartType"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:831:1: datePartType returns [DatePartType? result] : ( K_YEAR | K_QUARTER | K_MONTH | K_DAYOFYEAR | K_DAY | K_WEEK | K_WEEKDAY | K_HOUR | K_MINUTE | K_SECOND | K_MILLISECOND );
    public OqlParser.datePartType_return datePartType() // throws RecognitionException [1]
    {   
        // Maps one of eleven date-part keywords to DatePartType. Like dataType, it records Start
        // and Stop but builds no AST node.
        OqlParser.datePartType_return retval = new OqlParser.datePartType_return();
        retval.Start = input.LT(1);

        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:832:2: ( K_YEAR | K_QUARTER | K_MONTH | K_DAYOFYEAR | K_DAY | K_WEEK | K_WEEKDAY | K_HOUR | K_MINUTE | K_SECOND | K_MILLISECOND )
            int alt12 = 11;
            // Each keyword has its own token type, so DAY and DAYOFYEAR are told apart before this
            // switch and map to separate alternatives.
            switch ( input.LA(1) ) 
            {
            case YEAR:
            	{
                alt12 = 1;
                }
                break;
            case QUARTER:
            	{
                alt12 = 2;
                }
                break;
            case MONTH:
            	{
                alt12 = 3;
                }
                break;
            case DAYOFYEAR:
            	{
                alt12 = 4;
                }
                break;
            case DAY:
            	{
                alt12 = 5;
                }
                break;
            case WEEK:
            	{
                alt12 = 6;
                }
                break;
            case WEEKDAY:
            	{
                alt12 = 7;
                }
                break;
            case HOUR:
            	{
                alt12 = 8;
                }
                break;
            case MINUTE:
            	{
                alt12 = 9;
                }
                break;
            case SECOND:
            	{
                alt12 = 10;
                }
                break;
            case MILLISECOND:
            	{
                alt12 = 11;
                }
                break;
            // A token outside the eleven keywords throws without being consumed, which leaves Stop
            // unset for the callers' completion checks.
            default:
            	NoViableAltException nvae_d12s0 =
            	    new NoViableAltException("", 12, 0, input);

            	throw nvae_d12s0;
            }

            switch (alt12) 
            {
                case 1 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:832:4: K_YEAR
                    {
                    	Match(input,YEAR,FOLLOW_YEAR_in_datePartType2467); 
                    	retval.result = DatePartType.Year;

                    }
                    break;
                case 2 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:833:4: K_QUARTER
                    {
                    	Match(input,QUARTER,FOLLOW_QUARTER_in_datePartType2476); 
                    	retval.result = DatePartType.Quarter;

                    }
                    break;
                case 3 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:834:4: K_MONTH
                    {
                    	Match(input,MONTH,FOLLOW_MONTH_in_datePartType2485); 
                    	retval.result = DatePartType.Month;

                    }
                    break;
                case 4 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:835:4: K_DAYOFYEAR
                    {
                    	Match(input,DAYOFYEAR,FOLLOW_DAYOFYEAR_in_datePartType2494); 
                    	retval.result = DatePartType.DayOfYear;

                    }
                    break;
                case 5 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:836:4: K_DAY
                    {
                    	Match(input,DAY,FOLLOW_DAY_in_datePartType2502); 
                    	retval.result = DatePartType.Day;

                    }
                    break;
                case 6 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:837:4: K_WEEK
                    {
                    	Match(input,WEEK,FOLLOW_WEEK_in_datePartType2512); 
                    	retval.result = DatePartType.Week;

                    }
                    break;
                case 7 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:838:4: K_WEEKDAY
                    {
                    	Match(input,WEEKDAY,FOLLOW_WEEKDAY_in_datePartType2521); 
                    	retval.result = DatePartType.Weekday;

                    }
                    break;
                case 8 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:839:4: K_HOUR
                    {
                    	Match(input,HOUR,FOLLOW_HOUR_in_datePartType2530); 
                    	retval.result = DatePartType.Hour;

                    }
                    break;
                case 9 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:840:4: K_MINUTE
                    {
                    	Match(input,MINUTE,FOLLOW_MINUTE_in_datePartType2539); 
                    	retval.result = DatePartType.Minute;

                    }
                    break;
                case 10 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:841:4: K_SECOND
                    {
                    	Match(input,SECOND,FOLLOW_SECOND_in_datePartType2548); 
                    	retval.result = DatePartType.Second;

                    }
                    break;
                case 11 :
                    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:842:4: K_MILLISECOND
                    {
                    	Match(input,MILLISECOND,FOLLOW_MILLISECOND_in_datePartType2557); 
                    	retval.result = DatePartType.Millisecond;

                    }
				break;

            }
            // Stop is the single keyword token consumed on success.
            retval.Stop = input.LT(-1);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "datePartType"

    // $ANTLR start "roundExpr"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:845:1: roundExpr[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.RoundExpr result] : K_ROUND LPAREN expr[scope] COMMA t= K_NATURAL RPAREN ;
    public OqlParser.roundExpr_return roundExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes ROUND ( expr , NATURAL ). The second argument must be a natural-number
        // literal token, not a general expression.
        OqlParser.roundExpr_return retval = new OqlParser.roundExpr_return();
        retval.Start = input.LT(1);

        // Holds the literal token so its text can be converted to the number of digits.
        IToken t = null;
        OqlParser.expr_return expr19 = default(OqlParser.expr_return);


        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:846:2: ( K_ROUND LPAREN expr[scope] COMMA t= K_NATURAL RPAREN )
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:846:4: K_ROUND LPAREN expr[scope] COMMA t= K_NATURAL RPAREN
            {
            	Match(input,ROUND,FOLLOW_ROUND_in_roundExpr2582); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_roundExpr2584); 
            	PushFollow(FOLLOW_expr_in_roundExpr2586);
            	expr19 = expr(scope);
            	PopFollow();

            	Match(input,COMMA,FOLLOW_COMMA_in_roundExpr2589); 
            	// Match returns the matched token, which is kept here so its text can be read
            	// below.
            	t = (IToken)Match(input,NATURAL,FOLLOW_NATURAL_in_roundExpr2591); 
            	Match(input,RPAREN,FOLLOW_RPAREN_in_roundExpr2593); 
            	// The literal's text is converted with int.Parse. For example, "round(price, 2)"
            	// yields RoundExpr(priceExpr, 2).
            	retval.result = new RoundExpr(expr19!=null?expr19.result:null, int.Parse(t.Text));
            }
            retval.Stop = input.LT(-1);

                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "roundExpr"

    // $ANTLR start "rangeExpr"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:849:1: rangeExpr[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.RangeExpr result] : t= ( RANGEBEGIN | RANGEEND ) LPAREN variableExpr RPAREN ;
    public OqlParser.rangeExpr_return rangeExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes RANGEBEGIN or RANGEEND followed by a parenthesised variable expression.
        OqlParser.rangeExpr_return retval = new OqlParser.rangeExpr_return();
        retval.Start = input.LT(1);

        IToken t = null;
        OqlParser.variableExpr_return variableExpr20 = default(OqlParser.variableExpr_return);


        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:850:2: (t= ( RANGEBEGIN | RANGEEND ) LPAREN variableExpr RPAREN )
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:850:4: t= ( RANGEBEGIN | RANGEEND ) LPAREN variableExpr RPAREN
            {
            	// The token is captured before it is consumed, so t is the begin or end keyword
            	// itself.
            	t = input.LT(1);
            	// The test accepts any token type numbered from RANGEBEGIN through RANGEEND
            	// inclusive. functionCall routes only these two token types here.
            	if ( (input.LA(1) >= RANGEBEGIN && input.LA(1) <= RANGEEND) ) 
            	{
            	    input.Consume();
            	    // Clearing errorRecovery after a successful match ends recovery mode, so later
            	    // errors are reported again.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // A token outside the set throws without being consumed; the catch below
            	    // reports it and resynchronises.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}

            	Match(input,LPAREN,FOLLOW_LPAREN_in_rangeExpr2631); 
            	PushFollow(FOLLOW_variableExpr_in_rangeExpr2633);
            	// The argument is parsed by variableExpr rather than expr, so only a variable
            	// reference is accepted between the parentheses.
            	variableExpr20 = variableExpr();
            	PopFollow();

            	Match(input,RPAREN,FOLLOW_RPAREN_in_rangeExpr2635); 
            	// The keyword token itself is handed to RangeExpr; this token is the only way the
            	// node can tell a range begin from a range end.
            	retval.result = new RangeExpr(t, variableExpr20!=null?variableExpr20.result:null);
            }
            retval.Stop = input.LT(-1);

                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "rangeExpr"

    // $ANTLR start "functionCallExpr"
    // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:853:1: functionCallExpr[OqlScope scope] returns [Zenranix.Modeler.Oql.Ast.FunctionCallExpr result] : t= IDENTIFIER LPAREN expr[scope] RPAREN ;
    public OqlParser.functionCallExpr_return functionCallExpr(OqlScope scope) // throws RecognitionException [1]
    {   
        // Recognizes IDENTIFIER ( expr ), a named function with exactly one argument. A comma
        // after the argument makes the closing-parenthesis Match fail.
        OqlParser.functionCallExpr_return retval = new OqlParser.functionCallExpr_return();
        retval.Start = input.LT(1);

        IToken t = null;
        OqlParser.expr_return expr21 = default(OqlParser.expr_return);


        try 
    	{
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:854:2: (t= IDENTIFIER LPAREN expr[scope] RPAREN )
            // F:\\dev\\projects\\NET\\ZenranixModeler\\Modeler\\Gui\\Oql\\OqlParser.g:854:4: t= IDENTIFIER LPAREN expr[scope] RPAREN
            {
            	// The identifier token is kept so its text becomes the function name.
            	t = (IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_functionCallExpr2663); 
            	Match(input,LPAREN,FOLLOW_LPAREN_in_functionCallExpr2665); 
            	PushFollow(FOLLOW_expr_in_functionCallExpr2667);
            	expr21 = expr(scope);
            	PopFollow();

            	Match(input,RPAREN,FOLLOW_RPAREN_in_functionCallExpr2670); 
            	// For example, "upper(name)" yields FunctionCallExpr("upper", nameExpr). The name
            	// is taken as written and is not checked against any list here.
            	retval.result = new FunctionCallExpr(t.Text, expr21!=null?expr21.result:null);
            }
            retval.Stop = input.LT(-1);

                    // The range starts at the identifier and ends at the closing parenthesis.
                    retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString((IToken)retval.Start,input.LT(-1)).Length);

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        // On a caught error this returns retval with Start set and no result.
        return retval;
    }
    // $ANTLR end "functionCallExpr"

	}
}
