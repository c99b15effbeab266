using System;
using Newtonsoft.Json;

namespace Rendania.Services.Twitch.Networking
{
    // A token as Twitch's token endpoint answers it; expireDate is set when it is received
    public class TwitchAuthToken
    {
        [JsonProperty( "access_token" )]
        public string accessToken;
        [JsonProperty( "refresh_token" )]
        public string refreshToken;
        [JsonProperty( "expires_in" )]
        public int secondsToExpire;
        [JsonIgnore]
        public DateTime expireDate;
    }
}
