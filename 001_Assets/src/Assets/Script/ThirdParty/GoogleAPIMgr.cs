/*
 * Wraps the Google Play Games platform for sign-in, cloud saves and achievements. Start activates
 * the platform, and every other call reaches it through PlayGamesPlatform.Instance. Saved data is
 * read in two steps: OpenSavedGame yields metadata, and LoadGameData takes that metadata to read
 * the bytes. Both steps report AuthenticationError through their callback when the saved-game
 * client is null.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace ThirdParty {

    /// <summary>
    /// 구글 플레이 게임 서비스: 로그인, 클라우드 저장, 업적.
    /// </summary>
    public class GoogleAPIMgr : SYVIRIO.Singleton<GoogleAPIMgr>
    {
        public void Start()
        {
            PlayGamesPlatform.Activate();
        }

        /// <summary>
        /// 구글 로그인. callback(성공, 구글 uid, 이름)
        /// </summary>
        public void TryToLogin(Action<bool, string, string> callback)
        {
            // The user id and display name are passed only on success; on failure both arguments
            // are null.
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                Debug.Log("Google Login:" + success);
                if (success)
                    callback(true, PlayGamesPlatform.Instance.GetUserId(), PlayGamesPlatform.Instance.GetUserDisplayName());
                else
                    callback(false, null, null);
            });
        }

        public string GetIdToken { get { return PlayGamesPlatform.Instance.GetIdToken(); } }

        public bool IsLogin { get { return PlayGamesPlatform.Instance.IsAuthenticated(); } }

        public void OpenSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            if (savedGameClient == null)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            // Conflicting cloud copies are resolved automatically in favour of the one with the
            // longest playtime, and the data is read from the cache or the network.
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
        }

        public void LoadGameData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            if (savedGameClient == null)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            savedGameClient.ReadBinaryData(game, callback);
        }

        public void UnlockAchievement(string id, Action<bool> callback)
        {
            // Reporting 100 percent progress unlocks the achievement outright.
            PlayGamesPlatform.Instance.ReportProgress(id, 100.0, callback);
        }

        public void Logout()
        {
            PlayGamesPlatform.Instance.SignOut();
        }
    }
}
