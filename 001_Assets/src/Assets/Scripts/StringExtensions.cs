/*
 * Left and Right return up to len characters from a string's start or end, capping len at the
 * string's length.
 */
using UnityEngine;

internal static class StringExtensions {
  public static string Left(this string str, int len) {
	if (len > str.Length) len = str.Length;
    return str.Substring(0, len);
  }
  public static string Right(this string str, int len) {
	if (len > str.Length) len = str.Length;
    return str.Substring(str.Length-len, len);
  }
}
