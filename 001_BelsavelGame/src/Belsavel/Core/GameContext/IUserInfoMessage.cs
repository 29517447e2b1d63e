namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// The user's info as the game's user info message holds it.
    /// </summary>
    public interface IUserInfoMessage
    {
        UserInfoMessage UserInfo { get; }
    }
}
