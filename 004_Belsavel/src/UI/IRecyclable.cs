namespace Belsavel.UI
{
	/// <summary>
	/// A view kept in a pool: told when it is taken out for use and when it is put back.
	/// </summary>
	public interface IRecyclable
	{
		void OnReuse();
		void OnStore();
	}

	/// <summary>
	/// What a floating text view shows, and who removes it once its animation has played.
	/// </summary>
	public interface IFloatingTextViewController
	{
		string Text { get; }
		string Image { get; }
		void DismissFloatingText();
	}
}
