using Newtonsoft.Json;

/// <summary>
/// Result of profile_get.
/// </summary>
public class RootObjectProfile
{
    [JsonProperty(PropertyName = "user")]
    public User User;
}
