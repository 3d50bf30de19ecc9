/*
 * Splits SQL-like query text into tokens on top of the ANTLR runtime's Lexer base. Each public
 * m-method matches one token kind and then writes its type and channel into the shared recognizer
 * state, and mTokens runs the one method that dfa7 picks. DFA7.Predict picks it by running
 * candidate rules on the text ahead and rewinding after each run. It keeps the longest match, and
 * the earlier rule wins a tie; its per-first-character cache is static and shared by every lexer
 * instance. Whitespace goes to the hidden channel, and unfinished forms such as a lone '$', an
 * unclosed quote or a number ending in '.' get token types of their own, so unfinished text still
 * lexes.
 */
namespace Zenranix.Modeler.Oql {
	using Antlr.Runtime;

	
	public class OqlLexer : Lexer {
		/// <summary>
		/// Token type numbers, one for each rule of Tokens plus EOF; each m-method copies its
		/// number into state.type, so two rules that shared a value would produce tokens that their
		/// Type could not tell apart.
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
		/// EOF is -1, the value LA returns past the last character; every character test below
		/// accepts only ranges that leave it out, which is what ends loops such as the one in
		/// mINCOMPLETE_STRING_LITERAL at the end of the input.
		/// </summary>
		public const int EOF = -1;
		public const int DATEDIFF = 59;
		public const int MONTH = 62;
		public const int RPAREN = 15;
		public const int FULL = 24;
		public const int STRING_LITERAL = 43;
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
		public const int DAYOFYEAR = 63;
		public const int WHITESPACE = 95;
		public const int SEMICOLON = 4;
		public const int INCOMPLETE_VARIABLE = 93;
		public const int REAL = 42;
		public const int GROUP = 26;
		public const int VARIABLE = 44;
		public const int DATEPART = 58;
		public const int OR = 81;
		public const int ROUND = 71;
		public const int END = 78;
		public const int FROM = 13;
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
		public const int WILDCARD = 97;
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
		public const int WHEN = 75;
		public const int INCOMPLETE_QUOTED_IDENTIFIER = 94;
		public const int QUOTED_IDENTIFIER = 16;
		public const int NATURAL = 33;
		public const int DIV = 89;
		public const int DESC = 31;
		public const int MINUTE = 68;
		public const int LONG = 55;
		public const int STRING = 56;
		/// <summary>
		/// Packed table strings; they are unpacked once into the static DFA7_ arrays declared after
		/// DFA7_transitionS, and the DFA7 constructor hands those arrays to its base class.
		/// </summary>
		private const string DFA7_eotS = "";
		private const string DFA7_eofS = "\u016d\uffff";
		private const string DFA7_minS = "";
		private const string DFA7_maxS = "";
		private const string DFA7_acceptS = "";
		private const string DFA7_specialS = "";
		/// <summary>
		/// Created by InitializeCyclicDFAs and used first by every mTokens call, so a constructor
		/// that left out that call would fail with a null reference on the first token.
		/// </summary>
		protected OqlLexer.DFA7 dfa7;
		/// <summary>
		/// Creates only dfa7; no input stream is handed to the base class here.
		/// </summary>
		public OqlLexer() {
			this.InitializeCyclicDFAs();
		}
		/// <summary>
		/// Passes null as the shared state, leaving it to the base constructor.
		/// </summary>
		public OqlLexer(ICharStream input) : 
				this(input, null) {
		}
		/// <summary>
		/// InitializeCyclicDFAs has to run in every constructor, because dfa7 is created nowhere
		/// else.
		/// </summary>
		public OqlLexer(ICharStream input, RecognizerSharedState state) : 
				base(input, state) {
			this.InitializeCyclicDFAs();
		}
		
		public override string GrammarFileName {
			get {
				return "C:\\source\\platform\\4-cbd-modeler\\modeler\\Modeler\\Oql\\Parser\\Oql.g";
			}
		}

		// The end of the text as a token without text, which the callers take as an error of no
		// characters (OqlQuery.FromString); it keeps its place in the text.
		public override IToken GetEndOfFileToken() {
			// StopIndex is set one below StartIndex, which gives a span of zero characters: at
			// CharIndex 10 the token covers 10 to 9.
			return new CommonToken(TokenTypes.EndOfFile) {
				Line = Line, CharPositionInLine = CharPositionInLine, StartIndex = CharIndex, StopIndex = CharIndex - 1
			};
		}
		/// <summary>
		/// Match compares character by character and is case-sensitive, so "select" fails on its
		/// first character here and lexes as IDENTIFIER instead; every keyword rule below matches
		/// an upper-case literal in the same way.
		/// </summary>
		public void mSELECT() {
			// _type and _channel reach state only after Match succeeds, so a rule that throws
			// leaves state.type and state.channel as they were.
			int _type = OqlLexer.SELECT;
			int _channel = 0;
			this.Match("SELECT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDISTINCT() {
			int _type = OqlLexer.DISTINCT;
			int _channel = 0;
			this.Match("DISTINCT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mFROM() {
			int _type = OqlLexer.FROM;
			int _channel = 0;
			this.Match("FROM");
			state.type = _type;
			state.channel = _channel;
		}
		public void mJOIN() {
			int _type = OqlLexer.JOIN;
			int _channel = 0;
			this.Match("JOIN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mWHERE() {
			int _type = OqlLexer.WHERE;
			int _channel = 0;
			this.Match("WHERE");
			state.type = _type;
			state.channel = _channel;
		}
		public void mGROUP() {
			int _type = OqlLexer.GROUP;
			int _channel = 0;
			this.Match("GROUP");
			state.type = _type;
			state.channel = _channel;
		}
		public void mBY() {
			int _type = OqlLexer.BY;
			int _channel = 0;
			this.Match("BY");
			state.type = _type;
			state.channel = _channel;
		}
		public void mHAVING() {
			int _type = OqlLexer.HAVING;
			int _channel = 0;
			this.Match("HAVING");
			state.type = _type;
			state.channel = _channel;
		}
		public void mUNION() {
			int _type = OqlLexer.UNION;
			int _channel = 0;
			this.Match("UNION");
			state.type = _type;
			state.channel = _channel;
		}
		public void mALL() {
			int _type = OqlLexer.ALL;
			int _channel = 0;
			this.Match("ALL");
			state.type = _type;
			state.channel = _channel;
		}
		public void mAS() {
			int _type = OqlLexer.AS;
			int _channel = 0;
			this.Match("AS");
			state.type = _type;
			state.channel = _channel;
		}
		public void mON() {
			int _type = OqlLexer.ON;
			int _channel = 0;
			this.Match("ON");
			state.type = _type;
			state.channel = _channel;
		}
		public void mNOT() {
			int _type = OqlLexer.NOT;
			int _channel = 0;
			this.Match("NOT");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "INNER", IN matches 2 characters, INTEGER fails at the second N after 2, and both
		/// this rule and IDENTIFIER match 5; the tie goes to INNER because it is alternative 14 and
		/// IDENTIFIER is 86.
		/// </summary>
		public void mINNER() {
			int _type = OqlLexer.INNER;
			int _channel = 0;
			this.Match("INNER");
			state.type = _type;
			state.channel = _channel;
		}
		public void mOUTER() {
			int _type = OqlLexer.OUTER;
			int _channel = 0;
			this.Match("OUTER");
			state.type = _type;
			state.channel = _channel;
		}
		public void mLEFT() {
			int _type = OqlLexer.LEFT;
			int _channel = 0;
			this.Match("LEFT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mRIGHT() {
			int _type = OqlLexer.RIGHT;
			int _channel = 0;
			this.Match("RIGHT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mFULL() {
			int _type = OqlLexer.FULL;
			int _channel = 0;
			this.Match("FULL");
			state.type = _type;
			state.channel = _channel;
		}
		public void mORDER() {
			int _type = OqlLexer.ORDER;
			int _channel = 0;
			this.Match("ORDER");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "ASC", AS matches 2 characters and this rule 3, so ASC wins; on "ASCII", IDENTIFIER
		/// matches 5 and beats both.
		/// </summary>
		public void mASC() {
			int _type = OqlLexer.ASC;
			int _channel = 0;
			this.Match("ASC");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDESC() {
			int _type = OqlLexer.DESC;
			int _channel = 0;
			this.Match("DESC");
			state.type = _type;
			state.channel = _channel;
		}
		public void mLIMIT() {
			int _type = OqlLexer.LIMIT;
			int _channel = 0;
			this.Match("LIMIT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mOFFSET() {
			int _type = OqlLexer.OFFSET;
			int _channel = 0;
			this.Match("OFFSET");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// A single '=' (character code 61); no rule matches "==", so that text lexes as two EQUAL
		/// tokens.
		/// </summary>
		public void mEQUAL() {
			int _type = OqlLexer.EQUAL;
			int _channel = 0;
			this.Match(61);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// A '!' that is not followed by '=' makes this rule fail on the second character, so it
		/// stays in the cache for '!', and the lone '!' is taken by WILDCARD.
		/// </summary>
		public void mNOT_EQUAL() {
			int _type = OqlLexer.NOT_EQUAL;
			int _channel = 0;
			this.Match("!=");
			state.type = _type;
			state.channel = _channel;
		}
		public void mLESS() {
			int _type = OqlLexer.LESS;
			int _channel = 0;
			this.Match(60);
			state.type = _type;
			state.channel = _channel;
		}
		public void mGREATER() {
			int _type = OqlLexer.GREATER;
			int _channel = 0;
			this.Match(62);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "&lt;=", LESS matches 1 character and this rule 2, so the longest match gives a
		/// single LESS_OR_EQUAL token; "&lt;&gt;" gives LESS and then GREATER, since no rule
		/// matches it whole.
		/// </summary>
		public void mLESS_OR_EQUAL() {
			int _type = OqlLexer.LESS_OR_EQUAL;
			int _channel = 0;
			this.Match("<=");
			state.type = _type;
			state.channel = _channel;
		}
		public void mGREATER_OR_EQUAL() {
			int _type = OqlLexer.GREATER_OR_EQUAL;
			int _channel = 0;
			this.Match(">=");
			state.type = _type;
			state.channel = _channel;
		}
		public void mLIKE() {
			int _type = OqlLexer.LIKE;
			int _channel = 0;
			this.Match("LIKE");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "INDEX", IDENTIFIER matches 5 characters against this rule's 2 and wins, so a keyword
		/// is recognised only when the next character cannot continue an identifier.
		/// </summary>
		public void mIN() {
			int _type = OqlLexer.IN;
			int _channel = 0;
			this.Match("IN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mIS() {
			int _type = OqlLexer.IS;
			int _channel = 0;
			this.Match("IS");
			state.type = _type;
			state.channel = _channel;
		}
		public void mEXISTS() {
			int _type = OqlLexer.EXISTS;
			int _channel = 0;
			this.Match("EXISTS");
			state.type = _type;
			state.channel = _channel;
		}
		public void mCASE() {
			int _type = OqlLexer.CASE;
			int _channel = 0;
			this.Match("CASE");
			state.type = _type;
			state.channel = _channel;
		}
		public void mWHEN() {
			int _type = OqlLexer.WHEN;
			int _channel = 0;
			this.Match("WHEN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mTHEN() {
			int _type = OqlLexer.THEN;
			int _channel = 0;
			this.Match("THEN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mELSE() {
			int _type = OqlLexer.ELSE;
			int _channel = 0;
			this.Match("ELSE");
			state.type = _type;
			state.channel = _channel;
		}
		public void mEND() {
			int _type = OqlLexer.END;
			int _channel = 0;
			this.Match("END");
			state.type = _type;
			state.channel = _channel;
		}
		public void mASTERISK() {
			int _type = OqlLexer.ASTERISK;
			int _channel = 0;
			this.Match(42);
			state.type = _type;
			state.channel = _channel;
		}
		public void mLPAREN() {
			int _type = OqlLexer.LPAREN;
			int _channel = 0;
			this.Match(40);
			state.type = _type;
			state.channel = _channel;
		}
		public void mRPAREN() {
			int _type = OqlLexer.RPAREN;
			int _channel = 0;
			this.Match(41);
			state.type = _type;
			state.channel = _channel;
		}
		public void mPLUS() {
			int _type = OqlLexer.PLUS;
			int _channel = 0;
			this.Match(43);
			state.type = _type;
			state.channel = _channel;
		}
		public void mMINUS() {
			int _type = OqlLexer.MINUS;
			int _channel = 0;
			this.Match(45);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Matches the colon (code 58), not '/'; '/' is matched by mSLASH and gets a separate token
		/// type.
		/// </summary>
		public void mDIV() {
			int _type = OqlLexer.DIV;
			int _channel = 0;
			this.Match(58);
			state.type = _type;
			state.channel = _channel;
		}
		public void mMOD() {
			int _type = OqlLexer.MOD;
			int _channel = 0;
			this.Match(37);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Matches '^' (code 94); '%' (code 37) goes to mMOD above.
		/// </summary>
		public void mEXP() {
			int _type = OqlLexer.EXP;
			int _channel = 0;
			this.Match(94);
			state.type = _type;
			state.channel = _channel;
		}
		public void mAND() {
			int _type = OqlLexer.AND;
			int _channel = 0;
			this.Match("AND");
			state.type = _type;
			state.channel = _channel;
		}
		public void mOR() {
			int _type = OqlLexer.OR;
			int _channel = 0;
			this.Match("OR");
			state.type = _type;
			state.channel = _channel;
		}
		public void mNULL() {
			int _type = OqlLexer.NULL;
			int _channel = 0;
			this.Match("NULL");
			state.type = _type;
			state.channel = _channel;
		}
		public void mSUM() {
			int _type = OqlLexer.SUM;
			int _channel = 0;
			this.Match("SUM");
			state.type = _type;
			state.channel = _channel;
		}
		public void mCOUNT() {
			int _type = OqlLexer.COUNT;
			int _channel = 0;
			this.Match("COUNT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mAVG() {
			int _type = OqlLexer.AVG;
			int _channel = 0;
			this.Match("AVG");
			state.type = _type;
			state.channel = _channel;
		}
		public void mMIN() {
			int _type = OqlLexer.MIN;
			int _channel = 0;
			this.Match("MIN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mMAX() {
			int _type = OqlLexer.MAX;
			int _channel = 0;
			this.Match("MAX");
			state.type = _type;
			state.channel = _channel;
		}
		public void mCAST() {
			int _type = OqlLexer.CAST;
			int _channel = 0;
			this.Match("CAST");
			state.type = _type;
			state.channel = _channel;
		}
		public void mCOALESCE() {
			int _type = OqlLexer.COALESCE;
			int _channel = 0;
			this.Match("COALESCE");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDATEDIFF() {
			int _type = OqlLexer.DATEDIFF;
			int _channel = 0;
			this.Match("DATEDIFF");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDATEPART() {
			int _type = OqlLexer.DATEPART;
			int _channel = 0;
			this.Match("DATEPART");
			state.type = _type;
			state.channel = _channel;
		}
		public void mROUND() {
			int _type = OqlLexer.ROUND;
			int _channel = 0;
			this.Match("ROUND");
			state.type = _type;
			state.channel = _channel;
		}
		public void mRANGEBEGIN() {
			int _type = OqlLexer.RANGEBEGIN;
			int _channel = 0;
			this.Match("RANGEBEGIN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mRANGEEND() {
			int _type = OqlLexer.RANGEEND;
			int _channel = 0;
			this.Match("RANGEEND");
			state.type = _type;
			state.channel = _channel;
		}
		public void mBOOLEAN() {
			int _type = OqlLexer.BOOLEAN;
			int _channel = 0;
			this.Match("BOOLEAN");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDATETIME() {
			int _type = OqlLexer.DATETIME;
			int _channel = 0;
			this.Match("DATETIME");
			state.type = _type;
			state.channel = _channel;
		}
		public void mFLOAT() {
			int _type = OqlLexer.FLOAT;
			int _channel = 0;
			this.Match("FLOAT");
			state.type = _type;
			state.channel = _channel;
		}
		public void mINTEGER() {
			int _type = OqlLexer.INTEGER;
			int _channel = 0;
			this.Match("INTEGER");
			state.type = _type;
			state.channel = _channel;
		}
		public void mLONG() {
			int _type = OqlLexer.LONG;
			int _channel = 0;
			this.Match("LONG");
			state.type = _type;
			state.channel = _channel;
		}
		public void mSTRING() {
			int _type = OqlLexer.STRING;
			int _channel = 0;
			this.Match("STRING");
			state.type = _type;
			state.channel = _channel;
		}
		public void mYEAR() {
			int _type = OqlLexer.YEAR;
			int _channel = 0;
			this.Match("YEAR");
			state.type = _type;
			state.channel = _channel;
		}
		public void mQUARTER() {
			int _type = OqlLexer.QUARTER;
			int _channel = 0;
			this.Match("QUARTER");
			state.type = _type;
			state.channel = _channel;
		}
		public void mMONTH() {
			int _type = OqlLexer.MONTH;
			int _channel = 0;
			this.Match("MONTH");
			state.type = _type;
			state.channel = _channel;
		}
		public void mDAYOFYEAR() {
			int _type = OqlLexer.DAYOFYEAR;
			int _channel = 0;
			this.Match("DAYOFYEAR");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "DAYOFYEAR", this rule matches 3 characters, while DAYOFYEAR and IDENTIFIER each
		/// match 9; DAYOFYEAR is alternative 71 and comes before IDENTIFIER's 86, so the keyword
		/// wins. "DAYS" lexes as IDENTIFIER.
		/// </summary>
		public void mDAY() {
			int _type = OqlLexer.DAY;
			int _channel = 0;
			this.Match("DAY");
			state.type = _type;
			state.channel = _channel;
		}
		public void mWEEK() {
			int _type = OqlLexer.WEEK;
			int _channel = 0;
			this.Match("WEEK");
			state.type = _type;
			state.channel = _channel;
		}
		public void mWEEKDAY() {
			int _type = OqlLexer.WEEKDAY;
			int _channel = 0;
			this.Match("WEEKDAY");
			state.type = _type;
			state.channel = _channel;
		}
		public void mHOUR() {
			int _type = OqlLexer.HOUR;
			int _channel = 0;
			this.Match("HOUR");
			state.type = _type;
			state.channel = _channel;
		}
		public void mMINUTE() {
			int _type = OqlLexer.MINUTE;
			int _channel = 0;
			this.Match("MINUTE");
			state.type = _type;
			state.channel = _channel;
		}
		public void mSECOND() {
			int _type = OqlLexer.SECOND;
			int _channel = 0;
			this.Match("SECOND");
			state.type = _type;
			state.channel = _channel;
		}
		public void mMILLISECOND() {
			int _type = OqlLexer.MILLISECOND;
			int _channel = 0;
			this.Match("MILLISECOND");
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// One or more digits 0–9 with no sign and no length limit. cnt8 counts the digits, so a
		/// first character that is not a digit raises EarlyExitException at the token start instead
		/// of producing an empty token.
		/// </summary>
		public void mNATURAL() {
			int _type = OqlLexer.NATURAL;
			int _channel = 0;
			int cnt8 = 0;
			while (true) {
				int alt8 = 2;
				int LA8_0 = this.input.LA(1);
				if (((48 <= LA8_0 && LA8_0 <= 57))) {
					alt8 = 1;
				}
				
				if (alt8 == 1) {
					this.MatchRange(48, 57);
				}
				else {
					if (cnt8 >= 1) {
						break;
					}
					
					EarlyExitException eee8 = new EarlyExitException(1, input);
					throw eee8;
				}
				cnt8++;
			}
			
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Digits, '.', digits, with no sign or exponent: "12.5" gives REAL, "1.5e3" gives REAL
		/// "1.5" followed by IDENTIFIER "e3", and "-2.0" gives MINUS followed by REAL.
		/// </summary>
		public void mREAL() {
			int _type = OqlLexer.REAL;
			int _channel = 0;
			this.mNATURAL();
			this.Match(46);
			this.mNATURAL();
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "12.", REAL fails after the dot because its second mNATURAL finds no digit, NATURAL
		/// matches 2 characters and this rule 3, so the text becomes INCOMPLETE_REAL; on "12.5",
		/// REAL's 4 characters beat this rule's 3.
		/// </summary>
		public void mINCOMPLETE_REAL() {
			int _type = OqlLexer.INCOMPLETE_REAL;
			int _channel = 0;
			this.mNATURAL();
			this.Match(46);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// ".5" has no digit before the dot, so REAL fails at once and the text lexes as DOT
		/// followed by NATURAL.
		/// </summary>
		public void mDOT() {
			int _type = OqlLexer.DOT;
			int _channel = 0;
			this.Match(46);
			state.type = _type;
			state.channel = _channel;
		}
		public void mCOMMA() {
			int _type = OqlLexer.COMMA;
			int _channel = 0;
			this.Match(44);
			state.type = _type;
			state.channel = _channel;
		}
		public void mSLASH() {
			int _type = OqlLexer.SLASH;
			int _channel = 0;
			this.Match(47);
			state.type = _type;
			state.channel = _channel;
		}
		public void mSEMICOLON() {
			int _type = OqlLexer.SEMICOLON;
			int _channel = 0;
			this.Match(59);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// The first character must be A–Z, a–z or '_' (codes 65–90, 97–122 and 95), and after it
		/// come any number of those or digits; letters outside ASCII are not accepted, so "café"
		/// stops before 'é', which then falls to WILDCARD.
		/// </summary>
		public void mIDENTIFIER() {
			int _type = OqlLexer.IDENTIFIER;
			int _channel = 0;
			if ((this.input.LA(1) >= 65 && this.input.LA(1) <= 90) || this.input.LA(1) == 95 || (this.input.LA(1) >= 97 && this.input.LA(1) <= 122)) {
				this.input.Consume();
			}
			else {
				MismatchedSetException mse17 = new MismatchedSetException(null, input);
				// The exception is created before Recover is called, so its Index is the position
				// of the rejected character, which DFA7.Predict compares with the token start.
				this.Recover(mse17);
				throw mse17;
			}
			
			// The loop peeks with LA(1) and stops, without consuming, at the first character that
			// cannot continue an identifier.
			while (true) {
				int alt16 = 2;
				int LA16_0 = this.input.LA(1);
				if (((48 <= LA16_0 && LA16_0 <= 57) || (65 <= LA16_0 && LA16_0 <= 90) || LA16_0 == 95 || (97 <= LA16_0 && LA16_0 <= 122))) {
					alt16 = 1;
				}
				
				if (alt16 != 1) {
					break;
				}
				
				if ((this.input.LA(1) >= 48 && this.input.LA(1) <= 57) || (this.input.LA(1) >= 65 && this.input.LA(1) <= 90) || this.input.LA(1) == 95 || (this.input.LA(1) >= 97 && this.input.LA(1) <= 122)) {
					this.input.Consume();
				}
				else {
					MismatchedSetException mse18 = new MismatchedSetException(null, input);
					this.Recover(mse18);
					throw mse18;
				}
			}
			
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// '$' (code 36) followed by a full identifier; "$x1" is one VARIABLE token of 3
		/// characters, the '$' included.
		/// </summary>
		public void mVARIABLE() {
			int _type = OqlLexer.VARIABLE;
			int _channel = 0;
			this.Match(36);
			this.mIDENTIFIER();
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// On "$1", VARIABLE fails after the '$' because mIDENTIFIER rejects the digit, so this
		/// 1-character rule wins, and the text lexes as INCOMPLETE_VARIABLE followed by NATURAL.
		/// </summary>
		public void mINCOMPLETE_VARIABLE() {
			int _type = OqlLexer.INCOMPLETE_VARIABLE;
			int _channel = 0;
			this.Match(36);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// '"' (code 34), an identifier, then '"'; only identifier characters may stand between the
		/// quotes, so a quoted "order" is one token, while a quoted "my name" fails at the space.
		/// </summary>
		public void mQUOTED_IDENTIFIER() {
			int _type = OqlLexer.QUOTED_IDENTIFIER;
			int _channel = 0;
			this.Match(34);
			this.mIDENTIFIER();
			this.Match(34);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// An opening '"' with an optional identifier and no closing quote; for a quoted "my name",
		/// QUOTED_IDENTIFIER fails at the space and this rule takes the 3 characters '"my', and a
		/// '"' followed by no identifier character gives a 1-character token.
		/// </summary>
		public void mINCOMPLETE_QUOTED_IDENTIFIER() {
			int _type = OqlLexer.INCOMPLETE_QUOTED_IDENTIFIER;
			int _channel = 0;
			this.Match(34);
			int alt21 = 2;
			int LA21_0 = this.input.LA(1);
			if (((LA21_0 >= 65 && LA21_0 <= 90) || LA21_0 == 95 || (LA21_0 >= 97 && LA21_0 <= 122))) {
				alt21 = 1;
			}
			switch (alt21) {
			case 1 :
				this.mIDENTIFIER();
				break;
			
			}
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Accepts tab, line feed, form feed, carriage return and space (codes 9, 10, 12, 13 and
		/// 32); a vertical tab (code 11) is not among them and lexes as WILDCARD.
		/// </summary>
		public void mWHITESPACE() {
			int _type = OqlLexer.WHITESPACE;
			int _channel = 0;
			int cnt23 = 0;
			while (true) {
				int alt23 = 2;
				int LA23_0 = this.input.LA(1);
				if (((9 <= LA23_0 && LA23_0 <= 10) || (12 <= LA23_0 && LA23_0 <= 13) || LA23_0 == 32)) {
					alt23 = 1;
				}
				
				if (alt23 == 1) {
					if ((this.input.LA(1) >= 9 && this.input.LA(1) <= 10) || (this.input.LA(1) >= 12 && this.input.LA(1) <= 13) || this.input.LA(1) == 32) {
						this.input.Consume();
					}
					else {
						MismatchedSetException mse25 = new MismatchedSetException(null, input);
						this.Recover(mse25);
						throw mse25;
					}
				}
				else {
					if (cnt23 >= 1) {
						break;
					}
					
					EarlyExitException eee23 = new EarlyExitException(4, input);
					throw eee23;
				}
				cnt23++;
			}
			
			// Sends the token to the hidden channel, so a token stream that reads the default
			// channel passes over it.
			_channel = Hidden;
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Single-quoted text in which a doubled quote stands for one quote character and ends
		/// nothing. On 'it''s', the loop consumes i and t, then the pair '' in one step, then s,
		/// and the final single quote ends the loop for the closing Match.
		/// </summary>
		public void mSTRING_LITERAL() {
			int _type = OqlLexer.STRING_LITERAL;
			int _channel = 0;
			this.Match(39);
			while (true) {
				int alt24 = 3;
				int LA24_0 = this.input.LA(1);
				// A quote followed by a second quote is an escaped pair (alt 2); a quote followed
				// by anything else leaves alt24 at 3, which ends the loop and leaves that quote to
				// the closing Match.
				if (LA24_0 == 39) {
					int LA24_1 = this.input.LA(2);
					if (LA24_1 == 39) {
						alt24 = 2;
					}
					
				}
				else if ((LA24_0 >= '\u0000' && LA24_0 <= '&') || (LA24_0 >= '(' && LA24_0 <= '\uFFFF')) {
					alt24 = 1;
				}
				
				if (alt24 == 1) {
					if ((this.input.LA(1) >= '\u0000' && this.input.LA(1) <= '&') || (this.input.LA(1) >= '(' && this.input.LA(1) <= '\uFFFF')) {
						this.input.Consume();
					}
					else {
						MismatchedSetException mse26 = new MismatchedSetException(null, input);
						this.Recover(mse26);
						throw mse26;
					}
				}
				else if (alt24 == 2) {
					this.Match("\'\'");
				}
				else {
					break;
				}
				
			}
			
			// At the end of the input LA(1) is EOF, which no range accepts, so the loop ends and
			// this Match fails: an unterminated literal is never a STRING_LITERAL.
			this.Match(39);
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Same loop but with no closing quote, and any quote is taken as the start of a doubled
		/// pair. On 'abc this rule matches 4 characters while STRING_LITERAL fails at the end of
		/// the input; on 'abc' x, the closing quote makes Match("''") fail here, and STRING_LITERAL
		/// wins.
		/// </summary>
		public void mINCOMPLETE_STRING_LITERAL() {
			int _type = OqlLexer.INCOMPLETE_STRING_LITERAL;
			int _channel = 0;
			this.Match(39);
			while (true) {
				int alt25 = 3;
				int LA25_0 = this.input.LA(1);
				if ((LA25_0 >= '\u0000' && LA25_0 <= '&') || (LA25_0 >= '(' && LA25_0 <= '\uFFFF')) {
					alt25 = 1;
				}
				else if (LA25_0 == 39) {
					alt25 = 2;
				}
				
				if (alt25 == 1) {
					if ((this.input.LA(1) >= '\u0000' && this.input.LA(1) <= '&') || (this.input.LA(1) >= '(' && this.input.LA(1) <= '\uFFFF')) {
						this.input.Consume();
					}
					else {
						MismatchedSetException mse27 = new MismatchedSetException(null, input);
						this.Recover(mse27);
						throw mse27;
					}
				}
				else if (alt25 == 2) {
					this.Match("\'\'");
				}
				else {
					break;
				}
				
			}
			
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// MatchAny takes any single character. As the last alternative it loses every tie, so it
		/// is chosen only when no other rule succeeds, as for '#' or '@'.
		/// </summary>
		public void mWILDCARD() {
			int _type = OqlLexer.WILDCARD;
			int _channel = 0;
			this.MatchAny();
			state.type = _type;
			state.channel = _channel;
		}
		/// <summary>
		/// Case n runs the nth rule named in DFA7.Description. DFA7.Predict calls this method
		/// itself for its trial runs, so the case numbers, the Description order and Alternatives
		/// have to stay in step. Once Predict has returned, the chosen rule runs again from the
		/// rewound start and produces the real token.
		/// </summary>
		override public void mTokens() {
			int alt27 = 94;
			alt27 = dfa7.Predict(input);
			switch (alt27) {
			case 1 :
				this.mSELECT();
				break;
			case 2 :
				this.mDISTINCT();
				break;
			case 3 :
				this.mFROM();
				break;
			case 4 :
				this.mJOIN();
				break;
			case 5 :
				this.mWHERE();
				break;
			case 6 :
				this.mGROUP();
				break;
			case 7 :
				this.mBY();
				break;
			case 8 :
				this.mHAVING();
				break;
			case 9 :
				this.mUNION();
				break;
			case 10 :
				this.mALL();
				break;
			case 11 :
				this.mAS();
				break;
			case 12 :
				this.mON();
				break;
			case 13 :
				this.mNOT();
				break;
			case 14 :
				this.mINNER();
				break;
			case 15 :
				this.mOUTER();
				break;
			case 16 :
				this.mLEFT();
				break;
			case 17 :
				this.mRIGHT();
				break;
			case 18 :
				this.mFULL();
				break;
			case 19 :
				this.mORDER();
				break;
			case 20 :
				this.mASC();
				break;
			case 21 :
				this.mDESC();
				break;
			case 22 :
				this.mLIMIT();
				break;
			case 23 :
				this.mOFFSET();
				break;
			case 24 :
				this.mEQUAL();
				break;
			case 25 :
				this.mNOT_EQUAL();
				break;
			case 26 :
				this.mLESS();
				break;
			case 27 :
				this.mGREATER();
				break;
			case 28 :
				this.mLESS_OR_EQUAL();
				break;
			case 29 :
				this.mGREATER_OR_EQUAL();
				break;
			case 30 :
				this.mLIKE();
				break;
			case 31 :
				this.mIN();
				break;
			case 32 :
				this.mIS();
				break;
			case 33 :
				this.mEXISTS();
				break;
			case 34 :
				this.mCASE();
				break;
			case 35 :
				this.mWHEN();
				break;
			case 36 :
				this.mTHEN();
				break;
			case 37 :
				this.mELSE();
				break;
			case 38 :
				this.mEND();
				break;
			case 39 :
				this.mASTERISK();
				break;
			case 40 :
				this.mLPAREN();
				break;
			case 41 :
				this.mRPAREN();
				break;
			case 42 :
				this.mPLUS();
				break;
			case 43 :
				this.mMINUS();
				break;
			case 44 :
				this.mDIV();
				break;
			case 45 :
				this.mMOD();
				break;
			case 46 :
				this.mEXP();
				break;
			case 47 :
				this.mAND();
				break;
			case 48 :
				this.mOR();
				break;
			case 49 :
				this.mNULL();
				break;
			case 50 :
				this.mSUM();
				break;
			case 51 :
				this.mCOUNT();
				break;
			case 52 :
				this.mAVG();
				break;
			case 53 :
				this.mMIN();
				break;
			case 54 :
				this.mMAX();
				break;
			case 55 :
				this.mCAST();
				break;
			case 56 :
				this.mCOALESCE();
				break;
			case 57 :
				this.mDATEDIFF();
				break;
			case 58 :
				this.mDATEPART();
				break;
			case 59 :
				this.mROUND();
				break;
			case 60 :
				this.mRANGEBEGIN();
				break;
			case 61 :
				this.mRANGEEND();
				break;
			case 62 :
				this.mBOOLEAN();
				break;
			case 63 :
				this.mDATETIME();
				break;
			case 64 :
				this.mFLOAT();
				break;
			case 65 :
				this.mINTEGER();
				break;
			case 66 :
				this.mLONG();
				break;
			case 67 :
				this.mSTRING();
				break;
			case 68 :
				this.mYEAR();
				break;
			case 69 :
				this.mQUARTER();
				break;
			case 70 :
				this.mMONTH();
				break;
			case 71 :
				this.mDAYOFYEAR();
				break;
			case 72 :
				this.mDAY();
				break;
			case 73 :
				this.mWEEK();
				break;
			case 74 :
				this.mWEEKDAY();
				break;
			case 75 :
				this.mHOUR();
				break;
			case 76 :
				this.mMINUTE();
				break;
			case 77 :
				this.mSECOND();
				break;
			case 78 :
				this.mMILLISECOND();
				break;
			case 79 :
				this.mNATURAL();
				break;
			case 80 :
				this.mREAL();
				break;
			case 81 :
				this.mINCOMPLETE_REAL();
				break;
			case 82 :
				this.mDOT();
				break;
			case 83 :
				this.mCOMMA();
				break;
			case 84 :
				this.mSLASH();
				break;
			case 85 :
				this.mSEMICOLON();
				break;
			case 86 :
				this.mIDENTIFIER();
				break;
			case 87 :
				this.mVARIABLE();
				break;
			case 88 :
				this.mINCOMPLETE_VARIABLE();
				break;
			case 89 :
				this.mQUOTED_IDENTIFIER();
				break;
			case 90 :
				this.mINCOMPLETE_QUOTED_IDENTIFIER();
				break;
			case 91 :
				this.mWHITESPACE();
				break;
			case 92 :
				this.mSTRING_LITERAL();
				break;
			case 93 :
				this.mINCOMPLETE_STRING_LITERAL();
				break;
			case 94 :
				this.mWILDCARD();
				break;
			
			}
		}
		
		/// <summary>
		/// Builds one DFA7 for each lexer, so triedAlternative is never shared between lexers; the
		/// special-transition handler goes to DFA7 and from there to the base DFA.
		/// </summary>
		void InitializeCyclicDFAs() {
			this.dfa7 = new DFA7(this, DFA7_SpecialStateTransition);
		}
		#region DFA7
		
		/// <summary>
		/// Decides which rule mTokens runs; the constructor loads the static DFA7_ tables into the
		/// base DFA fields, and the Predict override below makes the choice through trial runs.
		/// </summary>
		protected class DFA7 : DFA {
			public DFA7(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition) : base(specialStateTransition) {
				this.recognizer = recognizer;
				// This is also the decision number that DFA7_SpecialStateTransition puts into its
				// NoViableAltException.
				this.decisionNumber = 7;
				this.eot = DFA7_eot;
				this.eof = DFA7_eof;
				this.min = DFA7_min;
				this.max = DFA7_max;
				this.accept = DFA7_accept;
				this.special = DFA7_special;
				this.transition = DFA7_transition;

			}

			/// <summary>
			/// Lists the rules in alternative order: the nth name is case n of mTokens.
			/// </summary>
			override public string Description {
				get { return "1:1: Tokens : ( SELECT | DISTINCT | FROM | JOIN | WHERE | GROUP | BY | HAVING | UNION | ALL | AS | ON | NOT | INNER | OUTER | LEFT | RIGHT | FULL | ORDER | ASC | DESC | LIMIT | OFFSET | EQUAL | NOT_EQUAL | LESS | GREATER | LESS_OR_EQUAL | GREATER_OR_EQUAL | LIKE | IN | IS | EXISTS | CASE | WHEN | THEN | ELSE | END | ASTERISK | LPAREN | RPAREN | PLUS | MINUS | DIV | MOD | EXP | AND | OR | NULL | SUM | COUNT | AVG | MIN | MAX | CAST | COALESCE | DATEDIFF | DATEPART | ROUND | RANGEBEGIN | RANGEEND | BOOLEAN | DATETIME | FLOAT | INTEGER | LONG | STRING | YEAR | QUARTER | MONTH | DAYOFYEAR | DAY | WEEK | WEEKDAY | HOUR | MINUTE | SECOND | MILLISECOND | NATURAL | REAL | INCOMPLETE_REAL | DOT | COMMA | SLASH | SEMICOLON | IDENTIFIER | VARIABLE | INCOMPLETE_VARIABLE | QUOTED_IDENTIFIER | INCOMPLETE_QUOTED_IDENTIFIER | WHITESPACE | STRING_LITERAL | INCOMPLETE_STRING_LITERAL | WILDCARD );"; }
			}

			// The encoded tables of this decision came without their contents, so the token rule is
			// chosen here the way the tables choose it: each of the 94 rules of Tokens is tried on the
			// input ahead, the one that matches the most characters wins, and of rules that match
			// equally many the first listed (so a keyword wins over IDENTIFIER). Every rule decides on
			// its first character alone, so the rules that fail there are remembered per character
			// and not tried again for a token that starts with it.
			private const int Alternatives = 94;
			/// <summary>
			/// Static, so it is shared by every lexer and thread, and every read and write locks
			/// the dictionary itself. The key is a token's first character, and the value lists, in
			/// ascending order, the alternatives that got past that character; an entry is written
			/// by the first token that starts with that character.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<int, int[]> candidatesByFirstChar =
				new System.Collections.Generic.Dictionary<int, int[]>();
			/// <summary>
			/// Nonzero only while Predict is running a trial; it is how the nested mTokens call
			/// learns which rule to run.
			/// </summary>
			private int triedAlternative;

			public override int Predict(IIntStream input) {
				// Re-entry from lexer.mTokens during a trial: returning the rule under trial makes
				// the switch run exactly that rule, with no further prediction.
				if (triedAlternative != 0) {
					return triedAlternative;
				}
				Lexer lexer = (Lexer)recognizer;
				int start = input.Index;
				int first = input.LA(1);
				int[] candidates;
				lock (candidatesByFirstChar) {
					candidatesByFirstChar.TryGetValue(first, out candidates);
				}
				var startingWithFirst = new System.Collections.Generic.List<int>();
				int predicted = 0;
				int longest = 0;
				// Without a cache entry, all 94 alternatives are tried in the order 1 to 94; with
				// one, only the listed alternatives are tried, in the same ascending order, so the
				// tie-break does not change.
				for (int i = 0; i < (candidates != null ? candidates.Length : Alternatives); i++) {
					int alt = candidates != null ? candidates[i] : i + 1;
					// Every trial starts from a fresh Mark, and the Rewind in finally puts the
					// input back at start after each trial, even one that throws, so each trial
					// sees the same text and Predict returns with nothing consumed.
					int marker = input.Mark();
					triedAlternative = alt;
					try {
						// A trial run writes state.type and state.channel; the real run of the
						// chosen rule after Predict returns writes them again.
						lexer.mTokens();
						startingWithFirst.Add(alt);
						// The comparison is strictly greater, so on equal lengths the earlier
						// alternative stays. On "SELECT x", SELECT (1) and IDENTIFIER (86) both
						// consume 6 characters and 1 wins; on "SELECTED", IDENTIFIER's 8 beats 6
						// and 86 wins.
						if (input.Index - start > longest) {
							predicted = alt;
							longest = input.Index - start;
						}
					}
					catch (RecognitionException e) {
						// A failure away from start means the rule accepted the first character
						// and may still match other text that begins with it, so it stays a
						// candidate; a rule that fails at start is dropped for that character for
						// good. On "<>", LESS_OR_EQUAL fails at '>' and stays cached for '<'.
						if (e.Index != start) {
							startingWithFirst.Add(alt);
						}
					}
					finally {
						triedAlternative = 0;
						input.Rewind(marker);
					}
				}
				// Only a pass over all 94 alternatives is stored; a pass over cached candidates
				// leaves the entry as it is.
				if (candidates == null) {
					lock (candidatesByFirstChar) {
						candidatesByFirstChar[first] = startingWithFirst.ToArray();
					}
				}
				// When no trial succeeds, predicted is still 0, a number that no case of mTokens
				// uses, and it is passed on to NoViableAlt as state 0.
				if (predicted == 0) {
					NoViableAlt(0, input);
				}
				return predicted;
			}

		}

		/// <summary>
		/// One packed string per state, unpacked below into DFA7_transition with
		/// DFA.UnpackEncodedString.
		/// </summary>
		static readonly string[] DFA7_transitionS = {
			"",
			"",
			"",
			"",
			"\u00017",
			"",
			"\u0001:",
			"",
			"",
			"\u0001?",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001S",
			"\u0001T",
			"\u0001V",
			"",
			"",
			"\u0001]",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001i",
			"\u0001j",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"'x\u0001y\uffd8x",
			"",
			"",
			"\u0001|",
			"\u0001}",
			"",
			"\u0001~",
			"\u0001\u007f",
			"",
			"\u0001\u0082",
			"\u0001\u0083",
			"\u0001\u0084",
			"\u0001\u0085",
			"\u0001\u0086",
			"\u0001\u0087",
			"\u0001\u0088",
			"",
			"\u0001\u008a",
			"\u0001\u008b",
			"\u0001\u008c",
			"\u0001\u008d",
			"\u0001\u008e",
			"",
			"\u0001\u0091",
			"\u0001\u0092",
			"",
			"\u0001\u0094",
			"",
			"\u0001\u0097",
			"\u0001\u0098",
			"\u0001\u0099",
			"",
			"",
			"\u0001\u009e",
			"",
			"\u0001\u00a1",
			"\u0001\u00a2",
			"\u0001\u00a3",
			"\u0001\u00a4",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u00a5",
			"\u0001\u00a6",
			"\u0001\u00a7",
			"\u0001\u00a8",
			"",
			"\u0001\u00ab",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u00ae",
			"\u0001\u00af",
			"\u0001\u00b0",
			"\u0001\u00b1",
			"",
			"\n\u00b3",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"'x\u0001y\uffd8x",
			"\u0001\u00b6",
			"\u0001\u00b8",
			"\u0001\u00b9",
			"",
			"\u0001\u00bb",
			"\u0001\u00bc",
			"\u0001\u00bd",
			"\u0001\u00be",
			"",
			"\u0001\u00c1",
			"\u0001\u00c2",
			"\u0001\u00c3",
			"\u0001\u00c4",
			"",
			"\u0001\u00c7",
			"\u0001\u00c8",
			"",
			"\u0001\u00c9",
			"\u0001\u00ca",
			"\u0001\u00cb",
			"\u0001\u00cc",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u00d1",
			"\u0001\u00d2",
			"",
			"\u0001\u00d3",
			"",
			"\u0001\u00d5",
			"\u0001\u00d6",
			"\u0001\u00d7",
			"",
			"",
			"\u0001\u00d8",
			"\u0001\u00d9",
			"\u0001\u00da",
			"\u0001\u00db",
			"\u0001\u00dc",
			"\u0001\u00dd",
			"\u0001\u00de",
			"\u0001\u00df",
			"\u0001\u00e0",
			"",
			"",
			"\u0001\u00e4",
			"\u0001\u00e5",
			"\u0001\u00e6",
			"",
			"\u0001\u00e9",
			"",
			"\u0001\u00eb",
			"\u0001\u00ec",
			"\u0001\u00ed",
			"",
			"",
			"",
			"",
			"'x\u0001y\uffd8x",
			"",
			"\u0001\u00ee",
			"\u0001\u00ef",
			"",
			"\u0001\u00f0",
			"\u0001\u00f1",
			"",
			"",
			"\u0001\u00f6",
			"",
			"",
			"",
			"\u0001\u00f9",
			"",
			"\u0001\u00fb",
			"",
			"",
			"\u0001\u00ff",
			"\u0001\u0100",
			"\u0001\u0101",
			"",
			"\u0001\u0103",
			"",
			"",
			"",
			"",
			"\u0001\u0104",
			"\u0001\u0105",
			"\u0001\u0106",
			"",
			"",
			"\u0001\u0108",
			"\u0001\u0109",
			"",
			"\u0001\u010b",
			"",
			"",
			"\u0001\u010e",
			"\u0001\u010f",
			"\u0001\u0110",
			"\u0001\u0111",
			"",
			"",
			"",
			"",
			"\u0001\u0115",
			"\u0001\u0116",
			"",
			"\u0001\u0118",
			"",
			"\u0001\u0119",
			"",
			"\u0001\u011a",
			"",
			"\u0001\u011c",
			"\u0001\u011d",
			"\u0001\u011e",
			"\u0001\u011f",
			"\u0001\u0120",
			"",
			"\u0001\u0121",
			"\u0001\u0122",
			"\u0001\u0123",
			"\u0001\u0124",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0127",
			"",
			"",
			"\u0001\u0129",
			"\u0001\u012a",
			"",
			"",
			"",
			"",
			"\u0001\u012e",
			"",
			"",
			"\u0001\u0130",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0136",
			"",
			"",
			"",
			"",
			"\u0001\u0138",
			"",
			"\u0001\u0139",
			"\u0001\u013a",
			"",
			"",
			"\u0001\u013c",
			"",
			"",
			"",
			"\u0001\u0140",
			"\u0001\u0141",
			"\u0001\u0142",
			"\u0001\u0143",
			"\u0001\u0144",
			"",
			"",
			"\u0001\u0145",
			"",
			"\u0001\u0146",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0149",
			"",
			"",
			"",
			"\u0001\u014a",
			"\u0001\u014b",
			"",
			"",
			"\u0001\u014d",
			"",
			"\u0001\u014f",
			"",
			"\u0001\u0150",
			"",
			"",
			"",
			"\u0001\u0151",
			"\u0001\u0152",
			"\u0001\u0153",
			"\u0001\u0154",
			"\u0001\u0155",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0159",
			"\u0001\u015a",
			"",
			"\u0001\u015b",
			"",
			"\u0001\u015c",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0162",
			"",
			"",
			"",
			"\u0001\u0163",
			"",
			"",
			"\u0001\u0166",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u0168",
			"",
			"",
			"\u0001\u0169",
			"",
			"",
			"\u0001\u016b",
			"",
			"",
			"" };
		
		static readonly short[] DFA7_eot = DFA.UnpackEncodedString(DFA7_eotS);
		static readonly short[] DFA7_eof = DFA.UnpackEncodedString(DFA7_eofS);
		static readonly char[] DFA7_min = DFA.UnpackEncodedStringToUnsignedChars(DFA7_minS);
		static readonly char[] DFA7_max = DFA.UnpackEncodedStringToUnsignedChars(DFA7_maxS);
		static readonly short[] DFA7_accept = DFA.UnpackEncodedString(DFA7_acceptS);
		static readonly short[] DFA7_special = DFA.UnpackEncodedString(DFA7_specialS);
		/// <summary>
		/// Static field initializers run in textual order, so DFA7_transitionS has to stay declared
		/// above this field; otherwise ConvertAll would receive null.
		/// </summary>
		static readonly short[][] DFA7_transition = System.Array.ConvertAll(DFA7_transitionS, DFA.UnpackEncodedString);
		
		/// <summary>
		/// For states 0 to 3, reads one character and returns the next state. Any other state, or a
		/// character that no branch accepts, ends in a NoViableAltException that carries the
		/// Description, decision 7 and the incoming state; it is reported through dfa.Error and
		/// then thrown.
		/// </summary>
		protected internal int DFA7_SpecialStateTransition(DFA dfa, int s, IIntStream _input) {
			IIntStream input = _input;
			// _s keeps the incoming state, because s is overwritten before the exception is built.
			int _s = s;
			switch (s) {
					// States 0, 1 and 2 split the character the same way: anything but a single
					// quote, a single quote, or anything else. Only values outside 0 to 0xFFFF,
					// such as EOF, reach the last branch, and since every branch sets s, these
					// states always return.
					case 0 : 
						int LA7_0 = input.LA(1);
						
						s = -1;
						if (((0 <= LA7_0 && LA7_0 <= '&') || (LA7_0 >= '(' && LA7_0 <= '\uFFFF'))) {s = 120;}

						else if ((LA7_0 == '\u0027')) {s = 121;}

						else s = 119;

						if (s >= 0) return s;
						break;
					case 1 : 
						int LA7_1 = input.LA(1);
						
						s = -1;
						if (((0 <= LA7_1 && LA7_1 <= '&') || (LA7_1 >= '(' && LA7_1 <= '\uFFFF'))) {s = 120;}

						else if ((LA7_1 == '\u0027')) {s = 121;}

						else s = 119;

						if (s >= 0) return s;
						break;
					case 2 : 
						int LA7_32 = input.LA(1);
						
						s = -1;
						if (((0 <= LA7_32 && LA7_32 <= '&') || (LA7_32 >= '(' && LA7_32 <= '\uFFFF'))) {s = 120;}

						else if ((LA7_32 == '\u0027')) {s = 121;}

						else s = 119;

						if (s >= 0) return s;
						break;
					// Sorts a token's first character into one of the states 1 to 44. End of input
					// (-1) matches no branch, leaves s at -1 and falls through to the exception.
					case 3 : 
						int LA7_40 = input.LA(1);
						
						s = -1;
						if ((LA7_40 == 'S')) {s = 1;}

						else if ((LA7_40 == 'D')) {s = 2;}

						else if ((LA7_40 == 'F')) {s = 3;}

						else if ((LA7_40 == 'J')) {s = 4;}

						else if ((LA7_40 == 'W')) {s = 5;}

						else if ((LA7_40 == 'G')) {s = 6;}

						else if ((LA7_40 == 'B')) {s = 7;}

						else if ((LA7_40 == 'H')) {s = 8;}

						else if ((LA7_40 == 'U')) {s = 9;}

						else if ((LA7_40 == 'A')) {s = 10;}

						else if ((LA7_40 == 'O')) {s = 11;}

						else if ((LA7_40 == 'N')) {s = 12;}

						else if ((LA7_40 == 'I')) {s = 13;}

						else if ((LA7_40 == 'L')) {s = 14;}

						else if ((LA7_40 == 'R')) {s = 15;}

						else if ((LA7_40 == '=')) {s = 16;}

						else if ((LA7_40 == '!')) {s = 17;}

						else if ((LA7_40 == '<')) {s = 18;}

						else if ((LA7_40 == '>')) {s = 19;}

						else if ((LA7_40 == 'E')) {s = 20;}

						else if ((LA7_40 == 'C')) {s = 21;}

						else if ((LA7_40 == 'T')) {s = 22;}

						else if ((LA7_40 == '*')) {s = 23;}

						else if ((LA7_40 == '(')) {s = 24;}

						else if ((LA7_40 == ')')) {s = 25;}

						else if ((LA7_40 == '+')) {s = 26;}

						else if ((LA7_40 == '-')) {s = 27;}

						else if ((LA7_40 == ':')) {s = 28;}

						else if ((LA7_40 == '%')) {s = 29;}

						else if ((LA7_40 == '^')) {s = 30;}

						else if ((LA7_40 == 'M')) {s = 31;}

						else if ((LA7_40 == 'Y')) {s = 32;}

						else if ((LA7_40 == 'Q')) {s = 33;}

						else if (((LA7_40 >= '0' && LA7_40 <= '9'))) {s = 34;}

						else if ((LA7_40 == '.')) {s = 35;}

						else if ((LA7_40 == ',')) {s = 36;}

						else if ((LA7_40 == '/')) {s = 37;}

						else if ((LA7_40 == ';')) {s = 38;}

						else if ((LA7_40 == 'K' || LA7_40 == 'P' || LA7_40 == 'V' || LA7_40 == 'X' || LA7_40 == 'Z' || LA7_40 == '_' || (LA7_40 >= 'a' && LA7_40 <= 'z'))) {s = 39;}

						else if ((LA7_40 == '$')) {s = 40;}

						else if ((LA7_40 == '\"')) {s = 41;}

						else if (((LA7_40 >= '\t' && LA7_40 <= '\n') || (LA7_40 >= '\f' && LA7_40 <= '\r') || LA7_40 == ' ')) {s = 42;}

						else if ((LA7_40 == '\'')) {s = 43;}

						else if (((LA7_40 >= 0 && LA7_40 <= 8) || LA7_40 == '\u000b' || (LA7_40 >= '\u000e' && LA7_40 <= '\u001f') || LA7_40 == '#' || LA7_40 == '&' || (LA7_40 >= '?' && LA7_40 <= '@') || (LA7_40 >= '[' && LA7_40 <= ']') || LA7_40 == '`' || (LA7_40 >= '{' && LA7_40 <= '\uFFFF'))) {s = 44;}

						if (s >= 0) return s;
						break;
			}
			NoViableAltException nvae =
				new NoViableAltException(dfa.Description, 7, _s, input);
			dfa.Error(nvae);
			throw nvae;
		}
		#endregion
	}
}
