using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Twitch" )]
	public class TwitchConfig : SO {

		public string twitchAuthUrl;
		public string clientId;
		public string clientSecret;
		/// <summary>
		/// The login listens here for the browser's redirect, so it ends in "/".
		/// </summary>
		public string authRedirectURL;
		public string[] scopes;
		public string successHTML;

		public IEnumerable<string> GetScopes() => scopes;

		public string GetSuccessHTML() => successHTML;
	}

}
