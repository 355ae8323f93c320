/*
 * Client for the game's account web service. It links an SNS login to obtain an access token,
 * commits purchases, lists subscribed products, and loads, checks and saves cloud game data. Each
 * public method is a coroutine that posts to the sandbox or live host chosen by IsSandBoxMode and
 * reports through a callback. Most requests post a form; the save request posts a JSON body.
 * CoLinkSNS sets AccessToken and Logout clears it; the later requests send it, so a successful
 * link must come first. Awake keeps the first instance alive across scenes as the static Instance.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace ThirdParty {

    /// <summary>
    /// Link response: the AccessToken is read only when ReturnValue is 0.
    /// </summary>
    public class LinkSNSOutputParameter
    {
        public int ReturnValue { set; get; }
        public string AccessToken { set; get; }
    }

    [Serializable]
    class FenvoVoPurchaseCommitAck
    {
        public int ReturnValue { set; get; }
    }

    [Serializable]
    public class FenvoVoGetSubscribedProducts
    {
        /// <summary>
        /// One subscription entry, keyed by ProductCode when the list is turned into a dictionary.
        /// </summary>
        public class ProductInv
        {
            public string ProductCode { set; get; }
            public byte ProductType { set; get; }
            public int RemainSec { set; get; }
        }

        public int ReturnValue { set; get; }
        public List<ProductInv> Products { set; get; }
    }

    [Serializable]
    class FenvoVoGameData
    {
        /// <summary>
        /// The load coroutine passes SavedData back unchanged, leaving any decompression to the
        /// caller.
        /// </summary>
        public class SavedGameData
        {
            public byte[] SavedData { set; get; }
            public DateTime LastAccessTime { set; get; }
        }

        public int ReturnValue { set; get; }
        public SavedGameData GameData { set; get; }
    }

    /// <summary>
    /// JSON body of the save request; Json.NET writes the byte[] GameData as a base64 string.
    /// </summary>
    [Serializable]
    class GameDataReq {
        public string AccessToken { set; get; }
        public byte[] GameData { set; get; }
    }


    public class JCGSSDKMgr : MonoBehaviour
    {
        public string AccessToken { set; get; }
        public int ServiceCode { set; get; }
        public bool IsSandBoxMode { set; get; }

        /// <summary>
        /// Evaluated on every request, so toggling IsSandBoxMode affects only later calls.
        /// </summary>
        private string HostAddress { get { return IsSandBoxMode ? "https://gsdev.fenvovo.com/" : "https://gs.fenvovo.com/"; } }

        public IEnumerator CoLinkSNS(SNSType snsType, string snsToken, System.Action<int> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("SNSType", (int)snsType);
            form.AddField("SNSTokenKey", snsToken);
            form.AddField("ServiceCode", ServiceCode);
            // The token is sent only when one is already held, so a first link posts without it.
            if (AccessToken != null)
            {
                form.AddField("AccessToken", AccessToken);
            }

            Debug.Log("CoLinkSNS, SNSType:" + snsType);
            Debug.Log(", AccessToken:" + (AccessToken != null ? "(set)" : string.Empty));

            using (var w = UnityWebRequest.Post(HostAddress + "api/v1/linksns", form))
            {
                yield return w.Send();

                // Transport errors and non-200 statuses report -1 before any body is parsed.
                if (w.isError || w.responseCode != 200)
                {
                    callback.Invoke(-1);
                    yield break;
                }

                Debug.Log("CoLinkSNS:" + w.responseCode);
                var output = JsonConvert.DeserializeObject<LinkSNSOutputParameter>(Encoding.Default.GetString(w.downloadHandler.data));

                // A nonzero server code is passed through, and the stored token stays unchanged.
                if (output.ReturnValue != 0)
                {
                    callback.Invoke(output.ReturnValue);
                    yield break;
                }
                // The token is stored before the callback runs, so code in the callback can issue
                // follow-up requests with it.
                AccessToken = output.AccessToken;
                callback.Invoke(output.ReturnValue);
            }
        }

        /// <summary>
        /// 구매하기
        /// </summary>
        public IEnumerator CoBuyItemForFenvoVo(string sku, string invoiceId, Action<int, string> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("AccessToken", AccessToken);
            // Also sends the token from the SDK manager singleton, which must exist when this
            // runs.
            form.AddField("TokenKey", FenvoVo.FenvoVoSDKMgr.Instance.GetToken());
            form.AddField("InvoiceId", invoiceId);

            using (var w = UnityWebRequest.Post(HostAddress + "api/v1/purchaseCommit", form))
            {
                yield return w.Send();

                if (w.isError || w.responseCode != 200)
                {
                    // Every failure reports code 100 with a null sku. Success reports 0 with the
                    // sku the caller passed in; the response never supplies it.
                    callback.Invoke(100, null);
                    yield break;
                }

                var ack = JsonConvert.DeserializeObject<FenvoVoPurchaseCommitAck>(Encoding.Default.GetString(w.downloadHandler.data));

                if (ack.ReturnValue != 0)
                {
                    callback.Invoke(100, null);
                    yield break;
                }

                callback.Invoke(0, sku);
            }
        }

        /// <summary>
        /// 서브스크립션 상품 가져오기.
        /// </summary>
        public IEnumerator CoGetSubscribedProductsForFenvoVo(Action<Dictionary<string, FenvoVoGetSubscribedProducts.ProductInv>> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("AccessToken", AccessToken);
            form.AddField("TokenKey", FenvoVo.FenvoVoSDKMgr.Instance.GetToken());

            using (var w = UnityWebRequest.Post(HostAddress + "api/v1/getSubscribedProducts", form))
            {
                yield return w.Send();

                if (w.isError || w.responseCode != 200)
                {
                    // Null signals failure, while an empty dictionary means success with no
                    // subscriptions.
                    callback.Invoke(null);
                    yield break;
                }

                var subscribedProducts = JsonConvert.DeserializeObject<FenvoVoGetSubscribedProducts>(Encoding.Default.GetString(w.downloadHandler.data));

                if (subscribedProducts.ReturnValue != 0)
                {
                    callback.Invoke(null);
                    yield break;
                }

                Dictionary<string, FenvoVoGetSubscribedProducts.ProductInv> dic = new Dictionary<string, FenvoVoGetSubscribedProducts.ProductInv>();
                foreach (var item in subscribedProducts.Products)
                {
                    // Dictionary.Add throws ArgumentException if two products share a ProductCode.
                    dic.Add(item.ProductCode, item);
                }

                callback.Invoke(dic);
            }
        }

        /// <summary>
        /// 게임데이터 가져오기.
        /// </summary>
        public IEnumerator CoLoadGameDataForFenvoVo(Action<int, byte[]> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("AccessToken", AccessToken);

            using (var w = UnityWebRequest.Post(HostAddress + "api/v1/loadGameData", form))
            {
                yield return w.Send();

                if (w.isError || w.responseCode != 200)
                {
                    // Reports -1 for transport failure and the server code otherwise; bytes are
                    // passed only together with 0.
                    callback.Invoke(-1, null);
                    yield break;
                }
                var gameData = JsonConvert.DeserializeObject<FenvoVoGameData>(Encoding.Default.GetString(w.downloadHandler.data));
                if (gameData.ReturnValue != 0)
                {
                    callback.Invoke(gameData.ReturnValue, null);
                    yield break;
                }
                callback.Invoke(0, gameData.GameData.SavedData);
            }
        }

        /// <summary>
        /// 게임 데이터 존재 체크
        /// </summary>
        public IEnumerator CoHasGameDataForFenvoVo(Action<int> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("AccessToken", AccessToken);

            using (var w = UnityWebRequest.Post(HostAddress + "api/v1/hasGameData", form))
            {
                yield return w.Send();

                if (w.isError || w.responseCode != 200)
                {
                    callback.Invoke(-1);
                    yield break;
                }

                // Parsed as a string-to-int map, so the body must hold only integer values and
                // include ReturnValue, or parsing or the lookup throws.
                var gameData = JsonConvert.DeserializeObject<Dictionary<string, int>>(Encoding.Default.GetString(w.downloadHandler.data));
                if (gameData["ReturnValue"] == 0)
                {
                    callback.Invoke(0);
                    yield break;
                }
                callback.Invoke(gameData["ReturnValue"]);
            }
        }

        /// <summary>
        /// The data is serialized to JSON, UTF-8 encoded and LZMA compressed. It is then wrapped
        /// with the token in a GameDataReq, which is itself serialized to JSON as the request body.
        /// </summary>
        public IEnumerator CoSaveGameDataForFenvoVo(object data, Action<bool> callback)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");

            GameDataReq req = new GameDataReq();

            req.AccessToken = AccessToken;
            req.GameData = SevenZip.Compression.LZMA.SevenZipHelper.Compress(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)));
            byte[] formData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req));

            // Uses WWW with an explicit JSON content-type header because the body is JSON, not a
            // form.
            WWW www = new WWW(HostAddress + "api/v1/saveGameData", formData, postHeader);
            yield return www;

            // Success means only that no transport error occurred; the server's ReturnValue is
            // never read here.
            callback.Invoke(string.IsNullOrEmpty(www.error));
            www.Dispose();
        }

        /// <summary>
        /// Static guard shared across scenes. The first Awake keeps its GameObject alive and
        /// becomes Instance, and any later copy destroys its whole GameObject.
        /// </summary>
        private static bool created = false;

        private void Awake()
        {
            if (!created)
            {
                DontDestroyOnLoad(this.gameObject);
                created = true;

                ins = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        private static JCGSSDKMgr ins;
        /// <summary>
        /// Null until the first instance's Awake has run.
        /// </summary>
        public static JCGSSDKMgr Instance { get { return ins; } }

        public void Logout()
        {
            // With the token cleared, the next CoLinkSNS posts without one and starts a fresh
            // link.
            AccessToken = null;
        }
    }
}
