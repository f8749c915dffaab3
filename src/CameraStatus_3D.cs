namespace EvvaRia.Bimface
{
    /// <summary>
    /// CameraStatus_3D
    /// </summary>
    public class CameraStatus_3D
    {
        /// <summary>
        /// 相机/热点信息名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 坐标空间的坐标对象
        /// </summary>
        public Coordinate_Double_3D position { get; set; }

        /// <summary>
        /// 视点位置，参照[坐标空间]
        /// </summary>
        public Coordinate_Double_3D target { get; set; }

        /// <summary>
        /// 相机向上方向，向量
        /// </summary>
        public Coordinate_Double_3D up { get; set; }

        /// <summary>
        /// 弧度视野
        /// </summary>
        public int fov { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public int version { get; set; }
    }
}
