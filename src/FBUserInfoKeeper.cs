/// <summary>
/// Holds a user's id, names, avatar URL and scores as strings.
/// </summary>
public class FbUserInfoKeeper
{
    public string id, firstName, lastName, avatarURL, scores;
}
