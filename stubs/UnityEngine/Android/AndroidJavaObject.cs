// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): the Java objects of the device
// that the game asks for. The activity answers the package name and version and hands call_native to the
// LINE Game SDK's native side; android.os.StatFs reads the real disk.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>
		/// These names are fixed here, whereas on a device they come from the installed app through
		/// Android's package manager.
		/// </summary>
		const string PackageName = "jp.dramevio.lgaki";
		const string VersionName = "1.0.0";

		const string Activity = "com.unity3d.player.UnityPlayerActivity";
		const int BlockSize = 4096;

		string mClassName;
		object[] mArgs;

		public AndroidJavaObject(string className, params object[] args)
		{
			mClassName = className;
			mArgs = args;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Invoke(methodName, args);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return (FieldType)Field(fieldName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)Field(fieldName);
		}

		object Invoke(string methodName, object[] args)
		{
			switch (mClassName + "." + methodName) {
			case Activity + ".call_native":
				LineGameSdk.CallNative((string)args[0]);
				return null;
			case Activity + ".getApplicationContext":
				return this;
			case Activity + ".getPackageName":
				return PackageName;
			case Activity + ".getPackageManager":
				return new AndroidJavaObject("android.content.pm.PackageManager");
			case "android.content.pm.PackageManager.getPackageInfo":
				if ((string)args[0] != PackageName)
					throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
				return new AndroidJavaObject("android.content.pm.PackageInfo", args[0]);
			// The block size is fixed at 4096 here, while Android's StatFs reports the file
			// system's own size; free blocks are the disk's free bytes divided by 4096, capped at
			// int.MaxValue.
			case "android.os.StatFs.getBlockSize":
				return BlockSize;
			case "android.os.StatFs.getAvailableBlocks":
				return (int)Math.Min(int.MaxValue, FreeBytes((string)mArgs[0]) / BlockSize);
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + mClassName + "." + methodName);
		}

		object Field(string fieldName)
		{
			switch (mClassName + "." + fieldName) {
			case "com.unity3d.player.UnityPlayer.currentActivity":
				return new AndroidJavaObject(Activity);
			case "android.content.pm.PackageManager.GET_ACTIVITIES":
				return 1;
			case "android.content.pm.PackageInfo.packageName":
				return mArgs[0];
			case "android.content.pm.PackageInfo.versionName":
				return VersionName;
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + mClassName + "." + fieldName);
		}

		// free space of the disk holding the path: the mounted drive with the longest matching root
		static long FreeBytes(string path)
		{
			string full = Path.GetFullPath(path).TrimEnd('/') + "/";
			DriveInfo drive = DriveInfo.GetDrives()
				.Where(d => full.StartsWith(d.RootDirectory.FullName.TrimEnd('/') + "/", StringComparison.Ordinal))
				.OrderByDescending(d => d.RootDirectory.FullName.Length)
				.First();
			return drive.AvailableFreeSpace;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}
}
