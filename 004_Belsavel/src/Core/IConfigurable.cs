namespace Belsavel.Core
{
	/// <summary>
	/// Something set up from a piece of data, e.g. a view from its config or a model from its message.
	/// </summary>
	public interface IConfigurable<T>
	{
		void Configure(T data);
	}
}
