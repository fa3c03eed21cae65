/*
 * Wraps a native analytics library through P/Invoke. The static Growthy methods marshal their
 * arguments and forward them to GrowthyPluginPINVOKE. Each string is wrapped in a
 * SWIGStringMarshal and passed by its pointer, and each enum is cast to int, so an enum's declared
 * order is the value sent. GrowthyInfo holds a handle to a native info record and frees that
 * record in Dispose or its finalizer when it owns it. Every GrowthyInfo property reads or writes
 * one field of the record through that handle, and string accessors rethrow any native error
 * flagged as pending.
 */
using System;
using System.Runtime.InteropServices;

namespace Growthy {

/// <summary>
/// All the working members are static. Instances arise only through the internal constructor and
/// carry a native handle plus an ownership flag. This class has no finalizer.
/// </summary>
public class Growthy : IDisposable {
  /// <summary>
  /// Storing the pointer in a HandleRef tied to this wrapper keeps the wrapper reachable while a
  /// native call uses the handle. cMemoryOwn records whether Dispose is responsible for the native
  /// object.
  /// </summary>
  internal Growthy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so native functions receive a null pointer rather than a
  /// NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef getCPtr(Growthy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locking on the instance serializes concurrent Dispose calls. For an owned instance, the first
  /// call clears ownership and throws, leaving the handle set. A second call then only zeroes the
  /// handle.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This is reached only when nothing above threw, and it marks the object as not needing
      // finalization.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The two strings are marshalled separately and reach the native side in order, appId first and
  /// then configKey.
  /// </summary>
  public static void initialize(string appId, string configKey) {
    GrowthyPluginPINVOKE.CSharp_Growthy_initialize__SWIG_0(new GrowthyPluginPINVOKE.SWIGStringMarshal(appId).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(configKey).swigCPtr);
  }

  /// <summary>
  /// In place of the configKey taken by the other overload, this overload sends the phase as its
  /// enum ordinal.
  /// </summary>
  public static void initialize(string appId, Growthy.GrowthySDKPhase phase) {
    GrowthyPluginPINVOKE.CSharp_Growthy_initialize__SWIG_1(new GrowthyPluginPINVOKE.SWIGStringMarshal(appId).swigCPtr, (int)phase);
  }

  /// <summary>
  /// This only reports native state. None of the wrappers in this class consult it before
  /// forwarding their calls.
  /// </summary>
  public static bool isInitialized() {
    bool ret = GrowthyPluginPINVOKE.CSharp_Growthy_isInitialized();
    return ret;
  }

  public static bool getOfflineMode() {
    bool ret = GrowthyPluginPINVOKE.CSharp_Growthy_getOfflineMode();
    return ret;
  }

  public static void setOfflineMode(bool isOffline) {
    GrowthyPluginPINVOKE.CSharp_Growthy_setOfflineMode(isOffline);
  }

  /// <summary>
  /// userId is marshalled like every other string, and loginType is sent as its ordinal.
  /// </summary>
  public static void setLoginUser(string userId, Growthy.UserLoginType loginType) {
    GrowthyPluginPINVOKE.CSharp_Growthy_setLoginUser(new GrowthyPluginPINVOKE.SWIGStringMarshal(userId).swigCPtr, (int)loginType);
  }

  public static void start() {
    GrowthyPluginPINVOKE.CSharp_Growthy_start();
  }

  public static void stop() {
    GrowthyPluginPINVOKE.CSharp_Growthy_stop();
  }

  public static bool isStarted() {
    bool ret = GrowthyPluginPINVOKE.CSharp_Growthy_isStarted();
    return ret;
  }

  public static void saveLaunchUri(string launchUrl) {
    GrowthyPluginPINVOKE.CSharp_Growthy_saveLaunchUri(new GrowthyPluginPINVOKE.SWIGStringMarshal(launchUrl).swigCPtr);
  }

  /// <summary>
  /// profileJson passes through as plain text with no parsing or validation here, and isUpdate is
  /// forwarded unchanged.
  /// </summary>
  public static void sendProfile(string profileJson, bool isUpdate) {
    GrowthyPluginPINVOKE.CSharp_Growthy_sendProfile(new GrowthyPluginPINVOKE.SWIGStringMarshal(profileJson).swigCPtr, isUpdate);
  }

  /// <summary>
  /// The payload comes first and the name last, as in trackSequentialEvent. Both parameters are
  /// strings, so swapping them still compiles.
  /// </summary>
  public static void trackCustomEvent(string eventJson, string eventName) {
    GrowthyPluginPINVOKE.CSharp_Growthy_trackCustomEvent(new GrowthyPluginPINVOKE.SWIGStringMarshal(eventJson).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(eventName).swigCPtr);
  }

  public static void flushCustomEvents() {
    GrowthyPluginPINVOKE.CSharp_Growthy_flushCustomEvents();
  }

  /// <summary>
  /// seqValue comes before seqName. The SEQUENTIAL_EVENT_VALUE_ and SEQUENTIAL_EVENT_NAME_
  /// constants below correspond to these two parameters.
  /// </summary>
  public static void trackSequentialEvent(string seqValue, string seqName) {
    GrowthyPluginPINVOKE.CSharp_Growthy_trackSequentialEvent(new GrowthyPluginPINVOKE.SWIGStringMarshal(seqValue).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(seqName).swigCPtr);
  }

  public static void flushSequentialEvents() {
    GrowthyPluginPINVOKE.CSharp_Growthy_flushSequentialEvents();
  }

  /// <summary>
  /// The three strings are marshalled one by one and passed in the order content, mid, tags.
  /// </summary>
  public static void trackPresentSentEvent(string content, string mid, string tags) {
    GrowthyPluginPINVOKE.CSharp_Growthy_trackPresentSentEvent(new GrowthyPluginPINVOKE.SWIGStringMarshal(content).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(mid).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(tags).swigCPtr);
  }

  public static void flushPresentSentEvents() {
    GrowthyPluginPINVOKE.CSharp_Growthy_flushPresentSentEvents();
  }

  public static void trackPresentReceivedEventFromUser(string content, string mid, string tags) {
    GrowthyPluginPINVOKE.CSharp_Growthy_trackPresentReceivedEventFromUser(new GrowthyPluginPINVOKE.SWIGStringMarshal(content).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(mid).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(tags).swigCPtr);
  }

  /// <summary>
  /// This matches the user variant except that it takes no mid argument.
  /// </summary>
  public static void trackPresentReceivedEventFromAdmin(string content, string tags) {
    GrowthyPluginPINVOKE.CSharp_Growthy_trackPresentReceivedEventFromAdmin(new GrowthyPluginPINVOKE.SWIGStringMarshal(content).swigCPtr, new GrowthyPluginPINVOKE.SWIGStringMarshal(tags).swigCPtr);
  }

  public static void flushPresentReceivedEvents() {
    GrowthyPluginPINVOKE.CSharp_Growthy_flushPresentReceivedEvents();
  }

  /// <summary>
  /// This is its own native entry point, separate from the per-kind flush methods above.
  /// </summary>
  public static void flushAllEvents() {
    GrowthyPluginPINVOKE.CSharp_Growthy_flushAllEvents();
  }

  /// <summary>
  /// The returned pointer is wrapped with ownership set, so the caller's GrowthyInfo frees the
  /// native record when it is disposed or finalized. Dispose it once done rather than leaving the
  /// release to the finalizer.
  /// </summary>
  public static GrowthyInfo getGrowthyClientInfo() {
    GrowthyInfo ret = new GrowthyInfo(GrowthyPluginPINVOKE.CSharp_Growthy_getGrowthyClientInfo(), true);
    return ret;
  }

  /// <summary>
  /// Only Dispose and getCPtr read this field. The static methods never touch an instance.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// These are compile-time constants, so their values are copied into calling assemblies at build
  /// time. Changing them requires those callers to be rebuilt.
  /// </summary>
  public const string version = "v1.1.0-Android_v1.1.0-iOS_v1.1.0";
  public const string SEQUENTIAL_EVENT_NAME_INITIAL = "_ini_";
  public const string SEQUENTIAL_EVENT_NAME_GAMELOOP = "_gl_";
  public const string SEQUENTIAL_EVENT_VALUE_SPLASH = "_spl_";
  public const string SEQUENTIAL_EVENT_VALUE_BEFORE_LOGIN = "_bl_";
  public const string SEQUENTIAL_EVENT_VALUE_AFTER_LOGIN = "_al_";
  public const string SEQUENTIAL_EVENT_VALUE_GAME_START = "_gs_";
  public const string SEQUENTIAL_EVENT_VALUE_GAME_END = "_ge_";
  /// <summary>
  /// Member order is significant because the phase is cast to int: Sandbox is 0, Alpha is 1 and
  /// Real is 2. Reordering or inserting members changes the number sent.
  /// </summary>
  public enum GrowthySDKPhase {
    GrowthySDKPhaseSandbox,
    GrowthySDKPhaseAlpha,
    GrowthySDKPhaseReal
  }

  /// <summary>
  /// setLoginUser casts this to int, for example UserLoginTypeGuest is 1 and
  /// UserLoginTypeBeforeLogin is 3, so keep the member order stable.
  /// </summary>
  public enum UserLoginType {
    UserLoginTypeLine,
    UserLoginTypeGuest,
    UserLoginTypeOther,
    UserLoginTypeBeforeLogin
  }

}

/// <summary>
/// A managed view of one native info record. It has a finalizer and deletes the record it owns.
/// Every property goes straight to the native record, and nothing is cached on the managed side.
/// </summary>
public class GrowthyInfo : IDisposable {
  /// <summary>
  /// These integer codes are declared beside the int-typed networkStatus and platformType
  /// properties. Those properties accept any int, whether or not it matches one of these codes.
  /// </summary>
  public const int NETWORK_STATUS_OFFLINE = 0;
  public const int NETWORK_STATUS_WLAN = 1;
  public const int NETWORK_STATUS_WIFI = 2;
  public const int PLATFORM_TYPE_IOS = 1;
  public const int PLATFORM_TYPE_ANDROID = 2;
  public const int PLATFORM_TYPE_WINDOWSPHONE = 3;

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// All constructors and getGrowthyClientInfo come through here. cMemoryOwn decides whether
  /// Dispose deletes the native record.
  /// </summary>
  internal GrowthyInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a fresh native record and takes ownership of it.
  /// </summary>
  public GrowthyInfo() : this(GrowthyPluginPINVOKE.CSharp_new_GrowthyInfo__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies the native record behind info into a new owned record, and a null info is passed as a
  /// zero handle. A native failure is rethrown only after the wrapper fields have already been set.
  /// </summary>
  public GrowthyInfo(GrowthyInfo info) : this(GrowthyPluginPINVOKE.CSharp_new_GrowthyInfo__SWIG_1(GrowthyInfo.getCPtr(info)), true) {
    if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(GrowthyInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This runs on the finalizer thread only if Dispose was never called, because Dispose suppresses
  /// finalization.
  /// </summary>
  ~GrowthyInfo() {
    Dispose();
  }

  /// <summary>
  /// The native record is deleted only when owned, and the handle is then zeroed so that later
  /// calls, including one from the finalizer, do nothing. A non-owned wrapper just drops its handle
  /// and leaves the record to its owner.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          GrowthyPluginPINVOKE.CSharp_delete_GrowthyInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs even when nothing was freed, so a disposed object is never finalized.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each string accessor checks for a pending native exception right after the call and rethrows
  /// it here. After Dispose, the accessors pass a zero handle.
  /// </summary>
  public string sdkVersion {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_sdkVersion_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_sdkVersion_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string applicationIdentifier {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_applicationIdentifier_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_applicationIdentifier_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string applicationVersion {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_applicationVersion_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_applicationVersion_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// The int accessors, unlike the string ones, do no pending-exception check.
  /// </summary>
  public int platformType {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_platformType_set(swigCPtr, value);
    }
    get {
      int ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_platformType_get(swigCPtr);
      return ret;
    }
  }

  public string platformVersion {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_platformVersion_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_platformVersion_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string terminalIdentifier {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_terminalIdentifier_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_terminalIdentifier_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string deviceName {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_deviceName_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_deviceName_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string countryCode {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_countryCode_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_countryCode_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string languageCode {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_languageCode_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_languageCode_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// This is a raw int with no range check, and the NETWORK_STATUS_ constants above span only 0 to
  /// 2.
  /// </summary>
  public int networkStatus {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_networkStatus_set(swigCPtr, value);
    }
    get {
      int ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_networkStatus_get(swigCPtr);
      return ret;
    }
  }

  /// <summary>
  /// This is a plain int rather than the UserLoginType enum, so converting it needs an explicit
  /// cast. For example, (Growthy.UserLoginType)1 is UserLoginTypeGuest.
  /// </summary>
  public int loginType {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_loginType_set(swigCPtr, value);
    }
    get {
      int ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_loginType_get(swigCPtr);
      return ret;
    }
  }

  public string mid {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mid_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mid_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string mobileCountryCode {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mobileCountryCode_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mobileCountryCode_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string mobileNetworkCode {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mobileNetworkCode_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_mobileNetworkCode_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string marketCode {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_marketCode_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_marketCode_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// The value is held as a string, and no parsing or format check happens on the managed side.
  /// </summary>
  public string clientTimestamp {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_clientTimestamp_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_clientTimestamp_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// This follows the same pattern as the other string fields: each accessor goes straight to the
  /// native field and then checks for a pending exception.
  /// </summary>
  public string lineGameSdkVersion {
    set {
      GrowthyPluginPINVOKE.CSharp_GrowthyInfo_lineGameSdkVersion_set(swigCPtr, value);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      string ret = GrowthyPluginPINVOKE.CSharp_GrowthyInfo_lineGameSdkVersion_get(swigCPtr);
      if (GrowthyPluginPINVOKE.SWIGPendingException.Pending) throw GrowthyPluginPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
}
