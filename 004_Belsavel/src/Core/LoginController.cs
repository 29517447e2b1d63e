/*
 * Sends a login request and, when the answer has no error, stores its session token, applies it to
 * the game context, marks the user logged in and raises OnLoginSuccess; a failed login is only
 * logged.
 */
using System;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// Logs the user in and fills the game context from the server's answer.
	/// </summary>
	public class LoginController : Singleton<LoginController>
	{
		public static event Action<IAPIRequest, ResponseMessage> OnLoginSuccess = delegate { };

		public bool isLoggedIn { get; private set; }

		public void Login()
		{
			var request = new LoginMessage();
			ServerConnection.Send(request, response =>
			{
				if (response.HasError)
				{
					Debug.LogError("Login failed: {0}", response.ErrorMessage.message);
					return;
				}
				ServerConnection.SessionToken = response.SessionToken;
				// The context is applied before isLoggedIn and OnLoginSuccess change, so success
				// listeners find the models already updated.
				Singleton<GameContextController>.Instance.ApplyResponse(response);
				isLoggedIn = true;
				OnLoginSuccess(request, response);
			});
		}
	}
}
