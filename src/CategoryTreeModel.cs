using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// Bimface 服务用模型别名树
    /// </summary>
    public class CategoryTreeModel
    {
        /// <summary>
        /// 真实名称
        /// </summary>
        public string actualName { get; set; }
        /// <summary>
        /// 别名对应的真实数据
        /// </summary>
        public object data { get; set; }
        /// <summary>
        /// 别名的构件数量
        /// </summary>
        public int elementCount { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 子分类
        /// </summary>
        public List<CategoryTreeModel> items { get; set; }
        /// <summary>
        /// 别名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 分类类型
        /// </summary>
        public string type { get; set; }
    }
}
