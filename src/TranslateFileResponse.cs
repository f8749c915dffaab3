using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 文件转换接口返回对象
    /// </summary>
    public class TranslateFileResponse
    {
        /// <summary>
        /// 文件创建时间
        /// </summary>
        public Nullable<DateTime> createTime { get; set; }
        /// <summary>
        /// 成功之后返回的三维数据包ID，用于文件转换进度查询
        /// </summary>
        public string databagId { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public Nullable<long> fileId { get; set; }
        /// <summary>
        /// 名称，模型名称，上传成功之后按照第一个文件的moduleName
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 优先级，数字越大越优先执行
        /// </summary>
        public Nullable<int> priority { get; set; }
        /// <summary>
        /// 失败原因，错误编码,upload.insert.failed，系统发生错误，创建三维模型失败
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 转换状态
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 缩略图URL列表，云存储系统中获取的模型缩略图的url，长期有效
        /// </summary>
        public string[] thumbnail { get; set; }
    }
}
