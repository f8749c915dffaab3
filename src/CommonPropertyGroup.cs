using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 属性组
    /// </summary>
    public class CommonPropertyGroup
    {
        /// <summary>
        /// 属性组名称
        /// </summary>
        public string group { get; set; }
        /// <summary>
        /// 属性组下的属性列表
        /// </summary>
        public List<CommonProperty> items { get; set; }
    }
}
