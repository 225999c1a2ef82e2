// Stand-in for Unity's Social API (UnityEngine, UnityEngine.SocialPlatforms): a local platform that never signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public string userName => "";
		/// <summary>
		/// Sign-in always reports failure here. Unity's built-in local platform signs in a local
		/// user and reports success.
		/// </summary>
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
		public void ShowAchievementsUI() { }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}
