// Stand-in for the Google Play Games plugin's PlayGamesClientConfiguration (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
