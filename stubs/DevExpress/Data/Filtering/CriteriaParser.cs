// Stand-in for the framework's criteria parser: reads only the criteria syntax the program's texts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Recursive descent, lowest precedence first: Or (||), And (&&), Not (!), then one comparison
    /// (= == != &lt;&gt; &lt; &lt;= &gt; &gt;=, Like, In (...), Is [Not] Null) between primaries.
    /// Keywords are case-insensitive.
    /// </summary>
    sealed class CriteriaParser
    {
        readonly string text;
        readonly object[] values;
        int pos, nextValue;

        public CriteriaParser(string text, object[] values) { this.text = text; this.values = values; }

        /// <summary>
        /// Syntax errors surface as FormatException from Error here, whereas the framework's own
        /// parser raises CriteriaParserException.
        /// </summary>
        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            SkipWs();
            if (pos < text.Length) throw Error("unexpected '" + text[pos] + "'");
            return result;
        }

        CriteriaOperator ParseOr() => ParseGroup(GroupOperatorType.Or, "or", "||", ParseAnd);
        CriteriaOperator ParseAnd() => ParseGroup(GroupOperatorType.And, "and", "&&", ParseNot);

        CriteriaOperator ParseGroup(GroupOperatorType type, string word, string symbol, Func<CriteriaOperator> next)
        {
            var operands = new List<CriteriaOperator> { next() };
            while (Keyword(word) || Symbol(symbol)) operands.Add(next());
            return operands.Count == 1 ? operands[0] : new GroupOperator(type, operands);
        }

        CriteriaOperator ParseNot()
        {
            SkipWs();
            if (Keyword("not") || (Peek('!') && !Peek('=', 1) && ++pos > 0))
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        static readonly (string Symbol, BinaryOperatorType Type)[] comparisons =
        {
            ("==", BinaryOperatorType.Equal), ("!=", BinaryOperatorType.NotEqual), ("<>", BinaryOperatorType.NotEqual),
            ("<=", BinaryOperatorType.LessOrEqual), (">=", BinaryOperatorType.GreaterOrEqual),
            ("=", BinaryOperatorType.Equal), ("<", BinaryOperatorType.Less), (">", BinaryOperatorType.Greater),
        };

        /// <summary>
        /// Unlike the framework's parser, this stub reads no arithmetic operators (+, -, *, /, %)
        /// and no Between. A criterion that uses them stops at that character, and ParseAll throws.
        /// </summary>
        CriteriaOperator ParseComparison()
        {
            var left = ParsePrimary();
            if (Keyword("is"))
            {
                bool not = Keyword("not");
                if (!Keyword("null")) throw Error("'Null' expected");
                CriteriaOperator isNull = new NullOperator(left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            if (Keyword("like")) return new BinaryOperator(left, ParsePrimary(), BinaryOperatorType.Like);
            if (Keyword("in"))
            {
                Expect('(');
                var items = new List<CriteriaOperator>();
                if (!Symbol(")"))
                {
                    do items.Add(ParsePrimary()); while (Symbol(","));
                    Expect(')');
                }
                return new InOperator(left, items);
            }
            foreach (var c in comparisons)
                if (Symbol(c.Symbol)) return new BinaryOperator(left, ParsePrimary(), c.Type);
            return left;
        }

        /// <summary>
        /// The framework's ^ reference to the parent object is not an identifier start here, so it
        /// throws as an unexpected character.
        /// </summary>
        CriteriaOperator ParsePrimary()
        {
            SkipWs();
            if (pos >= text.Length) throw Error("unexpected end");
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                var inner = ParseOr();
                Expect(')');
                return inner;
            }
            if (c == '\'') return new OperandValue(ReadString());
            if (c == '#')
            {
                int end = text.IndexOf('#', pos + 1);
                if (end < 0) throw Error("unterminated date");
                var date = DateTime.Parse(text.Substring(pos + 1, end - pos - 1), CultureInfo.InvariantCulture);
                pos = end + 1;
                return new OperandValue(date);
            }
            if (c == '?')
            {
                pos++;
                if (nextValue >= values.Length) throw Error("no value given for parameter " + (nextValue + 1));
                return new OperandValue(values[nextValue++]);
            }
            if (char.IsDigit(c) || (c == '-' && pos + 1 < text.Length && char.IsDigit(text[pos + 1]))) return ReadNumber();
            if (c == '[')
            {
                int end = text.IndexOf(']', pos);
                if (end < 0) throw Error("unterminated '['");
                var name = text.Substring(pos + 1, end - pos - 1).Trim();
                pos = end + 1;
                return ParseCollectionSuffix(name);
            }
            if (!IsIdentStart(c)) throw Error("unexpected '" + c + "'");

            string ident = ReadIdent();
            if (ident.Equals("true", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
            if (ident.Equals("false", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
            if (ident.Equals("null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
            int dot = ident.LastIndexOf('.');
            bool isCount = ident.Substring(dot + 1).Equals("Count", StringComparison.OrdinalIgnoreCase);
            var collection = dot < 0 ? null : new OperandProperty(ident.Substring(0, dot));
            if (Symbol("("))
            {
                var args = new List<CriteriaOperator>();
                if (!Symbol(")"))
                {
                    do args.Add(ParseOr()); while (Symbol(","));
                    Expect(')');
                }
                if (isCount && args.Count == 0) return new AggregateOperand(collection, Aggregate.Count, null);
                if (dot >= 0) throw Error("unknown method '" + ident + "'");
                if (Enum.TryParse(ident, true, out FunctionOperatorType type) && type != FunctionOperatorType.Custom)
                    return new FunctionOperator(type, args);
                return new FunctionOperator(ident, args);
            }
            if (isCount) return new AggregateOperand(collection, Aggregate.Count, null);
            return ParseCollectionSuffix(ident);
        }

        /// <summary>After a property: "[cond]" makes an exists test, ".Count" or ".Count()" a count.</summary>
        CriteriaOperator ParseCollectionSuffix(string path)
        {
            CriteriaOperator condition = null;
            bool filtered = Symbol("[");
            if (filtered)
            {
                condition = ParseOr();
                Expect(']');
            }
            // After a collection, only Count and the bare [condition] exists test are read. Sum,
            // Min, Max, Avg and Exists() are supported by the framework's parser, but here they
            // make the parse fail.
            int start = pos;
            if (Symbol(".") && Keyword("count"))
            {
                if (Symbol("(")) Expect(')');
                return new AggregateOperand(new OperandProperty(path), Aggregate.Count, condition);
            }
            pos = start;
            return filtered ? new AggregateOperand(new OperandProperty(path), Aggregate.Exists, condition) : (CriteriaOperator)new OperandProperty(path);
        }

        string ReadString()
        {
            var sb = new StringBuilder();
            for (pos++; pos < text.Length; pos++)
            {
                if (text[pos] == '\'')
                {
                    if (!Peek('\'', 1)) { pos++; return sb.ToString(); }
                    pos++;
                }
                sb.Append(text[pos]);
            }
            throw Error("unterminated string");
        }

        CriteriaOperator ReadNumber()
        {
            int start = pos++;
            while (pos < text.Length && char.IsDigit(text[pos])) pos++;
            bool real = pos + 1 < text.Length && text[pos] == '.' && char.IsDigit(text[pos + 1]);
            if (real)
                for (pos++; pos < text.Length && char.IsDigit(text[pos]);) pos++;
            var number = text.Substring(start, pos - start);
            var inv = CultureInfo.InvariantCulture;
            if (Peek('m') || Peek('M')) { pos++; return new OperandValue(decimal.Parse(number, inv)); }
            if (Peek('d') || Peek('D')) { pos++; return new OperandValue(double.Parse(number, inv)); }
            if (real) return new OperandValue(double.Parse(number, inv));
            if (int.TryParse(number, NumberStyles.AllowLeadingSign, inv, out var i)) return new OperandValue(i);
            if (long.TryParse(number, NumberStyles.AllowLeadingSign, inv, out var l)) return new OperandValue(l);
            return new OperandValue(decimal.Parse(number, inv));
        }

        /// <summary>A name, or a dotted path of names.</summary>
        string ReadIdent()
        {
            int start = pos;
            while (true)
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                if (Peek('.') && pos + 1 < text.Length && IsIdentStart(text[pos + 1])) pos++;
                else return text.Substring(start, pos - start);
            }
        }

        static bool IsIdentStart(char c) => char.IsLetter(c) || c == '_';

        bool Peek(char c, int offset = 0) => pos + offset < text.Length && text[pos + offset] == c;

        void SkipWs() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        bool Symbol(string symbol)
        {
            SkipWs();
            if (string.CompareOrdinal(text, pos, symbol, 0, symbol.Length) != 0) return false;
            pos += symbol.Length;
            return true;
        }

        bool Keyword(string word)
        {
            SkipWs();
            int end = pos + word.Length;
            if (end > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
            pos = end;
            return true;
        }

        void Expect(char c)
        {
            if (!Symbol(c.ToString())) throw Error("'" + c + "' expected");
        }

        Exception Error(string message) => new FormatException("Cannot parse criteria \"" + text + "\" at " + pos + ": " + message);
    }
}
