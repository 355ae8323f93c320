/*
 * Static helpers: a coroutine that captures the screen into a texture, a colour-to-hex formatter,
 * and an Android share sheet built through JNI calls. The share method only works in an Android
 * player, where the AndroidJava types reach the Java runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace SYVIRIO
{

	public class GameUtils
	{
		public static IEnumerator ScreenShot(Action<Texture2D> callback)
		{
			// ReadPixels must run after the frame has finished rendering. The caller has to run
			// this through StartCoroutine, and the callback receives the texture.
			yield return new WaitForEndOfFrame ();

			int width = Screen.width;
			int height = Screen.height;
			// RGB24 without mipmaps, so the capture has no alpha channel.
			var tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			tex.Apply ();

			callback (tex);
		}

		public static string ToColorHex(Color32 c)
		{
			// The hex is in RGBA order, two digits per channel: (255, 0, 128, 255) gives
			// "FF0080FF".
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}

		public static void NativeShare(string packageName, string imageFile, string message, string subject)
		{
			Debug.Log ("NativeShare:" + packageName);
			string path = imageFile;


			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "image/*");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			// FileProvider resolves the URI using the authority packageName +
			// ".share.fileprovider", which must match a provider the app declares.
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.support.v4.content.FileProvider");
			AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
			AndroidJavaObject strObject = new AndroidJavaObject ("java.lang.String", packageName + ".share.fileprovider");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("getUriForFile", currentActivity, strObject, fileObject);
			bool fileExist = fileObject.Call<bool> ("exists");
			Debug.Log ("File exist : " + fileExist);
			// The image is attached only when the file exists. Otherwise the chooser shares just
			// the subject and text.
			if (fileExist) {
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			}

			// The chooser wraps the intent with the title "select", letting the user pick the
			// target app.
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "select");

			currentActivity.Call ("startActivity", chooser);

		}

	}
}
