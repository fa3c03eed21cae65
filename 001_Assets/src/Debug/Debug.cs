using System;
using UnityEngine;

public static class Debug {
	// ブレークポイント
	public static void Break() {
		if (IsEnable()) {
			UnityEngine.Debug.Break();
		}
	}

	// ログメッセージ
	public static void Log(object message) {
		if (IsEnable()) {
			UnityEngine.Debug.Log(message);
		}
	}
	public static void Log(object message, UnityEngine.Object context) {
		if (IsEnable()) {
			UnityEngine.Debug.Log(message, context);
		}
	}

	// 例外メッセージ
	public static void LogException(Exception exception) {
		if (IsEnable()) {
			UnityEngine.Debug.LogException(exception);
		}
	}
	public static void LogException(Exception exception, UnityEngine.Object context) {
		if (IsEnable()) {
			UnityEngine.Debug.LogException(exception, context);
		}
	}

	// 警告メッセージ
	public static void LogWarning(object message) {
		if (IsEnable()) {
			UnityEngine.Debug.LogWarning(message);
		}
	}

	// エラーメッセージ
	public static void LogError(object message) {
		if (IsEnable()) {
			UnityEngine.Debug.LogError(message);
		}
	}

	// 線描画
	public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		if (IsEnable()) {
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}

	// デバッグのON/OFF
	private static bool IsEnable() {
#if UNITY_EDITOR
		return false;
#else
		return false;
#endif
	}
}
