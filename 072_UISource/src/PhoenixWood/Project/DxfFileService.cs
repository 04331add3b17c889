using netDxf;
using netDxf.Entities;

namespace PhoenixWood.Project
{
    class DxfFileService
    {
        /// <summary>
        /// 创建一个椭圆的dxf文件
        /// </summary>
        /// <param name="dxfPath">dxf路径</param>
        /// <param name="centerX">椭圆中心X</param>
        /// <param name="centerY">椭圆中心Y</param>
        /// <param name="major">长轴</param>
        /// <param name="minor">短轴</param>
        /// <returns>创建是否成功</returns>
        public static bool CreateEllipse(string dxfPath, double centerX, double centerY, double major, double minor)
        {
            //创建dxf页面
            DxfDocument doc = new DxfDocument();
            //椭圆中心
            Vector3 center = new Vector3(centerX, centerY, 0);
            //椭圆对象
            Ellipse e = new Ellipse();
            e.Center = center;
            //默认情况下椭圆主轴在X轴上，如果简单调用SetAxis(new Vector2(major, 0), minor);在转换为gcode之后会导致长短轴与ai/ps图形不符的情况 
            //因此如果长轴小于短轴则旋转90度
            if (major < minor)
            {
                // Rotating by 90 degrees puts the longer axis on Y, matching the input where minor
                // is larger than major.
                e.Rotation = 90;
                double temp = major;
                major = minor;
                minor = temp;
            }
            // SetAxis receives the longer axis first; the rotation above is what keeps the
            // orientation correct.
            e.SetAxis(major, minor);
            doc.Entities.Add(e);
            // The return value reports whether the save succeeded, rather than throwing on
            // failure.
            return doc.Save(dxfPath);
        }

        /// <summary>
        /// Create a closed polyline
        /// 曲线类型
        /// </summary>
        public static bool CreateDxfFile(string dxfPath, Polyline2D polyline)
        {
            DxfDocument dxfDocument = new DxfDocument();
            // The polyline is added as given; the caller is responsible for making it closed.
            dxfDocument.Entities.Add(polyline);
            return dxfDocument.Save(dxfPath);
        }
    }
}
