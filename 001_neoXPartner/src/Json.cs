/*
 * Thin Newtonsoft.Json wrappers that turn objects into indented JSON and back, reporting any
 * failure as null rather than an exception.
 */
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace neoXPartner
{
    /// <summary>
    /// ジェイソン関係の基底クラス
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// シリアル化処理
        /// </summary>
        /// <typeparam name="T">シリアル化する型</typeparam>
        /// <param name="obj">シリアル化するインスタンスが代入されたオブジェクト参照変数</param>
        /// <returns>渡された文字列をフォーマットして返す</returns>
        public static string Serialize<T>(T obj) where T : class
        {
            // Any serializer exception becomes a null return, so callers must check for null.
            try
            {
                // TypeNameHandling.None writes no $type entries, so the JSON holds only data and
                // reading it back relies on the target type T.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    // 子に対しての型情報を付与しない
                    TypeNameHandling = TypeNameHandling.None,
                    Formatting = Formatting.Indented,
                };
                string str = Newtonsoft.Json.JsonConvert.SerializeObject(obj, settings);
                    
                return str;
            }
            catch (Exception)
            {
                //json変換に失敗した時
                return null;
            }
        }


        /// <summary>
        /// 逆シリアル化処理
        /// </summary>
        /// <typeparam name="T">逆シリアル化する型</typeparam>
        /// <param name="json">逆シリアル化する文字列</param>
        /// <returns>渡された文字列をフォーマットして返す</returns>
        public static T Deserialize<T>(string json) where T : class
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                // Malformed JSON or a value that doesn't fit T throws here and is returned as
                // null, the same result a JSON null literal gives.
                T obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
                return obj;
            }
            catch (Exception)
            {
                //json変換に失敗した時
                return null;
            }
        }
    }
}
