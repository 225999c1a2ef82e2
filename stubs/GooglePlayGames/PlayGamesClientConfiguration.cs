// Stand-in for the Google Play Games plugin's PlayGamesClientConfiguration (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public bool requestEmail;

		public class Builder
		{
			bool email;
			/// <summary>
			/// Unlike the plugin, this stub does not enable saved games.
			/// </summary>
			public Builder EnableSavedGames() { return this; }
			public Builder RequestEmail() { email = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { requestEmail = email }; }
		}
	}
}
