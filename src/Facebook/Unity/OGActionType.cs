/*
 * Names three action kinds: send, ask for, and turn.
 */
namespace Facebook.Unity
{
	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN,
	}
}
