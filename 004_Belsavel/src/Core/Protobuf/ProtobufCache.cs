using System.IO;
using Belsavel.Core.Protobuf;

namespace Belsavel.Protobuf
{
	/// <summary>
	/// Keeps one message in a file between runs of the game.
	/// </summary>
	public class ProtobufCache<T> where T : ProtobufMessage, new()
	{
		private readonly string _path;

		public ProtobufCache(string path)
		{
			_path = path;
		}

		/// <summary>
		/// The saved message, or null when none has been saved.
		/// </summary>
		public T ReadFromCache()
		{
			if (!File.Exists(_path))
			{
				return null;
			}
			T message = new T();
			message.Deserialize(File.ReadAllBytes(_path));
			return message;
		}

		public void WriteToCache(T message)
		{
			File.WriteAllBytes(_path, message.Serialize());
		}
	}
}
