// Stand-in for the UnityScript runtime (UnityScript.Lang) that converted scripts call: its dynamic
// Array, the JavaScript-style builtins parseInt and parseFloat, and its reflection helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable list of anything.</summary>
	public class Array : CollectionBase
	{
		public int length => Count;

		public object this[int index] => InnerList[index];

		public void Add(object value) => InnerList.Add(value);

		/// <summary>Removes and returns the first element.</summary>
		public object Shift()
		{
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		public static implicit operator Array(System.Array items)
		{
			Array a = new Array();
			foreach (object item in items)
				a.Add(item);
			return a;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value) => (int)value;

		/// <summary>As in JavaScript: the leading integer of the text ("12abc" gives 12); none gives 0.</summary>
		public static int parseInt(string value)
		{
			Match m = Regex.Match(value ?? string.Empty, @"^\s*[-+]?\d+");
			return m.Success ? int.Parse(m.Value, CultureInfo.InvariantCulture) : 0;
		}

		/// <summary>As in JavaScript: the leading number of the text ("19.95 USD" gives 19.95); none gives NaN.</summary>
		public static float parseFloat(string value)
		{
			Match m = Regex.Match(value ?? string.Empty, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
			return m.Success ? float.Parse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : float.NaN;
		}
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) =>
			Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
	}
}
