// Stand-in for the Google Play Games plugin's saved games (GooglePlayGames.BasicApi[.SavedGame]): each save is a file in persistentDataPath/savedgames.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime }
	public enum SavedGameRequestStatus { Success = 1 }
	public interface ISavedGameMetadata { }

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	class SavedGameFile : ISavedGameMetadata { public string path; }

	class SavedGameClient : ISavedGameClient
	{
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			string dir = Path.Combine(Application.persistentDataPath, "savedgames");
			Directory.CreateDirectory(dir);
			// This always reports Success and ignores the source and strategy arguments, so no
			// conflict resolution takes place; the real plugin opens a cloud snapshot and can
			// fail.
			callback(SavedGameRequestStatus.Success, new SavedGameFile { path = Path.Combine(dir, filename) });
		}
		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
		{
			string path = ((SavedGameFile)metadata).path;
			callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			File.WriteAllBytes(((SavedGameFile)metadata).path, data);
			callback(SavedGameRequestStatus.Success, metadata);
		}
	}
}
