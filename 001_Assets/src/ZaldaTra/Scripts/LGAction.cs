/*
 * Holds a callback taking a string, alongside a settable long value.
 */
using System;

namespace ZaldaTra
{
	public class LGAction
	{
		public System.Action< string> actionObject { get; set; }
		public long registTime { get; set; }

		public LGAction ()
		{
		}
	}
}
