namespace EvvaRia.Bimface
{
    /// <summary>
    /// 关键帧
    /// </summary>
    public class KeyFrame
    {
        /// <summary>
        /// 关键帧唯一ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 坐标空间的坐标对象
        /// </summary>
        public Coordinate_Double_3D position { get; set; }

        /// <summary>
        /// 视点位置，参照[坐标空间]
        /// </summary>
        public Coordinate_Double_3D target { get; set; }
    }
}
