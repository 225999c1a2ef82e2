// Stand-in for the Google Play Games plugin's PlayGamesPlatform (GooglePlayGames): one local player (env PLAYGAMES_USER_ID/_NAME/_EMAIL, the email only when requested), leaderboards and achievements kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform inst;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
		readonly List<string> achievements = new List<string>();

		public static PlayGamesPlatform Instance { get { return inst ?? (inst = new PlayGamesPlatform()); } }
		PlayGamesClientConfiguration config;

		public static void InitializeInstance(PlayGamesClientConfiguration config) { Instance.config = config; }
		public static void Activate() { Social.Active = Instance; }
		public static void Reset() { inst = null; Social.Active = new Local(); }

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get; } = new SavedGameClient();
		// The email is only given when the configuration asked for it.
		public string GetUserEmail() { return config.requestEmail ? user.email : ""; }
		public string GetUserId() { return user.id; }
		public void SignOut() { user.authenticated = false; user.id = user.userName = user.email = null; Console.WriteLine("[playgames] signed out"); }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!boards.ContainsKey(board)) boards[board] = new List<long>();
			boards[board].Add(score);
			// The score is kept only in memory and success is always reported, unlike the real
			// plugin, which submits the score to the Play Games service.
			callback?.Invoke(true);
		}
		public void ShowLeaderboardUI(string board)
		{
			Console.WriteLine("[playgames] leaderboard " + board + ": " + string.Join(", ", boards.GetValueOrDefault(board, new List<long>()).OrderByDescending(s => s)));
		}
		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (progress >= 100 && !achievements.Contains(id)) achievements.Add(id);
			callback?.Invoke(true);
		}
		public void ShowAchievementsUI() { Console.WriteLine("[playgames] achievements: " + string.Join(", ", achievements)); }
	}

	class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		public string userName { get; set; }
		public string id { get; set; }
		public string email;

		public void Authenticate(Action<bool> callback)
		{
			id = Environment.GetEnvironmentVariable("PLAYGAMES_USER_ID") ?? "player1";
			userName = Environment.GetEnvironmentVariable("PLAYGAMES_USER_NAME") ?? "Player";
			email = Environment.GetEnvironmentVariable("PLAYGAMES_USER_EMAIL") ?? "player@example.com";
			authenticated = true;
			Console.WriteLine("[playgames] signed in " + userName);
			// Sign-in here always succeeds with no UI, whereas the real plugin can fail or show a
			// sign-in flow.
			callback(true);
		}
	}
}
