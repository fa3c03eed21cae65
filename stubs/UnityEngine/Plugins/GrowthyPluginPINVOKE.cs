// Stands in for the Growthy analytics native library (its SWIG bindings): events go nowhere;
// GrowthyInfo records keep what is set on them and give empty values for the rest.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Growthy
{
	public class GrowthyPluginPINVOKE
	{
		public class SWIGStringMarshal
		{
			public readonly HandleRef swigCPtr;

			public SWIGStringMarshal(string str)
			{
				swigCPtr = new HandleRef(this, Marshal.StringToCoTaskMemUTF8(str));
			}

			~SWIGStringMarshal()
			{
				Marshal.FreeCoTaskMem(swigCPtr.Handle);
			}
		}

		// the native side raises no exceptions
		public class SWIGPendingException
		{
			public static bool Pending { get { return false; } }

			public static Exception Retrieve()
			{
				return null;
			}
		}

		static bool sInitialized;
		static bool sStarted;
		static bool sOfflineMode;
		static string sLoginUser = string.Empty;
		static int sLoginType;
		static Dictionary<IntPtr, Dictionary<string, object>> sInfo = new Dictionary<IntPtr, Dictionary<string, object>>();
		static int sNextInfo = 1;

		static string Text(HandleRef str)
		{
			string text = Marshal.PtrToStringUTF8(str.Handle);
			GC.KeepAlive(str.Wrapper);
			return text;
		}

		static IntPtr NewInfo(Dictionary<string, object> values)
		{
			// Each handle is the next value of a counter that starts at 1 and serves only as a key
			// into sInfo, whereas the SWIG-generated constructor this stands in for returns the
			// address of a native object. A handle here therefore points to no memory, and getters
			// and setters given a handle that is not in sInfo throw KeyNotFoundException.
			IntPtr info = new IntPtr(sNextInfo++);
			sInfo[info] = values;
			return info;
		}

		static string GetString(HandleRef info, string name)
		{
			object value;
			return sInfo[info.Handle].TryGetValue(name, out value) ? (string)value : string.Empty;
		}

		static int GetInt(HandleRef info, string name)
		{
			object value;
			return sInfo[info.Handle].TryGetValue(name, out value) ? (int)value : 0;
		}

		public static void CSharp_Growthy_initialize__SWIG_0(HandleRef appId, HandleRef configKey) { sInitialized = Text(appId) != string.Empty; }
		public static void CSharp_Growthy_initialize__SWIG_1(HandleRef appId, int phase) { sInitialized = Text(appId) != string.Empty; }
		public static bool CSharp_Growthy_isInitialized() { return sInitialized; }
		public static bool CSharp_Growthy_getOfflineMode() { return sOfflineMode; }
		public static void CSharp_Growthy_setOfflineMode(bool isOffline) { sOfflineMode = isOffline; }
		public static void CSharp_Growthy_setLoginUser(HandleRef userId, int loginType) { sLoginUser = Text(userId); sLoginType = loginType; }
		public static void CSharp_Growthy_start() { sStarted = sInitialized; }
		public static void CSharp_Growthy_stop() { sStarted = false; }
		public static bool CSharp_Growthy_isStarted() { return sStarted; }
		public static void CSharp_Growthy_saveLaunchUri(HandleRef launchUrl) { }
		public static void CSharp_Growthy_sendProfile(HandleRef profileJson, bool isUpdate) { }
		public static void CSharp_Growthy_trackCustomEvent(HandleRef eventJson, HandleRef eventName) { }
		public static void CSharp_Growthy_flushCustomEvents() { }
		public static void CSharp_Growthy_trackSequentialEvent(HandleRef seqValue, HandleRef seqName) { }
		public static void CSharp_Growthy_flushSequentialEvents() { }
		public static void CSharp_Growthy_trackPresentSentEvent(HandleRef content, HandleRef mid, HandleRef tags) { }
		public static void CSharp_Growthy_flushPresentSentEvents() { }
		public static void CSharp_Growthy_trackPresentReceivedEventFromUser(HandleRef content, HandleRef mid, HandleRef tags) { }
		public static void CSharp_Growthy_trackPresentReceivedEventFromAdmin(HandleRef content, HandleRef tags) { }
		public static void CSharp_Growthy_flushPresentReceivedEvents() { }
		public static void CSharp_Growthy_flushAllEvents() { }

		public static IntPtr CSharp_Growthy_getGrowthyClientInfo()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			values["mid"] = sLoginUser;
			values["loginType"] = sLoginType;
			return NewInfo(values);
		}

		public static IntPtr CSharp_new_GrowthyInfo__SWIG_0() { return NewInfo(new Dictionary<string, object>()); }
		public static IntPtr CSharp_new_GrowthyInfo__SWIG_1(HandleRef info) { return NewInfo(new Dictionary<string, object>(sInfo[info.Handle])); }
		public static void CSharp_delete_GrowthyInfo(HandleRef info) { sInfo.Remove(info.Handle); }

		public static string CSharp_GrowthyInfo_applicationIdentifier_get(HandleRef info) { return GetString(info, "applicationIdentifier"); }
		public static void CSharp_GrowthyInfo_applicationIdentifier_set(HandleRef info, string value) { sInfo[info.Handle]["applicationIdentifier"] = value; }
		public static string CSharp_GrowthyInfo_applicationVersion_get(HandleRef info) { return GetString(info, "applicationVersion"); }
		public static void CSharp_GrowthyInfo_applicationVersion_set(HandleRef info, string value) { sInfo[info.Handle]["applicationVersion"] = value; }
		public static string CSharp_GrowthyInfo_clientTimestamp_get(HandleRef info) { return GetString(info, "clientTimestamp"); }
		public static void CSharp_GrowthyInfo_clientTimestamp_set(HandleRef info, string value) { sInfo[info.Handle]["clientTimestamp"] = value; }
		public static string CSharp_GrowthyInfo_countryCode_get(HandleRef info) { return GetString(info, "countryCode"); }
		public static void CSharp_GrowthyInfo_countryCode_set(HandleRef info, string value) { sInfo[info.Handle]["countryCode"] = value; }
		public static string CSharp_GrowthyInfo_deviceName_get(HandleRef info) { return GetString(info, "deviceName"); }
		public static void CSharp_GrowthyInfo_deviceName_set(HandleRef info, string value) { sInfo[info.Handle]["deviceName"] = value; }
		public static string CSharp_GrowthyInfo_languageCode_get(HandleRef info) { return GetString(info, "languageCode"); }
		public static void CSharp_GrowthyInfo_languageCode_set(HandleRef info, string value) { sInfo[info.Handle]["languageCode"] = value; }
		public static string CSharp_GrowthyInfo_lineGameSdkVersion_get(HandleRef info) { return GetString(info, "lineGameSdkVersion"); }
		public static void CSharp_GrowthyInfo_lineGameSdkVersion_set(HandleRef info, string value) { sInfo[info.Handle]["lineGameSdkVersion"] = value; }
		public static int CSharp_GrowthyInfo_loginType_get(HandleRef info) { return GetInt(info, "loginType"); }
		public static void CSharp_GrowthyInfo_loginType_set(HandleRef info, int value) { sInfo[info.Handle]["loginType"] = value; }
		public static string CSharp_GrowthyInfo_marketCode_get(HandleRef info) { return GetString(info, "marketCode"); }
		public static void CSharp_GrowthyInfo_marketCode_set(HandleRef info, string value) { sInfo[info.Handle]["marketCode"] = value; }
		public static string CSharp_GrowthyInfo_mid_get(HandleRef info) { return GetString(info, "mid"); }
		public static void CSharp_GrowthyInfo_mid_set(HandleRef info, string value) { sInfo[info.Handle]["mid"] = value; }
		public static string CSharp_GrowthyInfo_mobileCountryCode_get(HandleRef info) { return GetString(info, "mobileCountryCode"); }
		public static void CSharp_GrowthyInfo_mobileCountryCode_set(HandleRef info, string value) { sInfo[info.Handle]["mobileCountryCode"] = value; }
		public static string CSharp_GrowthyInfo_mobileNetworkCode_get(HandleRef info) { return GetString(info, "mobileNetworkCode"); }
		public static void CSharp_GrowthyInfo_mobileNetworkCode_set(HandleRef info, string value) { sInfo[info.Handle]["mobileNetworkCode"] = value; }
		public static int CSharp_GrowthyInfo_networkStatus_get(HandleRef info) { return GetInt(info, "networkStatus"); }
		public static void CSharp_GrowthyInfo_networkStatus_set(HandleRef info, int value) { sInfo[info.Handle]["networkStatus"] = value; }
		public static int CSharp_GrowthyInfo_platformType_get(HandleRef info) { return GetInt(info, "platformType"); }
		public static void CSharp_GrowthyInfo_platformType_set(HandleRef info, int value) { sInfo[info.Handle]["platformType"] = value; }
		public static string CSharp_GrowthyInfo_platformVersion_get(HandleRef info) { return GetString(info, "platformVersion"); }
		public static void CSharp_GrowthyInfo_platformVersion_set(HandleRef info, string value) { sInfo[info.Handle]["platformVersion"] = value; }
		public static string CSharp_GrowthyInfo_sdkVersion_get(HandleRef info) { return GetString(info, "sdkVersion"); }
		public static void CSharp_GrowthyInfo_sdkVersion_set(HandleRef info, string value) { sInfo[info.Handle]["sdkVersion"] = value; }
		public static string CSharp_GrowthyInfo_terminalIdentifier_get(HandleRef info) { return GetString(info, "terminalIdentifier"); }
		public static void CSharp_GrowthyInfo_terminalIdentifier_set(HandleRef info, string value) { sInfo[info.Handle]["terminalIdentifier"] = value; }
	}
}
