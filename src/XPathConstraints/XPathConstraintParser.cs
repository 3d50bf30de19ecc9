/*
 * Parses a constraint made of one or more bracketed predicates into an expression tree, where or
 * binds looser than and, and and binds looser than a single comparison between literals,
 * variables, function calls, paths or parenthesized expressions. Each rule method picks a branch
 * from lookahead tokens, matches tokens, calls nested rules and stores the node's source
 * TextRange. When EnableAutoCompletion and SetText are called before xPathConstraint, the rules
 * also push completion states and entities onto two stacks. A state is popped once IsAfter shows
 * the cursor lies past its construct. Any recognition error is rethrown through ReportError, which
 * leaves both stacks as they stood at the failure.
 */
namespace Zenranix.Modeler.XPathConstraints {
    using Antlr.Runtime;
    using System.Collections.Generic;
    using List = System.Collections.IList;
    using ArrayList = System.Collections.Generic.List<object>;

    // $ANTLR 3.1.3 Mar 17, 2009 19:23:44 C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g 2012-05-29 09:35:35

    using System;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.XPathConstraints.Ast;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.TextEditor;
    using Zenranix.Modeler.DomainModels;

    /// <summary>
    /// Recursive-descent parser over a token stream. The instance fields below carry the source
    /// text, cursor and constraint context from the entry rule into every nested rule, and each
    /// call to xPathConstraint overwrites the context.
    /// </summary>
    public class XPathConstraintParser : Parser {
        /// <summary>
        /// Display names indexed by token type: each type constant below is a position in this
        /// array, so OPERATOR (8) maps to the ninth entry. The first four entries are reserved by
        /// the runtime, which is why real tokens start at 4.
        /// </summary>
        public static readonly string[] tokenNames = new string[] {
            "<invalid>", "<EOR>", "<DOWN>", "<UP>","BRACKET_OPEN", "BRACKET_CLOSE", "OR", "AND", "OPERATOR", "INT", "FLOAT", "STRING", "NULL", "VARIABLE", "SLASH", "IDENTIFIER", "PAREN_OPEN", "COMMA", "PAREN_CLOSE", "QUALIFIED_NAME", "DIGIT", "INCOMPLETE_STRING", "LETTER_OR_UNDERSCORE", "INCOMPLETE_QUALIFIED_NAME", "WHITESPACE", "INCOMPLETE_VARIABLE", "WILDCARD"
        };

        /// <summary>
        /// Keep these token type values as they are. Several decisions test ranges rather than
        /// single types, such as BRACKET_CLOSE through OPERATOR (5 to 8) in primaryExpr and INT
        /// through VARIABLE (9 to 13) in functionCall, and the follow bit sets at the end are keyed
        /// by these numbers.
        /// </summary>
        public const int OPERATOR=8;
        public const int PAREN_CLOSE=18;
        public const int NULL=12;
        public const int INCOMPLETE_QUALIFIED_NAME=23;
        public const int WHITESPACE=24;
        public const int INT=9;
        public const int FLOAT=10;
        public const int AND=7;
        /// <summary>
        /// End of input is -1, which lies outside the tokenNames range. xPathConstraint matches it
        /// after the last predicate, so trailing tokens fail.
        /// </summary>
        public const int EOF=-1;
        public const int INCOMPLETE_VARIABLE=25;
        public const int LETTER_OR_UNDERSCORE=22;
        public const int SLASH=14;
        public const int VARIABLE=13;
        public const int COMMA=17;
        public const int IDENTIFIER=15;
        public const int WILDCARD=26;
        public const int OR=6;
        public const int INCOMPLETE_STRING=21;
        public const int DIGIT=20;
        public const int PAREN_OPEN=16;
        public const int BRACKET_CLOSE=5;
        public const int STRING=11;
        public const int BRACKET_OPEN=4;
        public const int QUALIFIED_NAME=19;

        /// <summary>
        /// Source text and cursor offset come from SetText, and only IsAfter reads them. If text is
        /// left null, every cursor check reports the cursor as past the token.
        /// </summary>
        private string text;
        private int cursor;
        /// <summary>
        /// Constraint context passed to xPathConstraint. While auto-completion is enabled, nested
        /// rules use it to build per-predicate contexts, resolve meta object names and look up
        /// associations.
        /// </summary>
        private XPathConstraintContext context;
        /// <summary>
        /// Only EnableAutoCompletion sets this flag, and nothing here resets it, so it stays on for
        /// later parses by the same instance. When it is false, no stack is touched and the parse
        /// only builds the tree.
        /// </summary>
        private bool autoCompletionEnabled;



        /// <summary>
        /// Starts from a fresh recognizer state, so error and follow-stack bookkeeping belongs to
        /// this parser alone.
        /// </summary>
        public XPathConstraintParser(ITokenStream input)
    		: this(input, new RecognizerSharedState()) {
        }

        /// <summary>
        /// Entities that paths are currently resolved against. xPathConstraint seeds it with the
        /// context object, metaObjectStep pushes onto it, and path pops after the meta object step
        /// and any nested path. CurrentContextObject reads the top entry.
        /// </summary>
        private Stack<IEntity> contextObjects = new Stack<IEntity>();
        /// <summary>
        /// Completion states for constructs that are open at the cursor. A state is pushed when a
        /// construct starts and popped once the parse shows the cursor lies past it. The top entry
        /// is therefore the innermost construct that still contains the cursor.
        /// </summary>
        private Stack<AutoCompletionState> autoCompletion = new Stack<AutoCompletionState>();

        /// <summary>
        /// The other constructor funnels through here. InitializeCyclicDFAs has nothing to build,
        /// because every decision in the rules uses direct lookahead tests.
        /// </summary>
        public XPathConstraintParser(ITokenStream input, RecognizerSharedState state)
            : base(input, state) {
            InitializeCyclicDFAs();
        }



        /// <summary>
        /// Returns the shared static table, so the runtime can name tokens in its messages.
        /// </summary>
        public override string[] TokenNames { get { return XPathConstraintParser.tokenNames; } }
        public override string GrammarFileName { get { return "C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g"; } }


        	

        /// <summary>
        /// Call this before xPathConstraint for cursor-aware completion. cursor is an offset into
        /// text, and IsAfter compares it with token end positions, so the comparison only holds
        /// when text is the source the token stream was lexed from.
        /// </summary>
        internal void SetText(string text, int cursor) {
        	this.text = text;
        	this.cursor = cursor;
        }
        
        /// <summary>
        /// Null while the stack is empty, which is the case before the first auto-completing parse.
        /// Otherwise it is the entity most recently pushed by metaObjectStep, or the seeded context
        /// object.
        /// </summary>
        internal IEntity CurrentContextObject {
            get { return contextObjects.Count != 0 ? contextObjects.Peek() : null; }
        }

        /// <summary>
        /// Call this before xPathConstraint, because the entry rule only seeds the stacks when the
        /// flag is already set.
        /// </summary>
        internal void EnableAutoCompletion() {
        	autoCompletionEnabled = true;
        }
        
        /// <summary>
        /// Read this after xPathConstraint returns or throws. The top state describes the innermost
        /// open construct at the cursor. It is the EmptyState pushed at the start when every deeper
        /// state was popped, and null if auto-completion never ran.
        /// </summary>
        internal AutoCompletionState GetAutoCompletionState() {
        	return autoCompletion.Count != 0 ? autoCompletion.Peek() : null;
        }
    	
    	/// <summary>
    	/// Rethrows instead of reporting and continuing, so the first syntax error ends the whole
    	/// parse. Every rule's catch block passes through here, the exception leaves
    	/// xPathConstraint, and neither stack is unwound on the way out.
    	/// </summary>
    	public override void ReportError(RecognitionException e) {
    		throw e;
    	}

    	/// <summary>
    	/// Tells whether the cursor sits strictly beyond the end of a token. Callers use the answer
    	/// to decide whether a completion state can be dropped.
    	/// </summary>
    	private bool IsAfter(IToken token) {
    		// Without source text or an end token there is nothing to compare, so the construct is
    		// treated as finished and callers pop its state.
    		if (text == null || token == null || token.Text == null)
    			return true;

    		// Builds a zero-length range on the token's line, just past its last character, and
    		// converts it to an offset in text. For a token "Name" starting at column 4, the end
    		// column is 8.
    		int position = new TextRange(token.Line, token.CharPositionInLine + token.Text.Length, 0).ToCursor(text);
    		// The test is strictly greater. With the cursor exactly at the end of "Name" the
    		// result is false, so the state stays and completion can still extend the partly typed
    		// name; one character further, the result becomes true.
    		return cursor > position;
    	}

    	// $ANTLR start xPathConstraint
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:80:1: xPathConstraint[XPathConstraintContext context] returns [XPathConstraint result] : ( predicate )+ EOF ;
    	public XPathConstraint xPathConstraint(XPathConstraintContext context) {
    	    // Entry rule: parses one or more predicates followed by end of input into an
    	    // XPathConstraint. For input with two bracketed predicates, the result holds two
    	    // XPathPredicate entries in source order.
    	    XPathConstraint result = new XPathConstraint();
        
    	    XPathConstraintParser.predicate_return predicate1 = default(XPathConstraintParser.predicate_return);
        
        
        	// Stored before any nested rule runs, because predicate, comparisonExpr, variableExpr,
        	// path and metaObjectStep all read this field.
        	this.context = context;

        	// Clears the entity stack so a previous parse leaves no entities behind, and seeds it
        	// with the context's own object so top-level predicates resolve against it. The
        	// completion stack is not cleared; the EmptyState is pushed on top of whatever it
        	// already holds.
        	if (autoCompletionEnabled) {
        		contextObjects.Clear();
        		contextObjects.Push(context.ContextObject);
            	autoCompletion.Push(new EmptyState());
        	}

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:91:5: ( ( predicate )+ EOF )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:91:7: ( predicate )+ EOF
    	        {
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:91:7: ( predicate )+
    	        	int cnt1 = 0;
    	        	// Runs once per predicate while the next token opens a bracket; cnt1 counts
    	        	// how many predicates have been parsed.
    	        	do {
    	        	    int alt1 = 2;
    	        	    int LA1_0 = input.LA(1);

    	        	    if ( (LA1_0 == BRACKET_OPEN) ) {
    	        	        alt1 = 1;
    	        	    }
    	        	    switch (alt1) {
    	        			case 1 :
    	        			    // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:0:0: predicate
    	        			    {
    	        			    	PushFollow(FOLLOW_predicate_in_xPathConstraint79);
    	        			    	predicate1 = predicate();
    	        			    	PopFollow();

    	        			    	result.Predicates.Add(((predicate1 != null) ? predicate1.result : null));

    	        			    }
    	        			    break;

    	        			default:
    	        			    // Leaves the loop at the first token that is not an opening
    	        			    // bracket, but only after at least one predicate. Empty input, or
    	        			    // input that starts with any other token, raises
    	        			    // EarlyExitException instead.
    	        			    if (cnt1 >= 1) goto loop1;
    	        		            EarlyExitException eee =
    	        		                new EarlyExitException(1, input);
    	        		            throw eee;
    	        	    }
    	        	    cnt1++;
    	        	} while (true);

    	        	loop1:
    	        		;	// Stops C# compiler whinging that label 'loop1' has no statements


    	        	// Requiring EOF makes any tokens after the last predicate an error instead of
    	        	// silently ignoring them.
    	        	Match(input,EOF,FOLLOW_EOF_in_xPathConstraint86); 

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        // ReportError throws, so this catch ends the parse by rethrowing the exception to
    	        // the caller.
    	        ReportError(ex); Recover(input, ex);
    	    }

    	    return result ;
    	}

    	/// <summary>
    	/// Every rule returns a scope shaped like this one. Start and Stop are the first and last
    	/// tokens the rule consumed, which callers use for TextRange and IsAfter, and result is the
    	/// tree node.
    	/// </summary>
    	public class predicate_return : ParserRuleReturnScope<IToken> {
    		public XPathPredicate result;
    	};

    	// $ANTLR start predicate
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:94:1: predicate returns [XPathPredicate result] : BRACKET_OPEN expr BRACKET_CLOSE ;
    	public XPathConstraintParser.predicate_return predicate() {
    		XPathConstraintParser.predicate_return retval = new XPathConstraintParser.predicate_return();
    		// Start is captured before any token is consumed, so the node's range begins at the
    		// opening bracket.
    		retval.Start = input.LT(1);
        
    		XPathConstraintParser.expr_return expr2 = default(XPathConstraintParser.expr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:95:5: ( BRACKET_OPEN expr BRACKET_CLOSE )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:95:7: BRACKET_OPEN expr BRACKET_CLOSE
    	        {
    	        	Match(input,BRACKET_OPEN,FOLLOW_BRACKET_OPEN_in_predicate106); 
    	        	// Opens a completion state for the predicate body, built from a context whose
    	        	// current object is the entity on top of the stack. Names typed inside the
    	        	// brackets are therefore completed against that entity.
    	        	if (autoCompletionEnabled) {
    	        		autoCompletion.Push(new MetaObjectMemberState(new XPathConstraintContext(context, CurrentContextObject), true));
    	        	}
    	        	PushFollow(FOLLOW_expr_in_predicate114);
    	        	expr2 = expr();
    	        	PopFollow();

    	        	Match(input,BRACKET_CLOSE,FOLLOW_BRACKET_CLOSE_in_predicate118); 
    	        	retval.result = new XPathPredicate(((expr2 != null) ? expr2.result : null));
    	        	// Pops as soon as the closing bracket is matched, without an IsAfter check,
    	        	// removing whatever state is on top at that moment.
    	        	if (autoCompletionEnabled) {
    	        		autoCompletion.Pop();
    	        	}

    	        	// LT(-1) is the last token consumed, here the closing bracket, so Stop marks
    	        	// the predicate's end for the callers' IsAfter checks.
    	        	retval.Stop = input.LT(-1);

    	        			// The range starts at the opening bracket's line and column. Its
    	        			// length is that of the text the token stream gives for the span from
    	        			// Start through the last consumed token.
    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class expr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start expr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:98:1: expr returns [Expr result] : orExpr ;
    	public XPathConstraintParser.expr_return expr() {
    		// Returns orExpr's node unchanged, then overwrites its Range with this rule's span,
    		// which covers the same tokens.
    		XPathConstraintParser.expr_return retval = new XPathConstraintParser.expr_return();
    		retval.Start = input.LT(1);
        
    		XPathConstraintParser.orExpr_return orExpr3 = default(XPathConstraintParser.orExpr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:99:2: ( orExpr )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:99:4: orExpr
    	        {
    	        	PushFollow(FOLLOW_orExpr_in_expr142);
    	        	orExpr3 = orExpr();
    	        	PopFollow();

    	        	retval.result = ((orExpr3 != null) ? orExpr3.result : null);

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class orExpr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start orExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:102:1: orExpr returns [Expr result] : (left= andExpr ) ( orOp right= andExpr )* ;
    	public XPathConstraintParser.orExpr_return orExpr() {
    		// Builds a left-associative chain: for a or b or c the result is BinaryExpr(or,
    		// BinaryExpr(or, a, b), c). Each operand is an andExpr, so and binds tighter, and a or
    		// b and c gives BinaryExpr(or, a, BinaryExpr(and, b, c)).
    		XPathConstraintParser.orExpr_return retval = new XPathConstraintParser.orExpr_return();
    		retval.Start = input.LT(1);
        
    		IToken orOp4 = null;
    		XPathConstraintParser.andExpr_return left = default(XPathConstraintParser.andExpr_return);
        
    		XPathConstraintParser.andExpr_return right = default(XPathConstraintParser.andExpr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:103:2: ( (left= andExpr ) ( orOp right= andExpr )* )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:103:4: (left= andExpr ) ( orOp right= andExpr )*
    	        {
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:103:4: (left= andExpr )
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:103:5: left= andExpr
    	        	{
    	        		PushFollow(FOLLOW_andExpr_in_orExpr166);
    	        		left = andExpr();
    	        		PopFollow();

    	        		// If no OR follows, the single andExpr node is returned as is, so a
    	        		// constraint without or produces no BinaryExpr at this level.
    	        		retval.result = ((left != null) ? left.result : null);

    	        	}

    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:104:4: ( orOp right= andExpr )*
    	        	do {
    	        	    int alt2 = 2;
    	        	    int LA2_0 = input.LA(1);

    	        	    // Only an OR token continues the chain. Any other token ends it and is
    	        	    // left for the enclosing rule to match.
    	        	    if ( (LA2_0 == OR) ) {
    	        	        alt2 = 1;
    	        	    }


    	        	    switch (alt2) {
    	        			case 1 :
    	        			    // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:104:5: orOp right= andExpr
    	        			    {
    	        			    	orOp4=(IToken)Match(input,OR,FOLLOW_OR_in_orExpr174); 
    	        			    	PushFollow(FOLLOW_andExpr_in_orExpr178);
    	        			    	right = andExpr();
    	        			    	PopFollow();

    	        			    			// The operator name is the OR token's text as written,
    	        			    			// and the tree built so far becomes the left operand.
    	        			    			retval.result = new BinaryExpr(((orOp4 != null) ? orOp4.Text : null), retval.result, ((right != null) ? right.result : null));
    	        			    			

    	        			    }
    	        			    break;

    	        			default:
    	        			    goto loop2;
    	        	    }
    	        	} while (true);

    	        	loop2:
    	        		;	// Stops C# compiler whinging that label 'loop2' has no statements


    	        	retval.Stop = input.LT(-1);

    	        			// Overwrites the Range of the returned node. When no OR was found,
    	        			// that node is the andExpr's own node, whose range spans the same
    	        			// tokens.
    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class andExpr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start andExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:108:1: andExpr returns [Expr result] : (left= comparisonExpr ) ( andOp right= comparisonExpr )* ;
    	public XPathConstraintParser.andExpr_return andExpr() {
    		// Same shape as orExpr one level down. Comparisons joined by AND fold to the left, so
    		// a and b and c gives BinaryExpr(and, BinaryExpr(and, a, b), c), with the operator
    		// text taken from each AND token.
    		XPathConstraintParser.andExpr_return retval = new XPathConstraintParser.andExpr_return();
    		retval.Start = input.LT(1);
        
    		IToken andOp5 = null;
    		XPathConstraintParser.comparisonExpr_return left = default(XPathConstraintParser.comparisonExpr_return);
        
    		XPathConstraintParser.comparisonExpr_return right = default(XPathConstraintParser.comparisonExpr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:109:2: ( (left= comparisonExpr ) ( andOp right= comparisonExpr )* )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:109:4: (left= comparisonExpr ) ( andOp right= comparisonExpr )*
    	        {
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:109:4: (left= comparisonExpr )
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:109:5: left= comparisonExpr
    	        	{
    	        		PushFollow(FOLLOW_comparisonExpr_in_andExpr205);
    	        		left = comparisonExpr();
    	        		PopFollow();

    	        		retval.result = ((left != null) ? left.result : null);

    	        	}

    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:110:4: ( andOp right= comparisonExpr )*
    	        	do {
    	        	    int alt3 = 2;
    	        	    int LA3_0 = input.LA(1);

    	        	    if ( (LA3_0 == AND) ) {
    	        	        alt3 = 1;
    	        	    }


    	        	    switch (alt3) {
    	        			case 1 :
    	        			    // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:110:5: andOp right= comparisonExpr
    	        			    {
    	        			    	andOp5=(IToken)Match(input,AND,FOLLOW_AND_in_andExpr212); 
    	        			    	PushFollow(FOLLOW_comparisonExpr_in_andExpr216);
    	        			    	right = comparisonExpr();
    	        			    	PopFollow();

    	        			    			retval.result = new BinaryExpr(((andOp5 != null) ? andOp5.Text : null), retval.result, ((right != null) ? right.result : null));
    	        			    			

    	        			    }
    	        			    break;

    	        			default:
    	        			    goto loop3;
    	        	    }
    	        	} while (true);

    	        	loop3:
    	        		;	// Stops C# compiler whinging that label 'loop3' has no statements


    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class comparisonExpr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start comparisonExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:115:1: comparisonExpr returns [Expr result] : left= primaryExpr ( OPERATOR right= primaryExpr )? ;
    	public XPathConstraintParser.comparisonExpr_return comparisonExpr() {
    		// Parses a primary expression and at most one OPERATOR followed by a second primary. A
    		// second OPERATOR is not consumed here, so operands joined by two operators in a row
    		// leave the enclosing predicate facing an unexpected token, and the parse fails.
    		XPathConstraintParser.comparisonExpr_return retval = new XPathConstraintParser.comparisonExpr_return();
    		retval.Start = input.LT(1);
        
    		IToken OPERATOR6 = null;
    		XPathConstraintParser.primaryExpr_return left = default(XPathConstraintParser.primaryExpr_return);
        
    		XPathConstraintParser.primaryExpr_return right = default(XPathConstraintParser.primaryExpr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:116:2: (left= primaryExpr ( OPERATOR right= primaryExpr )? )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:116:4: left= primaryExpr ( OPERATOR right= primaryExpr )?
    	        {
    	        	PushFollow(FOLLOW_primaryExpr_in_comparisonExpr243);
    	        	left = primaryExpr();
    	        	PopFollow();

    	        	retval.result = ((left != null) ? left.result : null);
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:118:4: ( OPERATOR right= primaryExpr )?
    	        	int alt4 = 2;
    	        	int LA4_0 = input.LA(1);

    	        	if ( (LA4_0 == OPERATOR) ) {
    	        	    alt4 = 1;
    	        	}
    	        	switch (alt4) {
    	        	    case 1 :
    	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:118:6: OPERATOR right= primaryExpr
    	        	        {
    	        	        	OPERATOR6=(IToken)Match(input,OPERATOR,FOLLOW_OPERATOR_in_comparisonExpr254); 
    	        	        	// Once the operator is matched, a state that knows the left
    	        	        	// operand describes completion for the right-hand side. It is
    	        	        	// pushed before the right operand is parsed, so it is on top if
    	        	        	// the right side is missing or unfinished.
    	        	        	if (autoCompletionEnabled) {
    	        	        		autoCompletion.Push(new RhsExpressionState(new XPathConstraintContext(context, CurrentContextObject), ((left != null) ? left.result : null)));
    	        	        	}
    	        	        	PushFollow(FOLLOW_primaryExpr_in_comparisonExpr266);
    	        	        	right = primaryExpr();
    	        	        	PopFollow();

    	        	        			// The operator text comes from the token, and the left
    	        	        			// primary becomes the left operand.
    	        	        			retval.result = new BinaryExpr(((OPERATOR6 != null) ? OPERATOR6.Text : null), retval.result, ((right != null) ? right.result : null));
    	        	        			if (autoCompletionEnabled) {
    	        	        				// Pops only if the cursor lies strictly past the right
    	        	        				// operand's last token. With the cursor inside the
    	        	        				// operand or right at its end, the state stays on top
    	        	        				// for GetAutoCompletionState.
    	        	        				if (IsAfter(((right != null) ? ((IToken)right.Stop) : null)))
    	        	        					autoCompletion.Pop();
    	        	        			}
    	        	        			

    	        	        }
    	        	        break;

    	        	}


    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class primaryExpr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start primaryExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:127:1: primaryExpr returns [Expr result] : ( literalExpr | variableExpr | functionCall | locationPath | PAREN_OPEN expr PAREN_CLOSE );
    	public XPathConstraintParser.primaryExpr_return primaryExpr() {
    		// Chooses among five forms using one or two tokens of lookahead, then stores the
    		// chosen node with this rule's range. A parenthesized expression returns the inner
    		// node, with its Range widened to include the parentheses.
    		XPathConstraintParser.primaryExpr_return retval = new XPathConstraintParser.primaryExpr_return();
    		retval.Start = input.LT(1);
        
    		XPathConstraintParser.literalExpr_return literalExpr7 = default(XPathConstraintParser.literalExpr_return);
        
    		XPathConstraintParser.variableExpr_return variableExpr8 = default(XPathConstraintParser.variableExpr_return);
        
    		XPathConstraintParser.functionCall_return functionCall9 = default(XPathConstraintParser.functionCall_return);
        
    		XPathConstraintParser.locationPath_return locationPath10 = default(XPathConstraintParser.locationPath_return);
        
    		XPathConstraintParser.expr_return expr11 = default(XPathConstraintParser.expr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:128:2: ( literalExpr | variableExpr | functionCall | locationPath | PAREN_OPEN expr PAREN_CLOSE )
    	        int alt5 = 5;
    	        // A literal token, a variable, a qualified name or an opening parenthesis decides
    	        // the branch on its own; only IDENTIFIER needs the second token.
    	        switch ( input.LA(1) ) {
    	        case INT:
    	        case FLOAT:
    	        case STRING:
    	        case NULL:
    	            {
    	            alt5 = 1;
    	            }
    	            break;
    	        case VARIABLE:
    	            {
    	            alt5 = 2;
    	            }
    	            break;
    	        case IDENTIFIER:
    	            {
    	            int LA5_3 = input.LA(2);

    	            // An identifier directly followed by an opening parenthesis is a function
    	            // call.
    	            if ( (LA5_3 == PAREN_OPEN) ) {
    	                alt5 = 3;
    	            }
    	            else if ( ((LA5_3 >= BRACKET_CLOSE && LA5_3 <= OPERATOR) || (LA5_3 == COMMA || LA5_3 == PAREN_CLOSE)) ) {
    	                // An identifier followed by a token that can end an operand is an
    	                // attribute path: a closing bracket, OR, AND, an OPERATOR, a comma or a
    	                // closing parenthesis. The test relies on BRACKET_CLOSE, OR, AND and
    	                // OPERATOR being types 5 to 8.
    	                alt5 = 4;
    	            }
    	            else {
    	                // Any other follower, including end of input, is a syntax error raised
    	                // here and rethrown through ReportError.
    	                NoViableAltException nvae_d5s3 =
    	                    new NoViableAltException("", 5, 3, input);

    	                throw nvae_d5s3;
    	            }
    	            }
    	            break;
    	        case QUALIFIED_NAME:
    	            {
    	            alt5 = 4;
    	            }
    	            break;
    	        case PAREN_OPEN:
    	            {
    	            alt5 = 5;
    	            }
    	            break;
    	        	// A token that can't start an operand fails the rule at once.
    	        	default:
    	        	    NoViableAltException nvae_d5s0 =
    	        	        new NoViableAltException("", 5, 0, input);

    	        	    throw nvae_d5s0;
    	        }

    	        switch (alt5) 
    	        {
    	            case 1 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:128:4: literalExpr
    	                {
    	                	PushFollow(FOLLOW_literalExpr_in_primaryExpr296);
    	                	literalExpr7 = literalExpr();
    	                	PopFollow();

    	                	retval.result = ((literalExpr7 != null) ? literalExpr7.result : null);

    	                }
    	                break;
    	            case 2 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:129:4: variableExpr
    	                {
    	                	PushFollow(FOLLOW_variableExpr_in_primaryExpr303);
    	                	variableExpr8 = variableExpr();
    	                	PopFollow();

    	                	retval.result = ((variableExpr8 != null) ? variableExpr8.result : null);

    	                }
    	                break;
    	            case 3 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:130:4: functionCall
    	                {
    	                	PushFollow(FOLLOW_functionCall_in_primaryExpr310);
    	                	functionCall9 = functionCall();
    	                	PopFollow();

    	                	retval.result = ((functionCall9 != null) ? functionCall9.result : null);

    	                }
    	                break;
    	            case 4 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:131:4: locationPath
    	                {
    	                	PushFollow(FOLLOW_locationPath_in_primaryExpr317);
    	                	locationPath10 = locationPath();
    	                	PopFollow();

    	                	retval.result = ((locationPath10 != null) ? locationPath10.result : null);

    	                }
    	                break;
    	            case 5 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:132:4: PAREN_OPEN expr PAREN_CLOSE
    	                {
    	                	// Parentheses produce no node of their own. The grouping survives only
    	                	// in the tree shape of the inner expr.
    	                	Match(input,PAREN_OPEN,FOLLOW_PAREN_OPEN_in_primaryExpr326); 
    	                	PushFollow(FOLLOW_expr_in_primaryExpr328);
    	                	expr11 = expr();
    	                	PopFollow();

    	                	Match(input,PAREN_CLOSE,FOLLOW_PAREN_CLOSE_in_primaryExpr330); 
    	                	retval.result = ((expr11 != null) ? expr11.result : null);

    	                }
    	                break;

    	        }
    	        retval.Stop = input.LT(-1);

    	        		retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class literalExpr_return : ParserRuleReturnScope<IToken> {
    		public Expr result;
    	};

    	// $ANTLR start literalExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:135:1: literalExpr returns [Expr result] : ( INT | FLOAT | STRING | NULL );
    	public XPathConstraintParser.literalExpr_return literalExpr() {
    		// Turns one literal token into a LiteralExpr.
    		XPathConstraintParser.literalExpr_return retval = new XPathConstraintParser.literalExpr_return();
    		retval.Start = input.LT(1);
        
    		IToken INT12 = null;
    		IToken FLOAT13 = null;
    		IToken STRING14 = null;

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:136:5: ( INT | FLOAT | STRING | NULL )
    	        int alt6 = 4;
    	        switch ( input.LA(1) ) {
    	        case INT:
    	            {
    	            alt6 = 1;
    	            }
    	            break;
    	        case FLOAT:
    	            {
    	            alt6 = 2;
    	            }
    	            break;
    	        case STRING:
    	            {
    	            alt6 = 3;
    	            }
    	            break;
    	        case NULL:
    	            {
    	            alt6 = 4;
    	            }
    	            break;
    	        	default:
    	        	    NoViableAltException nvae_d6s0 =
    	        	        new NoViableAltException("", 6, 0, input);

    	        	    throw nvae_d6s0;
    	        }

    	        switch (alt6) 
    	        {
    	            case 1 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:136:7: INT
    	                {
    	                	INT12=(IToken)Match(input,INT,FOLLOW_INT_in_literalExpr352); 
    	                	// Numeric text is converted through AntlrUtil with the token stream
    	                	// passed along: INT uses the long parse and FLOAT, below, uses the
    	                	// double parse.
    	                	retval.result = new LiteralExpr(AntlrUtil.ParseLong(((INT12 != null) ? INT12.Text : null), input));

    	                }
    	                break;
    	            case 2 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:137:7: FLOAT
    	                {
    	                	FLOAT13=(IToken)Match(input,FLOAT,FOLLOW_FLOAT_in_literalExpr359); 
    	                	retval.result = new LiteralExpr(AntlrUtil.ParseDouble(((FLOAT13 != null) ? FLOAT13.Text : null), input));

    	                }
    	                break;
    	            case 3 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:138:7: STRING
    	                {
    	                	STRING14=(IToken)Match(input,STRING,FOLLOW_STRING_in_literalExpr366); 
    	                	// A string literal keeps the whole token rather than a converted
    	                	// value.
    	                	retval.result = new LiteralExpr(STRING14);

    	                }
    	                break;
    	            case 4 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:139:7: NULL
    	                {
    	                	Match(input,NULL,FOLLOW_NULL_in_literalExpr373); 
    	                	// NULL carries no value, so the literal holds null.
    	                	retval.result = new LiteralExpr(null);

    	                }
    	                break;

    	        }
    	        retval.Stop = input.LT(-1);

    	        		retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class variableExpr_return : ParserRuleReturnScope<IToken> {
    		public VariableExpr result;
    	};

    	// $ANTLR start variableExpr
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:142:1: variableExpr returns [VariableExpr result] : VARIABLE ( SLASH ( attributeStep | associationStep ) )? ;
    	public XPathConstraintParser.variableExpr_return variableExpr() {
    		// Parses a variable with an optional single member step after a slash. Longer paths
    		// after a variable are not part of this rule.
    		XPathConstraintParser.variableExpr_return retval = new XPathConstraintParser.variableExpr_return();
    		retval.Start = input.LT(1);
        
    		IToken VARIABLE15 = null;
    		XPathConstraintParser.attributeStep_return attributeStep16 = default(XPathConstraintParser.attributeStep_return);
        
    		XPathConstraintParser.associationStep_return associationStep17 = default(XPathConstraintParser.associationStep_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:143:2: ( VARIABLE ( SLASH ( attributeStep | associationStep ) )? )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:143:4: VARIABLE ( SLASH ( attributeStep | associationStep ) )?
    	        {
    	        	VARIABLE15=(IToken)Match(input,VARIABLE,FOLLOW_VARIABLE_in_variableExpr395); 
    	        	// The node is created from the token before the optional step is parsed, so
    	        	// the member can be attached to it afterwards.
    	        	retval.result = new VariableExpr(VARIABLE15);
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:145:4: ( SLASH ( attributeStep | associationStep ) )?
    	        	int alt8 = 2;
    	        	int LA8_0 = input.LA(1);

    	        	if ( (LA8_0 == SLASH) ) {
    	        	    alt8 = 1;
    	        	}
    	        	switch (alt8) {
    	        	    case 1 :
    	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:145:6: SLASH ( attributeStep | associationStep )
    	        	        {
    	        	        	Match(input,SLASH,FOLLOW_SLASH_in_variableExpr406); 
    	        	        	if (autoCompletionEnabled) {
    	        	        		// Completion after the slash lists the variable's members. The
    	        	        		// name passed on is the token text minus its first character.
    	        	        		autoCompletion.Push(new VariableMemberState(VARIABLE15.Text.Substring(1), context));
    	        	        	}
    	        	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:147:3: ( attributeStep | associationStep )
    	        	        	int alt7 = 2;
    	        	        	int LA7_0 = input.LA(1);

    	        	        	// An IDENTIFIER after the slash is an attribute and a
    	        	        	// QUALIFIED_NAME is an association; anything else fails.
    	        	        	if ( (LA7_0 == IDENTIFIER) ) {
    	        	        	    alt7 = 1;
    	        	        	}
    	        	        	else if ( (LA7_0 == QUALIFIED_NAME) ) {
    	        	        	    alt7 = 2;
    	        	        	}
    	        	        	else {
    	        	        	    NoViableAltException nvae_d7s0 =
    	        	        	        new NoViableAltException("", 7, 0, input);

    	        	        	    throw nvae_d7s0;
    	        	        	}
    	        	        	switch (alt7) {
    	        	        	    case 1 :
    	        	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:147:5: attributeStep
    	        	        	        {
    	        	        	        	PushFollow(FOLLOW_attributeStep_in_variableExpr422);
    	        	        	        	attributeStep16 = attributeStep();
    	        	        	        	PopFollow();

    	        	        	        	// Pops only once the cursor is strictly past the
    	        	        	        	// attribute token, so while the name is still being
    	        	        	        	// typed the variable member state remains on top.
    	        	        	        	retval.result.Member = ((attributeStep16 != null) ? attributeStep16.result : null);
    	        	        	        	if (autoCompletionEnabled) {
    	        	        	        		if (IsAfter(((attributeStep16 != null) ? ((IToken)attributeStep16.Stop) : null)))
    	        	        	        			autoCompletion.Pop();
    	        	        	        	}

    	        	        	        }
    	        	        	        break;
    	        	        	    case 2 :
    	        	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:155:5: associationStep
    	        	        	        {
    	        	        	        	PushFollow(FOLLOW_associationStep_in_variableExpr435);
    	        	        	        	associationStep17 = associationStep();
    	        	        	        	PopFollow();

    	        	        	        	// The association step is flagged as a variable
    	        	        	        	// member; association steps reached through path are
    	        	        	        	// not flagged.
    	        	        	        	retval.result.Member = ((associationStep17 != null) ? associationStep17.result : null);
    	        	        	        	((AssociationStep)retval.result.Member).IsVariableMember = true;
    	        	        	        	if (autoCompletionEnabled) {
    	        	        	        		// Same cursor check, made against the association
    	        	        	        		// step's last token, which includes its predicate
    	        	        	        		// when one is present.
    	        	        	        		if (IsAfter(((associationStep17 != null) ? ((IToken)associationStep17.Stop) : null)))
    	        	        	        			autoCompletion.Pop();
    	        	        	        	}

    	        	        	        }
    	        	        	        break;

    	        	        	}


    	        	        }
    	        	        break;

    	        	}

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class functionCall_return : ParserRuleReturnScope<IToken> {
    		public FunctionCallExpr result;
    	};

    	// $ANTLR start functionCall
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:167:1: functionCall returns [FunctionCallExpr result] : IDENTIFIER PAREN_OPEN (firstArgument= expr ( COMMA argument= expr )* )? PAREN_CLOSE ;
    	public XPathConstraintParser.functionCall_return functionCall() {
    		// Parses a call with zero or more comma-separated arguments. An empty argument list is
    		// allowed and gives a FunctionCallExpr with no arguments.
    		XPathConstraintParser.functionCall_return retval = new XPathConstraintParser.functionCall_return();
    		retval.Start = input.LT(1);
        
    		IToken IDENTIFIER18 = null;
    		XPathConstraintParser.expr_return firstArgument = default(XPathConstraintParser.expr_return);
        
    		XPathConstraintParser.expr_return argument = default(XPathConstraintParser.expr_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:168:2: ( IDENTIFIER PAREN_OPEN (firstArgument= expr ( COMMA argument= expr )* )? PAREN_CLOSE )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:168:5: IDENTIFIER PAREN_OPEN (firstArgument= expr ( COMMA argument= expr )* )? PAREN_CLOSE
    	        {
    	        	IDENTIFIER18=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_functionCall471); 
    	        	Match(input,PAREN_OPEN,FOLLOW_PAREN_OPEN_in_functionCall473); 
    	        	// The node takes its name from the identifier text. It is created once the
    	        	// opening parenthesis has been matched, so arguments can be added to it in
    	        	// order.
    	        	retval.result = new FunctionCallExpr(IDENTIFIER18.Text);
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:170:4: (firstArgument= expr ( COMMA argument= expr )* )?
    	        	int alt10 = 2;
    	        	int LA10_0 = input.LA(1);

    	        	// Arguments are parsed only if the next token can start an expression: INT
    	        	// through VARIABLE (9 to 13), IDENTIFIER or PAREN_OPEN (15 and 16), or
    	        	// QUALIFIED_NAME (19). A closing parenthesis here skips straight to the end of
    	        	// the call.
    	        	if ( ((LA10_0 >= INT && LA10_0 <= VARIABLE) || (LA10_0 >= IDENTIFIER && LA10_0 <= PAREN_OPEN) || LA10_0 == QUALIFIED_NAME) ) {
    	        	    alt10 = 1;
    	        	}
    	        	switch (alt10) {
    	        	    case 1 :
    	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:170:7: firstArgument= expr ( COMMA argument= expr )*
    	        	        {
    	        	        	PushFollow(FOLLOW_expr_in_functionCall487);
    	        	        	firstArgument = expr();
    	        	        	PopFollow();

    	        	        	retval.result.Arguments.Add(((firstArgument != null) ? firstArgument.result : null));
    	        	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:171:4: ( COMMA argument= expr )*
    	        	        	do {
    	        	        	    int alt9 = 2;
    	        	        	    int LA9_0 = input.LA(1);

    	        	        	    // Each comma must be followed by another expression, so a
    	        	        	    // trailing comma before the closing parenthesis fails inside
    	        	        	    // expr.
    	        	        	    if ( (LA9_0 == COMMA) ) {
    	        	        	        alt9 = 1;
    	        	        	    }


    	        	        	    switch (alt9) {
    	        	        			case 1 :
    	        	        			    // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:171:6: COMMA argument= expr
    	        	        			    {
    	        	        			    	Match(input,COMMA,FOLLOW_COMMA_in_functionCall496); 
    	        	        			    	PushFollow(FOLLOW_expr_in_functionCall500);
    	        	        			    	argument = expr();
    	        	        			    	PopFollow();

    	        	        			    	retval.result.Arguments.Add(((argument != null) ? argument.result : null));

    	        	        			    }
    	        	        			    break;

    	        	        		default:
    	        	        		    goto loop9;
    	        	        	    }
    	        	        	} while (true);

    	        	        	loop9:
    	        	        		;	// Stops C# compiler whinging that label 'loop9' has no statements


    	        	        }
    	        	        break;

    	        	}

    	        	// The closing parenthesis ends the call, and the Range then spans from the
    	        	// identifier to it.
    	        	Match(input,PAREN_CLOSE,FOLLOW_PAREN_CLOSE_in_functionCall514); 

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class locationPath_return : ParserRuleReturnScope<IToken> {
    		public LocationPath result;
    	};

    	// $ANTLR start locationPath
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:182:1: locationPath returns [LocationPath result] : path ;
    	public XPathConstraintParser.locationPath_return locationPath() {
    		// Wraps the step chain from path in a LocationPath node and gives that wrapper the
    		// range of the whole path.
    		XPathConstraintParser.locationPath_return retval = new XPathConstraintParser.locationPath_return();
    		retval.Start = input.LT(1);
        
    		XPathConstraintParser.path_return path19 = default(XPathConstraintParser.path_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:183:2: ( path )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:183:4: path
    	        {
    	        	PushFollow(FOLLOW_path_in_locationPath534);
    	        	path19 = path();
    	        	PopFollow();

    	        	retval.result = new LocationPath(((path19 != null) ? path19.result : null));

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class path_return : ParserRuleReturnScope<IToken> {
    		public XPathStep result;
    	};

    	// $ANTLR start path
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:190:1: path returns [XPathStep result] options {backtrack=true; } : ( attributeStep | associationStep ( SLASH metaObjectStep ( SLASH path )? )? );
    	public XPathConstraintParser.path_return path() {
    		// Parses a step chain. An IDENTIFIER is a single attribute step and ends the chain. A
    		// QUALIFIED_NAME is an association, which may be followed by a slash and a meta object
    		// name and then, recursively, by another slash and path. For Assoc/Entity/Name the
    		// result is an AssociationStep whose MetaObjectStep is Entity, and whose Step is the
    		// attribute Name.
    		XPathConstraintParser.path_return retval = new XPathConstraintParser.path_return();
    		retval.Start = input.LT(1);
        
    		XPathConstraintParser.path_return path20 = default(XPathConstraintParser.path_return);
        
    		XPathConstraintParser.attributeStep_return attributeStep21 = default(XPathConstraintParser.attributeStep_return);
        
    		XPathConstraintParser.associationStep_return associationStep22 = default(XPathConstraintParser.associationStep_return);
        
    		XPathConstraintParser.metaObjectStep_return metaObjectStep23 = default(XPathConstraintParser.metaObjectStep_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:193:5: ( attributeStep | associationStep ( SLASH metaObjectStep ( SLASH path )? )? )
    	        int alt13 = 2;
    	        int LA13_0 = input.LA(1);

    	        // The branch is chosen from the first token alone.
    	        if ( (LA13_0 == IDENTIFIER) ) {
    	            alt13 = 1;
    	        }
    	        else if ( (LA13_0 == QUALIFIED_NAME) ) {
    	            alt13 = 2;
    	        }
    	        else {
    	            NoViableAltException nvae_d13s0 =
    	                new NoViableAltException("", 13, 0, input);

    	            throw nvae_d13s0;
    	        }
    	        switch (alt13) 
    	        {
    	            case 1 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:193:7: attributeStep
    	                {
    	                	PushFollow(FOLLOW_attributeStep_in_path556);
    	                	attributeStep21 = attributeStep();
    	                	PopFollow();

    	                	retval.result = ((attributeStep21 != null) ? attributeStep21.result : null);

    	                }
    	                break;
    	            case 2 :
    	                // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:194:4: associationStep ( SLASH metaObjectStep ( SLASH path )? )?
    	                {
    	                	PushFollow(FOLLOW_associationStep_in_path563);
    	                	associationStep22 = associationStep();
    	                	PopFollow();

    	                	  // Held in a local so the optional meta object step and nested path
    	                	  // can be attached to it before it becomes the result.
    	                	  AssociationStep assoc = ((associationStep22 != null) ? associationStep22.result : null);
    	                	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:196:4: ( SLASH metaObjectStep ( SLASH path )? )?
    	                	int alt12 = 2;
    	                	int LA12_0 = input.LA(1);

    	                	if ( (LA12_0 == SLASH) ) {
    	                	    alt12 = 1;
    	                	}
    	                	switch (alt12) {
    	                	    case 1 :
    	                	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:196:6: SLASH metaObjectStep ( SLASH path )?
    	                	        {
    	                	        	Match(input,SLASH,FOLLOW_SLASH_in_path574); 
    	                	        	if (autoCompletionEnabled) {
    	                	        		// After the slash, completion lists what the
    	                	        		// association can lead to. The association is looked
    	                	        		// up against CurrentContextObject, which is still the
    	                	        		// entity the association starts from, because
    	                	        		// metaObjectStep has not yet pushed its own entity.
    	                	        		autoCompletion.Push(new AssociationMemberState(CurrentContextObject, assoc.FindAssociation(context, CurrentContextObject)));
    	                	        	}
    	                	        	PushFollow(FOLLOW_metaObjectStep_in_path584);
    	                	        	metaObjectStep23 = metaObjectStep();
    	                	        	PopFollow();

    	                	        	assoc.MetaObjectStep = ((metaObjectStep23 != null) ? metaObjectStep23.result : null);
    	                	        	if (autoCompletionEnabled) {
    	                	        		// Dropped once the cursor is past the meta object name
    	                	        		// and its predicates.
    	                	        		if (IsAfter(((metaObjectStep23 != null) ? ((IToken)metaObjectStep23.Stop) : null)))
    	                	        			autoCompletion.Pop();
    	                	        	}
    	                	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:202:6: ( SLASH path )?
    	                	        	int alt11 = 2;
    	                	        	int LA11_0 = input.LA(1);

    	                	        	if ( (LA11_0 == SLASH) ) {
    	                	        	    alt11 = 1;
    	                	        	}
    	                	        	switch (alt11) {
    	                	        	    case 1 :
    	                	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:202:8: SLASH path
    	                	        	        {
    	                	        	        	Match(input,SLASH,FOLLOW_SLASH_in_path601); 
    	                	        	        	if (autoCompletionEnabled) {
    	                	        	        		// By this point metaObjectStep has pushed the
    	                	        	        		// resolved meta object, so this state and the nested
    	                	        	        		// path resolve names against that entity rather than
    	                	        	        		// against the association's owner.
    	                	        	        		autoCompletion.Push(new MetaObjectMemberState(new XPathConstraintContext(context, CurrentContextObject), false));
    	                	        	        	}
    	                	        	        	PushFollow(FOLLOW_path_in_path617);
    	                	        	        	path20 = path();
    	                	        	        	PopFollow();

    	                	        	        	// Attaches the rest of the chain to the meta object
    	                	        	        	// step just parsed, so the nesting follows the
    	                	        	        	// slashes.
    	                	        	        	assoc.MetaObjectStep.Step = ((path20 != null) ? path20.result : null);
    	                	        	        	if (autoCompletionEnabled) {
    	                	        	        		if (IsAfter(((path20 != null) ? ((IToken)path20.Stop) : null)))
    	                	        	        			autoCompletion.Pop();
    	                	        	        	}

    	                	        	        }
    	                	        	        break;

    	                	        	}

    	                	        	if (autoCompletionEnabled) {
    	                	        		// Balances the push in metaObjectStep and restores the
    	                	        		// entity that was current before this association, so
    	                	        		// a later sibling path in the same predicate starts
    	                	        		// from the outer object. This runs only in the slash
    	                	        		// branch, the only branch in which metaObjectStep ran.
    	                	        		contextObjects.Pop();
    	                	        	}

    	                	        }
    	                	        break;

    	                	}

    	                	// An association with no slash after it is returned bare, with no meta
    	                	// object step.
    	                	retval.result = assoc;

    	                }
    	                break;

    	        }
    	        retval.Stop = input.LT(-1);

    	        		// The range spans the association, its optional predicate, the meta object
    	        		// step and any nested path.
    	        		retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class attributeStep_return : ParserRuleReturnScope<IToken> {
    		public AttributeStep result;
    	};

    	// $ANTLR start attributeStep
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:212:1: attributeStep returns [AttributeStep result] : IDENTIFIER ;
    	public XPathConstraintParser.attributeStep_return attributeStep() {
    		XPathConstraintParser.attributeStep_return retval = new XPathConstraintParser.attributeStep_return();
    		retval.Start = input.LT(1);
        
    		IToken IDENTIFIER24 = null;

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:213:2: ( IDENTIFIER )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:213:4: IDENTIFIER
    	        {
    	        	IDENTIFIER24=(IToken)Match(input,IDENTIFIER,FOLLOW_IDENTIFIER_in_attributeStep663); 
    	        	retval.result = new AttributeStep(IDENTIFIER24);

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class associationStep_return : ParserRuleReturnScope<IToken> {
    		public AssociationStep result;
    	};

    	// $ANTLR start associationStep
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:219:1: associationStep returns [AssociationStep result] : QUALIFIED_NAME ( predicate )? ;
    	public XPathConstraintParser.associationStep_return associationStep() {
    		// A qualified name followed by at most one predicate; a second bracket after it is not
    		// consumed here.
    		XPathConstraintParser.associationStep_return retval = new XPathConstraintParser.associationStep_return();
    		retval.Start = input.LT(1);
        
    		IToken QUALIFIED_NAME25 = null;
    		XPathConstraintParser.predicate_return predicate26 = default(XPathConstraintParser.predicate_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:220:2: ( QUALIFIED_NAME ( predicate )? )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:220:4: QUALIFIED_NAME ( predicate )?
    	        {
    	        	QUALIFIED_NAME25=(IToken)Match(input,QUALIFIED_NAME,FOLLOW_QUALIFIED_NAME_in_associationStep685); 
    	        	retval.result = new AssociationStep(QUALIFIED_NAME25);
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:222:4: ( predicate )?
    	        	int alt14 = 2;
    	        	int LA14_0 = input.LA(1);

    	        	if ( (LA14_0 == BRACKET_OPEN) ) {
    	        	    alt14 = 1;
    	        	}
    	        	switch (alt14) {
    	        	    case 1 :
    	        	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:222:6: predicate
    	        	        {
    	        	        	PushFollow(FOLLOW_predicate_in_associationStep693);
    	        	        	predicate26 = predicate();
    	        	        	PopFollow();

    	        	        	// The predicate is parsed before any meta object step, so inside
    	        	        	// it CurrentContextObject is still the entity the association
    	        	        	// starts from.
    	        	        	retval.result.Predicate = ((predicate26 != null) ? predicate26.result : null);

    	        	        }
    	        	        break;

    	        	}

    	        	retval.Stop = input.LT(-1);

    	        			retval.result.Range = new TextRange(((IToken)retval.Start).Line, ((IToken)retval.Start).CharPositionInLine, input.ToString(((IToken)retval.Start), input.LT(-1)).Length);

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}

    	public class metaObjectStep_return : ParserRuleReturnScope<IToken> {
    		public MetaObjectStep result;
    	};

    	// $ANTLR start metaObjectStep
    	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:228:1: metaObjectStep returns [MetaObjectStep result] : QUALIFIED_NAME ( predicate )* ;
    	public XPathConstraintParser.metaObjectStep_return metaObjectStep() {
    		// A qualified name naming a meta object, followed by any number of predicates, each
    		// added in order.
    		XPathConstraintParser.metaObjectStep_return retval = new XPathConstraintParser.metaObjectStep_return();
    		retval.Start = input.LT(1);
        
    		IToken QUALIFIED_NAME27 = null;
    		XPathConstraintParser.predicate_return predicate28 = default(XPathConstraintParser.predicate_return);
        

    	    try {
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:229:2: ( QUALIFIED_NAME ( predicate )* )
    	        // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:229:4: QUALIFIED_NAME ( predicate )*
    	        {
    	        	QUALIFIED_NAME27=(IToken)Match(input,QUALIFIED_NAME,FOLLOW_QUALIFIED_NAME_in_metaObjectStep718); 
    	        	retval.result = new MetaObjectStep(QUALIFIED_NAME27);
    	        	if (autoCompletionEnabled) {
    	        		// Pushes the entity resolved from the name through IdentifierUtil before
    	        		// the predicates are parsed, so those predicates and any following path
    	        		// complete against it. Its only caller, path, pops it afterwards.
    	        		contextObjects.Push(IdentifierUtil.ApplyResolve<IEntity>(retval.result.MetaObjectIdentifier, context));
    	        	}
    	        	// C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:233:4: ( predicate )*
    	        	do {
    	        	    int alt15 = 2;
    	        	    int LA15_0 = input.LA(1);

    	        	    // Unlike associationStep, predicates repeat here: each following opening
    	        	    // bracket starts another one.
    	        	    if ( (LA15_0 == BRACKET_OPEN) ) {
    	        	        alt15 = 1;
    	        	    }


    	        	    switch (alt15) {
    	        			case 1 :
    	        			    // C:\\Source\\5\\modeler\\Modeler\\XPathConstraints\\Parser\\XPathConstraint.g:233:6: predicate
    	        			    {
    	        			    	PushFollow(FOLLOW_predicate_in_metaObjectStep728);
    	        			    	predicate28 = predicate();
    	        			    	PopFollow();

    	        			    	retval.result.Predicates.Add(((predicate28 != null) ? predicate28.result : null));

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

    	        }

    	    }
    	    catch (RecognitionException ex) {
    	        ReportError(ex); Recover(input, ex);
    	    }
    	    finally {
        }
        return retval;
    	}


    	#region DFA

    	/// <summary>
    	/// Empty, because there are no cyclic lookahead tables; every decision uses the inline
    	/// tests in the rules.
    	/// </summary>
    	private void InitializeCyclicDFAs() {
    	}
    	#endregion

    	#region Follow sets
    	/// <summary>
    	/// One follow set per rule call site. Each is pushed with PushFollow around its call and
    	/// popped with PopFollow after it, giving the runtime the tokens that may follow that call.
    	/// They are bit sets keyed by the token type constants, so they must change together with
    	/// those constants.
    	/// </summary>
    	public static readonly BitSet FOLLOW_predicate_in_xPathConstraint79 = new BitSet(new ulong[]{0x0000000000000010UL});
    	public static readonly BitSet FOLLOW_EOF_in_xPathConstraint86 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_BRACKET_OPEN_in_predicate106 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_expr_in_predicate114 = new BitSet(new ulong[]{0x0000000000000020UL});
    	public static readonly BitSet FOLLOW_BRACKET_CLOSE_in_predicate118 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_orExpr_in_expr142 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_andExpr_in_orExpr166 = new BitSet(new ulong[]{0x0000000000000042UL});
    	public static readonly BitSet FOLLOW_OR_in_orExpr174 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_andExpr_in_orExpr178 = new BitSet(new ulong[]{0x0000000000000042UL});
    	public static readonly BitSet FOLLOW_comparisonExpr_in_andExpr205 = new BitSet(new ulong[]{0x0000000000000082UL});
    	public static readonly BitSet FOLLOW_AND_in_andExpr212 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_comparisonExpr_in_andExpr216 = new BitSet(new ulong[]{0x0000000000000082UL});
    	public static readonly BitSet FOLLOW_primaryExpr_in_comparisonExpr243 = new BitSet(new ulong[]{0x0000000000000102UL});
    	public static readonly BitSet FOLLOW_OPERATOR_in_comparisonExpr254 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_primaryExpr_in_comparisonExpr266 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_literalExpr_in_primaryExpr296 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_variableExpr_in_primaryExpr303 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_functionCall_in_primaryExpr310 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_locationPath_in_primaryExpr317 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_PAREN_OPEN_in_primaryExpr326 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_expr_in_primaryExpr328 = new BitSet(new ulong[]{0x0000000000040000UL});
    	public static readonly BitSet FOLLOW_PAREN_CLOSE_in_primaryExpr330 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_INT_in_literalExpr352 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_FLOAT_in_literalExpr359 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_STRING_in_literalExpr366 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_NULL_in_literalExpr373 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_VARIABLE_in_variableExpr395 = new BitSet(new ulong[]{0x0000000000004002UL});
    	public static readonly BitSet FOLLOW_SLASH_in_variableExpr406 = new BitSet(new ulong[]{0x0000000000088000UL});
    	public static readonly BitSet FOLLOW_attributeStep_in_variableExpr422 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_associationStep_in_variableExpr435 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_IDENTIFIER_in_functionCall471 = new BitSet(new ulong[]{0x0000000000010000UL});
    	public static readonly BitSet FOLLOW_PAREN_OPEN_in_functionCall473 = new BitSet(new ulong[]{0x00000000000DBE00UL});
    	public static readonly BitSet FOLLOW_expr_in_functionCall487 = new BitSet(new ulong[]{0x0000000000060000UL});
    	public static readonly BitSet FOLLOW_COMMA_in_functionCall496 = new BitSet(new ulong[]{0x000000000009BE00UL});
    	public static readonly BitSet FOLLOW_expr_in_functionCall500 = new BitSet(new ulong[]{0x0000000000060000UL});
    	public static readonly BitSet FOLLOW_PAREN_CLOSE_in_functionCall514 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_path_in_locationPath534 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_attributeStep_in_path556 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_associationStep_in_path563 = new BitSet(new ulong[]{0x0000000000004002UL});
    	public static readonly BitSet FOLLOW_SLASH_in_path574 = new BitSet(new ulong[]{0x0000000000080000UL});
    	public static readonly BitSet FOLLOW_metaObjectStep_in_path584 = new BitSet(new ulong[]{0x0000000000004002UL});
    	public static readonly BitSet FOLLOW_SLASH_in_path601 = new BitSet(new ulong[]{0x0000000000088000UL});
    	public static readonly BitSet FOLLOW_path_in_path617 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_IDENTIFIER_in_attributeStep663 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_QUALIFIED_NAME_in_associationStep685 = new BitSet(new ulong[]{0x0000000000000012UL});
    	public static readonly BitSet FOLLOW_predicate_in_associationStep693 = new BitSet(new ulong[]{0x0000000000000002UL});
    	public static readonly BitSet FOLLOW_QUALIFIED_NAME_in_metaObjectStep718 = new BitSet(new ulong[]{0x0000000000000012UL});
    	public static readonly BitSet FOLLOW_predicate_in_metaObjectStep728 = new BitSet(new ulong[]{0x0000000000000012UL});

    	#endregion
    }
}
