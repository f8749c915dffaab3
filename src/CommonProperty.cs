using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 属性组下的详细属性
    /// </summary>
    public class CommonProperty
    {
        /// <summary>
        /// properties_group.item_key
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 拓展字段
        /// </summary>
        public object extension { get; set; }
        /// <summary>
        /// 属性名
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public Nullable<int> orderNumber { get; set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 属性值单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// valueType的desc，可用于查询过滤 属性值的可用的类型枚举，目前有字符串，整型，布尔，浮点类型，日期类型，长文本
        /// </summary>
        public int valueType { get; set; }
    }
}
