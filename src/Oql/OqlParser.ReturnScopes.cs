/*
 * Declares, inside the OQL parser class, one return-scope class per grammar rule. Each class
 * carries the AST node or enum value the rule produces, or nothing for operator rules, in addition
 * to the start and stop tokens kept by ParserRuleReturnScope. A caller reads result after the rule
 * method returns. The file also holds the prediction object for primaryExpr, which picks among
 * that rule's seven alternatives by looking up to four tokens ahead.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
namespace Zenranix.Modeler.Oql
{
			using Antlr.Runtime;
       	

		
		using IToken = Antlr.Runtime.IToken;

    using Zenranix.Modeler.Oql.Ast;
    using Zenranix.Modeler.DomainModels;


    public partial class OqlParser : Antlr.Runtime.Parser
    {
        public partial class unionQuery_return : ParserRuleReturnScope<IToken>
        {
            /// <summary>
            /// Null until the rule assigns it; each scope below without an initializer starts the
            /// same way.
            /// </summary>
            public UnionQuery result;
            public unionQuery_return() {}
        };


        public partial class selectQuery_return : ParserRuleReturnScope<IToken>
        {
            /// <summary>
            /// Created together with the scope, so result is non-null before any part of the query
            /// is matched. The selectClause, groupByClause, orderByClause and caseExpr scopes do
            /// the same.
            /// </summary>
            public SelectQuery result = new SelectQuery();
            public selectQuery_return() {}
        };


        public partial class selectClause_return : ParserRuleReturnScope<IToken>
        {
            public SelectClause result = new SelectClause();
            public selectClause_return() {}
        };


        public partial class selectColumn_return : ParserRuleReturnScope<IToken>
        {
            public SelectColumn result;
            public selectColumn_return() {}
        };


        public partial class fromClause_return : ParserRuleReturnScope<IToken>
        {
            public FromClause result;
            public fromClause_return() {}
        };


        public partial class fromElement_return : ParserRuleReturnScope<IToken>
        {
            public FromElement result;
            public fromElement_return() {}
        };


        public partial class table_return : ParserRuleReturnScope<IToken>
        {
            public Table result;
            public table_return() {}
        };


        public partial class subQuery_return : ParserRuleReturnScope<IToken>
        {
            public SubQuery result;
            public subQuery_return() {}
        };


        public partial class oqlQueryCall_return : ParserRuleReturnScope<IToken>
        {
            public OqlQueryCall result;
            public oqlQueryCall_return() {}
        };


        public partial class join_return : ParserRuleReturnScope<IToken>
        {
            public JoinElement result;
            public join_return() {}
        };


        public partial class whereClause_return : ParserRuleReturnScope<IToken>
        {
            public WhereClause result;
            public whereClause_return() {}
        };


        public partial class groupByClause_return : ParserRuleReturnScope<IToken>
        {
            public GroupByClause result = new GroupByClause();
            public groupByClause_return() {}
        };


        public partial class havingClause_return : ParserRuleReturnScope<IToken>
        {
            public HavingClause result;
            public havingClause_return() {}
        };


        public partial class orderByClause_return : ParserRuleReturnScope<IToken>
        {
            public OrderByClause result = new OrderByClause();
            public orderByClause_return() {}
        };


        public partial class orderByElement_return : ParserRuleReturnScope<IToken>
        {
            public OrderByElement result;
            public orderByElement_return() {}
        };


        public partial class expr_return : ParserRuleReturnScope<IToken>
        {
            /// <summary>
            /// The expression levels down to primaryExpr all report the base type Expr, as do
            /// likePattern, aggregateColumn, functionCall and castExpr. The later helper rules
            /// report their concrete node types.
            /// </summary>
            public Expr result;
            public expr_return() {}
        };


        public partial class andOrExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public andOrExpr_return() {}
        };


        public partial class notExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public notExpr_return() {}
        };


        public partial class predicateExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public predicateExpr_return() {}
        };


        public partial class likePattern_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public likePattern_return() {}
        };


        public partial class comparisonExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public comparisonExpr_return() {}
        };


        public partial class arithmeticExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public arithmeticExpr_return() {}
        };


        public partial class unaryExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public unaryExpr_return() {}
        };


        public partial class primaryExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public primaryExpr_return() {}
        };


        public partial class literalOrVariableExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public literalOrVariableExpr_return() {}
        };


        public partial class literalExpr_return : ParserRuleReturnScope<IToken>
        {
            public LiteralExpr result;
            public literalExpr_return() {}
        };


        public partial class variableExpr_return : ParserRuleReturnScope<IToken>
        {
            public VariableExpr result;
            public variableExpr_return() {}
        };


        public partial class columnExpr_return : ParserRuleReturnScope<IToken>
        {
            public ColumnExpr result;
            public columnExpr_return() {}
        };


        public partial class aggregateColumn_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public aggregateColumn_return() {}
        };


        public partial class functionCall_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public functionCall_return() {}
        };


        public partial class castExpr_return : ParserRuleReturnScope<IToken>
        {
            public Expr result;
            public castExpr_return() {}
        };


        public partial class dataType_return : ParserRuleReturnScope<IToken>
        {
            /// <summary>
            /// A nullable enum, so result is null until the rule assigns a value, where a plain
            /// enum would default to 0. datePartType_return follows the same pattern.
            /// </summary>
            public AttributeType? result;
            public dataType_return() {}
        };


        public partial class coalesceExpr_return : ParserRuleReturnScope<IToken>
        {
            public CoalesceExpr result;
            public coalesceExpr_return() {}
        };


        public partial class datePartExpr_return : ParserRuleReturnScope<IToken>
        {
            public DatePartExpr result;
            public datePartExpr_return() {}
        };


        public partial class dateDiffExpr_return : ParserRuleReturnScope<IToken>
        {
            public DateDiffExpr result;
            public dateDiffExpr_return() {}
        };


        public partial class datePartType_return : ParserRuleReturnScope<IToken>
        {
            public DatePartType? result;
            public datePartType_return() {}
        };


        public partial class roundExpr_return : ParserRuleReturnScope<IToken>
        {
            public RoundExpr result;
            public roundExpr_return() {}
        };


        public partial class rangeExpr_return : ParserRuleReturnScope<IToken>
        {
            public RangeExpr result;
            public rangeExpr_return() {}
        };


        public partial class functionCallExpr_return : ParserRuleReturnScope<IToken>
        {
            public FunctionCallExpr result;
            public functionCallExpr_return() {}
        };


        public partial class caseExpr_return : ParserRuleReturnScope<IToken>
        {
            public CaseExpr result = new CaseExpr();
            public caseExpr_return() {}
        };


        public partial class pathIdentifier_return : ParserRuleReturnScope<IToken>
        {
            public PathIdentifier result;
            public pathIdentifier_return() {}
        };


        public partial class andOrOperator_return : ParserRuleReturnScope<IToken>
        {
            /// <summary>
            /// Has no result field; only the start and stop tokens held by ParserRuleReturnScope
            /// describe what was matched.
            /// </summary>
            public andOrOperator_return() {}
        };


        public partial class comparisonOperator_return : ParserRuleReturnScope<IToken>
        {
            public comparisonOperator_return() {}
        };


        public partial class arithmeticOperator_return : ParserRuleReturnScope<IToken>
        {
            public arithmeticOperator_return() {}
        };


        public partial class unaryOperator_return : ParserRuleReturnScope<IToken>
        {
            public unaryOperator_return() {}
        };

        
        /// <summary>
        /// Prediction object for the primaryExpr decision. The constructor wires in the OqlParser
        /// tables, but Predict is overridden below, so the alternative chosen comes from the token
        /// switch there.
        /// </summary>
        protected class DFA49 : DFA
        {
        	
            public DFA49( BaseRecognizer recognizer )
            {
                this.recognizer = recognizer;
        		this.decisionNumber = OqlParser.MAX;
                this.eot = OqlParser.DFA49_eot;
                this.eof = OqlParser.DFA49_eof;
                this.min = OqlParser.DFA49_min;
                this.max = OqlParser.DFA49_max;
                this.accept = OqlParser.DFA49_accept;
                this.special = OqlParser.DFA49_special;
                this.transition = OqlParser.DFA49_transition;
            }
    
            /// <summary>
            /// Lists the alternatives of primaryExpr in order. Predict returns a 1-based position
            /// in this list, so 1 is literalOrVariableExpr, 5 is subQuery and 7 is the
            /// parenthesised expr.
            /// </summary>
            public override string Description { get { return "583:1: primaryExpr[ OqlScope scope ] returns [ Expr result ] : ( literalOrVariableExpr | columnExpr[scope] | aggregateColumn[scope] | functionCall[scope] | subQuery[scope] | caseExpr[scope] | LPAREN expr[scope] RPAREN );"; } }

            /// <summary>
            /// The encoded tables above came without their contents, so the alternative is chosen
            /// here from the tokens ahead, as far as the rules of the alternatives need: a left
            /// parenthesis opens a subquery when SELECT or FROM follows and a bracketed expression
            /// otherwise; an identifier begins a stored-query call (Service.Method(...)), a custom
            /// function call (name(...)) or else a column path.
            /// </summary>
            public override int Predict(IIntStream input)
            {
                // Two lookahead tokens are read up front; only the identifier case looks further
                // ahead, through LA(3) and LA(4).
                int la1 = input.LA(1);
                int la2 = input.LA(2);
                switch (la1)
                {
                    // These tokens can only begin a literal or a variable, which is alternative 1.
                    case OqlParser.NATURAL:
                    case OqlParser.NULL:
                    case OqlParser.REAL:
                    case OqlParser.STRING_LITERAL:
                    case OqlParser.VARIABLE:
                        return 1;
                    case OqlParser.IDENTIFIER:
                    case OqlParser.QUOTED_IDENTIFIER:
                        // Four tokens are needed for this case. X.Y(1) and X."Y"(1) both return 5,
                        // the subQuery alternative, while X.Y without a parenthesis falls through.
                        if (la2 == OqlParser.DOT && (input.LA(3) == OqlParser.IDENTIFIER || input.LA(3) == OqlParser.QUOTED_IDENTIFIER) && input.LA(4) == OqlParser.LPAREN)
                            return 5;
                        // Only a plain IDENTIFIER is checked here, so a quoted name followed by a
                        // parenthesis still goes on to 2. LEN(x) returns 4.
                        if (la1 == OqlParser.IDENTIFIER && la2 == OqlParser.LPAREN)
                            return 4;
                        // Every other identifier start, such as X.Y or a lone name, is parsed as
                        // columnExpr.
                        return 2;
                    // Aggregate keywords always choose aggregateColumn, alternative 3.
                    case OqlParser.COUNT:
                    case OqlParser.SUM:
                    case OqlParser.AVG:
                    case OqlParser.MIN:
                    case OqlParser.MAX:
                        return 3;
                    // Built-in function keywords choose alternative 4, the same alternative as a
                    // plain name followed by a parenthesis.
                    case OqlParser.CAST:
                    case OqlParser.COALESCE:
                    case OqlParser.DATEDIFF:
                    case OqlParser.DATEPART:
                    case OqlParser.ROUND:
                    case OqlParser.RANGEBEGIN:
                    case OqlParser.RANGEEND:
                        return 4;
                    // (SELECT ...) and (FROM ...) give 5; any other bracket start, such as (a +
                    // 1), gives 7.
                    case OqlParser.LPAREN:
                        return la2 == OqlParser.SELECT || la2 == OqlParser.FROM ? 5 : 7;
                    // CASE always starts caseExpr, alternative 6.
                    case OqlParser.CASE:
                        return 6;
                }
                // Any first token not listed above matches no alternative and is reported through
                // NoViableAlt with decision 0. The return 0 is reached only if that call returns.
                NoViableAlt(0, input);
                return 0;
            }

        }
    }
}
