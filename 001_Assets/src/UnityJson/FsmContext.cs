/*
 * Holds a Lexer, a return flag and two integer state values.
 */
namespace UnityJson
{
	internal class FsmContext
	{
		public bool Return;
		public int NextState;
		public Lexer L;
		public int StateStack;
	}
}
