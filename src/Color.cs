namespace EvvaRia.Bimface
{
    /// <summary>
    /// Color颜色值
    /// </summary>
    public class Color
    {
        /// <summary>
        /// 红色
        /// </summary>
        public float red { get; set; }
        /// <summary>
        /// 绿色
        /// </summary>
        public float green { get; set; }
        /// <summary>
        /// 蓝色
        /// </summary>
        public float blue { get; set; }
        /// <summary>
        /// 透明度
        /// </summary>
        public float alpha { get; set; }
    }
}
