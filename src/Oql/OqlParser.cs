/*
 * Declares the ANTLR-based parser for OQL queries. It holds the token type constants and their
 * display names, the packed tables for one prediction DFA, the follow sets used when matching rule
 * elements, and the state used for cursor-based auto-completion. Construction binds the parser to
 * a token stream and shared recognizer state, then sets up its cyclic DFAs. Callers hand over the
 * raw query text and cursor with SetText, and may switch on EnableAutoCompletion before parsing.
 * IsAfter compares a token's end position with that cursor. ReportError rethrows, so recognition
 * errors reach the caller as exceptions.
 */
namespace Zenranix.Modeler.Oql {
using Antlr.Runtime;
using Zenranix.Modeler.Utility.TextEditor;
using IList 		= System.Collections.IList;
using ArrayList     = System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

public partial class OqlParser : Parser
{
	/// <summary>
	/// Display names indexed by token type: each entry's position equals the constant of the same
	/// name below (SEMICOLON = 4 is entry 4, CAST = 50 is entry 50). The first four entries are the
	/// runtime's reserved types. Adding, removing or reordering a name without changing the
	/// matching constant makes error messages and TokenNames report the wrong token.
	/// </summary>
	public static readonly string[] tokenNames = new string[] {
		"<invalid>", 
		"<EOR>", 
		"<DOWN>", 
		"<UP>", 
		"SEMICOLON", 
		"UNION", 
		"ALL", 
		"SELECT", 
		"DISTINCT", 
		"ASTERISK", 
		"COMMA", 
		"AS", 
		"IDENTIFIER", 
		"FROM", 
		"LPAREN", 
		"RPAREN", 
		"QUOTED_IDENTIFIER", 
		"DOT", 
		"ON", 
		"INNER", 
		"JOIN", 
		"LEFT", 
		"OUTER", 
		"RIGHT", 
		"FULL", 
		"WHERE", 
		"GROUP", 
		"BY", 
		"HAVING", 
		"ORDER", 
		"ASC", 
		"DESC", 
		"LIMIT", 
		"NATURAL", 
		"OFFSET", 
		"NOT", 
		"LIKE", 
		"PLUS", 
		"IN", 
		"IS", 
		"NULL", 
		"EXISTS", 
		"REAL", 
		"STRING_LITERAL", 
		"VARIABLE", 
		"COUNT", 
		"SUM", 
		"AVG", 
		"MIN", 
		"MAX", 
		"CAST", 
		"BOOLEAN", 
		"DATETIME", 
		"FLOAT", 
		"INTEGER", 
		"LONG", 
		"STRING", 
		"COALESCE", 
		"DATEPART", 
		"DATEDIFF", 
		"YEAR", 
		"QUARTER", 
		"MONTH", 
		"DAYOFYEAR", 
		"DAY", 
		"WEEK", 
		"WEEKDAY", 
		"HOUR", 
		"MINUTE", 
		"SECOND", 
		"MILLISECOND", 
		"ROUND", 
		"RANGEBEGIN", 
		"RANGEEND", 
		"CASE", 
		"WHEN", 
		"THEN", 
		"ELSE", 
		"END", 
		"SLASH", 
		"AND", 
		"OR", 
		"EQUAL", 
		"NOT_EQUAL", 
		"LESS", 
		"GREATER", 
		"LESS_OR_EQUAL", 
		"GREATER_OR_EQUAL", 
		"MINUS", 
		"DIV", 
		"MOD", 
		"EXP", 
		"INCOMPLETE_REAL", 
		"INCOMPLETE_VARIABLE", 
		"INCOMPLETE_QUOTED_IDENTIFIER", 
		"WHITESPACE", 
		"INCOMPLETE_STRING_LITERAL", 
		"WILDCARD"
	};
	/// <summary>
	/// Token type constants. They are compared against token types from the stream and used to
	/// index tokenNames, so each value must stay in step with its name's position there. Their
	/// order in source does not matter, only their values. Because they are public const, other
	/// assemblies bake these values in when they compile, so changing one means rebuilding every
	/// assembly that reads it.
	/// </summary>
	public const int CAST = 50;
	public const int WEEK = 65;
	public const int RANGEEND = 73;
	public const int MOD = 90;
	public const int CASE = 74;
	public const int COUNT = 45;
	public const int DAY = 64;
	public const int NOT = 35;
	/// <summary>
	/// End of input uses type -1, the runtime's end-of-stream marker. It has no entry in
	/// tokenNames, so it must never be used as an index into that array.
	/// </summary>
	public const int EOF = -1;
	public const int DATEDIFF = 59;
	public const int MONTH = 62;
	public const int RPAREN = 15;
	public const int FULL = 24;
	public const int WEEKDAY = 66;
	public const int GREATER = 85;
	public const int QUARTER = 61;
	public const int EXP = 91;
	public const int NOT_EQUAL = 83;
	public const int LESS = 84;
	public const int INCOMPLETE_STRING_LITERAL = 96;
	public const int SELECT = 7;
	public const int COALESCE = 57;
	public const int SECOND = 69;
	public const int ASC = 30;
	public const int NULL = 40;
	public const int ELSE = 77;
	public const int ON = 18;
	public const int WHITESPACE = 95;
	public const int DAYOFYEAR = 63;
	public const int SEMICOLON = 4;
	public const int INCOMPLETE_VARIABLE = 93;
	public const int REAL = 42;
	public const int GROUP = 26;
	public const int VARIABLE = 44;
	public const int DATEPART = 58;
	public const int OR = 81;
	public const int ROUND = 71;
	public const int FROM = 13;
	public const int END = 78;
	public const int DISTINCT = 8;
	public const int RANGEBEGIN = 72;
	public const int INCOMPLETE_REAL = 92;
	public const int WHERE = 25;
	public const int INNER = 19;
	public const int MILLISECOND = 70;
	public const int YEAR = 60;
	public const int ORDER = 29;
	public const int LIMIT = 32;
	public const int GREATER_OR_EQUAL = 87;
	public const int MAX = 49;
	public const int FLOAT = 53;
	public const int SUM = 46;
	public const int AND = 80;
	public const int ASTERISK = 9;
	public const int LPAREN = 14;
	public const int AS = 11;
	public const int BOOLEAN = 51;
	public const int SLASH = 79;
	public const int IN = 38;
	public const int THEN = 76;
	public const int COMMA = 10;
	public const int IS = 39;
	public const int OFFSET = 34;
	public const int LEFT = 21;
	public const int IDENTIFIER = 12;
	public const int AVG = 47;
	public const int STRING_LITERAL = 43;
	public const int WILDCARD = 97;
	public const int WHEN = 75;
	public const int ALL = 6;
	public const int EQUAL = 82;
	public const int PLUS = 37;
	public const int EXISTS = 41;
	public const int DOT = 17;
	public const int LIKE = 36;
	public const int INTEGER = 54;
	public const int OUTER = 22;
	public const int BY = 27;
	public const int LESS_OR_EQUAL = 86;
	public const int DATETIME = 52;
	public const int RIGHT = 23;
	public const int HAVING = 28;
	public const int MIN = 48;
	public const int MINUS = 88;
	public const int HOUR = 67;
	public const int JOIN = 20;
	public const int UNION = 5;
	public const int INCOMPLETE_QUOTED_IDENTIFIER = 94;
	public const int QUOTED_IDENTIFIER = 16;
	public const int NATURAL = 33;
	public const int DESC = 31;
	public const int DIV = 89;
	public const int MINUTE = 68;
	public const int LONG = 55;
	public const int STRING = 56;

	/// <summary>
	/// Packed form of the DFA49 end-of-token table, which UnpackEncodedString expands when the
	/// static arrays below are built. The same literal is passed inline to DFA49_eot, so a change
	/// here must be mirrored there.
	/// </summary>
	private const string DFA49_eotS = "\r\uFFFF";
	private const string DFA49_eofS = "";
	private const string DFA49_minS = "";
	private const string DFA49_maxS = "";
	private const string DFA49_acceptS = "";
	/// <summary>
	/// Packed form of the DFA49 special-state table. The same literal is unpacked into
	/// DFA49_special below, so the two must be kept identical.
	/// </summary>
	private const string DFA49_specialS = "\r\uFFFF}>";

	/// <summary>
	/// Stack of auto-completion snapshots. GetAutoCompletionState reads the top entry without
	/// removing it, so repeated reads return the same object until something pushes or pops. The
	/// stack starts empty for each parser instance.
	/// </summary>
	private System.Collections.Generic.Stack<AutoCompletionState> autoCompletion = new System.Collections.Generic.Stack<AutoCompletionState>();

	#region Constructor
	
    /// <summary>
    /// Creates a new instance of <see cref="OqlParser"/>.
    /// </summary>   
    /// <param name="input"></param>
	public OqlParser( ITokenStream input )
		: this(input, new RecognizerSharedState()) {
	}

	/// <summary>
	/// Creates a new instance of <see cref="OqlParser"/>
	/// using the specified <paramref name="state"/>
	/// </summary>
	/// <param name="input"></param>
	/// <param name="state"></param>
	public OqlParser(ITokenStream input, RecognizerSharedState state)
		: base(input, state) {
      // Runs after the base constructor, so the token stream and shared state are already attached
      // when the cyclic DFA objects are set up. A parser built through either constructor gets
      // this setup.
      InitializeCyclicDFAs();
	}

    #endregion

	/// <summary>
	/// The runtime uses this array to turn token types into readable names, for example in error
	/// messages. It returns the shared static array, not a copy, so callers must not modify it.
	/// </summary>
	override public string[] TokenNames {
		get { return OqlParser.tokenNames; }
	}

	/// <summary>
	/// Returns a fixed string naming the grammar file; it is descriptive only and plays no part in
	/// matching.
	/// </summary>
	override public string GrammarFileName {
		get { return "C:\\source\\platform\\4-cbd-modeler\\modeler\\Modeler\\Oql\\Parser\\Oql.g"; }
	}


    /// <summary>
    /// Full query text that cursor refers to. It stays null until SetText is called, and while it
    /// is null IsAfter treats every token as lying before the cursor.
    /// </summary>
    private string text;
    /// <summary>
    /// Caret position in text. IsAfter compares it against the cursor offset of a token's end.
    /// </summary>
    private int cursor;
    private OqlQueryContext context;
    /// <summary>
    /// False by default and only ever set to true here. Once EnableAutoCompletion has been called
    /// it stays on for the life of this parser instance.
    /// </summary>
    private bool autoCompletionEnabled;
	private bool inFromClause;

	#region Auto completion

	/// <summary>
	/// Stores the text and caret position that IsAfter measures against. Call it before parsing if
	/// token positions are to be checked against the caret. Calling it again replaces both values.
	/// </summary>
	internal void SetText(string text, int cursor)
	{
		this.text = text;
		this.cursor = cursor;
	}

	/// <summary>
	/// Turns auto-completion mode on for this instance. Nothing in this class turns it back off, so
	/// a new parser is needed for a plain parse.
	/// </summary>
	internal void EnableAutoCompletion()
	{
		this.autoCompletionEnabled = true;
	}

	/// <summary>
	/// Returns the top of the auto-completion stack without popping it. Stack&lt;T&gt;.Peek throws
	/// InvalidOperationException when the stack is empty, so a state must have been pushed before
	/// this is called.
	/// </summary>
	internal AutoCompletionState GetAutoCompletionState()
	{
		return this.autoCompletion.Peek();
	}

	/// <summary>
	/// Rethrows instead of recording the error. Any recognition error routed through here therefore
	/// ends the parse and reaches the caller as the original RecognitionException.
	/// </summary>
	public override void ReportError(RecognitionException e)
	{
		throw e;
	}

	/// <summary>
	/// Tells whether the caret lies strictly past the end of the given token. When there is no
	/// text, no token or no token text, it returns true, so positional checks treat the token as
	/// already passed.
	/// </summary>
	private bool IsAfter(IToken token)
	{
		if (text == null || token == null || token.Text == null)
		{
			return true;
		}
		
		// The range starts at the token's line and at the column just past its last character,
		// with zero length. A token "FROM" at column 7 gives column 11.
		var tokenRange = new TextRange(token.Line, token.CharPositionInLine + token.Text.Length, 0);
        // Converts that line and column into a position in the stored text, so it can be compared
        // directly with cursor.
        int position = tokenRange.ToCursor(text);
		// Strict comparison: if the token ends at position 11, a caret at 11 (touching the token)
		// gives false and a caret at 12 gives true.
		return cursor > position;
	}
	#endregion

	#region DFA
	/// <summary>
	/// Predictor object for decision 49. The static DFA49_* arrays below are shared by every parser
	/// instance, while this field belongs to one instance.
	/// </summary>
	protected OqlParser.DFA49 dfa49;
	/// <summary>
	/// Packed transition rows for DFA49, one string per DFA state. String concatenation only joins
	/// the first row's two halves; it adds no extra state.
	/// </summary>
	private static readonly string[] DFA49_transitionS = {
			"\x3\x5\x5\uFFFF\x1\x1\x1\x2\x1\uFFFF\x1\x4\x1\x6\x1\x7\xF\uFFFF"+
			"\x2\x4\x7\x3\x1\uFFFF",
			"",
			"",
			"",
			""
	};
	
	/// <summary>
	/// Static fields initialise in textual order, so these arrays are unpacked once, before any
	/// parser instance exists.
	/// </summary>
	private static readonly short[] DFA49_eot = DFA.UnpackEncodedString("\r\uFFFF");
	private static readonly short[] DFA49_eof = DFA.UnpackEncodedString("");
	private static readonly char[] DFA49_min = DFA.UnpackEncodedStringToUnsignedChars("");
	private static readonly char[] DFA49_max = DFA.UnpackEncodedStringToUnsignedChars("");
	private static readonly short[] DFA49_accept = DFA.UnpackEncodedString("");
	private static readonly short[] DFA49_special = DFA.UnpackEncodedString("\r\uFFFF}>");
	/// <summary>
	/// Unpacks each transition row with the same decoder as the tables above, giving one short
	/// array per state. DFA49_transitionS must stay declared above this line. If it were moved
	/// below, it would still be null here and Array.ConvertAll would throw ArgumentNullException
	/// during type initialisation.
	/// </summary>
	private static readonly short[][] DFA49_transition = System.Array.ConvertAll(DFA49_transitionS, DFA.UnpackEncodedString);
	#endregion
	#region Follow sets
	/// <summary>
	/// Follow sets: each BitSet holds the token types that may come next after one element of one
	/// rule, and the parser uses them while matching and recovering. Each name reads
	/// FOLLOW_&lt;element&gt;_in_&lt;rule&gt;&lt;position&gt;. "set" as the element means a match
	/// against a group of tokens rather than one token.
	/// </summary>
	public static readonly BitSet FOLLOW_unionQuery_in_oqlQuery81 = new BitSet(new ulong[]{0x10UL, 0x0UL});
	public static readonly BitSet FOLLOW_SEMICOLON_in_oqlQuery84 = new BitSet(new ulong[]{0x0UL, 0x0UL});
	public static readonly BitSet FOLLOW_EOF_in_oqlQuery87 = new BitSet(new ulong[]{0x2UL, 0x0UL});
	/// <summary>
	/// The names for the unionQuery rule record its elements in order: a selectQuery, UNION with
	/// optional ALL, a further selectQuery, then orderByClause, limitClause and offsetClause.
	/// </summary>
	public static readonly BitSet FOLLOW_selectQuery_in_unionQuery120 = new BitSet(new ulong[]{0x20UL, 0x0UL});
	public static readonly BitSet FOLLOW_UNION_in_unionQuery131 = new BitSet(new ulong[]{0xC0UL, 0x0UL});
	public static readonly BitSet FOLLOW_ALL_in_unionQuery133 = new BitSet(new ulong[]{0x80UL, 0x0UL});
	public static readonly BitSet FOLLOW_selectQuery_in_unionQuery140 = new BitSet(new ulong[]{0x20UL, 0x0UL});
	public static readonly BitSet FOLLOW_orderByClause_in_unionQuery152 = new BitSet(new ulong[]{0x20000000UL, 0x0UL});
	public static readonly BitSet FOLLOW_limitClause_in_unionQuery164 = new BitSet(new ulong[]{0x0UL, 0x0UL, 0x0UL, 0x4UL});
	public static readonly BitSet FOLLOW_offsetClause_in_unionQuery174 = new BitSet(new ulong[]{0x0UL, 0x0UL, 0x300UL, 0x4UL});
	/// <summary>
	/// The selectQuery rule refers to selectClause and tableExpression at two different positions
	/// each, so each reference has its own set.
	/// </summary>
	public static readonly BitSet FOLLOW_selectClause_in_selectQuery205 = new BitSet(new ulong[]{0x2000UL, 0x0UL});
	public static readonly BitSet FOLLOW_tableExpression_in_selectQuery212 = new BitSet(new ulong[]{0x2000000UL, 0x0UL});
	public static readonly BitSet FOLLOW_tableExpression_in_selectQuery218 = new BitSet(new ulong[]{0x2000000UL, 0x0UL});
	public static readonly BitSet FOLLOW_selectClause_in_selectQuery227 = new BitSet(new ulong[]{0x2100UL, 0x0UL});
	/// <summary>
	/// The tableExpression rule follows a fromClause with optional whereClause and groupByClause
	/// references.
	/// </summary>
	public static readonly BitSet FOLLOW_fromClause_in_tableExpression248 = new BitSet(new ulong[]{0x6000000UL, 0x0UL});
	public static readonly BitSet FOLLOW_whereClause_in_tableExpression259 = new BitSet(new ulong[]{0x4000000UL, 0x0UL});
	public static readonly BitSet FOLLOW_groupByClause_in_tableExpression271 = new BitSet(new ulong[]{0x2UL, 0x0UL});
	/// <summary>
	/// The selectClause rule covers SELECT, optional DISTINCT, then either ASTERISK or selectColumn
	/// elements separated by COMMA. Each selectColumn is an arithmeticExpr with an optional AS
	/// IDENTIFIER alias.
	/// </summary>
	public static readonly BitSet FOLLOW_SELECT_in_selectClause302 = new BitSet(new ulong[]{0x2900UL, 0x0UL, 0x0UL, 0x2400000UL});
	public static readonly BitSet FOLLOW_DISTINCT_in_selectClause312 = new BitSet(new ulong[]{0x900UL});
	public static readonly BitSet FOLLOW_ASTERISK_in_selectClause326 = new BitSet(new ulong[]{0x2UL, 0x0UL, 0x0UL, 0x4UL});
	public static readonly BitSet FOLLOW_selectColumn_in_selectClause338 = new BitSet(new ulong[]{0x2400UL});
	public static readonly BitSet FOLLOW_COMMA_in_selectClause348 = new BitSet(new ulong[]{0x2800UL, 0x0UL, 0x0UL, 0x2400000UL});
	public static readonly BitSet FOLLOW_selectColumn_in_selectClause354 = new BitSet(new ulong[]{0x2400UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_selectColumn386 = new BitSet(new ulong[]{0x802UL});
	public static readonly BitSet FOLLOW_AS_in_selectColumn395 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_IDENTIFIER_in_selectColumn398 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The fromClause rule matches FROM, then a fromElement followed by join references.
	/// </summary>
	public static readonly BitSet FOLLOW_FROM_in_fromClause433 = new BitSet(new ulong[]{0x5000UL});
	public static readonly BitSet FOLLOW_fromElement_in_fromClause441 = new BitSet(new ulong[]{0x5000UL});
	public static readonly BitSet FOLLOW_join_in_fromClause455 = new BitSet(new ulong[]{0x4DF80002UL});
	/// <summary>
	/// The fromElement rule has two alternatives, a table or a subQuery. Each may take an optional
	/// AS IDENTIFIER alias, which is why AS and IDENTIFIER appear twice.
	/// </summary>
	public static readonly BitSet FOLLOW_table_in_fromElement493 = new BitSet(new ulong[]{0x802UL});
	public static readonly BitSet FOLLOW_AS_in_fromElement503 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_IDENTIFIER_in_fromElement510 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_subQuery_in_fromElement521 = new BitSet(new ulong[]{0x802UL});
	public static readonly BitSet FOLLOW_AS_in_fromElement531 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_IDENTIFIER_in_fromElement538 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// A table is a single pathIdentifier.
	/// </summary>
	public static readonly BitSet FOLLOW_pathIdentifier_in_table569 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The subQuery rule is either a parenthesised unionQuery or an oqlQueryCall. The call form
	/// matches two token sets separated by DOT, then a parenthesised, comma-separated list of
	/// arithmeticExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_LPAREN_in_subQuery594 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_unionQuery_in_subQuery596 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_subQuery599 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_oqlQueryCall_in_subQuery606 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_set_in_oqlQueryCall635 = new BitSet(new ulong[]{0x20000UL});
	public static readonly BitSet FOLLOW_DOT_in_oqlQueryCall645 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_set_in_oqlQueryCall651 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_oqlQueryCall661 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_oqlQueryCall678 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_COMMA_in_oqlQueryCall688 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_oqlQueryCall694 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_RPAREN_in_oqlQueryCall709 = new BitSet(new ulong[]{0x4UL});
	/// <summary>
	/// The join rule covers a comma-separated fromElement and a joinType, fromElement, ON expr
	/// sequence.
	/// </summary>
	public static readonly BitSet FOLLOW_COMMA_in_join736 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_fromElement_in_join748 = new BitSet(new ulong[]{0x4000000UL});
	public static readonly BitSet FOLLOW_joinType_in_join758 = new BitSet(new ulong[]{0x1000UL});
	public static readonly BitSet FOLLOW_fromElement_in_join770 = new BitSet(new ulong[]{0x40000UL});
	public static readonly BitSet FOLLOW_ON_in_join784 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_join794 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The joinType alternatives are INNER JOIN, and LEFT, RIGHT or FULL, each with optional OUTER
	/// before JOIN.
	/// </summary>
	public static readonly BitSet FOLLOW_INNER_in_joinType820 = new BitSet(new ulong[]{0x100000UL});
	public static readonly BitSet FOLLOW_JOIN_in_joinType823 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_LEFT_in_joinType832 = new BitSet(new ulong[]{0x500000UL});
	public static readonly BitSet FOLLOW_OUTER_in_joinType834 = new BitSet(new ulong[]{0x100000UL});
	public static readonly BitSet FOLLOW_JOIN_in_joinType837 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_RIGHT_in_joinType844 = new BitSet(new ulong[]{0x500000UL});
	public static readonly BitSet FOLLOW_OUTER_in_joinType846 = new BitSet(new ulong[]{0x100000UL});
	public static readonly BitSet FOLLOW_JOIN_in_joinType849 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_FULL_in_joinType856 = new BitSet(new ulong[]{0x500000UL});
	public static readonly BitSet FOLLOW_OUTER_in_joinType858 = new BitSet(new ulong[]{0x100000UL});
	public static readonly BitSet FOLLOW_JOIN_in_joinType861 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The whereClause rule is WHERE followed by one expr.
	/// </summary>
	public static readonly BitSet FOLLOW_WHERE_in_whereClause888 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_expr_in_whereClause896 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The groupByClause rule matches GROUP BY with comma-separated arithmeticExpr elements, then
	/// an optional havingClause. The havingClause is HAVING followed by one expr.
	/// </summary>
	public static readonly BitSet FOLLOW_GROUP_in_groupByClause925 = new BitSet(new ulong[]{0x8000000UL});
	public static readonly BitSet FOLLOW_BY_in_groupByClause927 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_groupByClause939 = new BitSet(new ulong[]{0x10000402UL});
	public static readonly BitSet FOLLOW_COMMA_in_groupByClause948 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_groupByClause954 = new BitSet(new ulong[]{0x10000402UL});
	public static readonly BitSet FOLLOW_havingClause_in_groupByClause966 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_HAVING_in_havingClause994 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_havingClause1002 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The orderByClause rule matches ORDER BY with comma-separated orderByElement entries. Each
	/// entry is a columnExpr with an optional orderByType, which is ASC or DESC.
	/// </summary>
	public static readonly BitSet FOLLOW_ORDER_in_orderByClause1030 = new BitSet(new ulong[]{0x8000000UL});
	public static readonly BitSet FOLLOW_BY_in_orderByClause1032 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_orderByElement_in_orderByClause1044 = new BitSet(new ulong[]{0x10000402UL});
	public static readonly BitSet FOLLOW_COMMA_in_orderByClause1053 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_orderByElement_in_orderByClause1059 = new BitSet(new ulong[]{0x10000402UL});
	public static readonly BitSet FOLLOW_columnExpr_in_orderByElement1087 = new BitSet(new ulong[]{0xC0000002UL});
	public static readonly BitSet FOLLOW_orderByType_in_orderByElement1096 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_ASC_in_orderByType1116 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_DESC_in_orderByType1124 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// LIMIT and OFFSET each take a single NATURAL token, not a general expression.
	/// </summary>
	public static readonly BitSet FOLLOW_LIMIT_in_limitClause1142 = new BitSet(new ulong[]{0x0UL, 0x0UL, 0x0UL, 0x4UL});
	public static readonly BitSet FOLLOW_NATURAL_in_limitClause1144 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_OFFSET_in_offsetClause1159 = new BitSet(new ulong[]{0x0UL, 0x0UL, 0x0UL, 0x4UL});
	public static readonly BitSet FOLLOW_NATURAL_in_offsetClause1161 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The names record how the expression rules nest: expr refers to andOrExpr, then notExpr,
	/// predicateExpr, comparisonExpr, arithmeticExpr, unaryExpr and finally primaryExpr. Because of
	/// this nesting, an operator matched in an outer rule groups around the results of the inner
	/// rules.
	/// </summary>
	public static readonly BitSet FOLLOW_andOrExpr_in_expr1192 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The andOrExpr rule repeats notExpr operands joined by andOrOperator, which is matched as a
	/// token set.
	/// </summary>
	public static readonly BitSet FOLLOW_notExpr_in_andOrExpr1221 = new BitSet(new ulong[]{0x2UL, 0x0UL, 0x0UL, 0x0UL, 0x3UL});
	public static readonly BitSet FOLLOW_andOrOperator_in_andOrExpr1234 = new BitSet(new ulong[]{0xA52000UL});
	public static readonly BitSet FOLLOW_notExpr_in_andOrExpr1240 = new BitSet(new ulong[]{0x2UL, 0x0UL, 0x0UL, 0x0UL, 0x3UL});
	/// <summary>
	/// The notExpr rule has an optional NOT before a predicateExpr. The predicateExpr rule chooses
	/// among comparisonExpr, likeClause, inClause, isNullClause and existsExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_NOT_in_notExpr1276 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_predicateExpr_in_notExpr1289 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_comparisonExpr_in_predicateExpr1320 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_likeClause_in_predicateExpr1336 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_inClause_in_predicateExpr1350 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_isNullClause_in_predicateExpr1364 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_existsExpr_in_predicateExpr1382 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The likeClause rule allows NOT before LIKE. Its pattern is one literalOrVariableExpr, or
	/// several joined with PLUS.
	/// </summary>
	public static readonly BitSet FOLLOW_NOT_in_likeClause1404 = new BitSet(new ulong[]{0x1000000000UL});
	public static readonly BitSet FOLLOW_LIKE_in_likeClause1411 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_likePattern_in_likeClause1413 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_literalOrVariableExpr_in_likePattern1439 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_PLUS_in_likePattern1447 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_literalOrVariableExpr_in_likePattern1453 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The inClause rule allows NOT before IN. Its operand is a subQuery, a parenthesised
	/// comma-separated list of literalOrVariableExpr, or a lone variableExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_NOT_in_inClause1477 = new BitSet(new ulong[]{0x4000000000UL});
	public static readonly BitSet FOLLOW_IN_in_inClause1484 = new BitSet(new ulong[]{0x6000UL});
	public static readonly BitSet FOLLOW_subQuery_in_inClause1493 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_LPAREN_in_inClause1502 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_literalOrVariableExpr_in_inClause1511 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_COMMA_in_inClause1520 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_literalOrVariableExpr_in_inClause1526 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_RPAREN_in_inClause1536 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_variableExpr_in_inClause1542 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The isNullClause rule matches IS, optional NOT, then NULL. The existsExpr rule matches
	/// EXISTS followed by a subQuery.
	/// </summary>
	public static readonly BitSet FOLLOW_IS_in_isNullClause1565 = new BitSet(new ulong[]{0x4100000000UL});
	public static readonly BitSet FOLLOW_NOT_in_isNullClause1569 = new BitSet(new ulong[]{0x100000000UL});
	public static readonly BitSet FOLLOW_NULL_in_isNullClause1576 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_EXISTS_in_existsExpr1593 = new BitSet(new ulong[]{0x6000UL});
	public static readonly BitSet FOLLOW_subQuery_in_existsExpr1595 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The comparisonExpr rule is an arithmeticExpr, optionally followed by comparisonOperator and
	/// a second arithmeticExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_arithmeticExpr_in_comparisonExpr1625 = new BitSet(new ulong[]{0x20F000UL});
	public static readonly BitSet FOLLOW_comparisonOperator_in_comparisonExpr1641 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_comparisonExpr1655 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The arithmeticExpr rule has one unaryExpr, optionally followed by an arithmeticOperator and
	/// another unaryExpr. The unaryExpr rule has an optional unaryOperator before a primaryExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_unaryExpr_in_arithmeticExpr1692 = new BitSet(new ulong[]{0xE00000000UL});
	public static readonly BitSet FOLLOW_arithmeticOperator_in_arithmeticExpr1705 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_unaryExpr_in_arithmeticExpr1711 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_unaryOperator_in_unaryExpr1750 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_primaryExpr_in_unaryExpr1763 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// Alternatives of the primaryExpr rule, in order: literal or variable, column, aggregate,
	/// function call, subQuery, caseExpr, or a parenthesised expr.
	/// </summary>
	public static readonly BitSet FOLLOW_literalOrVariableExpr_in_primaryExpr1790 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_columnExpr_in_primaryExpr1798 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_aggregateColumn_in_primaryExpr1808 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_functionCall_in_primaryExpr1817 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_subQuery_in_primaryExpr1827 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_caseExpr_in_primaryExpr1838 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_LPAREN_in_primaryExpr1849 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_primaryExpr1851 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_primaryExpr1854 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_literalExpr_in_literalOrVariableExpr1876 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_variableExpr_in_literalOrVariableExpr1887 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The literalExpr rule accepts NATURAL, REAL, NULL and STRING_LITERAL. The variableExpr rule
	/// accepts a single VARIABLE token.
	/// </summary>
	public static readonly BitSet FOLLOW_NATURAL_in_literalExpr1912 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_REAL_in_literalExpr1925 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_NULL_in_literalExpr1938 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_STRING_LITERAL_in_literalExpr1951 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_VARIABLE_in_variableExpr1977 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_pathIdentifier_in_columnExpr2001 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The aggregateColumn rule has a separate COUNT ( ASTERISK ) alternative. Its general form is
	/// aggregateFunction ( optional DISTINCT, arithmeticExpr ), where aggregateFunction is SUM,
	/// COUNT, AVG, MIN or MAX.
	/// </summary>
	public static readonly BitSet FOLLOW_COUNT_in_aggregateColumn2026 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_aggregateColumn2028 = new BitSet(new ulong[]{0x900UL});
	public static readonly BitSet FOLLOW_ASTERISK_in_aggregateColumn2030 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_aggregateColumn2032 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_aggregateFunction_in_aggregateColumn2039 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_aggregateColumn2041 = new BitSet(new ulong[]{0x252100UL});
	public static readonly BitSet FOLLOW_DISTINCT_in_aggregateColumn2043 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_arithmeticExpr_in_aggregateColumn2046 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_aggregateColumn2049 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_SUM_in_aggregateFunction2068 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_COUNT_in_aggregateFunction2076 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_AVG_in_aggregateFunction2083 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_MIN_in_aggregateFunction2091 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_MAX_in_aggregateFunction2099 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The alternatives of the functionCall rule are named in order: cast, coalesce, dateDiff,
	/// datePart, round, range, and a generic functionCallExpr.
	/// </summary>
	public static readonly BitSet FOLLOW_castExpr_in_functionCall2125 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_coalesceExpr_in_functionCall2135 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_dateDiffExpr_in_functionCall2144 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_datePartExpr_in_functionCall2153 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_roundExpr_in_functionCall2162 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_rangeExpr_in_functionCall2173 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_functionCallExpr_in_functionCall2184 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The castExpr rule matches CAST ( expr AS dataType ). The dataType is one of BOOLEAN,
	/// DATETIME, FLOAT, INTEGER, LONG or STRING.
	/// </summary>
	public static readonly BitSet FOLLOW_CAST_in_castExpr2209 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_castExpr2211 = new BitSet(new ulong[]{0x252000UL});
	public static readonly BitSet FOLLOW_expr_in_castExpr2213 = new BitSet(new ulong[]{0x800UL});
	public static readonly BitSet FOLLOW_AS_in_castExpr2216 = new BitSet(new ulong[]{0x255UL});
	public static readonly BitSet FOLLOW_dataType_in_castExpr2224 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_castExpr2232 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_BOOLEAN_in_dataType2249 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_DATETIME_in_dataType2257 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_FLOAT_in_dataType2264 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_INTEGER_in_dataType2272 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_LONG_in_dataType2280 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_STRING_in_dataType2288 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The coalesceExpr rule matches COALESCE followed by a parenthesised, comma-separated list of
	/// expr.
	/// </summary>
	public static readonly BitSet FOLLOW_COALESCE_in_coalesceExpr2313 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_coalesceExpr2315 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_coalesceExpr2321 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_COMMA_in_coalesceExpr2330 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_coalesceExpr2336 = new BitSet(new ulong[]{0x8400UL});
	public static readonly BitSet FOLLOW_RPAREN_in_coalesceExpr2344 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The datePartExpr rule matches DATEPART ( datePartType, expr ). The dateDiffExpr rule matches
	/// DATEDIFF ( datePartType, expr, expr ).
	/// </summary>
	public static readonly BitSet FOLLOW_DATEPART_in_datePartExpr2367 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_datePartExpr2369 = new BitSet(new ulong[]{0xFE7800000000000UL});
	public static readonly BitSet FOLLOW_datePartType_in_datePartExpr2377 = new BitSet(new ulong[]{0x400UL});
	public static readonly BitSet FOLLOW_COMMA_in_datePartExpr2385 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_datePartExpr2387 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_datePartExpr2390 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_DATEDIFF_in_dateDiffExpr2414 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_dateDiffExpr2416 = new BitSet(new ulong[]{0xFE7800000000000UL});
	public static readonly BitSet FOLLOW_datePartType_in_dateDiffExpr2424 = new BitSet(new ulong[]{0x400UL});
	public static readonly BitSet FOLLOW_COMMA_in_dateDiffExpr2432 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_expr_in_dateDiffExpr2438 = new BitSet(new ulong[]{0x400UL});
	public static readonly BitSet FOLLOW_COMMA_in_dateDiffExpr2441 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_expr_in_dateDiffExpr2447 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_dateDiffExpr2450 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The datePartType rule accepts eleven units, from YEAR down to MILLISECOND, each as its own
	/// alternative.
	/// </summary>
	public static readonly BitSet FOLLOW_YEAR_in_datePartType2467 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_QUARTER_in_datePartType2476 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_MONTH_in_datePartType2485 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_DAYOFYEAR_in_datePartType2494 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_DAY_in_datePartType2502 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_WEEK_in_datePartType2512 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_WEEKDAY_in_datePartType2521 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_HOUR_in_datePartType2530 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_MINUTE_in_datePartType2539 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_SECOND_in_datePartType2548 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_MILLISECOND_in_datePartType2557 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The roundExpr rule matches ROUND ( expr, NATURAL ), so the precision must be a NATURAL
	/// token.
	/// </summary>
	public static readonly BitSet FOLLOW_ROUND_in_roundExpr2582 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_roundExpr2584 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_expr_in_roundExpr2586 = new BitSet(new ulong[]{0x400UL});
	public static readonly BitSet FOLLOW_COMMA_in_roundExpr2589 = new BitSet(new ulong[]{0x1UL, 0x0UL, 0x0UL, 0x4UL});
	public static readonly BitSet FOLLOW_NATURAL_in_roundExpr2591 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_roundExpr2593 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The rangeExpr rule starts with a token set, then takes a parenthesised variableExpr. The
	/// functionCallExpr rule is an IDENTIFIER followed by a parenthesised expr.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_rangeExpr2621 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_rangeExpr2631 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_variableExpr_in_rangeExpr2633 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_rangeExpr2635 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_IDENTIFIER_in_functionCallExpr2663 = new BitSet(new ulong[]{0x4000UL});
	public static readonly BitSet FOLLOW_LPAREN_in_functionCallExpr2665 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_functionCallExpr2667 = new BitSet(new ulong[]{0x8000UL});
	public static readonly BitSet FOLLOW_RPAREN_in_functionCallExpr2670 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The caseExpr rule is CASE, an optional expr, repeated WHEN expr THEN expr pairs, an optional
	/// ELSE expr, and then END.
	/// </summary>
	public static readonly BitSet FOLLOW_CASE_in_caseExpr2698 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_expr_in_caseExpr2706 = new BitSet(new ulong[]{0x200000UL, 0x0UL, 0x0UL, 0x2000000UL});
	public static readonly BitSet FOLLOW_WHEN_in_caseExpr2721 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_caseExpr2735 = new BitSet(new ulong[]{0x400000UL});
	public static readonly BitSet FOLLOW_THEN_in_caseExpr2746 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_caseExpr2752 = new BitSet(new ulong[]{0x400200UL});
	public static readonly BitSet FOLLOW_ELSE_in_caseExpr2766 = new BitSet(new ulong[]{0x252000UL, 0x0UL, 0x0UL, 0x3000000UL});
	public static readonly BitSet FOLLOW_expr_in_caseExpr2772 = new BitSet(new ulong[]{0x200000UL});
	public static readonly BitSet FOLLOW_END_in_caseExpr2782 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The pathIdentifier rule starts with a token set and continues through pathIdentifierPart
	/// references. Each part matches token sets and may end in another part, ASTERISK or EOF.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_pathIdentifier2811 = new BitSet(new ulong[]{0x1020000UL});
	public static readonly BitSet FOLLOW_pathIdentifierPart_in_pathIdentifier2827 = new BitSet(new ulong[]{0x1020000UL});
	public static readonly BitSet FOLLOW_set_in_pathIdentifierPart2848 = new BitSet(new ulong[]{0x80000000000070FEUL, 0xFFFFFFFFFFFFFFF0UL, 0x400UL, 0x1FFF3UL});
	public static readonly BitSet FOLLOW_set_in_pathIdentifierPart2873 = new BitSet(new ulong[]{0xD0000UL});
	public static readonly BitSet FOLLOW_pathIdentifierPart_in_pathIdentifierPart2893 = new BitSet(new ulong[]{0xD0000UL});
	public static readonly BitSet FOLLOW_ASTERISK_in_pathIdentifierPart2903 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_EOF_in_pathIdentifierPart2914 = new BitSet(new ulong[]{0x2UL});
	/// <summary>
	/// The four operator rules are each a single token-set match; the 0 suffix marks a position of
	/// zero rather than a point in a sequence.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_andOrOperator0 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_set_in_comparisonOperator0 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_set_in_arithmeticOperator0 = new BitSet(new ulong[]{0x2UL});
	public static readonly BitSet FOLLOW_set_in_unaryOperator0 = new BitSet(new ulong[]{0x2UL});
	#endregion
}
}
