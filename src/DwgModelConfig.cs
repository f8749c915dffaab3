/*
 * Conversion options for DWG drawings. The constructor sets the defaults, and GetJsonDic flattens
 * the options into a dictionary for the request body.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// DWG转换配置
    /// </summary>
    public class DwgModelConfig
    {
        /// <summary>
        /// By default the drawing outline and the thumbnail are exported and the PDF is not. A
        /// caller overwrites these after construction.
        /// </summary>
        public DwgModelConfig()
        {
            exportDrawing = true;
            exportPdf = false;
            exportThumb = true;
        }

        /// <summary>
        /// 将dwg图纸轮廓导出为单独构件,默认true
        /// </summary>
        public bool exportDrawing { get; set; }
        
        /// <summary>
        /// 同步转换输出PDF图纸,默认false
        /// </summary>
        public bool exportPdf { get; set; }

        /// <summary>
        /// 导出缩略图,默认true
        /// </summary>
        public bool exportThumb { get; set; }

        public virtual Dictionary<string, object> GetJsonDic()
        {
            // All three flags are always written, so the body carries explicit false values as
            // well.
            var dic = new Dictionary<string, object>();
            dic.Add("exportDrawing", exportDrawing);
            dic.Add("exportPdf", exportPdf);
            dic.Add("exportThumb", exportThumb);
            return dic;
        }
    }
}
