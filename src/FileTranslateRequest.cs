/*
 * Base request body for translating an uploaded file. Subclasses extend GetJsonDic with their own
 * config.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传模型请求体
    /// </summary>
    public class FileTranslateRequest
    {
        /// <summary>
        /// 源文件
        /// </summary>
        public TranslateSource source { get; set; }
        
        /// <summary>
        /// 优先级，数字越大越优先执行，默认2
        /// </summary>
        public int priority { get; set; }

        /// <summary>
        /// 转换结束后回调接口的URL
        /// </summary>
        public string callback { get; set; }

        public FileTranslateRequest()
        {
            // A caller that never sets priority sends 2.
            this.priority = 2;
            this.callback = null;
        }
        public virtual Dictionary<string, object> GetJsonDic()
        {
            var parameters = new Dictionary<string, object>();

            // source, priority and callback are always present. A null source or callback is
            // written as a null value instead of being omitted, unlike the optional "config" key
            // added by subclasses.
            parameters.Add("source", this.source == null ? null : this.source.GetJsonDic());
            parameters.Add("priority", this.priority);
            parameters.Add("callback", this.callback);
            return parameters;
        }
    }
}
