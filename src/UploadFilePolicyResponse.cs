using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传文件策略
    /// </summary>
    public class UploadFilePolicyResponse
    {
        /// <summary>
        /// 阿里云临时accessId
        /// </summary>
        public string accessId { get; set; }
        /// <summary>
        /// 阿里云回调URL
        /// </summary>
        public string callbackBody { get; set; }
        /// <summary>
        /// 过期时间，单位为秒
        /// </summary>
        public Nullable<long> expire { get; set; }
        /// <summary>
        /// 服务器行为
        /// </summary>
        public string host { get; set; }
        /// <summary>
        /// 新建对象名称的前缀，包含文件生成的路径
        /// </summary>
        public string objectKey { get; set; }
        /// <summary>
        /// policy字符串
        /// </summary>
        public string policy { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string signature { get; set; }
        /// <summary>
        /// 文件的source Id
        /// </summary>
        public string sourceId { get; set; }
    }
}
