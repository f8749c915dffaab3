namespace EvvaRia.Bimface
{
    /// <summary>
    /// boundingbox外包围盒
    /// </summary>
    public class BoundingBox
    {
        /// <summary>
        /// 欧拉坐标系下最小坐标点坐标
        /// </summary>
        public Coordinate_Double_3D min { get; set; }

        /// <summary>
        /// 欧拉坐标系下最大坐标点坐标
        /// </summary>
        public Coordinate_Double_3D max { get; set; }
    }
}
