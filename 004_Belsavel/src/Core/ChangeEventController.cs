using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Queues the changes the game makes, stamped with the time and the change event version, and
	/// sends them to the server each frame, each wrapped with the key it is read back by.
	/// </summary>
	public class ChangeEventController : Singleton<ChangeEventController>
	{
		private readonly List<IChangeEvent> _pending = new List<IChangeEvent>();

		public void AddChangeEvent(IChangeEvent changeEvent)
		{
			GameContextMessage context = Singleton<GameContextController>.Instance.Context;
			changeEvent.ChangeEventMessage.time = TimeUtils.Now;
			changeEvent.ChangeEventMessage.version = context == null ? 0 : context.ChangeEventVersion;
			_pending.Add(changeEvent);
		}

		private void Update()
		{
			if (_pending.Count == 0 || !Singleton<LoginController>.Instance.isLoggedIn)
			{
				return;
			}
			var request = new ApplyChangesMessage();
			request.RequestMessage.changeEvents = _pending.Select(changeEvent => new SelfDescribingProtobufMessage(changeEvent)).ToArray();
			_pending.Clear();
			ServerConnection.Send(request, response =>
			{
				if (response.HasError)
				{
					Debug.LogError("Change events refused: {0}", response.ErrorMessage.message);
					return;
				}
				Singleton<GameContextController>.Instance.ApplyResponse(response);
			});
		}
	}
}
