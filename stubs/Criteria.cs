// Stand-in for the criteria language of the UI framework's data library: not the library. Parses
// the criteria text the module writes and evaluates it against an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Count
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return new ParsedCriteria(criteria, parameters);
        }

        /// <summary>
        /// Fit has no counterpart on the library's CriteriaOperator, which is evaluated through an
        /// ExpressionEvaluator instead.
        /// </summary>
        public abstract bool Fit(object obj);

        public override bool Equals(object obj)
        {
            return obj is CriteriaOperator && obj.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        internal static object GetValue(object obj, string path)
        {
            foreach (string name in path.Split('.'))
            {
                obj = obj == null ? null : obj.GetType().GetProperty(name)?.GetValue(obj);
            }
            return obj;
        }
    }

    public class GroupOperator : CriteriaOperator
    {
        private readonly CriteriaOperator[] _Operands;

        public GroupOperator(params CriteriaOperator[] operands)
        {
            _Operands = operands.Where(o => !ReferenceEquals(o, null)).ToArray();
        }

        public override bool Fit(object obj)
        {
            return _Operands.All(o => o.Fit(obj));
        }

        public override string ToString()
        {
            return "(" + string.Join(" And ", _Operands.Select(o => o.ToString())) + ")";
        }
    }

    internal class ParsedCriteria : CriteriaOperator
    {
        private static readonly string[] _Comparisons = { "=", "!=", "<>", "<", "<=", ">", ">=" };
        private readonly string _Text;
        private readonly Func<object, object> _Evaluate;
        private readonly List<string> _Tokens;
        private readonly object[] _Parameters;
        private int _Position;
        private int _Parameter;

        public ParsedCriteria(string criteria, object[] parameters)
        {
            _Parameters = parameters;
            // Only Or, And, Not, Is [Not] Null, In, IsNull(), comparisons, ? parameters, quoted
            // strings, numbers, True, False and dotted member paths are read; the library's
            // language also has functions, Between and square-bracketed member names, and a name
            // in brackets here ends in a FormatException.
            _Tokens = Regex.Matches(criteria, @"'(?:[^']|'')*'|\d+(?:\.\d+)?|\w+(?:\.\w+)*|<>|!=|<=|>=|\S").Cast<Match>().Select(m => m.Value).ToList();
            _Evaluate = ParseOr();
            if (_Position < _Tokens.Count)
            {
                throw new FormatException("Unexpected '" + _Tokens[_Position] + "' in " + criteria);
            }
            int index = 0;
            _Text = Regex.Replace(criteria, @"\?", m => Format(parameters[index++]));
        }

        public override bool Fit(object obj)
        {
            return Equals(_Evaluate(obj), true);
        }

        public override string ToString()
        {
            return _Text;
        }

        private static string Format(object value)
        {
            return value is string ? "'" + ((string)value).Replace("'", "''") + "'" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private bool Accept(string token)
        {
            if (_Position < _Tokens.Count && string.Equals(_Tokens[_Position], token, StringComparison.OrdinalIgnoreCase))
            {
                _Position++;
                return true;
            }
            return false;
        }

        private void Expect(string token)
        {
            if (!Accept(token))
            {
                throw new FormatException("Expected '" + token + "'");
            }
        }

        private Func<object, object> ParseOr()
        {
            Func<object, object> left = ParseAnd();
            while (Accept("Or"))
            {
                Func<object, object> first = left, second = ParseAnd();
                left = o => Equals(first(o), true) || Equals(second(o), true);
            }
            return left;
        }

        private Func<object, object> ParseAnd()
        {
            Func<object, object> left = ParseNot();
            while (Accept("And"))
            {
                Func<object, object> first = left, second = ParseNot();
                left = o => Equals(first(o), true) && Equals(second(o), true);
            }
            return left;
        }

        private Func<object, object> ParseNot()
        {
            if (Accept("Not"))
            {
                Func<object, object> operand = ParseNot();
                return o => !Equals(operand(o), true);
            }
            Func<object, object> left = ParseOperand();
            if (Accept("Is"))
            {
                bool not = Accept("Not");
                Expect("Null");
                return o => (left(o) == null) != not;
            }
            if (Accept("In"))
            {
                Expect("(");
                List<Func<object, object>> items = new List<Func<object, object>> { ParseOperand() };
                while (Accept(","))
                {
                    items.Add(ParseOperand());
                }
                Expect(")");
                return o => items.Any(i => Compare(left(o), i(o)) == 0);
            }
            string operation = _Comparisons.FirstOrDefault(Accept);
            if (operation == null)
            {
                return left;
            }
            Func<object, object> right = ParseOperand();
            return o =>
            {
                int? result = Compare(left(o), right(o));
                switch (operation)
                {
                    case "=": return result == 0;
                    case "!=":
                    case "<>": return result != 0;
                    case "<": return result < 0;
                    case "<=": return result <= 0;
                    case ">": return result > 0;
                    default: return result >= 0;
                }
            };
        }

        private Func<object, object> ParseOperand()
        {
            if (Accept("("))
            {
                Func<object, object> inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (Accept("IsNull"))
            {
                Expect("(");
                Func<object, object> operand = ParseOr();
                Expect(")");
                return o => operand(o) == null;
            }
            string token = _Tokens[_Position++];
            object constant;
            if (token == "?")
            {
                constant = _Parameters[_Parameter++];
            }
            else if (token.StartsWith("'"))
            {
                constant = token.Substring(1, token.Length - 2).Replace("''", "'");
            }
            else if (char.IsDigit(token[0]))
            {
                // Every numeric literal becomes a decimal here, whereas the library reads a plain
                // integer as Int32 and a number with a fraction as Double unless a suffix says
                // otherwise.
                constant = decimal.Parse(token, CultureInfo.InvariantCulture);
            }
            else if (token == "True" || token == "False")
            {
                constant = token == "True";
            }
            else
            {
                return o => GetValue(o, token);
            }
            return o => constant;
        }

        // Null for values that have no order between them; a Guid compares with its text.
        private static int? Compare(object left, object right)
        {
            if (left is Guid || right is Guid)
            {
                return string.Compare(Convert.ToString(left), Convert.ToString(right), StringComparison.OrdinalIgnoreCase);
            }
            if (left == null || right == null)
            {
                return left == right ? 0 : (int?)null;
            }
            if (left is string || right is string)
            {
                return string.CompareOrdinal(left.ToString(), right.ToString());
            }
            if (left is IConvertible && right is IConvertible && !(left is DateTime) && !(left is bool))
            {
                return Convert.ToDecimal(left).CompareTo(Convert.ToDecimal(right));
            }
            if (Equals(left, right))
            {
                return 0;
            }
            return left is IComparable && left.GetType() == right.GetType() ? ((IComparable)left).CompareTo(right) : (int?)null;
        }
    }
}
