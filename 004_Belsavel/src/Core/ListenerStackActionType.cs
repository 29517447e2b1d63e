namespace Belsavel.Core
{
	/// <summary>
	/// How a ListenerStack changed.
	/// </summary>
	public enum ListenerStackActionType
	{
		Push,
		Pop,
		Remove
	}
}
