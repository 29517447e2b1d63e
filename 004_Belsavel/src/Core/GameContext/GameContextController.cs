using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core.API;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Holds the game context the server sends: the context header and one message per property,
	/// each handed to the models registered under that property.
	/// </summary>
	public class GameContextController : Singleton<GameContextController>, IGameContextController
	{
		/// <summary>
		/// Raised after each server answer with the properties it updated, each with its message.
		/// </summary>
		public static event Action<Dictionary<string, object>> OnGameContextUpdated = delegate { };

		private readonly Dictionary<string, ProtobufMessage> _messages = new Dictionary<string, ProtobufMessage>();
		private readonly List<IGameContextData> _models = new List<IGameContextData>();

		public GameContextMessage Context { get; private set; }

		public void RegisterModel(IGameContextData model)
		{
			_models.Add(model);
			ProtobufMessage message;
			if (_messages.TryGetValue(model.PropertyName, out message) && model.MessageType.IsInstanceOfType(message))
			{
				model.UpdateData(message);
			}
		}

		public void UnregisterModel(IGameContextData model)
		{
			_models.Remove(model);
		}

		/// <summary>
		/// The registered model of type TModel once it holds data, else null.
		/// </summary>
		public TModel FindModel<TModel>() where TModel : class
		{
			return _models.FirstOrDefault(model => model is TModel && model.HasData()) as TModel;
		}

		/// <summary>
		/// Takes in a server answer: the context header and its patch, the whole messages, then the
		/// patched ones, and tells the models and listeners what changed.
		/// </summary>
		public void ApplyResponse(ResponseMessage response)
		{
			if (response.gameContext != null)
			{
				Context = new GameContextMessage();
				Context.Deserialize(response.gameContext);
			}
			if (response.patchGameContext != null && Context != null)
			{
				var patch = new GameContextMessage();
				patch.Deserialize(response.patchGameContext);
				Context.ApplyPatch(patch);
			}
			var updatedKeys = new Dictionary<string, object>();
			for (int i = 0; response.modelKeys != null && i < response.modelKeys.Length; i++)
			{
				ProtobufMessage message = NewMessage(response.modelKeys[i]);
				if (message != null)
				{
					message.Deserialize(response.modelValues[i]);
					_messages[response.modelKeys[i]] = message;
					updatedKeys[response.modelKeys[i]] = message;
				}
			}
			for (int i = 0; response.patchedModelKeys != null && i < response.patchedModelKeys.Length; i++)
			{
				string key = response.patchedModelKeys[i];
				ProtobufMessage message;
				if (!_messages.TryGetValue(key, out message))
				{
					message = NewMessage(key);
					if (message == null)
					{
						continue;
					}
					_messages[key] = message;
				}
				ProtobufMessage patch = NewMessage(key);
				patch.Deserialize(response.patchedModelValues[i]);
				message.ApplyPatch(patch);
				updatedKeys[key] = message;
			}
			foreach (KeyValuePair<string, object> updated in updatedKeys)
			{
				foreach (IGameContextData model in _models.ToList())
				{
					if (model.PropertyName == updated.Key && model.MessageType.IsInstanceOfType(updated.Value))
					{
						model.UpdateData(updated.Value);
					}
				}
			}
			OnGameContextUpdated(updatedKeys);
		}

		/// <summary>
		/// Writes the user's part of the game context, as its models now hold it, to the offline
		/// cache: the message of each property a model caches per user, in a file of the
		/// property's name under the persistent data folder.
		/// </summary>
		public static void SaveUserToOfflineCache()
		{
			GameContextController controller = Instance;
			string folder = Path.Combine(Application.persistentDataPath, "OfflineCache");
			Directory.CreateDirectory(folder);
			foreach (KeyValuePair<string, ProtobufMessage> message in controller._messages)
			{
				if (controller._models.Any(model => model.PropertyName == message.Key && model.CacheType == CacheDataType.User))
				{
					File.WriteAllBytes(Path.Combine(folder, message.Key), message.Value.Serialize());
				}
			}
		}

		/// <summary>
		/// A new message of the most derived concrete type that the property's models read, or null
		/// when no model reads the property.
		/// </summary>
		private ProtobufMessage NewMessage(string propertyName)
		{
			Type type = null;
			foreach (IGameContextData model in _models)
			{
				Type candidate = model.MessageType;
				if (model.PropertyName == propertyName && !candidate.IsAbstract && (type == null || type.IsAssignableFrom(candidate)))
				{
					type = candidate;
				}
			}
			return type == null ? null : (ProtobufMessage)Activator.CreateInstance(type, true);
		}
	}
}
