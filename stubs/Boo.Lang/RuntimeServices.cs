// Stand-in for the Boo language runtime (Boo.Lang.Runtime.RuntimeServices), which scripts compiled
// from Boo call for late-bound arithmetic. No registry serves Boo.Lang for this framework; this does
// the same operations through C#'s dynamic binding.
using System;
using System.Linq;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			dynamic a = lhs, b = rhs;
			switch (operatorName)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_GreaterThan": return a > b;
			}
			throw new ArgumentException("No operator " + operatorName);
		}

		/// <summary>Calls the static method of the given type that fits the arguments' types.</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			Type type = (Type)target;
			return type.GetMethod(name, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
		}

		public static bool ToBool(object value)
		{
			return Convert.ToBoolean(value);
		}
	}
}
