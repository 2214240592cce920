// Stand-in for DevExpress criteria filtering (not served here): a small parser and evaluator for the criteria language subset the program builds, see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
	public enum FunctionCategory { DateTime, Logical, Math, Text, All }

	public interface ICustomFunctionOperator
	{
		string Name { get; }
		object Evaluate(params object[] operands);
		Type ResultType(params Type[] operands);
	}

	public interface ICustomFunctionOperatorBrowsable : ICustomFunctionOperator
	{
		FunctionCategory Category { get; }
		string Description { get; }
		bool IsValidOperandCount(int count);
		bool IsValidOperandType(int operandIndex, int operandCount, Type type);
		int MaxOperandCount { get; }
		int MinOperandCount { get; }
	}

	internal sealed class EvalContext
	{
		public Func<string, object> Property;
		public bool CaseSensitive;
	}

	public abstract class CriteriaOperator
	{
		static readonly Dictionary<string, ICustomFunctionOperator> custom = new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);
		public static void RegisterCustomFunction(ICustomFunctionOperator function) { lock (custom) custom[function.Name] = function; }
		public static bool UnregisterCustomFunction(ICustomFunctionOperator function) { lock (custom) return custom.Remove(function.Name); }
		internal static ICustomFunctionOperator GetCustomFunction(string name) { lock (custom) return custom.TryGetValue(name, out var f) ? f : null; }
		/// <summary>
		/// Reads only the grammar of CriteriaParser below: arithmetic operators, Between, Is Null
		/// and ? parameters, all of which DevExpress parses, stop here with a FormatException ("[A]
		/// Is Null" gives "unexpected text"), and every parse error is a FormatException where
		/// DevExpress raises its own parser exception.
		/// </summary>
		public static CriteriaOperator Parse(string criteria) => new CriteriaParser(criteria).ParseAll();
		internal abstract object Eval(EvalContext c);

		internal static string Text(object v, EvalContext c) => v == null ? null : c.CaseSensitive ? v.ToString() : v.ToString().ToLowerInvariant();

		static bool IsNumber(object v) => v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal;

		// Orders two values the way the criteria language compares them: numbers by value, text by text.
		internal static int Compare(object a, object b, EvalContext c)
		{
			if (a is Enum && !(b is Enum)) a = b is string ? a.ToString() : (object)Convert.ToInt64(a);
			if (b is Enum && !(a is Enum)) b = a is string ? b.ToString() : (object)Convert.ToInt64(b);
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			if (IsNumber(a) && b is string sb && double.TryParse(sb, NumberStyles.Float, CultureInfo.InvariantCulture, out var db)) return Convert.ToDouble(a).CompareTo(db);
			if (IsNumber(b) && a is string sa && double.TryParse(sa, NumberStyles.Float, CultureInfo.InvariantCulture, out var da)) return da.CompareTo(Convert.ToDouble(b));
			if (a is DateTime && b is string s1 && DateTime.TryParse(s1, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d1)) b = d1;
			if (b is DateTime && a is string s2 && DateTime.TryParse(s2, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d2)) a = d2;
			if (a is string || b is string || a.GetType() != b.GetType())
				return string.Compare(a.ToString(), b.ToString(), c.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
			return Comparer.Default.Compare(a, b);
		}

		internal static bool IsTrue(object v) => v is bool b && b;
		internal static string Quote(object v)
		{
			if (v == null) return "null";
			if (v is string s) return "'" + s.Replace("'", "''") + "'";
			if (v is bool b) return b ? "True" : "False";
			if (v is DateTime d) return "#" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}

	public class CriteriaOperatorCollection : List<CriteriaOperator> { }

	public class OperandProperty : CriteriaOperator
	{
		public OperandProperty(string propertyName) { PropertyName = propertyName; }
		public string PropertyName { get; set; }
		internal override object Eval(EvalContext c) => c.Property(PropertyName);
		public override string ToString() => "[" + PropertyName + "]";
	}

	public class ConstantValue : CriteriaOperator
	{
		public ConstantValue(object value) { Value = value; }
		public object Value { get; set; }
		internal override object Eval(EvalContext c) => Value;
		public override string ToString() => Quote(Value);
	}

	public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like }

	public class BinaryOperator : CriteriaOperator
	{
		static readonly string[] signs = { "=", "<>", ">", "<", "<=", ">=", "Like" };
		public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
		public CriteriaOperator LeftOperand { get; set; }
		public CriteriaOperator RightOperand { get; set; }
		public BinaryOperatorType OperatorType { get; set; }
		internal override object Eval(EvalContext c)
		{
			object a = LeftOperand.Eval(c), b = RightOperand.Eval(c);
			switch (OperatorType)
			{
				case BinaryOperatorType.Equal: return a == null || b == null ? a == b : Compare(a, b, c) == 0;
				case BinaryOperatorType.NotEqual: return a == null || b == null ? a != b : Compare(a, b, c) != 0;
				case BinaryOperatorType.Like: return a != null && b != null && FunctionOperator.Like(Text(a, c), Text(b, c));
			}
			if (a == null || b == null) return false;
			int r = Compare(a, b, c);
			switch (OperatorType)
			{
				case BinaryOperatorType.Greater: return r > 0;
				case BinaryOperatorType.Less: return r < 0;
				case BinaryOperatorType.LessOrEqual: return r <= 0;
				default: return r >= 0;
			}
		}
		public override string ToString() => LeftOperand + " " + signs[(int)OperatorType] + " " + RightOperand;
	}

	public enum UnaryOperatorType { Not }

	public class UnaryOperator : CriteriaOperator
	{
		public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
		public CriteriaOperator Operand { get; set; }
		public UnaryOperatorType OperatorType { get; set; }
		internal override object Eval(EvalContext c) { object v = Operand.Eval(c); return v == null ? null : (object)!IsTrue(v); }
		public override string ToString() => "Not " + Operand;
	}

	public enum GroupOperatorType { And, Or }

	public class GroupOperator : CriteriaOperator
	{
		public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands.AddRange(operands); }
		public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();
		public GroupOperatorType OperatorType { get; set; }
		internal override object Eval(EvalContext c)
		{
			foreach (var o in Operands)
			{
				bool v = IsTrue(o.Eval(c));
				if (OperatorType == GroupOperatorType.And ? !v : v) return v;
			}
			return OperatorType == GroupOperatorType.And;
		}
		public override string ToString() => "(" + string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands) + ")";
	}

	public class InOperator : CriteriaOperator
	{
		public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands) { LeftOperand = leftOperand; Operands.AddRange(operands); }
		public CriteriaOperator LeftOperand { get; set; }
		public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();
		internal override object Eval(EvalContext c)
		{
			object v = LeftOperand.Eval(c);
			foreach (var o in Operands)
			{
				object w = o.Eval(c);
				if (v == null ? w == null : w != null && Compare(v, w, c) == 0) return true;
			}
			return false;
		}
		public override string ToString() => LeftOperand + " In (" + string.Join(", ", Operands) + ")";
	}

	public enum FunctionOperatorType { Custom, Contains, StartsWith, EndsWith, IsNullOrEmpty, IsNull }

	public class FunctionOperator : CriteriaOperator
	{
		public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands.AddRange(operands); }
		public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands) : this(FunctionOperatorType.Custom, new CriteriaOperator[] { new ConstantValue(customFunctionName) }.Concat(operands).ToArray()) { }
		public FunctionOperatorType OperatorType { get; set; }
		public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

		internal static bool Like(string text, string pattern)
		{
			var sb = new StringBuilder("^");
			foreach (char ch in pattern) sb.Append(ch == '%' ? ".*" : ch == '_' ? "." : Regex.Escape(ch.ToString()));
			return Regex.IsMatch(text, sb.Append('$').ToString(), RegexOptions.Singleline);
		}

		internal override object Eval(EvalContext c)
		{
			if (OperatorType == FunctionOperatorType.Custom)
			{
				string name = (Operands[0] as ConstantValue)?.Value as string;
				var f = GetCustomFunction(name) ?? throw new InvalidOperationException("Unknown function: " + name);
				return f.Evaluate(Operands.Skip(1).Select(o => o.Eval(c)).ToArray());
			}
			object[] v = Operands.Select(o => o.Eval(c)).ToArray();
			string s0 = v.Length > 0 ? Text(v[0], c) : null, s1 = v.Length > 1 ? Text(v[1], c) : null;
			switch (OperatorType)
			{
				case FunctionOperatorType.Contains: return s0 != null && s1 != null && s0.Contains(s1);
				case FunctionOperatorType.StartsWith: return s0 != null && s1 != null && s0.StartsWith(s1, StringComparison.Ordinal);
				case FunctionOperatorType.EndsWith: return s0 != null && s1 != null && s0.EndsWith(s1, StringComparison.Ordinal);
				case FunctionOperatorType.IsNullOrEmpty: return string.IsNullOrEmpty(v[0]?.ToString());
				default: return v.Length > 1 ? v[0] ?? v[1] : (object)(v[0] == null);
			}
		}

		public override string ToString() => OperatorType == FunctionOperatorType.Custom
			? (Operands[0] as ConstantValue)?.Value + "(" + string.Join(", ", Operands.Skip(1)) + ")"
			: OperatorType + "(" + string.Join(", ", Operands) + ")";
	}

	// Recursive descent over: Or, And, Not, comparisons (= <> < > <= >= Like In), primary.
	internal sealed class CriteriaParser
	{
		readonly string s; int pos;
		public CriteriaParser(string text) { s = text ?? ""; }

		public CriteriaOperator ParseAll()
		{
			Skip();
			if (pos >= s.Length) return null;
			var r = ParseOr();
			Skip();
			if (pos < s.Length) throw Error("unexpected text");
			return r;
		}

		Exception Error(string what) => new FormatException("Criteria: " + what + " at " + pos + " in: " + s);
		void Skip() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }
		bool Sym(string sym) { Skip(); if (string.CompareOrdinal(s, pos, sym, 0, sym.Length) != 0) return false; pos += sym.Length; return true; }
		bool Word(string w)
		{
			Skip();
			int e = pos + w.Length;
			if (e > s.Length || string.Compare(s, pos, w, 0, w.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
			if (e < s.Length && (char.IsLetterOrDigit(s[e]) || s[e] == '_')) return false;
			pos = e; return true;
		}
		void Expect(string sym) { if (!Sym(sym)) throw Error("'" + sym + "' expected"); }

		CriteriaOperator ParseOr()
		{
			var l = ParseAnd();
			if (!(Word("Or") || Sym("||"))) return l;
			var g = new GroupOperator(GroupOperatorType.Or, l);
			do g.Operands.Add(ParseAnd()); while (Word("Or") || Sym("||"));
			return g;
		}

		CriteriaOperator ParseAnd()
		{
			var l = ParseNot();
			if (!(Word("And") || Sym("&&"))) return l;
			var g = new GroupOperator(GroupOperatorType.And, l);
			do g.Operands.Add(ParseNot()); while (Word("And") || Sym("&&"));
			return g;
		}

		CriteriaOperator ParseNot() => Word("Not") || (Peek('!') && !PeekAt(1, '=') && Sym("!")) ? new UnaryOperator(UnaryOperatorType.Not, ParseNot()) : ParseComparison();
		bool Peek(char ch) { Skip(); return pos < s.Length && s[pos] == ch; }
		bool PeekAt(int off, char ch) => pos + off < s.Length && s[pos + off] == ch;

		CriteriaOperator ParseComparison()
		{
			var l = ParsePrimary();
			if (Sym("<>") || Sym("!=")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.NotEqual);
			if (Sym("<=")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.LessOrEqual);
			if (Sym(">=")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.GreaterOrEqual);
			if (Sym("==") || Sym("=")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.Equal);
			if (Sym("<")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.Less);
			if (Sym(">")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.Greater);
			if (Word("Like")) return new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.Like);
			int back = pos;
			if (Word("Not"))
			{
				if (Word("Like")) return new UnaryOperator(UnaryOperatorType.Not, new BinaryOperator(l, ParsePrimary(), BinaryOperatorType.Like));
				if (Word("In")) return new UnaryOperator(UnaryOperatorType.Not, new InOperator(l, ParseList()));
				pos = back;
			}
			if (Word("In")) return new InOperator(l, ParseList());
			return l;
		}

		List<CriteriaOperator> ParseList()
		{
			var list = new List<CriteriaOperator>();
			Expect("(");
			if (Sym(")")) return list;
			do list.Add(ParseOr()); while (Sym(","));
			Expect(")");
			return list;
		}

		CriteriaOperator ParsePrimary()
		{
			Skip();
			if (pos >= s.Length) throw Error("value expected");
			char ch = s[pos];
			if (ch == '(') { pos++; var r = ParseOr(); Expect(")"); return r; }
			if (ch == '[')
			{
				int e = s.IndexOf(']', pos);
				if (e < 0) throw Error("']' expected");
				string name = s.Substring(pos + 1, e - pos - 1); pos = e + 1;
				return new OperandProperty(name);
			}
			if (ch == '\'')
			{
				var sb = new StringBuilder();
				pos++;
				while (true)
				{
					if (pos >= s.Length) throw Error("unclosed text");
					if (s[pos] == '\'') { if (PeekAt(1, '\'')) { sb.Append('\''); pos += 2; continue; } pos++; break; }
					sb.Append(s[pos++]);
				}
				return new ConstantValue(sb.ToString());
			}
			if (ch == '#')
			{
				int e = s.IndexOf('#', pos + 1);
				if (e < 0) throw Error("'#' expected");
				var d = DateTime.Parse(s.Substring(pos + 1, e - pos - 1), CultureInfo.InvariantCulture);
				pos = e + 1;
				return new ConstantValue(d);
			}
			if (char.IsDigit(ch) || ch == '.' || ch == '-')
			{
				int st = pos++;
				while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
				string num = s.Substring(st, pos - st);
				// The type suffix is stepped over and chooses nothing: 1.5m and 1.5f both give a
				// double and 2m gives an int, where DevExpress makes m a decimal and f a float.
				if (pos < s.Length && "mMfFdD".IndexOf(s[pos]) >= 0) pos++;
				if (num.Contains(".")) return new ConstantValue(double.Parse(num, CultureInfo.InvariantCulture));
				return new ConstantValue(long.TryParse(num, out var n) && n <= int.MaxValue ? (object)(int)n : decimal.Parse(num, CultureInfo.InvariantCulture));
			}
			if (char.IsLetter(ch) || ch == '_')
			{
				int st = pos;
				while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.')) pos++;
				string id = s.Substring(st, pos - st);
				if (Peek('('))
				{
					var args = ParseList();
					// Only the five names in this FunctionOperatorType are built in here; other
					// DevExpress functions such as Upper, Len or Iif parse as custom calls and
					// throw InvalidOperationException on evaluation unless a custom function of
					// that name is registered, whereas DevExpress evaluates them itself.
					if (Enum.TryParse(id, true, out FunctionOperatorType t) && t != FunctionOperatorType.Custom) return new FunctionOperator(t, args.ToArray());
					return new FunctionOperator(id, args.ToArray());
				}
				if (id.Equals("True", StringComparison.OrdinalIgnoreCase)) return new ConstantValue(true);
				if (id.Equals("False", StringComparison.OrdinalIgnoreCase)) return new ConstantValue(false);
				if (id.Equals("Null", StringComparison.OrdinalIgnoreCase)) return new ConstantValue(null);
				return new OperandProperty(id);
			}
			throw Error("unexpected '" + ch + "'");
		}
	}
}

namespace DevExpress.Data
{
	public class SubstituteFilterEventArgs : EventArgs
	{
		public SubstituteFilterEventArgs(Filtering.CriteriaOperator filter) { Filter = filter; }
		public Filtering.CriteriaOperator Filter { get; set; }
	}
}

namespace DevExpress.Data.Filtering.Helpers
{
	// Evaluates a criteria against an object whose properties are named in the criteria.
	public class ExpressionEvaluator
	{
		readonly PropertyDescriptorCollection properties;
		readonly CriteriaOperator criteria;
		readonly bool caseSensitive;
		public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria, bool caseSensitive) { this.properties = properties; this.criteria = criteria; this.caseSensitive = caseSensitive; }
		public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria) : this(properties, criteria, true) { }
		public object Evaluate(object theObject)
		{
			if (criteria == null) return null;
			var c = new EvalContext { CaseSensitive = caseSensitive };
			c.Property = name => (properties.Find(name, true) ?? throw new ArgumentException("No such property: " + name)).GetValue(theObject);
			return criteria.Eval(c);
		}
		public bool Fit(object theObject) => criteria == null || CriteriaOperator.IsTrue(Evaluate(theObject));
	}
}
