/*
 * Turns a token stream of the expression language into a tree of Ast nodes through recursive
 * descent, one method per grammar rule, deciding each choice from a single token of lookahead. A
 * caller enters through microFlowExpression, which descends through expr, ifExpr, orExpr, andExpr,
 * equalityExpr, relationalExpr, additiveExpr, multiplicativeExpr, unaryExpr and primaryExpr, so
 * operator precedence comes from how deeply each rule nests. Every rule returns a small scope
 * object holding its Start and Stop tokens and the node it built, and most rules also stamp a
 * TextRange onto that node. ReportError rethrows, so a syntax error reaches the caller as a
 * RecognitionException. For editor completion, a caller first passes the source text and cursor to
 * SetText and calls EnableAutoCompletion, then parses, then reads the innermost
 * AutoCompletionScope left on a stack that microFlowExpression and variableReference push and pop.
 */
namespace Zenranix.Modeler.MicroFlows.Expressions {
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using DictionaryAttribute = System.Collections.Generic.Dictionary<string, object>;

using Zenranix.Modeler.MicroFlows.Expressions.Ast;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

/// <summary>
/// Builds on the Antlr Parser base class, which supplies the token stream in input, the shared
/// recognizer state, and the Match, PushFollow, PopFollow and Recover helpers that every rule
/// method below uses.
/// </summary>
public class MicroFlowExpressionParser : Parser {
    /// <summary>
    /// Indexed by token type, so each entry's position equals the constant of the same name below:
    /// IF is 4 and tokenNames[4] is "IF". The quoted entries spell the literal tokens whose
    /// constants are named T__34 to T__47 by number, so tokenNames[41] is "'-'" and tokenNames[44]
    /// is "'('". Positions 0 to 3 hold the four angle-bracketed entries and have no constants here.
    /// </summary>
    public static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "IF", "THEN", "ELSE", "OR", "AND", 
        "DIV", "MOD", "TRUE", "FALSE", "EMPTY", "INT", "FLOAT", "STRING", "ENUMERATION_VALUE", 
        "CONSTANT", "XAS_TOKEN", "IDENTIFIER", "VARIABLE", "QUALIFIED_NAME", "DIGIT", 
        "INCOMPLETE_STRING", "LETTER_OR_UNDERSCORE", "LETTER_OR_DIGIT_OR_UNDERSCORE", 
        "INCOMPLETE_QUALIFIED_NAME", "INCOMPLETE_ENUMERATION_VALUE", "INCOMPLETE_VARIABLE", 
        "INCOMPLETE_CONSTANT", "INCOMPLETE_XAS_TOKEN", "WHITESPACE", "WILDCARD", "'='", 
        "'!='", "'<'", "'>'", "'<='", "'>='", "'+'", "'-'", "'*'", "':'", "'('", 
        "')'", "','", "'/'"
    };
    /// <summary>
    /// Token type constants that the rule methods compare against input.LA(1). Several rules test
    /// the literal tokens by raw number (34 to 47) rather than by their T__ names; those numbers
    /// are the same values as the T__ constants and index into tokenNames for their spelling.
    /// </summary>
    public const int MOD = 10;
    public const int ENUMERATION_VALUE = 17;
    public const int FLOAT = 15;
    public const int AND = 8;
    /// <summary>
    /// The lookahead type at the end of the stream. microFlowExpression matches it last, so only
    /// input that is consumed completely parses; an empty stream makes expr see EOF first and throw
    /// NoViableAltException.
    /// </summary>
    public const int EOF = -1;
    public const int INCOMPLETE_CONSTANT = 30;
    public const int IF = 4;
    public const int LETTER_OR_UNDERSCORE = 25;
    public const int THEN = 5;
    public const int IDENTIFIER = 20;
    public const int WILDCARD = 33;
    public const int XAS_TOKEN = 19;
    public const int DIGIT = 23;
    public const int QUALIFIED_NAME = 22;
    /// <summary>
    /// Literal-token constants named only by their number; the value equals the position of their
    /// quoted spelling in tokenNames.
    /// </summary>
    public const int T__42 = 42;
    public const int T__43 = 43;
    public const int T__40 = 40;
    public const int T__41 = 41;
    public const int T__46 = 46;
    public const int T__47 = 47;
    public const int T__44 = 44;
    public const int T__45 = 45;
    public const int ELSE = 6;
    public const int INCOMPLETE_QUALIFIED_NAME = 27;
    public const int WHITESPACE = 32;
    public const int INT = 14;
    public const int TRUE = 11;
    public const int INCOMPLETE_VARIABLE = 29;
    public const int EMPTY = 13;
    public const int T__34 = 34;
    public const int T__35 = 35;
    public const int VARIABLE = 21;
    public const int T__36 = 36;
    public const int T__37 = 37;
    public const int T__38 = 38;
    public const int T__39 = 39;
    public const int INCOMPLETE_XAS_TOKEN = 31;
    public const int OR = 7;
    public const int CONSTANT = 18;
    public const int LETTER_OR_DIGIT_OR_UNDERSCORE = 26;
    public const int INCOMPLETE_STRING = 24;
    public const int DIV = 9;
    public const int FALSE = 12;
    public const int INCOMPLETE_ENUMERATION_VALUE = 28;
    public const int STRING = 16;

    // external fields
    private string text;
    /// <summary>
    /// Character offset of the editor cursor within text. IsAfter compares it with the offset where
    /// a token ends; it only has meaning after SetText has been called.
    /// </summary>
    private int cursor;
    /// <summary>
    /// Captured at the start of microFlowExpression and handed to every VariableMemberScope created
    /// while that parse runs; BaseScope receives the same context directly from the argument.
    /// </summary>
    private MicroFlowExpressionContext context;
    /// <summary>
    /// Off by default. While it is off no scope is ever pushed, so the stack stays empty and
    /// GetAutoCompletionScope throws InvalidOperationException, as Stack.Peek does on an empty
    /// stack.
    /// </summary>
    private bool autoCompletionEnabled;
    /// <summary>
    /// Holds the completion scopes: a BaseScope at the bottom for each parse, with a
    /// VariableMemberScope above it for every variable member path the cursor has not moved beyond.
    /// Nothing clears the stack, so a second parse on the same instance pushes on top of whatever
    /// the first one left.
    /// </summary>
    private Stack<AutoCompletionScope> autoCompletion = new Stack<AutoCompletionScope>();
    
    // constructors
    public MicroFlowExpressionParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }
    
    /// <summary>
    /// Every rule reads and updates the RecognizerSharedState passed here (for example the
    /// errorRecovery flag and the follow stack); the one-argument constructor supplies a fresh one.
    /// </summary>
    public MicroFlowExpressionParser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {
        InitializeCyclicDFAs();
    }
    

    /// <summary>
    /// Lets the base runtime translate token type numbers into readable names through the shared
    /// tokenNames array, for instance when building exception messages.
    /// </summary>
    public override String[] TokenNames {
    	get { return MicroFlowExpressionParser.tokenNames; }
    }

    public override string GrammarFileName {
    	get { return "D:\\source\\modeler2-trunk\\Modeler\\MicroFlows\\Expressions\\Parser\\MicroFlowExpression.g"; }
    }
    

    // external methods
    internal void SetText(string text, int cursor) {
    	// Supplies the source text and cursor offset that IsAfter needs; call this before
    	// microFlowExpression. If text stays null, IsAfter answers true for every token, so each
    	// member scope is popped as soon as its member is parsed and only BaseScope remains.
    	this.text = text;
    	this.cursor = cursor;
    }
    
    internal void EnableAutoCompletion() {
    	// Must be called before microFlowExpression: the BaseScope push happens only if the flag
    	// is already set when parsing starts. There is no matching method to switch it off again.
    	autoCompletionEnabled = true;
    }
    
    internal AutoCompletionScope GetAutoCompletionScope() {
    	// Returns the top of the stack without removing it, so repeated calls return the same
    	// object. After a parse the top is the VariableMemberScope of the member path the cursor
    	// sits in or at the end of, or else the BaseScope for the whole expression.
    	return autoCompletion.Peek();
    }
    
    // overrides
    public override void ReportError(RecognitionException e) {
    	// Every rule catches RecognitionException and passes it here. Throwing it again makes the
    	// error travel up through all the nested rule calls to the caller of microFlowExpression,
    	// which therefore never receives a partial tree.
    	throw e;
    }
    
    // members
    private bool IsAfter(IToken token) {
    	// With no text, no token or no token text there is nothing to measure, and the answer true
    	// means the cursor counts as past the token. variableReference then pops its member scope;
    	// this also happens when member returned no Stop token.
    	if (text == null || token == null || token.Text == null)
    		return true;
    	int tokenEndPos = new TextRange(token.Line, token.CharPositionInLine + token.Text.Length, 0).ToCursor(text);
    	// The test is strict: with an end offset of 7 and the cursor at 7 (right after the last
    	// character, still typing the name) the result is false and the scope stays; with the
    	// cursor at 8 the result is true.
    	return cursor > tokenEndPos;
    }


    #region Rules

    // $ANTLR start "microFlowExpression"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:62:1: microFlowExpression[MicroFlowExpressionContext context] returns [MicroFlowExpression result] : expr EOF ;
    public MicroFlowExpression microFlowExpression(MicroFlowExpressionContext context) // throws RecognitionException [1]
    {   
        // Stays null unless parsing reaches the closing EOF match, because any
        // RecognitionException leaves this method through ReportError.
        MicroFlowExpression result = default(MicroFlowExpression);
        MicroFlowExpressionParser.expr_return expr1 = default(MicroFlowExpressionParser.expr_return);


        // Stored before any rule runs so that variableReference can hand the same context to each
        // VariableMemberScope it creates during this parse.
        this.context = context;
        // Pushed before any token is consumed, so it lies beneath every member scope and is what
        // GetAutoCompletionScope returns when the cursor is not inside a variable's member path.
        if (autoCompletionEnabled)
            autoCompletion.Push(new BaseScope(context));

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:72:5: ( expr EOF )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:72:8: expr EOF
            {
            	// Every PushFollow must be matched by a PopFollow once
            	// the sub-rule returns, or the follow stack used in error recovery drifts out of
            	// step.
            	PushFollow(FOLLOW_expr_in_microFlowExpression79);
            	expr1 = expr();
            	PopFollow();

            	// Requiring EOF turns leftover tokens into an error: for "1 2", expr stops after 1
            	// and this Match sees INT instead of EOF, which throws MismatchedTokenException
            	// through ReportError.
            	Match(input,EOF,FOLLOW_EOF_in_microFlowExpression81); 

            	    // Wraps the root node; this level sets no Range of its own, since the root
            	    // Expr already carries the range stamped by expr.
            	    result = new MicroFlowExpression((expr1 != null ? expr1.result : default(Expr)));
            	

            }

        }
        catch (RecognitionException re) 
    	{
            // ReportError throws, so control leaves the method here and the exception reaches the
            // caller.
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return result;
    }

    // $ANTLR start "expr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:76:1: expr returns [Expr result] : ( ifExpr | orExpr );
    public MicroFlowExpressionParser.expr_return expr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.expr_return retval = new MicroFlowExpressionParser.expr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.ifExpr_return ifExpr2 = default(MicroFlowExpressionParser.ifExpr_return);

        MicroFlowExpressionParser.orExpr_return orExpr3 = default(MicroFlowExpressionParser.orExpr_return);



        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:77:5: ( ifExpr | orExpr )
            int alt1 = 2;
            // One token decides the branch: IF starts an if-expression, and any token that can
            // begin a unary or primary expression starts an or-chain. Anything else, such as ')'
            // or EOF on empty input, throws NoViableAltException.
            int LA1_0 = input.LA(1);
            
            if ( (LA1_0 == IF) )
            {
                alt1 = 1;
            }
            else if ( (LA1_0 == TRUE || LA1_0 == FALSE || LA1_0 == EMPTY || LA1_0 == INT || (LA1_0 >= FLOAT && LA1_0 <= VARIABLE) || LA1_0 == 41 || LA1_0 == 44) )
            {
                alt1 = 2;
            }
            else 
            {
                NoViableAltException nvae_d1s0 =
                    new NoViableAltException("", 1, 0, input);

                throw nvae_d1s0;
            }
            switch (alt1) 
            {
                case 1 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:77:9: ifExpr
                    {
                    	PushFollow(FOLLOW_ifExpr_in_expr103);
                    	ifExpr2 = ifExpr();
                    	PopFollow();

                    	// expr adds no node of its own; it passes on whichever node the chosen
                    	// branch built.
                    	retval.result = (ifExpr2 != null ? ifExpr2.result : default(Expr));

                    }
                    break;
                case 2 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:78:9: orExpr
                    {
                    	PushFollow(FOLLOW_orExpr_in_expr110);
                    	orExpr3 = orExpr();
                    	PopFollow();

                    	retval.result = (orExpr3 != null ? orExpr3.result : default(Expr));

                    }
                    break;

            }
            retval.Stop = input.LT(-1);


            ((retval.result)).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);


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

    // $ANTLR start "ifExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:82:1: ifExpr returns [Expr result] : IF orExpr THEN expr ELSE expr ;
    public MicroFlowExpressionParser.ifExpr_return ifExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.ifExpr_return retval = new MicroFlowExpressionParser.ifExpr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.orExpr_return c = default(MicroFlowExpressionParser.orExpr_return);

        MicroFlowExpressionParser.expr_return t = default(MicroFlowExpressionParser.expr_return);

        MicroFlowExpressionParser.expr_return e = default(MicroFlowExpressionParser.expr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:83:5: ( IF orExpr THEN expr ELSE expr )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:83:10: IF orExpr THEN expr ELSE expr
            {
            	// The condition is an orExpr, not an expr, so an if in the condition position
            	// needs parentheses: a bare IF there reaches primaryExpr, which throws
            	// NoViableAltException. The THEN and ELSE branches are full exprs and can hold
            	// if-expressions directly. ELSE is mandatory: "if a then b" fails at the ELSE
            	// match.
            	Match(input,IF,FOLLOW_IF_in_ifExpr132); 
            	PushFollow(FOLLOW_orExpr_in_ifExpr138);
            	c = orExpr();
            	PopFollow();

            	Match(input,THEN,FOLLOW_THEN_in_ifExpr140); 
            	PushFollow(FOLLOW_expr_in_ifExpr146);
            	t = expr();
            	PopFollow();

            	Match(input,ELSE,FOLLOW_ELSE_in_ifExpr148); 
            	PushFollow(FOLLOW_expr_in_ifExpr154);
            	e = expr();
            	PopFollow();

            	    // The IfExpr receives the condition, the then-branch and the else-branch in
            	    // that order. Its range starts at the IF keyword and runs to the last token of
            	    // the else-branch, because Start was taken before IF was matched.
            	    retval.result = new IfExpr((c != null ? c.result : default(Expr)), (t != null ? t.result : default(Expr)), (e != null ? e.result : default(Expr)));
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "orExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:88:1: orExpr returns [Expr result] : first= andExpr ( OR second= andExpr )* ;
    public MicroFlowExpressionParser.orExpr_return orExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.orExpr_return retval = new MicroFlowExpressionParser.orExpr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.andExpr_return first = default(MicroFlowExpressionParser.andExpr_return);

        MicroFlowExpressionParser.andExpr_return second = default(MicroFlowExpressionParser.andExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:89:5: (first= andExpr ( OR second= andExpr )* )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:89:9: first= andExpr ( OR second= andExpr )*
            {
            	PushFollow(FOLLOW_andExpr_in_orExpr182);
            	first = andExpr();
            	PopFollow();

            	 // The first operand becomes the result; each pass of the loop wraps the current
            	 // result as the left child, which makes OR left-associative: "a or b or c" gives
            	 // BinaryExpr("or", BinaryExpr("or", a, b), c).
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:91:9: ( OR second= andExpr )*
            	do 
            	{
            	    int alt2 = 2;
            	    int LA2_0 = input.LA(1);
            	    
            	    // The loop runs only while the next token is OR. Any other token ends it and
            	    // is left for an enclosing rule, for example THEN in ifExpr or ')' in
            	    // primaryExpr.
            	    if ( (LA2_0 == OR) )
            	    {
            	        alt2 = 1;
            	    }
            	    
            	
            	    switch (alt2) 
            		{
            			case 1 :
            			    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:91:13: OR second= andExpr
            			    {
            			    	Match(input,OR,FOLLOW_OR_in_orExpr190); 
            			    	PushFollow(FOLLOW_andExpr_in_orExpr196);
            			    	second = andExpr();
            			    	PopFollow();

            			    	 // The operator is stored as the fixed string "or", not as the
            			    	 // token's text.
            			    	 retval.result = new BinaryExpr("or", retval.result, (second != null ? second.result : default(Expr))); 

            			    }
            			    break;

            			default:
            			    // Leaves the endless do-while; the label below marks the point just
            			    // after the loop.
            			    goto loop2;
            	    }
            	} while (true);

            	loop2:
            		;	// Stops C# compiler whining that label 'loop2' has no statements


            	    // Stop is taken after the loop, so the range below covers the whole chain from
            	    // the first operand to the last one.
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "andExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:96:1: andExpr returns [Expr result] : first= equalityExpr ( AND second= equalityExpr )* ;
    public MicroFlowExpressionParser.andExpr_return andExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.andExpr_return retval = new MicroFlowExpressionParser.andExpr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.equalityExpr_return first = default(MicroFlowExpressionParser.equalityExpr_return);

        MicroFlowExpressionParser.equalityExpr_return second = default(MicroFlowExpressionParser.equalityExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:97:5: (first= equalityExpr ( AND second= equalityExpr )* )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:97:9: first= equalityExpr ( AND second= equalityExpr )*
            {
            	PushFollow(FOLLOW_equalityExpr_in_andExpr225);
            	first = equalityExpr();
            	PopFollow();

            	 // Operands are equality expressions, so AND binds tighter than OR: "a or b and c"
            	 // gives BinaryExpr("or", a, BinaryExpr("and", b, c)).
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:99:9: ( AND second= equalityExpr )*
            	do 
            	{
            	    int alt3 = 2;
            	    int LA3_0 = input.LA(1);
            	    
            	    // Repeats only while AND follows, so chains are left-associative in the same
            	    // way as orExpr.
            	    if ( (LA3_0 == AND) )
            	    {
            	        alt3 = 1;
            	    }
            	    
            	
            	    switch (alt3) 
            		{
            			case 1 :
            			    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:99:13: AND second= equalityExpr
            			    {
            			    	Match(input,AND,FOLLOW_AND_in_andExpr233); 
            			    	PushFollow(FOLLOW_equalityExpr_in_andExpr239);
            			    	second = equalityExpr();
            			    	PopFollow();

            			    	 // Like orExpr, the node records the fixed operator string "and"
            			    	 // rather than the token text.
            			    	 retval.result = new BinaryExpr("and", retval.result, (second != null ? second.result : default(Expr))); 

            			    }
            			    break;

            			default:
            			    goto loop3;
            	    }
            	} while (true);

            	loop3:
            		;	// Stops C# compiler whining that label 'loop3' has no statements


            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "equalityExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:104:1: equalityExpr returns [Expr result] : first= relationalExpr ( ( '=' | '!=' ) second= relationalExpr )? ;
    public MicroFlowExpressionParser.equalityExpr_return equalityExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.equalityExpr_return retval = new MicroFlowExpressionParser.equalityExpr_return();
        retval.Start = input.LT(1);
        IToken op = null;
        MicroFlowExpressionParser.relationalExpr_return first = default(MicroFlowExpressionParser.relationalExpr_return);

        MicroFlowExpressionParser.relationalExpr_return second = default(MicroFlowExpressionParser.relationalExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:105:5: (first= relationalExpr ( ( '=' | '!=' ) second= relationalExpr )? )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:105:9: first= relationalExpr ( ( '=' | '!=' ) second= relationalExpr )?
            {
            	PushFollow(FOLLOW_relationalExpr_in_equalityExpr268);
            	first = relationalExpr();
            	PopFollow();

            	 // The comparison part is optional and taken at most once, so equality does not
            	 // chain: in "a = b = c" the second '=' is consumed by no rule and the parse fails
            	 // at the next match that expects something else, such as EOF at the top level.
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:107:9: ( ( '=' | '!=' ) second= relationalExpr )?
            	int alt4 = 2;
            	int LA4_0 = input.LA(1);
            	
            	// Types 34 and 35 are '=' and '!=' in tokenNames.
            	if ( ((LA4_0 >= 34 && LA4_0 <= 35)) )
            	{
            	    alt4 = 1;
            	}
            	switch (alt4) 
            	{
            	    case 1 :
            	        // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:107:11: ( '=' | '!=' ) second= relationalExpr
            	        {
            	        	// The operator token is saved before it is consumed so that its text
            	        	// can become the BinaryExpr operator.
            	        	op = input.LT(1);
            	        	// Consuming the token and clearing errorRecovery together make up a
            	        	// successful match of a token set. The outer test has already checked
            	        	// the same range.
            	        	if ( (input.LA(1) >= 34 && input.LA(1) <= 35) ) 
            	        	{
            	        	    input.Consume();
            	        	    state.errorRecovery = false;
            	        	}
            	        	else 
            	        	{
            	        	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	        	    throw mse;
            	        	}

            	        	PushFollow(FOLLOW_relationalExpr_in_equalityExpr294);
            	        	second = relationalExpr();
            	        	PopFollow();

            	        	 
            	        	    // Unlike OR and AND, the operator string comes from the source
            	        	    // token, so the node holds "=" or "!=".
            	        	    retval.result = new BinaryExpr((op != null ? op.Text : null), retval.result, (second != null ? second.result : default(Expr)));
            	        	

            	        }
            	        break;

            	}


            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "relationalExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:115:1: relationalExpr returns [Expr result] : first= additiveExpr ( ( '<' | '>' | '<=' | '>=' ) second= additiveExpr )? ;
    public MicroFlowExpressionParser.relationalExpr_return relationalExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.relationalExpr_return retval = new MicroFlowExpressionParser.relationalExpr_return();
        retval.Start = input.LT(1);
        IToken op = null;
        MicroFlowExpressionParser.additiveExpr_return first = default(MicroFlowExpressionParser.additiveExpr_return);

        MicroFlowExpressionParser.additiveExpr_return second = default(MicroFlowExpressionParser.additiveExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:116:5: (first= additiveExpr ( ( '<' | '>' | '<=' | '>=' ) second= additiveExpr )? )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:116:9: first= additiveExpr ( ( '<' | '>' | '<=' | '>=' ) second= additiveExpr )?
            {
            	PushFollow(FOLLOW_additiveExpr_in_relationalExpr323);
            	first = additiveExpr();
            	PopFollow();

            	 // Comparisons also happen at most once, and they bind tighter than equality: "a <
            	 // b = c" gives BinaryExpr("=", BinaryExpr("<", a, b), c).
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:118:9: ( ( '<' | '>' | '<=' | '>=' ) second= additiveExpr )?
            	int alt5 = 2;
            	int LA5_0 = input.LA(1);
            	
            	// Types 36 to 39 are '<', '>', '<=' and '>=' in tokenNames.
            	if ( ((LA5_0 >= 36 && LA5_0 <= 39)) )
            	{
            	    alt5 = 1;
            	}
            	switch (alt5) 
            	{
            	    case 1 :
            	        // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:118:11: ( '<' | '>' | '<=' | '>=' ) second= additiveExpr
            	        {
            	        	op = input.LT(1);
            	        	if ( (input.LA(1) >= 36 && input.LA(1) <= 39) ) 
            	        	{
            	        	    input.Consume();
            	        	    state.errorRecovery = false;
            	        	}
            	        	else 
            	        	{
            	        	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	        	    throw mse;
            	        	}

            	        	PushFollow(FOLLOW_additiveExpr_in_relationalExpr357);
            	        	second = additiveExpr();
            	        	PopFollow();

            	        	 
            	        	    // The node's operator is the text of the comparison token that was
            	        	    // consumed, for example "<=".
            	        	    retval.result = new BinaryExpr((op != null ? op.Text : null), retval.result, (second != null ? second.result : default(Expr)));
            	        	

            	        }
            	        break;

            	}


            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "additiveExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:126:1: additiveExpr returns [Expr result] : first= multiplicativeExpr ( ( '+' | '-' ) second= multiplicativeExpr )* ;
    public MicroFlowExpressionParser.additiveExpr_return additiveExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.additiveExpr_return retval = new MicroFlowExpressionParser.additiveExpr_return();
        retval.Start = input.LT(1);
        IToken op = null;
        MicroFlowExpressionParser.multiplicativeExpr_return first = default(MicroFlowExpressionParser.multiplicativeExpr_return);

        MicroFlowExpressionParser.multiplicativeExpr_return second = default(MicroFlowExpressionParser.multiplicativeExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:127:5: (first= multiplicativeExpr ( ( '+' | '-' ) second= multiplicativeExpr )* )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:127:9: first= multiplicativeExpr ( ( '+' | '-' ) second= multiplicativeExpr )*
            {
            	PushFollow(FOLLOW_multiplicativeExpr_in_additiveExpr386);
            	first = multiplicativeExpr();
            	PopFollow();

            	 // The first term starts the result, and each further '+' or '-' term wraps it on
            	 // the left, so "1 - 2 + 3" gives BinaryExpr("+", BinaryExpr("-", 1, 2), 3).
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:129:9: ( ( '+' | '-' ) second= multiplicativeExpr )*
            	do 
            	{
            	    int alt6 = 2;
            	    int LA6_0 = input.LA(1);
            	    
            	    // Types 40 and 41 are '+' and '-'. A '-' seen here after a complete operand is
            	    // subtraction; a '-' at the start of an operand is taken by unaryExpr instead.
            	    if ( ((LA6_0 >= 40 && LA6_0 <= 41)) )
            	    {
            	        alt6 = 1;
            	    }
            	    
            	
            	    switch (alt6) 
            		{
            			case 1 :
            			    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:129:11: ( '+' | '-' ) second= multiplicativeExpr
            			    {
            			    	op = input.LT(1);
            			    	if ( (input.LA(1) >= 40 && input.LA(1) <= 41) ) 
            			    	{
            			    	    input.Consume();
            			    	    state.errorRecovery = false;
            			    	}
            			    	else 
            			    	{
            			    	    MismatchedSetException mse = new MismatchedSetException(null,input);
            			    	    throw mse;
            			    	}

            			    	PushFollow(FOLLOW_multiplicativeExpr_in_additiveExpr412);
            			    	second = multiplicativeExpr();
            			    	PopFollow();

            			    	 
            			    	    // The operator stored is the token text, "+" or "-".
            			    	    retval.result = new BinaryExpr((op != null ? op.Text : null), retval.result, (second != null ? second.result : default(Expr)));
            			    	

            			    }
            			    break;

            			default:
            			    goto loop6;
            	    }
            	} while (true);

            	loop6:
            		;	// Stops C# compiler whining that label 'loop6' has no statements


            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "multiplicativeExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:138:1: multiplicativeExpr returns [Expr result] : first= unaryExpr ( ( '*' | DIV | MOD | '/' ) second= unaryExpr )* ;
    public MicroFlowExpressionParser.multiplicativeExpr_return multiplicativeExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.multiplicativeExpr_return retval = new MicroFlowExpressionParser.multiplicativeExpr_return();
        retval.Start = input.LT(1);
        IToken op = null;
        MicroFlowExpressionParser.unaryExpr_return first = default(MicroFlowExpressionParser.unaryExpr_return);

        MicroFlowExpressionParser.unaryExpr_return second = default(MicroFlowExpressionParser.unaryExpr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:139:5: (first= unaryExpr ( ( '*' | DIV | MOD | '/' ) second= unaryExpr )* )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:139:9: first= unaryExpr ( ( '*' | DIV | MOD | '/' ) second= unaryExpr )*
            {
            	PushFollow(FOLLOW_unaryExpr_in_multiplicativeExpr441);
            	first = unaryExpr();
            	PopFollow();

            	 // Operands are unary expressions, so these operators bind tighter than '+' and
            	 // '-': "2 * 3 + 4" gives BinaryExpr("+", BinaryExpr("*", 2, 3), 4).
            	 retval.result = (first != null ? first.result : default(Expr)); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:141:9: ( ( '*' | DIV | MOD | '/' ) second= unaryExpr )*
            	do 
            	{
            	    int alt7 = 2;
            	    int LA7_0 = input.LA(1);
            	    
            	    // Continues for DIV (9), MOD (10) and token types 42 and 43, all
            	    // left-associative in the same way as additiveExpr.
            	    if ( ((LA7_0 >= 9 && LA7_0 <= 10) || (LA7_0 >= 42 && LA7_0 <= 43)) )
            	    {
            	        alt7 = 1;
            	    }
            	    
            	
            	    switch (alt7) 
            		{
            			case 1 :
            			    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:141:11: ( '*' | DIV | MOD | '/' ) second= unaryExpr
            			    {
            			    	op = input.LT(1);
            			    	// The same set as the loop test above, with 9 and 10 written as
            			    	// the DIV and MOD constants.
            			    	if ( (input.LA(1) >= DIV && input.LA(1) <= MOD) || (input.LA(1) >= 42 && input.LA(1) <= 43) ) 
            			    	{
            			    	    input.Consume();
            			    	    state.errorRecovery = false;
            			    	}
            			    	else 
            			    	{
            			    	    MismatchedSetException mse = new MismatchedSetException(null,input);
            			    	    throw mse;
            			    	}

            			    	PushFollow(FOLLOW_unaryExpr_in_multiplicativeExpr475);
            			    	second = unaryExpr();
            			    	PopFollow();

            			    	 
            			    	    // The operator is the consumed token's text, so DIV and MOD
            			    	    // are recorded as they are spelled in the source.
            			    	    retval.result = new BinaryExpr((op != null ? op.Text : null), retval.result, (second != null ? second.result : default(Expr)));
            			    	

            			    }
            			    break;

            			default:
            			    goto loop7;
            	    }
            	} while (true);

            	loop7:
            		;	// Stops C# compiler whining that label 'loop7' has no statements


            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "unaryExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:150:1: unaryExpr returns [Expr result] : (hasMinus= '-' )? primaryExpr ;
    public MicroFlowExpressionParser.unaryExpr_return unaryExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.unaryExpr_return retval = new MicroFlowExpressionParser.unaryExpr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.primaryExpr_return primaryExpr4 = default(MicroFlowExpressionParser.primaryExpr_return);


        // Records whether a single leading '-' was seen, so that the node is wrapped only after
        // primaryExpr has returned.
        bool hasMinus = false;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:151:5: ( (hasMinus= '-' )? primaryExpr )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:151:9: (hasMinus= '-' )? primaryExpr
            {
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:151:9: (hasMinus= '-' )?
            	int alt8 = 2;
            	int LA8_0 = input.LA(1);
            	
            	// Only one '-' is allowed: primaryExpr has no case for 41, so "- - x" throws
            	// NoViableAltException at the second '-'.
            	if ( (LA8_0 == 41) )
            	{
            	    alt8 = 1;
            	}
            	switch (alt8) 
            	{
            	    case 1 :
            	        // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:0:0: hasMinus= '-'
            	        {
            	        	Match(input,41,FOLLOW_41_in_unaryExpr507); 
            	        	hasMinus = true;

            	        }
            	        break;

            	}

            	PushFollow(FOLLOW_primaryExpr_in_unaryExpr516);
            	primaryExpr4 = primaryExpr();
            	PopFollow();

            	 retval.result = (primaryExpr4 != null ? primaryExpr4.result : default(Expr)); 
            	    // Negation becomes a UnaryExpr node around the operand rather than a negative
            	    // literal: "-2 * 3" gives BinaryExpr("*", UnaryExpr(LiteralExpr(2)), 3), since
            	    // unaryExpr binds tighter than the multiplicative operators. Start was taken
            	    // before the '-', so the UnaryExpr's range includes the minus sign.
            	    if (hasMinus)
            	        retval.result = new UnaryExpr(retval.result);
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "primaryExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:159:1: primaryExpr returns [Expr result] : ( '(' e= expr ')' | literalExpr | enumerationValue | constantExpr | xasTokenExpr | functionCall | variableReference );
    public MicroFlowExpressionParser.primaryExpr_return primaryExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.primaryExpr_return retval = new MicroFlowExpressionParser.primaryExpr_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.expr_return e = default(MicroFlowExpressionParser.expr_return);

        MicroFlowExpressionParser.literalExpr_return literalExpr5 = default(MicroFlowExpressionParser.literalExpr_return);

        MicroFlowExpressionParser.enumerationValue_return enumerationValue6 = default(MicroFlowExpressionParser.enumerationValue_return);

        MicroFlowExpressionParser.constantExpr_return constantExpr7 = default(MicroFlowExpressionParser.constantExpr_return);

        MicroFlowExpressionParser.xasTokenExpr_return xasTokenExpr8 = default(MicroFlowExpressionParser.xasTokenExpr_return);

        MicroFlowExpressionParser.functionCall_return functionCall9 = default(MicroFlowExpressionParser.functionCall_return);

        MicroFlowExpressionParser.variableReference_return variableReference10 = default(MicroFlowExpressionParser.variableReference_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:160:5: ( '(' e= expr ')' | literalExpr | enumerationValue | constantExpr | xasTokenExpr | functionCall | variableReference )
            int alt9 = 7;
            // One lookahead token picks the alternative: 44 is '(', the six literal token types go
            // to literalExpr, and each remaining primary has exactly one token type. IDENTIFIER
            // always means a function call here; a bare IDENTIFIER not followed by '(' fails
            // inside functionCall.
            switch ( input.LA(1) ) 
            {
            case 44:
            	{
                alt9 = 1;
                }
                break;
            case TRUE:
            case FALSE:
            case EMPTY:
            case INT:
            case FLOAT:
            case STRING:
            	{
                alt9 = 2;
                }
                break;
            case ENUMERATION_VALUE:
            	{
                alt9 = 3;
                }
                break;
            case CONSTANT:
            	{
                alt9 = 4;
                }
                break;
            case XAS_TOKEN:
            	{
                alt9 = 5;
                }
                break;
            case IDENTIFIER:
            	{
                alt9 = 6;
                }
                break;
            case VARIABLE:
            	{
                alt9 = 7;
                }
                break;
            	default:
            	    // Reached for any token that cannot start a primary, including IF,
            	    // QUALIFIED_NAME, ')' and EOF, for example when an operator has no right
            	    // operand, as in "1 +".
            	    NoViableAltException nvae_d9s0 =
            	        new NoViableAltException("", 9, 0, input);

            	    throw nvae_d9s0;
            }

            switch (alt9) 
            {
                case 1 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:161:9: '(' e= expr ')'
                    {
                    	// Parentheses allow any expr inside, including an if-expression, and the
                    	// closing ')' (45) is required.
                    	Match(input,44,FOLLOW_44_in_primaryExpr540); 
                    	PushFollow(FOLLOW_expr_in_primaryExpr542);
                    	e = expr();
                    	PopFollow();

                    	Match(input,45,FOLLOW_45_in_primaryExpr544); 
                    	 // No node is created for the parentheses; the inner node is returned. The
                    	 // Range assignment below then replaces its range with one that includes
                    	 // the brackets, so in "(a+b)" the BinaryExpr's length becomes 5 instead
                    	 // of 3.
                    	 retval.result = (e != null ? e.result : default(Expr)); 

                    }
                    break;
                case 2 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:163:9: literalExpr
                    {
                    	PushFollow(FOLLOW_literalExpr_in_primaryExpr552);
                    	literalExpr5 = literalExpr();
                    	PopFollow();

                    	 retval.result = (literalExpr5 != null ? literalExpr5.result : default(Expr)); 

                    }
                    break;
                case 3 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:164:9: enumerationValue
                    {
                    	PushFollow(FOLLOW_enumerationValue_in_primaryExpr561);
                    	enumerationValue6 = enumerationValue();
                    	PopFollow();

                    	 retval.result = (enumerationValue6 != null ? enumerationValue6.result : default(Expr)); 

                    }
                    break;
                case 4 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:165:9: constantExpr
                    {
                    	PushFollow(FOLLOW_constantExpr_in_primaryExpr568);
                    	constantExpr7 = constantExpr();
                    	PopFollow();

                    	 retval.result = (constantExpr7 != null ? constantExpr7.result : default(Expr)); 

                    }
                    break;
                case 5 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:166:9: xasTokenExpr
                    {
                    	PushFollow(FOLLOW_xasTokenExpr_in_primaryExpr576);
                    	xasTokenExpr8 = xasTokenExpr();
                    	PopFollow();

                    	 retval.result = (xasTokenExpr8 != null ? xasTokenExpr8.result : default(Expr)); 

                    }
                    break;
                case 6 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:167:9: functionCall
                    {
                    	PushFollow(FOLLOW_functionCall_in_primaryExpr584);
                    	functionCall9 = functionCall();
                    	PopFollow();

                    	 retval.result = (functionCall9 != null ? functionCall9.result : default(Expr)); 

                    }
                    break;
                case 7 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:168:9: variableReference
                    {
                    	PushFollow(FOLLOW_variableReference_in_primaryExpr592);
                    	variableReference10 = variableReference();
                    	PopFollow();

                    	 retval.result = (variableReference10 != null ? variableReference10.result : default(Expr)); 

                    }
                    break;

            }
            // For the non-parenthesised alternatives the start and end tokens are the same as the
            // sub-rule's, so the range written below matches the one already set there.
            retval.Stop = input.LT(-1);


            ((retval.result)).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);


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

    // $ANTLR start "literalExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:172:1: literalExpr returns [Expr result] : ( TRUE | FALSE | EMPTY | INT | FLOAT | STRING );
    public MicroFlowExpressionParser.literalExpr_return literalExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.literalExpr_return retval = new MicroFlowExpressionParser.literalExpr_return();
        retval.Start = input.LT(1);
        IToken INT11 = null;
        IToken FLOAT12 = null;
        IToken STRING13 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:173:5: ( TRUE | FALSE | EMPTY | INT | FLOAT | STRING )
            int alt10 = 6;
            // Each of the six literal token types has its own alternative; any other token throws
            // NoViableAltException.
            switch ( input.LA(1) ) 
            {
            case TRUE:
            	{
                alt10 = 1;
                }
                break;
            case FALSE:
            	{
                alt10 = 2;
                }
                break;
            case EMPTY:
            	{
                alt10 = 3;
                }
                break;
            case INT:
            	{
                alt10 = 4;
                }
                break;
            case FLOAT:
            	{
                alt10 = 5;
                }
                break;
            case STRING:
            	{
                alt10 = 6;
                }
                break;
            	default:
            	    NoViableAltException nvae_d10s0 =
            	        new NoViableAltException("", 10, 0, input);

            	    throw nvae_d10s0;
            }

            switch (alt10) 
            {
                case 1 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:173:9: TRUE
                    {
                    	Match(input,TRUE,FOLLOW_TRUE_in_literalExpr614); 
                    	 // TRUE and FALSE become boolean literals, and EMPTY becomes a literal
                    	 // holding null.
                    	 retval.result = new LiteralExpr(true); 

                    }
                    break;
                case 2 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:174:9: FALSE
                    {
                    	Match(input,FALSE,FOLLOW_FALSE_in_literalExpr624); 
                    	 retval.result = new LiteralExpr(false); 

                    }
                    break;
                case 3 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:175:9: EMPTY
                    {
                    	Match(input,EMPTY,FOLLOW_EMPTY_in_literalExpr634); 
                    	 retval.result = new LiteralExpr(null); 

                    }
                    break;
                case 4 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:176:9: INT
                    {
                    	INT11=(IToken)Match(input,INT,FOLLOW_INT_in_literalExpr644); 
                    	 // INT text is converted to a long by AntlrUtil.ParseLong, which also
                    	 // receives the token stream.
                    	 retval.result = new LiteralExpr(AntlrUtil.ParseLong((INT11 != null ? INT11.Text : null), input)); 

                    }
                    break;
                case 5 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:177:9: FLOAT
                    {
                    	FLOAT12=(IToken)Match(input,FLOAT,FOLLOW_FLOAT_in_literalExpr655); 
                    	 // FLOAT text is converted to a double by AntlrUtil.ParseDouble in the
                    	 // same way.
                    	 retval.result = new LiteralExpr(AntlrUtil.ParseDouble((FLOAT12 != null ? FLOAT12.Text : null), input)); 

                    }
                    break;
                case 6 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:178:9: STRING
                    {
                    	STRING13=(IToken)Match(input,STRING,FOLLOW_STRING_in_literalExpr665); 
                    	 // The first and last characters are stripped and each doubled quote is
                    	 // collapsed: the 7-character token 'it''s' becomes Substring(1, 5) =
                    	 // "it''s" and then "it's"; the 2-character token '' gives Substring(1,
                    	 // 0), an empty string.
                    	 retval.result = new LiteralExpr((STRING13 != null ? STRING13.Text : null).Substring(1, (STRING13 != null ? STRING13.Text : null).Length - 2).Replace("''", "'")); 

                    }
                    break;

            }
            retval.Stop = input.LT(-1);


            ((retval.result)).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);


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

    // $ANTLR start "enumerationValue"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:181:1: enumerationValue returns [Expr result] : ENUMERATION_VALUE ;
    public MicroFlowExpressionParser.enumerationValue_return enumerationValue() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.enumerationValue_return retval = new MicroFlowExpressionParser.enumerationValue_return();
        retval.Start = input.LT(1);
        IToken ENUMERATION_VALUE14 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:182:5: ( ENUMERATION_VALUE )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:182:9: ENUMERATION_VALUE
            {
            	ENUMERATION_VALUE14=(IToken)Match(input,ENUMERATION_VALUE,FOLLOW_ENUMERATION_VALUE_in_enumerationValue691); 
            	 // The node receives the whole token rather than its text, so it has the token's
            	 // text and position available.
            	 retval.result = new EnumerationValueExpr(ENUMERATION_VALUE14); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "constantExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:190:1: constantExpr returns [Expr result] : CONSTANT ;
    public MicroFlowExpressionParser.constantExpr_return constantExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.constantExpr_return retval = new MicroFlowExpressionParser.constantExpr_return();
        retval.Start = input.LT(1);
        IToken CONSTANT15 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:191:5: ( CONSTANT )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:191:9: CONSTANT
            {
            	CONSTANT15=(IToken)Match(input,CONSTANT,FOLLOW_CONSTANT_in_constantExpr713); 
            	 // As with enumeration values, ConstantExpr is built from the token itself.
            	 retval.result = new ConstantExpr(CONSTANT15); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "xasTokenExpr"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:199:1: xasTokenExpr returns [Expr result] : XAS_TOKEN ;
    public MicroFlowExpressionParser.xasTokenExpr_return xasTokenExpr() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.xasTokenExpr_return retval = new MicroFlowExpressionParser.xasTokenExpr_return();
        retval.Start = input.LT(1);
        IToken XAS_TOKEN16 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:200:5: ( XAS_TOKEN )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:200:9: XAS_TOKEN
            {
            	XAS_TOKEN16=(IToken)Match(input,XAS_TOKEN,FOLLOW_XAS_TOKEN_in_xasTokenExpr735); 
            	 // Two characters are dropped from each end of the token text: a 9-character token
            	 // yields Substring(2, 5), its middle five characters.
            	 retval.result = new XasTokenExpr((XAS_TOKEN16 != null ? XAS_TOKEN16.Text : null).Substring(2, (XAS_TOKEN16 != null ? XAS_TOKEN16.Text : null).Length-4)); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "functionCall"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:208:1: functionCall returns [FunctionCallExpr result] : IDENTIFIER '(' (e= expr[] ( ',' expr )* )? ')' ;
    public MicroFlowExpressionParser.functionCall_return functionCall() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.functionCall_return retval = new MicroFlowExpressionParser.functionCall_return();
        retval.Start = input.LT(1);
        IToken IDENTIFIER17 = null;
        MicroFlowExpressionParser.expr_return e = default(MicroFlowExpressionParser.expr_return);

        MicroFlowExpressionParser.expr_return expr18 = default(MicroFlowExpressionParser.expr_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:209:5: ( IDENTIFIER '(' (e= expr[] ( ',' expr )* )? ')' )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:209:9: IDENTIFIER '(' (e= expr[] ( ',' expr )* )? ')'
            {
            	// An IDENTIFIER is a function name only when '(' (44) follows; otherwise the
            	// second Match throws.
            	IDENTIFIER17=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_functionCall757); 
            	Match(input,44,FOLLOW_44_in_functionCall759); 
            	 // The call node is created before any argument is parsed, so each argument can be
            	 // appended to Arguments in source order as it is read.
            	 retval.result = new FunctionCallExpr(IDENTIFIER17); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:211:9: (e= expr[] ( ',' expr )* )?
            	int alt12 = 2;
            	int LA12_0 = input.LA(1);
            	
            	// The arguments start only on a token that can begin an expr (the same set as in
            	// expr plus IF). If the next token is ')' the list stays empty, so "f()" yields a
            	// call with no arguments.
            	if ( (LA12_0 == IF || LA12_0 == TRUE || LA12_0 == FALSE || LA12_0 == EMPTY || LA12_0 == INT || (LA12_0 >= FLOAT && LA12_0 <= VARIABLE) || LA12_0 == 41 || LA12_0 == 44) )
            	{
            	    alt12 = 1;
            	}
            	switch (alt12) 
            	{
            	    case 1 :
            	        // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:211:13: e= expr[] ( ',' expr )*
            	        {
            	        	PushFollow(FOLLOW_expr_in_functionCall774);
            	        	e = expr();
            	        	PopFollow();

            	        	 // The first argument is added here and each later one after a ','
            	        	 // (46): "f(a, b)" gives Arguments [a, b]. A trailing comma, as in
            	        	 // "f(a,)", makes expr see ')' and throw NoViableAltException.
            	        	 retval.result.Arguments.Add((e != null ? e.result : default(Expr))); 
            	        	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:212:13: ( ',' expr )*
            	        	do 
            	        	{
            	        	    int alt11 = 2;
            	        	    int LA11_0 = input.LA(1);
            	        	    
            	        	    if ( (LA11_0 == 46) )
            	        	    {
            	        	        alt11 = 1;
            	        	    }
            	        	    
            	        	
            	        	    switch (alt11) 
            	        		{
            	        			case 1 :
            	        			    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:212:15: ',' expr
            	        			    {
            	        			    	Match(input,46,FOLLOW_46_in_functionCall783); 
            	        			    	PushFollow(FOLLOW_expr_in_functionCall789);
            	        			    	expr18 = expr();
            	        			    	PopFollow();

            	        			    	 retval.result.Arguments.Add((expr18 != null ? expr18.result : default(Expr))); 

            	        			    }
            	        			    break;

            	        			default:
            	        			    goto loop11;
            	        	    }
            	        	} while (true);

            	        	loop11:
            	        		;	// Stops C# compiler whining that label 'loop11' has no statements


            	        }
            	        break;

            	}

            	// The closing ')' is required; "f(a b)" fails here because IDENTIFIER is found
            	// where 45 is expected.
            	Match(input,45,FOLLOW_45_in_functionCall803); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "variableReference"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:222:1: variableReference returns [VariableExpr result] : VARIABLE ( '/' member )? ;
    public MicroFlowExpressionParser.variableReference_return variableReference() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.variableReference_return retval = new MicroFlowExpressionParser.variableReference_return();
        retval.Start = input.LT(1);
        IToken VARIABLE19 = null;
        MicroFlowExpressionParser.member_return member20 = default(MicroFlowExpressionParser.member_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:223:5: ( VARIABLE ( '/' member )? )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:223:9: VARIABLE ( '/' member )?
            {
            	VARIABLE19=(IToken)Match(input,VARIABLE,FOLLOW_VARIABLE_in_variableReference824); 
            	 // The variable node is built from its token, and at most one member step may
            	 // follow it after '/' (47).
            	 retval.result = new VariableExpr(VARIABLE19); 
            	// D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:224:9: ( '/' member )?
            	int alt13 = 2;
            	int LA13_0 = input.LA(1);
            	
            	if ( (LA13_0 == 47) )
            	{
            	    alt13 = 1;
            	}
            	switch (alt13) 
            	{
            	    case 1 :
            	        // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:224:13: '/' member
            	        {
            	        	Match(input,47,FOLLOW_47_in_variableReference835); 
            	        	 
            	        	    // The member scope is pushed before the member is parsed, using
            	        	    // the variable token's text without its first character. If member
            	        	    // then throws, for example on "$x/" with nothing after the slash,
            	        	    // the exception leaves this scope on top, and
            	        	    // GetAutoCompletionScope afterwards reports member completion for
            	        	    // that variable.
            	        	    if (autoCompletionEnabled)
            	        	        autoCompletion.Push(new VariableMemberScope(VARIABLE19.Text.Substring(1), context));
            	        	
            	        	PushFollow(FOLLOW_member_in_variableReference845);
            	        	member20 = member();
            	        	PopFollow();

            	        	 
            	        	    // Member takes either an AttributeStep or an AssociationStep,
            	        	    // depending on which token followed the '/'.
            	        	    retval.result.Member = (member20 != null ? member20.result : default(PathStep));
            	        	    if (autoCompletionEnabled) {
            	        	        // The scope is removed only once the cursor lies strictly
            	        	        // beyond the member's last character. While the cursor is
            	        	        // inside or right at the end of the member name, the scope
            	        	        // stays and names this variable's members. member pushes
            	        	        // nothing, so the scope popped is the one pushed above.
            	        	        if (IsAfter((member20 != null ? ((IToken)member20.Stop) : null)))
            	        	            autoCompletion.Pop();
            	        	    }
            	        	

            	        }
            	        break;

            	}

            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "member"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:238:1: member returns [PathStep result] : ( attribute | association );
    public MicroFlowExpressionParser.member_return member() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.member_return retval = new MicroFlowExpressionParser.member_return();
        retval.Start = input.LT(1);
        MicroFlowExpressionParser.attribute_return attribute21 = default(MicroFlowExpressionParser.attribute_return);

        MicroFlowExpressionParser.association_return association22 = default(MicroFlowExpressionParser.association_return);


        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:239:5: ( attribute | association )
            int alt14 = 2;
            int LA14_0 = input.LA(1);
            
            // After '/', IDENTIFIER leads to an attribute step and QUALIFIED_NAME to an
            // association step. Any other token, including EOF, throws NoViableAltException.
            if ( (LA14_0 == IDENTIFIER) )
            {
                alt14 = 1;
            }
            else if ( (LA14_0 == QUALIFIED_NAME) )
            {
                alt14 = 2;
            }
            else 
            {
                NoViableAltException nvae_d14s0 =
                    new NoViableAltException("", 14, 0, input);

                throw nvae_d14s0;
            }
            switch (alt14) 
            {
                case 1 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:239:7: attribute
                    {
                    	PushFollow(FOLLOW_attribute_in_member870);
                    	attribute21 = attribute();
                    	PopFollow();

                    	// The result is typed as PathStep, so both step kinds returned by this
                    	// rule share one field.
                    	retval.result = (attribute21 != null ? attribute21.result : default(AttributeStep));

                    }
                    break;
                case 2 :
                    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:240:7: association
                    {
                    	PushFollow(FOLLOW_association_in_member877);
                    	association22 = association();
                    	PopFollow();

                    	retval.result = (association22 != null ? association22.result : default(AssociationStep));

                    }
                    break;

            }
            // member sets Stop but gives no Range of its own; the step keeps the range from
            // attribute or association. This Stop token is what variableReference passes to
            // IsAfter.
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

    // $ANTLR start "attribute"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:243:1: attribute returns [AttributeStep result] : IDENTIFIER ;
    public MicroFlowExpressionParser.attribute_return attribute() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.attribute_return retval = new MicroFlowExpressionParser.attribute_return();
        retval.Start = input.LT(1);
        IToken IDENTIFIER23 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:244:5: ( IDENTIFIER )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:244:9: IDENTIFIER
            {
            	IDENTIFIER23=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_attribute899); 
            	 // The attribute step is built from its IDENTIFIER token, and its range covers
            	 // just that token.
            	 retval.result = new AttributeStep(IDENTIFIER23); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    // $ANTLR start "association"
    // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:252:1: association returns [AssociationStep result] : QUALIFIED_NAME ;
    public MicroFlowExpressionParser.association_return association() // throws RecognitionException [1]
    {   
        MicroFlowExpressionParser.association_return retval = new MicroFlowExpressionParser.association_return();
        retval.Start = input.LT(1);
        IToken QUALIFIED_NAME24 = null;

        try 
    	{
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:253:5: ( QUALIFIED_NAME )
            // D:/source/modeler2-trunk/Modeler/MicroFlows/Expressions/Parser/MicroFlowExpression.g:253:9: QUALIFIED_NAME
            {
            	QUALIFIED_NAME24=(IToken)Match(input,QUALIFIED_NAME,FOLLOW_QUALIFIED_NAME_in_association921); 
            	 // The association step is built from its QUALIFIED_NAME token, and its range
            	 // covers just that token.
            	 retval.result = new AssociationStep(QUALIFIED_NAME24); 
            	    retval.Stop = input.LT(-1);


            	    (retval.result).Range = new TextRange(((IToken)(retval.Start)).Line, ((IToken)(retval.Start)).CharPositionInLine, input.ToString(((IToken)(retval.Start)),input.LT(-1)).Length);
            	

            }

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

    #endregion


    #region Return scopes

    /// <summary>
    /// Each return scope inherits the Start and Stop tokens from
    /// ParserRuleReturnScope&lt;IToken&gt; and adds the node built by the matching rule; the parent
    /// rule reads result and the tokens once the sub-rule returns.
    /// </summary>
    public class expr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    /// <summary>
    /// Holds the IfExpr as a plain Expr so that expr can return it like any other node.
    /// </summary>
    public class ifExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class orExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class andExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class equalityExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class relationalExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class additiveExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class multiplicativeExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class unaryExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    /// <summary>
    /// primaryExpr stores whichever node its alternative produced, including the inner node of a
    /// parenthesised expression.
    /// </summary>
    public class primaryExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class literalExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class enumerationValue_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class constantExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    public class xasTokenExpr_return : ParserRuleReturnScope<IToken>
    {
        public Expr result;
    };

    /// <summary>
    /// Typed as FunctionCallExpr so that functionCall can append to Arguments without a cast;
    /// primaryExpr then stores it as an Expr.
    /// </summary>
    public class functionCall_return : ParserRuleReturnScope<IToken>
    {
        public FunctionCallExpr result;
    };

    /// <summary>
    /// Typed as VariableExpr so that variableReference can assign Member directly.
    /// </summary>
    public class variableReference_return : ParserRuleReturnScope<IToken>
    {
        public VariableExpr result;
    };

    /// <summary>
    /// Receives both AttributeStep and AssociationStep values in member, so both are assignable to
    /// PathStep.
    /// </summary>
    public class member_return : ParserRuleReturnScope<IToken>
    {
        public PathStep result;
    };

    public class attribute_return : ParserRuleReturnScope<IToken>
    {
        public AttributeStep result;
    };

    public class association_return : ParserRuleReturnScope<IToken>
    {
        public AssociationStep result;
    };

    #endregion


    #region DFA

    /// <summary>
    /// Called once from the two-argument constructor. Every decision in the rules above is made by
    /// testing a single lookahead token inside the rule itself.
    /// </summary>
    private void InitializeCyclicDFAs() {
    }
 
    #endregion


	#region Follow sets
    /// <summary>
    /// Each BitSet is the set of token types that may follow the named element at that point in the
    /// named rule. The rules pass them to PushFollow and Match so that the runtime can use them
    /// during error recovery; the names pair the element with its enclosing rule.
    /// </summary>
    public static readonly BitSet FOLLOW_expr_in_microFlowExpression79 = new BitSet(new ulong[]{0UL});
    public static readonly BitSet FOLLOW_EOF_in_microFlowExpression81 = new BitSet(new ulong[]{2UL});
    public static readonly BitSet FOLLOW_ifExpr_in_expr103 = new BitSet(new ulong[]{2UL});
    public static readonly BitSet FOLLOW_orExpr_in_expr110 = new BitSet(new ulong[]{2UL});
    public static readonly BitSet FOLLOW_IF_in_ifExpr132 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_orExpr_in_ifExpr138 = new BitSet(new ulong[]{32ul});
    public static readonly BitSet FOLLOW_THEN_in_ifExpr140 = new BitSet(new ulong[]{19791213492240ul});
    public static readonly BitSet FOLLOW_expr_in_ifExpr146 = new BitSet(new ulong[]{64ul});
    public static readonly BitSet FOLLOW_ELSE_in_ifExpr148 = new BitSet(new ulong[]{19791213492240ul});
    public static readonly BitSet FOLLOW_expr_in_ifExpr154 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_andExpr_in_orExpr182 = new BitSet(new ulong[]{130ul});
    public static readonly BitSet FOLLOW_OR_in_orExpr190 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_andExpr_in_orExpr196 = new BitSet(new ulong[]{130ul});
    public static readonly BitSet FOLLOW_equalityExpr_in_andExpr225 = new BitSet(new ulong[]{258ul});
    public static readonly BitSet FOLLOW_AND_in_andExpr233 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_equalityExpr_in_andExpr239 = new BitSet(new ulong[]{258ul});
    public static readonly BitSet FOLLOW_relationalExpr_in_equalityExpr268 = new BitSet(new ulong[]{51539607554ul});
    public static readonly BitSet FOLLOW_set_in_equalityExpr280 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_relationalExpr_in_equalityExpr294 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_additiveExpr_in_relationalExpr323 = new BitSet(new ulong[]{1030792151042ul});
    public static readonly BitSet FOLLOW_set_in_relationalExpr335 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_additiveExpr_in_relationalExpr357 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_multiplicativeExpr_in_additiveExpr386 = new BitSet(new ulong[]{3298534883330ul});
    public static readonly BitSet FOLLOW_set_in_additiveExpr398 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_multiplicativeExpr_in_additiveExpr412 = new BitSet(new ulong[]{3298534883330ul});
    public static readonly BitSet FOLLOW_unaryExpr_in_multiplicativeExpr441 = new BitSet(new ulong[]{13194139534850ul});
    public static readonly BitSet FOLLOW_set_in_multiplicativeExpr453 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_unaryExpr_in_multiplicativeExpr475 = new BitSet(new ulong[]{13194139534850ul});
    public static readonly BitSet FOLLOW_41_in_unaryExpr507 = new BitSet(new ulong[]{19791213492224ul});
    public static readonly BitSet FOLLOW_primaryExpr_in_unaryExpr516 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_44_in_primaryExpr540 = new BitSet(new ulong[]{19791213492240ul});
    public static readonly BitSet FOLLOW_expr_in_primaryExpr542 = new BitSet(new ulong[]{35184372088832ul});
    public static readonly BitSet FOLLOW_45_in_primaryExpr544 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_literalExpr_in_primaryExpr552 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_enumerationValue_in_primaryExpr561 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_constantExpr_in_primaryExpr568 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_xasTokenExpr_in_primaryExpr576 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_functionCall_in_primaryExpr584 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_variableReference_in_primaryExpr592 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_TRUE_in_literalExpr614 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_FALSE_in_literalExpr624 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_EMPTY_in_literalExpr634 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_INT_in_literalExpr644 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_FLOAT_in_literalExpr655 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_STRING_in_literalExpr665 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_ENUMERATION_VALUE_in_enumerationValue691 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_CONSTANT_in_constantExpr713 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_XAS_TOKEN_in_xasTokenExpr735 = new BitSet(new ulong[]{2ul});
    /// <summary>
    /// Each token matched in functionCall (the name, '(', each ',' and the closing ')') and each
    /// nested expr call has its own follow set, passed at that exact step.
    /// </summary>
    public static readonly BitSet FOLLOW_IDENTIFIER_in_functionCall757 = new BitSet(new ulong[]{17592186044416ul});
    public static readonly BitSet FOLLOW_44_in_functionCall759 = new BitSet(new ulong[]{54975585581072ul});
    public static readonly BitSet FOLLOW_expr_in_functionCall774 = new BitSet(new ulong[]{105553116266496ul});
    public static readonly BitSet FOLLOW_46_in_functionCall783 = new BitSet(new ulong[]{19791213492240ul});
    public static readonly BitSet FOLLOW_expr_in_functionCall789 = new BitSet(new ulong[]{105553116266496ul});
    public static readonly BitSet FOLLOW_45_in_functionCall803 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_VARIABLE_in_variableReference824 = new BitSet(new ulong[]{140737488355330ul});
    public static readonly BitSet FOLLOW_47_in_variableReference835 = new BitSet(new ulong[]{5242880ul});
    public static readonly BitSet FOLLOW_member_in_variableReference845 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_attribute_in_member870 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_association_in_member877 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_IDENTIFIER_in_attribute899 = new BitSet(new ulong[]{2ul});
    public static readonly BitSet FOLLOW_QUALIFIED_NAME_in_association921 = new BitSet(new ulong[]{2ul});
	#endregion

}
}
