/*
 * Empty class with only a public parameterless constructor.
 */
namespace ZaldaTra
{
	public class ZaldaTraUtil
	{
		public ZaldaTraUtil ()
		{
		}
	}
}
