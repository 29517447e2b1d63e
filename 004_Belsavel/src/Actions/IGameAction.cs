namespace Belsavel.Actions
{
	/// <summary>
	/// Something the game does on request, e.g. moving the camera: run it, stop it while it runs,
	/// or undo it.
	/// </summary>
	public interface IGameAction
	{
		void Execute();
		void Stop();
		void Undo();
	}
}
