using Newtonsoft.Json;

/// <summary>
/// The user as the server sends it. accessToken comes only with sign_in; gameTime is in minutes.
/// </summary>
public class User
{
    [JsonProperty(PropertyName = "id")]
    public ulong Id;
    [JsonProperty(PropertyName = "accessToken")]
    public string AccessToken;
    [JsonProperty(PropertyName = "nickname")]
    public string Nickname;
    [JsonProperty(PropertyName = "about")]
    public string About;
    [JsonProperty(PropertyName = "gameTime")]
    public long GameTime;
    [JsonProperty(PropertyName = "gameCount")]
    public ulong GameCount;
    [JsonProperty(PropertyName = "avatarURI")]
    public string AvatarURI;
    [JsonProperty(PropertyName = "avatarId")]
    public ulong? AvatarId;
    [JsonProperty(PropertyName = "countryId")]
    public int CountryId;
}
