/*
 * Identifies the uploaded file to translate and, for zip archives, the entry file inside it.
 * GetJsonDic produces this object's part of the request body.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 转换源文件
    /// </summary>
    public class TranslateSource
    {
        /// <summary>
        /// Defaults to an uncompressed source with no entry name. fileId stays 0 until it is set.
        /// </summary>
        public TranslateSource()
        {
            compressed = false;
            rootName = null;
        }
        /// <summary>
        /// 用于转换的文件ID
        /// </summary>
        public long fileId { get; set; }

        /// <summary>
        /// 是否是zip压缩文件
        /// </summary>
        public bool compressed { get; set; }

        /// <summary>
        /// 模型入口文件全名（含后缀），用于匹配压缩包里的相对路径。
        /// 当转换的模型源文件为多个文件构成的zip压缩文件时为必填，非zip文件愿意相应字段拉空
        /// </summary>
        public string rootName { get; set; }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetJsonDic()
        {
            var dic = new Dictionary<string, object>();

            // fileId and compressed are always sent, so an unset fileId goes out as 0.
            dic.Add("fileId", this.fileId);
            dic.Add("compressed", this.compressed);
            // rootName is sent only when it is non-empty, so null and "" are treated the same.
            if (!string.IsNullOrEmpty(this.rootName))
            {
                dic.Add("rootName", this.rootName);
            }
            return dic;
        }
    }
}
