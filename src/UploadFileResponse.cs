using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传文件响应结果
    /// </summary>
    public class UploadFileResponse
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public Nullable<DateTime> createTime { get; set; }
        /// <summary>
        /// 标识上传资源的 MD5 加密字符串
        /// </summary>
        public string etag { get; set; }
        /// <summary>
        /// 成功之后返回的文件ID，用于文件转换接口的参数
        /// </summary>
        public Nullable<long> fileId { get; set; }
        /// <summary>
        /// 上传的文件大小，单位B
        /// </summary>
        public Nullable<long> length { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 上传文件的状态
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 上传文件的后缀名
        /// </summary>
        public string suffix { get; set; }
    }
}
