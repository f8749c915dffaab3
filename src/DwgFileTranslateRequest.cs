/*
 * Extends the base translate request with a DWG conversion config.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传模型请求体
    /// </summary>
    public class DwgFileTranslateRequest : FileTranslateRequest
    {
        /// <summary>
        /// 转换配置
        /// </summary>
        public DwgModelConfig config { get; set; }

        public override Dictionary<string, object> GetJsonDic()
        {
            // The base dictionary already holds source, priority and callback. A null config
            // leaves the "config" key out instead of sending null.
            var parameters = base.GetJsonDic();
            if (this.config != null)
            {
                parameters.Add("config", this.config.GetJsonDic());
            }
            return parameters;
        }
    }
}
