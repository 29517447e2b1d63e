using System;

namespace Belsavel.Core.GameContext
{
	public enum CacheDataType
	{
		System,
		User
	}

	/// <summary>
	/// Something that takes its data from the game context once it is set up with the controller.
	/// </summary>
	public interface IGameContextModel
	{
		void InitGameContextModel(IGameContextController gcController);
	}

	/// <summary>
	/// What the controller needs of a registered model.
	/// </summary>
	public interface IGameContextData
	{
		string PropertyName { get; }
		CacheDataType CacheType { get; }
		Type MessageType { get; }
		bool HasData();
		void UpdateData(object message);
	}

	public interface IGameContextController
	{
		void RegisterModel(IGameContextData model);
		void UnregisterModel(IGameContextData model);
	}
}
