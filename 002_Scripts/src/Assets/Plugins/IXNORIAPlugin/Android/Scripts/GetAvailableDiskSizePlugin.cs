/*
 * Exposes the free disk space as a float by calling a native function linked into the app binary.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class GetAvailableDiskSizePlugin {
	[DllImport("__Internal", EntryPoint = "GetAvailableDiskSize_")] private static extern float GetAvailableDiskSize_();

	public static float GetAvailableDiskSize() {
		return GetAvailableDiskSize_();
	}
}
