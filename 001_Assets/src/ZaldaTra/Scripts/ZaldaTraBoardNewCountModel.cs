/*
 * Data holder with a single settable newCount string property.
 */
using System;

namespace ZaldaTra
{
	public class ZaldaTraBoardNewCountModel
	{
		public ZaldaTraBoardNewCountModel ()
		{
		}
		
		public String newCount { get; set; }
	}
}
