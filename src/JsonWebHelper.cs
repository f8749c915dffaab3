/*
 * Wraps JavaScriptSerializer to turn JSON text into objects and back. It lifts the length limit
 * and catches every exception.
 */
using System.Web.Script.Serialization;

namespace EvvaRia.Bimface
{
    public class JsonWebHelper
    {
        /// <summary>
        /// json字符串转换为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public T JsonToObject<T>(string jsonString)
        {
            // Any failure returns default(T), which is null for reference types, so a caller can't
            // tell a parse error from a null document.
            try
            {
                var jsonConverter = new JavaScriptSerializer();
                // Raising MaxJsonLength to int.MaxValue keeps large payloads under the
                // serializer's size limit.
                jsonConverter.MaxJsonLength = int.MaxValue;
                return jsonConverter.Deserialize<T>(jsonString);
            }
            catch { return default(T); }
        }
 
        /// <summary>
        /// 将对象转换为json数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string ObjectToJson(object obj)
        {
            // On any failure an empty string is returned instead of an exception.
            try
            {
                var jsonConverter = new JavaScriptSerializer();
                jsonConverter.MaxJsonLength = int.MaxValue;
                return jsonConverter.Serialize(obj);
            }
            catch { return ""; }
        }
    }
}
