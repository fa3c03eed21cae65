/*
 * Writes messages to the Unity console with a "[ZaldaTra] " prefix, either as a log line or as an
 * error.
 */
using UnityEngine;
using System;

namespace ZaldaTra
{
	public class ZaldaTraLogger
	{
		public static void log( String aMessage )
		{
			Debug.Log( "[ZaldaTra] " + aMessage );
		}

		public static void logError( String aMessage )
		{
			Debug.LogError( "[ZaldaTra] " + aMessage );
		}
	}
}
