using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// A two-dimensional integer point. The 3D type inherits from it and adds only z, so a 3D point
    /// can be passed wherever a 2D one is expected.
    /// </summary>
    public class Coordinate_Int_2D
    {
        /// <summary>
        /// 三维空间X坐标
        /// </summary>
        public Int32 x { get; set; }

        /// <summary>
        /// 三维空间Y坐标
        /// </summary>
        public Int32 y { get; set; }
    }

    /// <summary>
    /// 三维空间坐标点-整形
    /// </summary>
    public class Coordinate_Int_3D:Coordinate_Int_2D
    {
        /// <summary>
        /// 三维空间Z坐标
        /// </summary>
        public Int32 z { get; set; }
    }

    /// <summary>
    /// 二维空间坐标点-浮点
    /// </summary>
    public class Coordinate_Double_2D
    {
        /// <summary>
        /// 三维空间X坐标
        /// </summary>
        public Double x { get; set; }

        /// <summary>
        /// 三维空间Y坐标
        /// </summary>
        public Double y { get; set; }
    }

    /// <summary>
    /// 三维空间坐标点-浮点
    /// </summary>
    public class Coordinate_Double_3D : Coordinate_Double_2D
    {
        /// <summary>
        /// 三维空间Z坐标
        /// </summary>
        public Double z { get; set; }
    }

    /// <summary>
    /// 三维空间坐标点-浮点
    /// </summary>
    public class Coordinate_Double_3DVector : Coordinate_Double_3D
    {
        /// <summary>
        /// 三维空间坐标，是否为向量
        /// </summary>
        public bool isVector { get; set; }
    }
}
