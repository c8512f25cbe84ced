// Part of the replacement for the vendor's online update service: the OData $filter expressions that OmegaConfigurationServerUtils's
// queries send (and, or, comparisons, toupper, member paths, string and date literals, null), evaluated over the
// stored rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace OmegaUpdateService
{
    /// <summary>
    /// Only or, and, the six comparisons, toupper, parentheses, member paths, null and plain or
    /// datetime string literals are read; OData's not, arithmetic, other functions and guid
    /// literals are rejected, and a number, true or false is read as a member name.
    /// </summary>
    sealed class Filter
    {
        public static readonly IComparer<object> Comparer = Comparer<object>.Create((a, b) =>
            a == null ? (b == null ? 0 : -1) : b == null ? 1 : a is string s && b is string t ? string.CompareOrdinal(s, t)
            : System.Collections.Comparer.DefaultInvariant.Compare(a, b));

        readonly UpdateServer server;
        readonly List<string> tokens;
        int position;

        public Filter(UpdateServer server, string text)
        {
            this.server = server;
            tokens = Regex.Matches(text, @"\w*'(?:[^']|'')*'|\w+(?:/\w+)*|[()]").Cast<Match>().Select(m => m.Value).ToList();
        }

        public Func<Row, object> Parse()
        {
            var result = Or();
            if (position < tokens.Count) throw Error("Unexpected " + tokens[position]);
            return result;
        }

        static Exception Error(string message) => new ServiceException(HttpStatusCode.BadRequest, message);

        string Peek => position < tokens.Count ? tokens[position] : null;

        bool Accept(string token)
        {
            if (Peek != token) return false;
            position++;
            return true;
        }

        Func<Row, object> Or()
        {
            var left = And();
            while (Accept("or"))
            {
                var a = left; var b = And();
                left = r => Equals(a(r), true) || Equals(b(r), true);
            }
            return left;
        }

        Func<Row, object> And()
        {
            var left = Comparison();
            while (Accept("and"))
            {
                var a = left; var b = Comparison();
                left = r => Equals(a(r), true) && Equals(b(r), true);
            }
            return left;
        }

        Func<Row, object> Comparison()
        {
            var left = Primary();
            string op = Peek;
            if (!new[] { "eq", "ne", "gt", "ge", "lt", "le" }.Contains(op)) return left;
            position++;
            var right = Primary();
            return r =>
            {
                object a = left(r), b = right(r);
                if (op == "eq" || op == "ne") return Comparer.Compare(a, b) == 0 == (op == "eq");
                if (a == null || b == null) return false;
                int c = Comparer.Compare(a, b);
                return op == "gt" ? c > 0 : op == "ge" ? c >= 0 : op == "lt" ? c < 0 : c <= 0;
            };
        }

        Func<Row, object> Primary()
        {
            string token = Peek ?? throw Error("Unexpected end of $filter");
            position++;
            if (token == "(")
            {
                var inner = Or();
                if (!Accept(")")) throw Error("Expected )");
                return inner;
            }
            if (token == "toupper" && Accept("("))
            {
                var argument = Or();
                if (!Accept(")")) throw Error("Expected )");
                return r => (argument(r) as string)?.ToUpperInvariant();
            }
            if (token.Contains("'") || token == "null")
            {
                object value = UpdateServer.Literal(token);
                return r => value;
            }
            return r => Path(server, r, token);
        }

        public static object Path(UpdateServer server, Row row, string path)
        {
            object current = row;
            foreach (var name in path.Split('/'))
            {
                if (!(current is Row r)) return null;
                current = server.Navigate(r, name);
            }
            return current;
        }
    }
}
