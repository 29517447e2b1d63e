namespace Belsavel.Social
{
	/// <summary>
	/// A kind of request between friends: how many the user may make and how many made so far.
	/// </summary>
	public class AppRequestModel
	{
		public int MaxLimit { get; private set; }

		public int CurrentAmount { get; set; }

		public void InitWithMessage(AppRequestInfoMessage message)
		{
			MaxLimit = message.maxLimit;
			CurrentAmount = message.currentAmount;
		}
	}
}
