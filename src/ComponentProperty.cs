using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 获取模型构件属性接口返回类
    /// </summary>
    public class ComponentProperty
    {
        /// <summary>
        /// 外包围盒
        /// </summary>
        public BoundingBox boundingBox { get; set; }
        /// <summary>
        /// 构件的unique ID，同一个三维模型上唯一的id
        /// </summary>
        public string elementId { get; set; }
        /// <summary>
        /// 族对象唯一标识，同一族下的构件具有相同标识
        /// </summary>
        public string familyGuid { get; set; }
        /// <summary>
        /// uniqueID，同一个三维模型上唯一的id
        /// </summary>
        public string guid { get; set; }
        /// <summary>
        /// 构件名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 构件一级属性列表
        /// </summary>
        public List<CommonPropertyGroup> properties { get; set; }
    }
}
