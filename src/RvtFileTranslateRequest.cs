/*
 * Extends the base translate request with an optional RVT config, nested under "config".
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传模型请求体
    /// </summary>
    public class RvtFileTranslateRequest : FileTranslateRequest
    {
        /// <summary>
        /// 转换配置
        /// </summary>
        public RvtModelConfig config { get; set; }

        public override Dictionary<string, object> GetJsonDic()
        {
            // 获取数据字典
            var parameters = base.GetJsonDic();
            // With no config the key is left out, so the service receives only source, priority
            // and callback.
            if (this.config != null)
            {
                parameters.Add("config", this.config.GetJsonDic());
            }
            return parameters;
        }
    }
}
