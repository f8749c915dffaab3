/*
 * Request body for fetching element properties: a list of element IDs plus an optional list of
 * group/key filters, turned into a dictionary by GetJsonDic.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 获取构件属性请求体
    /// </summary>
    public class ElementPropertyFilterRequest
    {
        /// <summary>
        /// 需要获取属性的构件ID集合
        /// </summary>
        public List<string> elementIds { get; set; }
        
        /// <summary>
        /// 根据properties.group、properties.key筛选要获取的构件属性键值；默认全量返回
        /// </summary>
        public List<GroupAndKeysPair> filter { get; set; }

        public virtual Dictionary<string, object> GetJsonDic()
        {
            var parameters = new Dictionary<string, object>();
            // elementIds is added even when it is null, unlike filter, which is left out when
            // null.
            parameters.Add("elementIds", this.elementIds);
            if (this.filter!=null)
                parameters.Add("filter", this.filter);
            return parameters;
        }
    }

    /// <summary>
    /// One filter entry: a property group name and the keys to fetch within that group.
    /// </summary>
    public class GroupAndKeysPair
    {
        public string group { get; set; }
        public List<string> keys { get; set; }
    }

}
