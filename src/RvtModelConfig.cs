using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// Explicit values keep Render at 0 and Real at 1 even if members are reordered.
    /// </summary>
    public enum eRvtTranslateStyle
    {
        Render = 0,
        Real = 1
    }
    /// <summary>
    /// dwg图纸转换的结果是以矢量或图片提供的。
    /// </summary>
    public enum eDwgTranslateStyle
    {
        /// <summary>
        /// dwg图纸转换的矢量图样式
        /// </summary>
        Vector = 0,
        /// <summary>
        /// dwg图纸转换的图片样式
        /// </summary>
        Picture = 1
    }

    /// <summary>
    /// RVT转换配置
    /// </summary>
    public class RvtModelConfig
    {
        /// <summary>
        /// 转换时是否添加材质，真实样式为true
        /// </summary>
        public bool texture { get; set; }

        /// <summary>
        /// 获取转换配置的数据字典
        /// </summary>
        public virtual Dictionary<string, object> GetJsonDic()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("texture", texture);
            return dic;
        }
    }
}
