// Stand-in for Google Play Games: one local player signs in; saved games are kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		// 기기에 로그인된 구글 계정 하나
		private const string LocalPlayerId = "g0000000001";
		private const string LocalPlayerName = "Local Player";

		private static PlayGamesPlatform ins;
		private bool m_authenticated;
		private readonly SavedGameClient m_savedGame = new SavedGameClient();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (ins == null)
					ins = new PlayGamesPlatform();
				return ins;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			// Always succeeds at once with no sign-in screen, whereas the real Authenticate can
			// fail and reports back asynchronously.
			m_authenticated = true;
			callback(true);
		}

		public bool IsAuthenticated()
		{
			return m_authenticated;
		}

		public void SignOut()
		{
			m_authenticated = false;
		}

		public string GetUserId()
		{
			return m_authenticated ? LocalPlayerId : null;
		}

		public string GetUserDisplayName()
		{
			return m_authenticated ? LocalPlayerName : null;
		}

		// the same player always has the same id token, so the game server finds the same account
		public string GetIdToken()
		{
			return m_authenticated ? "idtoken." + LocalPlayerId : null;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Sends no progress anywhere; it only reports whether the player is signed in.
			callback(m_authenticated);
		}

		public ISavedGameClient SavedGame { get { return m_authenticated ? m_savedGame : null; } }

		private class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
		}

		private class SavedGameClient : ISavedGameClient
		{
			private readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();

			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
			{
				// An unknown name yields an empty file, and the data source and conflict strategy
				// are ignored, unlike the real client, which reads from the service and resolves
				// conflicts.
				if (!m_files.ContainsKey(filename))
					m_files[filename] = new byte[0];
				completedCallback(SavedGameRequestStatus.Success, new Metadata { IsOpen = true, Filename = filename });
			}

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{
				byte[] data;
				if (metadata == null || !metadata.IsOpen || !m_files.TryGetValue(metadata.Filename, out data))
					completedCallback(SavedGameRequestStatus.BadInputError, null);
				else
					completedCallback(SavedGameRequestStatus.Success, data);
			}
		}
	}
}
