// Stand-in for the Boo runtime (Boo.Lang.Runtime) that converted scripts call for late binding:
// property access and method calls by name, and operators on boxed values.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

		public static object GetProperty(object target, string name) =>
			target.GetType().InvokeMember(name, Members | BindingFlags.GetProperty | BindingFlags.GetField, null, target, null);

		public static object Invoke(object target, string name, object[] args) =>
			target.GetType().InvokeMember(name, Members | BindingFlags.InvokeMethod, null, target, args);

		static bool IsNumber(object o) => o is int || o is long || o is float || o is double || o is short || o is byte;

		/// <summary>Arithmetic and comparison on boxed numbers (whole numbers stay whole); "+" with text joins.</summary>
		public static object InvokeBinaryOperator(string op, object lhs, object rhs)
		{
			if (op == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);
			if (!IsNumber(lhs) || !IsNumber(rhs))
				throw new InvalidOperationException(op + " is not defined for " + lhs?.GetType() + " and " + rhs?.GetType());
			bool whole = !(lhs is float || lhs is double || rhs is float || rhs is double);
			double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
			switch (op)
			{
				case "op_LessThan": return a < b;
				case "op_GreaterThan": return a > b;
				case "op_LessThanOrEqual": return a <= b;
				case "op_GreaterThanOrEqual": return a >= b;
			}
			double r = op == "op_Addition" ? a + b : op == "op_Subtraction" ? a - b : op == "op_Multiply" ? a * b
				: op == "op_Division" ? a / b : throw new InvalidOperationException(op);
			// Whole results come back as int, long operands included; Boo's runtime keeps a long
			// result a long.
			return whole ? (object)(int)r : r;
		}

		public static bool ToBool(object value) => value is bool b ? b : value != null;

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);

		public static bool EqualityOperator(object lhs, object rhs) =>
			IsNumber(lhs) && IsNumber(rhs) ? Convert.ToDouble(lhs) == Convert.ToDouble(rhs) : Equals(lhs, rhs);

		public static string op_Addition(string lhs, string rhs) => lhs + rhs;
		public static string op_Addition(string lhs, char rhs) => lhs + rhs;
	}
}
