/*
 * Static helpers that save and load objects as BinaryFormatter files, as JSON text files that can
 * be compressed, or as JSON strings in PlayerPrefs. Each file loader returns default(T) when the
 * file is missing. A file written with compression must be read back with the same compress flag.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using SevenZip.Compression.LZMA;

namespace SYVIRIO
{
	public static class SaveLoad {

		public static void SaveWithBinaryFormatter(string fileName, object data) {
			BinaryFormatter bf = new BinaryFormatter ();
			// File.Create overwrites any existing file at this path.
			FileStream file = File.Create (fileName);

			bf.Serialize (file, data);
			file.Close ();
		}

		public static T LoadWithBinaryFormatter<T>(string fileName) {
			if (File.Exists (fileName)) {
				BinaryFormatter bf = new BinaryFormatter ();
				using (FileStream file = File.Open (fileName, FileMode.Open)) {
					// The cast throws if the stored object is not a T.
					return (T)bf.Deserialize(file);
				}
			}

			return default(T);
		}

		public static void SaveWithJsonFormatter(string fileName, object data, bool compress = false)
		{
			string jsonString = JsonConvert.SerializeObject (data);

			using (StreamWriter streamWriter = new StreamWriter (fileName)) {
				if (compress) {
					byte[] uncompressedString = Encoding.UTF8.GetBytes (jsonString);
					byte[] compressedData = SevenZipHelper.Compress (uncompressedString);
					// The compressed bytes go straight to the underlying stream, bypassing the
					// writer's text encoding, so the file holds raw binary rather than text.
					streamWriter.BaseStream.Write (compressedData, 0, compressedData.Length);
				} else {
					streamWriter.Write (jsonString);
				}

				streamWriter.Close ();
			}
		}

		public static T LoadWithJsonFormatter<T>(string fileName, bool compress = false)
		{
			if (File.Exists (fileName)) {
				using (MemoryStream memoryStream = new MemoryStream ()) {
					using (StreamReader streamReader = new StreamReader (fileName)) {
						if (compress) {
							// Copies the whole file into memory in 255-byte chunks, because
							// decompression takes a single byte array.
							byte[] buffer = new byte[255];
							int bytesRead = 0;
							while ((bytesRead = streamReader.BaseStream.Read (buffer, 0, buffer.Length)) > 0) {
								memoryStream.Write (buffer, 0, bytesRead);
							}
							var compressedData = memoryStream.ToArray ();
							var uncompressedData = SevenZipHelper.Decompress (compressedData);
							// The decompressed bytes are decoded as UTF-8 to match how the save
							// encoded them.
							var result = JsonConvert.DeserializeObject<T> (Encoding.UTF8.GetString (uncompressedData, 0, uncompressedData.Length));
							streamReader.Close ();

							return result;
					
						} 

						var jsonString = streamReader.ReadToEnd ();

						var result2 = JsonConvert.DeserializeObject<T> (jsonString);

						streamReader.Close ();

						return result2;
					}
				}
			}

			return default(T);
		}

		public static void SaveWithJsonFormatterToPlayerPrefs(string key, object data)
		{
			string jsonString = JsonConvert.SerializeObject (data);
			PlayerPrefs.SetString(key, jsonString);
		}

		public static T LoadWithJsonFormatterFromPlayerPrefs<T>(string key)
		{
			string jsonString = PlayerPrefs.GetString (key);
			if (jsonString != null) {
				return JsonConvert.DeserializeObject<T> (jsonString);
			}
			return default(T);
		}

		public static void DeleteFromPlayerPrefs(string key)
		{
			PlayerPrefs.DeleteKey (key);
		}

		/// <summary>
		/// Returns true only when the file's first byte is '{', as it is for JSON object text
		/// written uncompressed. A missing or empty file gives false.
		/// </summary>
		public static bool IsJsonFile (string fileName)
		{
			if (File.Exists (fileName)) {
				using (MemoryStream memoryStream = new MemoryStream ()) {
					using (StreamReader streamReader = new StreamReader (fileName)) {
						byte[] buffer = new byte[1];
						int bytesRead = streamReader.BaseStream.Read (buffer, 0, buffer.Length);

						if (bytesRead > 0) {
							memoryStream.Write (buffer, 0, bytesRead);
							return memoryStream.ToArray () [0] == '{';
						}
					}
				}
			}
			return false;
		}
	}

}
