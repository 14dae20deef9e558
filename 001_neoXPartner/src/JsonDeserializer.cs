/*
 * Parses JSON text into Newtonsoft's JToken model when the caller expects an object or an array at
 * the top level.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinGrid;


namespace neoXPartner
{
	/// <summary>
	/// 逆シリアル化クラス
	/// </summary>
	public static class JsonDeserializer
	{
		/// <summary>
		/// 逆シリアル化処理
		/// </summary>
		/// <param name="json">逆シリアル化する文字列</param>
		/// <returns>渡された文字列をフォーマットして返す</returns>
		public static JObject DeserializeJObject(String json)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				// 型情報は扱わない
				TypeNameHandling = TypeNameHandling.None,
				Formatting = Formatting.Indented,
			};
			object obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json, settings);
			// as returns null when the root is not an object, for example for input [1,2]. Parse
			// errors are not caught and propagate to the caller.
			return obj as JObject;
		}

		/// <summary>
		/// 逆シリアル化処理
		/// </summary>
		/// <param name="json">逆シリアル化する文字列</param>
		/// <returns>渡された文字列をフォーマットして返す</returns>
		public static JArray DeserializeJArray(String json)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				// 型情報は扱わない
				TypeNameHandling = TypeNameHandling.None,
				Formatting = Formatting.Indented,
			};
			object obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json, settings);
			// Likewise null unless the root is an array, so {} yields null.
			return obj as JArray;
		}
	}
}
