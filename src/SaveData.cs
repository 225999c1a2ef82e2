/*
 * Holds one in-memory Settings save with coin accessors, and moves it between a local file and a
 * Play Games saved-games slot named by the user ID. SaveGame writes the local file first. When the
 * player is signed in to Google, it also commits the same bytes to that slot. LoadSavedGame reads
 * the local file or creates new data, then lets a readable cloud copy replace it. The cloud steps
 * run through callbacks, so CurrentSave is settled only when LoadSavedGame's callback runs.
 */
using System;
using System.IO;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class SaveData {

	public static SaveData inst;
	public Settings CurrentSave = new Settings();

	public static SaveData getInst(){
		if (inst == null) {
			inst = new SaveData ();
		}
		return inst;
	}

	public long getCoins(){
		return CurrentSave.coins;
	}

	public void setCoins(long coins){
		CurrentSave.coins = coins;
	}

	public void addCoins(long coins){
		CurrentSave.coins += coins;
	}

	public void SaveGame(Settings save){
		save.SaveLocal();
		if (Game_state.getInst().isLoginGoogle) {
			byte[] data = Settings.ToByteArray(save);
			openCloud((SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if (status == SavedGameRequestStatus.Success) {
					PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data, (SavedGameRequestStatus s, ISavedGameMetadata g) => {});
				}
			});
		}
	}

	/// <summary>
	/// Loads the local save (or starts new data), then, when signed in, the saved-games copy if there is one.
	/// </summary>
	public void LoadSavedGame(Action callback){
		Settings local = null;
		try {
			if (File.Exists(Path.Combine(Application.persistentDataPath, Settings._FileName))) {
				local = Settings.LoadLocal();
			}
		} catch (Exception) {
		}
		// A missing file and an exception while reading both end up here, and the new data is
		// written to disk at once.
		if (local == null) {
			createNewLocalData();
		} else {
			CurrentSave = local;
		}
		if (!Game_state.getInst().isLoginGoogle) {
			if (callback != null) callback();
			return;
		}
		openCloud((SavedGameRequestStatus status, ISavedGameMetadata game) => {
			if (status != SavedGameRequestStatus.Success) {
				if (callback != null) callback();
				return;
			}
			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (SavedGameRequestStatus s, byte[] data) => {
				// When FromByteArray gives null, the local save stays; otherwise the cloud copy
				// replaces it with no comparison between the two.
				Settings cloud = Settings.FromByteArray(data);
				if (cloud != null) {
					CurrentSave = cloud;
				}
				if (callback != null) callback();
			});
		});
	}

	public void createNewLocalData(){
		CurrentSave = new Settings();
		CurrentSave.SaveLocal();
	}

	private void openCloud(Action<SavedGameRequestStatus, ISavedGameMetadata> opened){
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(Game_state.getInst().userID, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, opened);
	}
}
