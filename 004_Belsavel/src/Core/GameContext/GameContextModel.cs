using System;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// A part of the game context: the message the server sends under PropertyName, and what the
	/// game makes of it. The controller hands it each new message through UpdateData.
	/// </summary>
	[Serializable]
	public class GameContextModel<TMsg> : IGameContextModel, IGameContextData, IDisposable where TMsg : class
	{
		private IGameContextController _controller;

		public string PropertyName { get; set; }

		public bool Optional { get; set; }

		public CacheDataType CacheType { get; set; }

		protected TMsg Data { get; private set; }

		public Type MessageType
		{
			get { return typeof(TMsg); }
		}

		public bool HasData()
		{
			return Data != null;
		}

		/// <summary>
		/// Registers the model under its PropertyName, so it gets that part of the context.
		/// </summary>
		public virtual void InitGameContextModel(IGameContextController gcController)
		{
			_controller = gcController;
			gcController.RegisterModel(this);
		}

		public void UpdateData(object message)
		{
			Data = (TMsg)message;
			HandleDataUpdated(Data);
		}

		protected virtual void HandleDataUpdated(TMsg data)
		{
		}

		public void Dispose()
		{
			if (_controller != null)
			{
				_controller.UnregisterModel(this);
				_controller = null;
			}
		}
	}

	/// <summary>
	/// A model with one registered instance of TModel, found through Instance; Instance is null
	/// until that instance holds data.
	/// </summary>
	[Serializable]
	public class GameContextModel<TMsg, TModel> : GameContextModel<TMsg> where TMsg : class where TModel : GameContextModel<TMsg, TModel>
	{
		public static TModel Instance
		{
			get { return Singleton<GameContextController>.Instance.FindModel<TModel>(); }
		}

		public static bool IsAvailable()
		{
			return Instance != null;
		}
	}
}
