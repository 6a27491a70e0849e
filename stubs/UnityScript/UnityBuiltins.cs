// Stand-in for UnityScript's built-in functions: parseFloat only.
using System.Globalization;

namespace UnityScript.Lang {
	public static class UnityBuiltins {
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
	}
}
