using Newtonsoft.Json;

/// <summary>
/// Result of sign_in: the signed-in user, access token included.
/// </summary>
public class RootObject
{
    [JsonProperty(PropertyName = "user")]
    public User User;
}
