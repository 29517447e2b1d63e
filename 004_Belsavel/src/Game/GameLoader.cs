using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Does what the game's start scene and its loader do: hands the type model to the messages,
	/// sets up the game context models, creates the scene's objects and logs in.
	/// </summary>
	public class GameLoader : MonoBehaviour
	{
		private void Awake()
		{
			ProtobufMessage.Model = S8ProtobufTypeModel.Instance;
			AddModel(new UserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new AppUserInfo(), "UserInfo", CacheDataType.User);
			AddModel(new SharedBoard(), "Board", CacheDataType.User);

			new GameObject("DeviceOrientationEventManager").AddComponent<DeviceOrientationEventManager>();
			LoginController.OnLoginSuccess += HandleLoginSuccess;
		}

		private void Start()
		{
			Singleton<LoginController>.Instance.Login();
		}

		private void OnDestroy()
		{
			LoginController.OnLoginSuccess -= HandleLoginSuccess;
		}

		private static void AddModel<TMsg>(GameContextModel<TMsg> model, string propertyName, CacheDataType cacheType) where TMsg : class
		{
			model.PropertyName = propertyName;
			model.CacheType = cacheType;
			model.InitGameContextModel(Singleton<GameContextController>.Instance);
		}

		private void HandleLoginSuccess(IAPIRequest request, ResponseMessage response)
		{
			UnityEngine.Debug.Log(string.Format("Logged in: {0} coins, {1} gems, city hall level {2}, {3} cells on the board",
				UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount, AppUserInfo.Instance.CityHallLevel, SharedBoard.Instance.Cells.Count));
		}
	}
}
