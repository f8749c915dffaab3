/*
 * Query parameters for listing model elements, each optional and null by default. GetJsonDic
 * copies only the parameters a caller has set, so an empty request gives an empty dictionary and
 * unset filters are never sent. Paging uses paginationNo and paginationSize, with
 * paginationContextId taken from an earlier response when turning pages. Room searches take a
 * roomId plus RoomTolerance levels for the XY and Z directions.
 */
using System;
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 获取模型构件集合 输入对象
    /// </summary>
    public class FileElementsGetRequest
    {
        /// <summary>
        /// These properties already default to null, so the assignments only make the starting
        /// state explicit. A fresh instance therefore produces an empty dictionary.
        /// </summary>
        public FileElementsGetRequest()
        {
            this.categoryId = null;
            this.family = null;
            this.familyType = null;
            this.floor = null;
            this.paginationContextId = null;
            this.paginationNo = null;
            this.paginationSize = null;
            this.roomId = null;
            this.roomToleranceXY = null;
            this.roomToleranceZ = null;
            this.specialty = null;
            this.systemType = null;
        }

        /// <summary>
        /// Revit模型-按类型查构件
        /// </summary>
        public string categoryId { get; set; }

        /// <summary>
        /// 只取指定的族名称的构件 3Dmax文件无此参数
        /// </summary>
        public string family { get; set; }

        /// <summary>
        /// 只取指定的族类型名称的构件 3Dmax文件无此参数
        /// </summary>
        public string familyType { get; set; }

        /// <summary>
        /// 只取指定floor的构件，参数为floor.name
        /// </summary>
        public string floor { get; set; }

        /// <summary>
        /// 如果之前查询有返回，则翻页时传入此值
        /// </summary>
        public string paginationContextId { get; set; }

        /// <summary>
        /// 查询第几页，默认第一页。若有此字段，则此查询为分页查询
        /// </summary>
        public Nullable<int> paginationNo { get; set; }

        /// <summary>
        /// 分页参数。范围1-1000，默认为1000
        /// </summary>
        public Nullable<int> paginationSize { get; set; }

        /// <summary>
        /// Revit模型-按房间查构件
        /// </summary>
        public string roomId { get; set; }

        /// <summary>
        /// Revit模型-按房间查构件XY平面容差 1严格 2一般 3宽松 ，搜索到的构件的包围盒和房间外边界更相近，则匹配的概率越大
        /// </summary>
        public Nullable<RoomTolerance> roomToleranceXY { get; set; }

        /// <summary>
        /// Revit模型-按房间查构件Z平面容差 1严格 2一般 3宽松 ，搜索到的构件的包围盒和房间外边界更相近，则匹配的概率越大
        /// </summary>
        public Nullable<RoomTolerance> roomToleranceZ { get; set; }

        /// <summary>
        /// 只取对应专业的数据 参数为revit专业，参数为specialty.name
        /// </summary>
        public string specialty { get; set; }

        /// <summary>
        /// Revit模型-按系统类型查构件
        /// </summary>
        public string systemType { get; set; }

        public virtual Dictionary<string, object> GetJsonDic()
        {
            // Each key matches its property name exactly and is added only when the value is
            // non-null. There is no check for empty strings, so "" is still sent.
            var parameters = new Dictionary<string, object>();

            if (this.categoryId != null)
                parameters.Add("categoryId", this.categoryId);

            if (this.family != null)
                parameters.Add("family", this.family);
            
            if (this.familyType != null)
                parameters.Add("familyType", this.familyType);
            
            if (this.floor != null)
                parameters.Add("floor", this.floor);
            
            if (this.paginationContextId != null)
                parameters.Add("paginationContextId", this.paginationContextId);
            
            // The nullable int is boxed as its underlying int, so paginationNo = 2 stores the
            // integer 2, not a Nullable wrapper.
            if (this.paginationNo != null)
                parameters.Add("paginationNo", this.paginationNo);
            
            // No range check happens here, so values outside 1–1000 pass through unchanged.
            if (this.paginationSize != null)
                parameters.Add("paginationSize", this.paginationSize);
            
            if (this.roomId != null)
                parameters.Add("roomId", this.roomId);
            
            // The tolerance is stored as the enum value itself. Whether it later appears in JSON
            // as a name or a number depends on the serializer that processes the dictionary.
            if (this.roomToleranceXY != null)
                parameters.Add("roomToleranceXY", this.roomToleranceXY);

            if (this.roomToleranceZ != null)
                parameters.Add("roomToleranceZ", this.roomToleranceZ);

            if (this.specialty != null)
                parameters.Add("specialty", this.specialty);

            if (this.systemType != null)
                parameters.Add("systemType", this.systemType);

            return parameters;
        }
    }

    /// <summary>
    /// The members are numbered 1 to 3 to match the strict, ordinary and lenient levels in the
    /// property comments. No member has the value 0, so default(RoomTolerance) is not a named
    /// level.
    /// </summary>
    public enum RoomTolerance
    {
        STRICT=1,
        ORDINARY = 2,
        LENIENT = 3
    }
}
