using UnityEngine;

/// <summary>
/// Keeps the signed-in session in PlayerPrefs under the keys that the windows read.
/// </summary>
public class AuthorizationManager
{
    private static AuthorizationManager instance;

    public static AuthorizationManager Instance()
    {
        if (instance == null)
        {
            instance = new AuthorizationManager();
        }
        return instance;
    }

    public void SaveAuthorization(User user)
    {
        PlayerPrefs.SetString("accessToken", user.AccessToken);
        PlayerPrefs.SetString("userId", user.Id.ToString());
        PlayerPrefs.SetString("nickname", user.Nickname);
        PlayerPrefs.SetString("about", user.About);
        PlayerPrefs.SetString("gameTime", user.GameTime.ToString());
        PlayerPrefs.SetString("gameCount", user.GameCount.ToString());
        PlayerPrefs.SetString("avatarurl", user.AvatarURI);
        // WindowProfileEdit reads the id as a number, so no avatar is stored as "0".
        PlayerPrefs.SetString("avatarid", (user.AvatarId ?? 0).ToString());
        PlayerPrefs.SetInt("countryId", user.CountryId);
    }
}
