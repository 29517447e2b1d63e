namespace Belsavel.Social
{
    /// <summary>
    /// A Facebook user's profile, as a friend who plays the game presents it.
    /// </summary>
    public interface IFBUserProfile
    {
    }
}
