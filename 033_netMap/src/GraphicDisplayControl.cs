/*
 * A WinForms user control that draws a list of CFeature shapes onto a black picture box.
 * DrawRealTime builds a fresh bitmap and sets a transform that puts the map origin at the canvas
 * centre, at m_fScale map units per pixel. It then hands each feature to DrawFeature, which calls
 * one drawing method chosen by the shape's type. Every drawing method shifts coordinates by half
 * of MapWidth and MapHeight and negates Y, and the shared transform cancels the shift, so the map
 * size and scale must be set before drawing; Zoom2Fullext derives the scale from the map size. On
 * load, VirtualBmp_Paint prepares an off-screen bitmap and draws the origin axes in canvas pixels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using netDxf;
using netDxf.Entities;
using netMapModel;
using netCore;
using netDxf.Units;
using netModel;

namespace netMap
{
    public class GraphicDisplayControl : UserControl
    {

        #region 属性变量

        /// <summary>比例尺，地图显示范围大小与设备显示范围大小的比值</summary>
        private float m_fScale;

        /// <summary>地图的显示宽度</summary>
        private float m_fMapWidth;

        /// <summary>地图的显示高度</summary>
        private float m_fMapHeight;

        /// <summary>地图的显示区域中心的X坐标值</summary>
        private float m_fCenterX;

        /// <summary>地图的显示区域中心的Y坐标值</summary>
        private float m_fCenterY;

        /// <summary>显示视角模式</summary>
        private ViewModeFlags m_eCurViewMode;

        #endregion

        #region 成员变量

        // 虚拟显示区对象
        private System.Drawing.Bitmap VirtualBmp;

        // 屏幕坐标与DXF坐标的角度
        private double _ScreenOriginAngle = 0;

        //原点坐标轴颜色
        private Color originAxiesColor = Color.White;

        //每块板边界
        public double CurPanelMinX = 0;
        public double CurPanelMinY = 0;
        public double CurPanelMaxX = 0;
        public double CurPanelMaxY = 0;

        private Pen pen = new Pen(Color.Red, 1.5f);
        private Pen dashPen = new Pen(Color.FromArgb(122, 5, 114, 230), 1.5f);

        #endregion

        #region 属性

        /// <summary>
        /// Zoom and MapScale both read m_fScale, the number of map units per pixel. Only Zoom can
        /// set it, and it takes the value unchecked; DrawRealTime draws nothing while it is 0.
        /// </summary>
        public float Zoom
        {
            get { return m_fScale; }
            set
            {
                m_fScale = value;
            }
        }

        /// <summary>
        /// 地图的显示区域中心的X坐标值
        /// </summary>
        public float CenterX
        {
            get { return m_fCenterX; }
            set { m_fCenterX = value; }
        }

        /// <summary>
        /// 地图的显示区域中心的Y坐标值
        /// </summary>
        public float CenterY
        {
            get { return m_fCenterY; }
            set { m_fCenterY = value; }
        }


        /// <summary>
        /// 地图的显示宽度
        /// </summary>
        public float MapWidth
        {
            get { return m_fMapWidth; }
            set { m_fMapWidth = value; }
        }


        /// <summary>
        /// 地图的显示高度
        /// </summary>
        public float MapHeight
        {
            get { return m_fMapHeight; }
            set { m_fMapHeight = value; }
        }

        public float MapScale
        {
            get { return m_fScale; }
        }

        /// <summary>
        /// 显示视角模式
        /// </summary>
        public ViewModeFlags CurViewMode
        {
            get { return m_eCurViewMode; }
            set { m_eCurViewMode = value; }
        }

        /// <summary>
        /// 坐标角度
        /// </summary>
        public double CoorAngle
        {
            // The angle is stored in degrees and returned in radians, so a stored 90 reads back as
            // π/2.
            get { return _ScreenOriginAngle / 180 * Math.PI; }
            set
            {
                // The setter takes radians and wraps the result into [0, 360) degrees with a
                // single step: −π/2 becomes −90 and then 270. Any input at or above 720 degrees
                // stays at or above 360 after the one subtraction.
                _ScreenOriginAngle = value / Math.PI * 180;
                if (_ScreenOriginAngle >= 360) _ScreenOriginAngle = _ScreenOriginAngle - 360;
                if (_ScreenOriginAngle < 0) _ScreenOriginAngle = _ScreenOriginAngle + 360;
            }
        }

        /// <summary>
        /// 原点坐标轴颜色
        /// </summary>
        public Color OriginAxiesColor
        {
            set { originAxiesColor = value; }
            get { return originAxiesColor; }
        }

        #endregion

        public GraphicDisplayControl()
        {
            InitializeComponent();
        }

        #region 绘图

        /// <summary>
        /// VirtualBmp is reused while the canvas size is unchanged and replaced when it is missing
        /// or the canvas has been resized. It is then cleared to black and the axes are drawn into
        /// it; a canvas with zero size leaves it untouched.
        /// </summary>
        private void VirtualBmp_Paint()
        {
            if (pictureBox_Canvas.Width <= 0 || pictureBox_Canvas.Height <= 0)
                return;
            if (VirtualBmp == null ||
                pictureBox_Canvas.Width != VirtualBmp.Width ||
                pictureBox_Canvas.Height != VirtualBmp.Height)
            {
                VirtualBmp = new Bitmap(pictureBox_Canvas.Width, pictureBox_Canvas.Height);
            }
            /****************************这句特别重要，因为虚拟区域一直没变，所以不能总在一个目标中绘图*******************************/
            var v_Graphics = Graphics.FromImage(VirtualBmp);
            //清空虚拟区域的整个面
            v_Graphics.Clear(Color.Black);

            
            //绘制坐标轴
            DrawOriginAxies(v_Graphics, this);
        }

        /// <summary>
        /// This handler is wired to the control's Load event in InitializeComponent, so the
        /// off-screen bitmap and the axes are prepared once, when the control first loads.
        /// </summary>
        private void IxneNia_Load(object sender, EventArgs e)
        {
            VirtualBmp_Paint();
        }

        /// <summary>
        /// This handler is wired to the canvas Paint event but draws nothing; what the canvas shows
        /// is the Image that DrawRealTime sets.
        /// </summary>
        private void pictureBox_Canvas_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Resets the view centre to the origin and refits the scale to the current canvas size
        /// through Zoom2Fullext.
        /// </summary>
        private void pictureBox_Canvas_Resize(object sender, EventArgs e)
        {
            m_fCenterX = 0;
            m_fCenterY = 0;
            Zoom2Fullext();
        }

        /// <summary>
        /// 获得地图的范围，自动缩放地图显示，使得地图全部显示在图形区域内。
        /// </summary>
        public void Zoom2Fullext()
        {
            // When exactly one map dimension is nonzero, the scale is the average map size divided
            // by the average canvas size, with a 3% margin. MapWidth 100 and MapHeight 0 on a
            // 400×239 canvas give 50 / 319 (the canvas average uses integer division) × 0.97 ≈
            // 0.152.
            if ((m_fMapWidth != 0 && m_fMapHeight == 0) ||
                (m_fMapWidth == 0 && m_fMapHeight != 0))
            {
                m_fScale = (m_fMapWidth + m_fMapHeight) / 2 / ((pictureBox_Canvas.Width + pictureBox_Canvas.Height) / 2) * 0.97f;
            }
            else if (m_fMapWidth != 0 && m_fMapHeight != 0)
            {
                // When both are nonzero, the larger ratio wins, so the whole map fits along both
                // axes. A 800×300 map on a 400×239 canvas gives ratios of 2 and about 1.26, so the
                // scale is 2 × 0.97 = 1.94.
                m_fScale = m_fMapWidth / pictureBox_Canvas.Width > m_fMapHeight / pictureBox_Canvas.Height ?
                        m_fMapWidth / pictureBox_Canvas.Width * 0.97f : m_fMapHeight / pictureBox_Canvas.Height * 0.97f;
            }
            else
            {
                // An empty map, with both dimensions 0, falls back to one map unit per pixel.
                m_fScale = 1f;
            }
        }

        /// <summary>
        /// 放大缩小
        /// </summary>
        public void ZoomOut()
        {
            // Doubling the map units per pixel halves the drawn size of every feature on the next
            // DrawRealTime call; nothing is redrawn here.
            m_fScale *= 2;
        }

        public void DrawRealTime(List<CFeature> cFeatures)
        {
            // A scale of 0 would make the 1 / m_fScale transform infinite, so nothing is drawn
            // until a scale has been set.
            if (cFeatures == null || m_fScale == 0 || pictureBox_Canvas == null ||
                pictureBox_Canvas.Width == 0 || pictureBox_Canvas.Height == 0)
            {
                return;
            }

            //画布的宽高
            int canvasWidth = pictureBox_Canvas.Width;
            int canvasHeight = pictureBox_Canvas.Height;

            //画布的中心点坐标
            float centerX = canvasWidth / 2;
            // Both halves are integer divisions done before conversion to float, so a 239-pixel
            // height gives a centre row of 119.
            float centerY = canvasHeight / 2;


            // Each call draws into a new bitmap sized to the current canvas, so earlier frames and
            // old canvas sizes leave nothing behind.
            Image image = new Bitmap(canvasWidth, canvasHeight);
            /**************这句特别重要，因为虚拟区域一直没变，所以不能总在一个目标中绘图***************/
            Graphics g = Graphics.FromImage(image);
            //首先画上背景色--黑色
            g.Clear(Color.Black);

            g.SetClip(new Rectangle(0, 0, canvasWidth, canvasHeight));
            // The map origin sits at the canvas centre, m_fScale map units to a pixel; this undoes the
            // draw methods' half-extent shift, and their negated Y keeps larger map Y higher up.
            g.TranslateTransform(centerX - m_fMapWidth * 0.5f / m_fScale, centerY + m_fMapHeight * 0.5f / m_fScale);
            // ScaleTransform prepends, so a point is scaled first and translated second. With a
            // 400×239 canvas and m_fScale 0.5, map point (10, 20) is drawn as (10 + W/2, −(20 +
            // H/2)) and lands on pixel (220, 79), whatever MapWidth and MapHeight are.
            g.ScaleTransform(1 / m_fScale, 1 / m_fScale);

            // The new image is attached before the old one is disposed, so the picture box never
            // holds a disposed image.
            Image oldImage = pictureBox_Canvas.Image;
            pictureBox_Canvas.Image = image;
            if (oldImage != null)
                oldImage.Dispose();
            // Refresh runs after each feature and repaints with the partly drawn image, so
            // features appear one at a time. The Graphics is disposed only after the last feature,
            // while the bitmap stays with the picture box.
            foreach (CFeature feature in cFeatures)
            {
                DrawFeature(g, this, feature);
                Refresh();
             }
            g.Dispose();

        }

        /// <summary>
        /// Chooses one drawer by the runtime type of feature.Shape, testing in this order and
        /// taking the first match; a shape of any other type draws nothing. Each drawer receives
        /// this control, not the map argument.
        /// </summary>
        private void DrawFeature(Graphics graph, GraphicDisplayControl map,
                                        CFeature feature)
        {

            // 绘制实体对象
            if (feature.Shape is CCircle)
            {
                DrawCircle(graph, this, feature); //画圆
            }
            else if (feature.Shape is CArc)
            {
                DrawArc(graph, this, feature); //画弓形
            }
            else if (feature.Shape is CPolyLine)
            {
                DrawPolyLine(graph, this, feature); //画多边形
            }
            else if (feature.Shape is CLwPolyLine)
            {
                DrawLwPolylineSplit(graph, this, feature); //画轻多边形
            }
            else if (feature.Shape is CRectangle)
            {
                DrawRectangle(graph, this, feature); //画矩形
            }
            else if (feature.Shape is CPoint)
            {
                DrawPoint(graph, this, feature); //画点
            }
            else if (feature.Shape is CText)
            {
                DrawText(graph, this, feature); //画文字
            }
        }

        /// <summary>
        /// 画圆
        /// </summary>
        /// <param name="g"></param>
        /// <param name="map"></param>
        /// <param name="feature"></param>
        private void DrawCircle(Graphics g, GraphicDisplayControl map,
                                    CFeature feature)
        {
            // Draws a cross at the centre, an optional name above it and the outline, all in the
            // drawn space where X is shifted by MapWidth / 2, Y is shifted by MapHeight / 2 and
            // then negated. Both colours keep only RGB, so line and fill are always opaque.
            int lineWidth = 1;
            CCircle circle = feature.Shape as CCircle;

            // 画图对象
            Color lineColor = Color.Orange; //画笔颜色
            Color fillColor = Color.Orange; //填充色(背景色)

            // 非选中状态应该用目标颜色

            lineColor = Color.FromArgb(circle.LineColor.R,
                circle.LineColor.G,
                circle.LineColor.B);

            fillColor = Color.FromArgb(circle.FillColor.R,
                circle.FillColor.G,
                circle.FillColor.B);

            Pen pen = new Pen(lineColor, lineWidth);
            SolidBrush brush = new SolidBrush(fillColor);

            float referX = circle.CenterPt.X;
            float referY = circle.CenterPt.Y;


            float[] p = {
                referX,
                referY,
                (float) circle.Radius,
                (float) circle.Radius
            };

            // startX and startY are the lower-left corner of the circle's box in map orientation.
            // Centre (0, 0), radius 5, MapWidth 100 and MapHeight 50 give startX 45, startY 20 and
            // centre (50, 25), which is drawn at (50, −25).
            float startX = p[0] - p[2] + map.MapWidth * 0.5f;
            float startY = p[1] - p[3] + map.MapHeight * 0.5f;

            // 中心点
            PointF centerPt = new PointF()
            {
                X = startX + p[2],
                Y = startY + p[3]
            };
            // Each arm reaches 8 drawn units from the centre. The transform scales the arms like
            // the geometry, so they are not fixed in pixels.
            float lineLength = 8;
            // 横线
            g.DrawLine(pen, centerPt.X - lineLength, -centerPt.Y, centerPt.X + lineLength, -centerPt.Y);
            //竖线
            g.DrawLine(pen, centerPt.X, -(centerPt.Y - lineLength), centerPt.X, -(centerPt.Y + lineLength));

            // 是否显示名称
            if (circle.ShowName == DisplayRule.Show)
            {
                // The name is centred 8 units above the centre and painted in the fill colour.
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                g.DrawString(circle.Name, objectFont, brush, centerPt.X, -(centerPt.Y + 8), format);
            }

            //set rotate point and angle
            var rotaPoint = new PointF(centerPt.X, -centerPt.Y);
            //记录当前仿真变化
            var matrix = g.Transform;
            // 符号纠正
            matrix.RotateAt((float)circle.Angle, rotaPoint);
            // Graphics.Transform returns a copy, so the rotation takes effect only once the matrix
            // is assigned back. RotateAt works in degrees, so circle.Angle is applied as degrees
            // about the centre. The ellipse box is cast to int, and the radius is truncated before
            // doubling, so a radius of 2.7 draws a diameter of 4.
            g.Transform = matrix;
            // 单位为弧度
            g.DrawEllipse(pen, new Rectangle((int)startX, (int)-(startY + 2 * p[3]), (int)p[2] * 2, (int)p[3] * 2));
            // 恢复
            matrix.RotateAt(-(float)circle.Angle, rotaPoint);
            // Rotating back by the opposite angle about the same point undoes the rotation, so
            // later features are drawn unrotated.
            g.Transform = matrix;
        }

        /// <summary>
        /// 画弓形
        /// </summary>
        /// <param name="g"></param>
        /// <param name="map"></param>
        /// <param name="feature"></param>
        private void DrawArc(Graphics g, GraphicDisplayControl map,
                                  CFeature feature)
        {
            // Draws the arc as four filled wedges, one for each begin/end angle pair (bottom,
            // right, top, left), inside a rotated frame. It then draws the optional name and
            // finally rotates the frame back. The rotation here is by −Angle, the opposite sign to
            // DrawCircle.
            int lineWidth = 1;
            CArc arc = feature.Shape as CArc;

            // 画图对象
            Color lineColor = Color.FromArgb(arc.LineColor.A,
                arc.LineColor.R,
                arc.LineColor.G,
                arc.LineColor.B); //画笔颜色
            Color fillColor = Color.FromArgb(arc.FillColor.A,
                arc.FillColor.R,
                arc.FillColor.G,
                arc.FillColor.B); //填充色(背景色)

            Pen pen = new Pen(arc.LineColor, lineWidth);


            float referX = arc.CenterPt.X;
            float referY = arc.CenterPt.Y;

            float[] p = {
                referX,
                referY,
                (float) arc.Radius,
                (float) arc.Radius
            };

            float startX = p[0] - p[2] + map.MapWidth * 0.5f;
            float startY = p[1] - p[3] + map.MapHeight * 0.5f;

            // 中心点
            PointF centerPt = new PointF()
            {
                X = startX + p[2],
                Y = startY + p[3]
            };
            //　圆弧起始角度和结束角度
            float[,] arcAngle = {
                {(float) (arc.BottomBeginAngle),(float) (arc.BottomEndAngle)},
                {(float) (arc.RightBeginAngle),(float) (arc.RightEndAngle)},
                {(float) (arc.TopBeginAngle),(float) (arc.TopEndAngle)},
                {(float) (arc.LeftBeginAngle),(float) (arc.LeftEndAngle)}
            };

            //set rotate point and angle
            var rotaPoint = new PointF(centerPt.X, -centerPt.Y);
            //记录当前仿真变化
            var matrix = g.Transform;
            // The transparent-line check runs before the fill colour is replaced. So when both
            // alphas are 0, the line takes the transparent fill colour and only the fill turns
            // white.
            if (arc.LineColor.A == 0)
                lineColor = fillColor; //线为透则设置为与面相同的颜色
            if (arc.FillColor.A == 0) //面为透则用白色显示
                fillColor = Color.White;
            // 符号纠正
            matrix.RotateAt((float)-arc.Angle, rotaPoint);
            g.Transform = matrix;
            // 逆时针
            if (arc.Direction == 1)
            {
                // Counter-clockwise (Direction 1): each angle pair is first remapped by
                // exact-value rules. The rules run in sequence, so an earlier change feeds the
                // later tests, and values that match no rule pass through unchanged.
                for (int i = 0; i < 4; i++)
                {
                    SolidBrush brush = new SolidBrush(fillColor); //定义扇形内颜色
                    pen = new Pen(lineColor, lineWidth); //定义轮廓线颜色
                    float radius = (float) arc.Radius;

                    // For the pair (90, 180), the first rule turns 90 into 360 and no other rule
                    // matches. Since 360 > 180, the wrapped branch sweeps 180 + 360 − 360 = 180
                    // degrees starting from 360.
                    if (arcAngle[i, 0] == 90 && arcAngle[i, 1] != 360)
                        arcAngle[i, 0] = 360;
                    if (arcAngle[i, 0] == 0 && arcAngle[i, 1] != 90)
                        arcAngle[i, 0] = -90;
                    if (arcAngle[i, 0] == -90 && arcAngle[i, 1] != 180)
                        arcAngle[i, 0] = 180;
                    if (arcAngle[i, 0] == 180 && arcAngle[i, 1] == 0)
                        arcAngle[i, 1] = 270;

                    if (arcAngle[i, 1] == 90 && arcAngle[i, 0] != 360)
                        arcAngle[i, 1] = 360;
                    if (arcAngle[i, 1] == 0 && arcAngle[i, 0] != 90)
                        arcAngle[i, 1] = -90;
                    if (arcAngle[i, 1] == -90 && arcAngle[i, 0] != 180)
                        arcAngle[i, 1] = 180;
                    if (arcAngle[i, 1] == 180 && arcAngle[i, 0] == 0)
                        arcAngle[i, 1] = 270;

                    GraphicsPath path = new GraphicsPath();
                    // Without wrapping, the sweep is end − begin; otherwise 360 is added so the
                    // sweep stays positive. The arc's box is the same box DrawCircle uses in drawn
                    // space.
                    if (arcAngle[i, 0] <= arcAngle[i, 1])
                    {
                        path.AddArc(new RectangleF(startX, -(startY + 2 * p[3]), radius * 2, radius * 2),
                            arcAngle[i, 0], arcAngle[i, 1] - arcAngle[i, 0]);
                        // After the arc, the path runs to the centre and out to a rim point at the
                        // angle begin / ArchRadius degrees. CloseFigure then joins that point back
                        // to the arc's start, which gives a wedge. The sine is added to the
                        // negated centre Y, so positive angles go downward on the canvas, as GDI+
                        // arc angles do.
                        path.AddLine(centerPt.X, -centerPt.Y,
                            (startX + radius + radius * (float) Math.Cos(
                                 (arcAngle[i, 0] / arc.ArchRadius) * (float) (Math.PI / 180))),
                            -(centerPt.Y - radius * (float) Math.Sin(
                                  (arcAngle[i, 0] / arc.ArchRadius) * (float) (Math.PI / 180))));
                    }
                    else
                    {
                        path.AddArc(new RectangleF(startX, -(startY + 2 * p[3]), radius * 2, radius * 2),
                            arcAngle[i, 0], arcAngle[i, 1] + 360 - arcAngle[i, 0]);
                        path.AddLine(centerPt.X, -centerPt.Y,
                            (startX + radius + radius * (float) Math.Cos(
                                 (arcAngle[i, 0] / arc.ArchRadius) * (float) (Math.PI / 180))),
                            -(centerPt.Y - radius * (float) Math.Sin(
                                  (arcAngle[i, 0] / arc.ArchRadius) * (float) (Math.PI / 180))));
                    }

                    path.CloseFigure();
                    g.FillPath(brush, path);
                    g.DrawPath(pen, path);
                }
            }
            else //顺时针
            {
                // Clockwise: there is no remapping, and each arc starts at the end angle and
                // sweeps toward the begin angle. The pair (90, 0) sweeps 90 degrees from 0; the
                // pair (0, 270) wraps to a sweep of 0 + 360 − 270 = 90 degrees from 270. The
                // radial line goes to the rim point at the end angle.
                for (int i = 0; i < 4; i++)
                {
                    SolidBrush brush = new SolidBrush(fillColor); //定义扇形内颜色
                    pen = new Pen(lineColor, lineWidth); //定义轮廓线颜色
                    float radius = (float) arc.Radius;

                    GraphicsPath path = new GraphicsPath();
                    if (arcAngle[i, 0] >= arcAngle[i, 1])
                    {
                        path.AddArc(new RectangleF(startX, -(startY + 2 * p[3]), radius * 2, radius * 2),
                            arcAngle[i, 1], arcAngle[i, 0] - arcAngle[i, 1]);
                        path.AddLine(centerPt.X, -centerPt.Y,
                            (startX + radius + radius * (float) Math.Cos(
                                 (arcAngle[i, 1] / arc.ArchRadius) * (float) (Math.PI / 180))),
                            -(centerPt.Y - radius * (float) Math.Sin(
                                  (arcAngle[i, 1] / arc.ArchRadius) * (float) (Math.PI / 180))));
                    }
                    else
                    {
                        path.AddArc(new RectangleF(startX, -(startY + 2 * p[3]), radius * 2, radius * 2),
                            arcAngle[i, 1], arcAngle[i, 0] + 360 - arcAngle[i, 1]);
                        path.AddLine(centerPt.X, -centerPt.Y,
                            (startX + radius + radius * (float) Math.Cos(
                                 (arcAngle[i, 1] / arc.ArchRadius) * (float) (Math.PI / 180))),
                            -(centerPt.Y - radius * (float) Math.Sin(
                                  (arcAngle[i, 1] / arc.ArchRadius) * (float) (Math.PI / 180))));
                    }

                    path.CloseFigure();
                    g.FillPath(brush, path);
                    g.DrawPath(pen, path);
                }
            }

            // 是否显示名称
            if (arc.ShowName == DisplayRule.Show)
            {
                // The label is drawn before the frame is rotated back, so it turns with the arc.
                // It is right-aligned 1.5 radii to the right of and above the centre, in the line
                // colour.
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Far;
                g.DrawString(arc.Name, objectFont, new SolidBrush(lineColor), centerPt.X + 1.5f * p[2],
                    -(centerPt.Y + 1.5f * p[3]), format);
            }

            // 恢复
            matrix.RotateAt((float)arc.Angle, rotaPoint);
            // Rotating by +Angle about the same point cancels the earlier −Angle rotation before
            // the next feature is drawn.
            g.Transform = matrix;
        }

        private void DrawPolyLine(Graphics g, GraphicDisplayControl map,
                                       CFeature feature)
        {
            // Uses exactly vertices 0 to 3, so VertexList needs at least four entries and any
            // further vertices are ignored. The outline is always red; only the fill follows the
            // feature's colour, including its alpha.
            int lineWidth = 1;
            CPolyLine polyLine = feature.Shape as CPolyLine;

            // 画图对象
            Color lineColor = Color.Red; //画笔颜色
            Color fillColor = Color.FromArgb(polyLine.FillColor.A,
                polyLine.FillColor.R,
                polyLine.FillColor.G,
                polyLine.FillColor.B); //填充色(背景色)

            Pen pen = new Pen(lineColor, lineWidth);
            SolidBrush brush = new SolidBrush(fillColor);

            PointF[] referP = {
                new PointF(polyLine.VertexList[0].X, polyLine.VertexList[0].Y),
                new PointF(polyLine.VertexList[1].X, polyLine.VertexList[1].Y),
                new PointF(polyLine.VertexList[2].X, polyLine.VertexList[2].Y),
                new PointF(polyLine.VertexList[3].X, polyLine.VertexList[3].Y)
            };

            float[,] p = {
                {referP[0].X, referP[0].Y},
                {referP[1].X, referP[1].Y},
                {referP[2].X, referP[2].Y},
                {referP[3].X, referP[3].Y}
            };

            PointF[] drawPoint = new PointF[4];

            // Each point is shifted by half the map size and its Y is negated, as for every shape;
            // the shared transform turns this back into the map position.
            for (int i = 0; i < 4; i++)
            {
                drawPoint[i].X = p[i, 0] + map.MapWidth * 0.5f;
                drawPoint[i].Y = -(p[i, 1] + map.MapHeight * 0.5f);
            }

            // The four points form one open figure. FillPath fills it as if it were closed, while
            // DrawPath strokes only the three segments between consecutive points.
            GraphicsPath path = new GraphicsPath();
            path.AddLines(drawPoint);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);

            // 是否显示名称
            if (polyLine.ShowName == DisplayRule.Show)
            {
                // The label is centred between vertices 0 and 1 in X and between vertices 1 and 2
                // in Y, 15 units higher, in the fill colour.
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                g.DrawString(polyLine.Name, objectFont, brush, (drawPoint[0].X + drawPoint[1].X) / 2,
                    (drawPoint[1].Y + drawPoint[2].Y) / 2 - 15, format);
            }
        }

        private void DrawLwPolylineSplit(Graphics g, GraphicDisplayControl map,
                                              CFeature feature)
        {
            // Draws the same way as DrawPolyLine but uses every vertex; a shape that is not a
            // CLwPolyLine returns before anything is drawn. The vertices are copied to PointF,
            // then to a two-column array, then shifted and flipped into drawPoint.
            int lineWidth = 1;
            CLwPolyLine lwPolyLine = feature.Shape as CLwPolyLine;
            if (lwPolyLine == null)
            {
                return;
            }

            // 画图对象
            Color lineColor = Color.Red; //画笔颜色
            Color fillColor = Color.FromArgb(lwPolyLine.FillColor.A,
                lwPolyLine.FillColor.R,
                lwPolyLine.FillColor.G,
                lwPolyLine.FillColor.B); //填充色(背景色)

            Pen pen = new Pen(lineColor, lineWidth);
            SolidBrush brush = new SolidBrush(fillColor);

            PointF[] referP = new PointF[lwPolyLine.VertexList.Count];
            int i = 0;
            foreach (var vertex in lwPolyLine.VertexList)
            {
                referP[i] = new PointF(vertex.X, vertex.Y);
                i++;
            }

            float[,] p = new float[lwPolyLine.VertexList.Count, 2];

            for (int j = 0; j < lwPolyLine.VertexList.Count; j++)
            {
                p[j, 0] = referP[j].X;
                p[j, 1] = referP[j].Y;
            }

            PointF[] drawPoint = new PointF[lwPolyLine.VertexList.Count];

            for (int j = 0; j < lwPolyLine.VertexList.Count; j++)
            {
                drawPoint[j].X = p[j, 0] + map.MapWidth * 0.5f;
                drawPoint[j].Y = p[j, 1] + map.MapHeight * 0.5f;
                drawPoint[j].Y = -drawPoint[j].Y;
            }

            // As in DrawPolyLine, the path is filled as closed but stroked open, so no edge joins
            // the last vertex to the first.
            GraphicsPath path = new GraphicsPath();
            path.AddLines(drawPoint);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);

            // 是否显示名称
            if (lwPolyLine.ShowName == DisplayRule.Show)
            {
                // width is half the vertex count, using integer division. When it is even, the
                // label sits on vertex width; otherwise it sits midway between vertices width − 1
                // and width. Four vertices put it on vertex 2, six put it between vertices 2 and
                // 3, and two or three put it between vertices 0 and 1.
                int width = lwPolyLine.VertexList.Count / 2;
                PointF widCenterPoint;
                if (width % 2 == 0)
                {
                    widCenterPoint = drawPoint[width];
                }
                else
                {
                    widCenterPoint = new PointF
                    {
                        X = (drawPoint[width].X + drawPoint[width - 1].X) / 2,
                        Y = (drawPoint[width].Y + drawPoint[width - 1].Y) / 2
                    };
                }

                // The label is centred 5 units above that point, in the fill colour.
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                g.DrawString(lwPolyLine.Name, objectFont, brush, widCenterPoint.X,
                    widCenterPoint.Y - 5, format);
            }
        }

        private void DrawRectangle(Graphics g, GraphicDisplayControl map,
                                        CFeature feature)
        {
            // Draws the axis-aligned box that bounds the four vertices, so a rotated rectangle
            // appears as its upright bounds. Line and fill both keep their colours' alpha.
            int lineWidth = 1;
            CRectangle rect = feature.Shape as CRectangle;

            // 画图对象
            Pen pen = new Pen(Color.FromArgb(rect.LineColor.A,
                rect.LineColor.R,
                rect.LineColor.G,
                rect.LineColor.B), lineWidth);

            SolidBrush brush = new SolidBrush(Color.FromArgb(rect.FillColor.A,
                rect.FillColor.R,
                rect.FillColor.G,
                rect.FillColor.B));

            PointF referP1 = new PointF(rect.Vertex1.X, rect.Vertex1.Y);
            PointF referP2 = new PointF(rect.Vertex2.X, rect.Vertex2.Y);
            PointF referP3 = new PointF(rect.Vertex3.X, rect.Vertex3.Y);
            PointF referP4 = new PointF(rect.Vertex4.X, rect.Vertex4.Y);

            float[] p = {
                referP1.X, referP1.Y,
                referP2.X, referP2.Y,
                referP3.X, referP3.Y,
                referP4.X, referP4.Y
            };
            float minX = p[0],
                maxX = p[0], //最大最小值
                minY = p[1],
                maxY = p[1];
            // p holds x,y pairs, so vertex i sits at indexes 2i and 2i+1, and the float counter is
            // cast back to int for indexing. The bounds start at vertex 0 and vertices 1 to 3
            // widen them.
            for (float i = 1; i < 4; i++)
            {
                if (minX > p[(int) (2 * i)])
                    minX = p[(int) (2 * i)];
                if (maxX < p[(int) (2 * i)])
                    maxX = p[(int) (2 * i)];
                if (minY > p[(int) (2 * i + 1)])
                    minY = p[(int) (2 * i + 1)];
                if (maxY < p[(int) (2 * i + 1)])
                    maxY = p[(int) (2 * i + 1)];
            }

            // Vertices (0,0), (10,0), (10,5) and (0,5) give a 10×5 box. With MapWidth 100 and
            // MapHeight 50, its top-left is drawn at (50, −30), because after the Y flip the top
            // edge is minY + height.
            float startX = minX + map.MapWidth * 0.5f;
            float startY = minY + map.MapHeight * 0.5f;
            float width = Math.Abs(maxX - minX);
            float height = Math.Abs(maxY - minY);

            g.FillRectangle(brush, startX, -(startY + height), width, height);
            g.DrawRectangle(pen, startX, -(startY + height), width, height);

            // 是否显示名称
            if (rect.ShowName == DisplayRule.Show)
            {
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                // The name is centred over the box, 8 units above its top edge, in the fill
                // colour.
                g.DrawString(rect.Name, objectFont, brush, startX + width / 2, -(startY + height + 8), format);
            }
        }

        public static void DrawPoint(Graphics g, GraphicDisplayControl map, CFeature feature)
        {
            // Static, so it works only from its arguments. It draws a cross, an optional name and
            // a small circle, and the fill colour is used only for the name.
            CPoint point = feature.Shape as CPoint;

            // 画图对象
            Color fillColor = Color.FromArgb(point.FillColor.A,
                point.FillColor.R,
                point.FillColor.G,
                point.FillColor.B); //定义扇形内颜色
            Color lineColor = Color.FromArgb(point.LineColor.A,
                point.LineColor.R,
                point.LineColor.G,
                point.LineColor.B); //定义轮廓线颜色

            int lineWidth = 1;
            Pen pen = new Pen(lineColor, lineWidth);
            SolidBrush brush = new SolidBrush(fillColor);

            float currentCenterX = (float) (point.Position.X);
            float currentCenterY = (float) (point.Position.Y);

            // A point has no radius, so the drawn circle has radius 2: position (0,0), MapWidth
            // 100, MapHeight 50 give the box (48,-27,4,4) around the screen point (50,-25).
            float radius = 2;

            float startX = currentCenterX - radius + map.MapWidth * 0.5f;
            float startY = currentCenterY - radius + map.MapHeight * 0.5f;

            // Each cross arm reaches 2 × lineWidth + 4 = 6 units from the point, in both X and Y.
            g.DrawLine(pen, currentCenterX + map.MapWidth * 0.5f - 2 * lineWidth - 4,
                -(currentCenterY + map.MapHeight * 0.5f), currentCenterX + map.MapWidth * 0.5f + 2 * lineWidth + 4,
                -(currentCenterY + map.MapHeight * 0.5f));
            g.DrawLine(pen, currentCenterX + map.MapWidth * 0.5f, -(currentCenterY + map.MapHeight * 0.5f) - 2 * lineWidth - 4,
                currentCenterX + map.MapWidth * 0.5f,
                -(currentCenterY + map.MapHeight * 0.5f) + 2 * lineWidth + 4);

            // 是否显示名称
            if (point.ShowName == DisplayRule.Show)
            {
                Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                // The name is centred 13 units above the point and 1 unit to its left.
                g.DrawString(point.Name, objectFont, brush, currentCenterX + map.MapWidth * 0.5f - 1,
                    -(currentCenterY + map.MapHeight * 0.5f + 13), format);
            }

            // The circle is drawn last, on top of the cross and the name, with its box cast to
            // int.
            g.DrawEllipse(pen,
                new Rectangle((int) startX, (int) -(startY + 2 * radius), (int) (2 * radius), (int) (2 * radius)));
        }

        private void DrawText(Graphics g, GraphicDisplayControl map,
                                   CFeature feature)
        {
            // The text box comes from the font size (8) and the string length n: width 9n and
            // height 24, offset by (−8n + n / 2, −12) with integer n / 2. The text is centred in
            // the box both ways. For "AB", the box is 18×24 and placed 15 left of and 12 above the
            // anchor, so its centre falls 6 units left of the anchor.
            CText textly = feature.Shape as CText;

            Color color = Color.FromArgb(textly.TxtColor.A,
                textly.TxtColor.R,
                textly.TxtColor.G,
                textly.TxtColor.B);
            Brush brush = new SolidBrush(color);
            Font objectFont = new Font("SimSun", 8, FontStyle.Regular);
            // The anchor is the text's centre point, shifted and flipped like every other shape.
            PointF showPoint = new PointF((float) textly.CenterPt.X + map.MapWidth * 0.5f,
                -((float) textly.CenterPt.Y + map.MapHeight * 0.5f));

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Center;

            RectangleF rect = new RectangleF(showPoint,
                new SizeF(objectFont.Size * textly.TxtText.Length + textly.TxtText.Length,
                    objectFont.Size * 3));

            rect.Offset(-objectFont.Size * textly.TxtText.Length + textly.TxtText.Length / 2,
                -objectFont.Size / 2 * 3);

            g.DrawString(textly.TxtText, objectFont, brush, rect, format);
        }

        private void DrawOriginAxies(Graphics g, GraphicDisplayControl map)
        {
            // Draws in canvas pixels, without the map transform, using a fixed 2-pixel white pen.
            // On a 400×239 canvas, the X line runs from (0, 119) to (200, 119), covering only the
            // left half, and the Y line spans the full height at x 200.
            int lineWidth = 2;
            Color axiesColor = Color.White;
            Pen axiesPen = new Pen(axiesColor, lineWidth);

            //X轴
            g.DrawLine(axiesPen, 0, this.pictureBox_Canvas.Size.Height / 2, this.pictureBox_Canvas.Size.Width / 2,
                this.pictureBox_Canvas.Size.Height / 2);
            //Y轴
            g.DrawLine(axiesPen, this.pictureBox_Canvas.Size.Width / 2, 0, this.pictureBox_Canvas.Size.Width / 2,
                this.pictureBox_Canvas.Size.Height);
            return;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // VirtualBmp is released whether or not disposing is true. The designer components are
            // released only when disposing is true, and the base class is disposed last.
            if (VirtualBmp != null)
                VirtualBmp.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成的代码

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only child control: DrawRealTime swaps its Image, and the drawing size comes from
        /// its Width and Height.
        /// </summary>
        internal System.Windows.Forms.PictureBox pictureBox_Canvas;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox_Canvas = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Canvas)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_Canvas
            // 
            this.pictureBox_Canvas.BackColor = System.Drawing.Color.Black;
            this.pictureBox_Canvas.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox_Canvas.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_Canvas.Name = "pictureBox_Canvas";
            this.pictureBox_Canvas.Size = new System.Drawing.Size(400, 239);
            this.pictureBox_Canvas.TabIndex = 0;
            this.pictureBox_Canvas.TabStop = false;
            this.pictureBox_Canvas.Dock = DockStyle.Fill;
            this.pictureBox_Canvas.BorderStyle = BorderStyle.None;
            this.pictureBox_Canvas.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Canvas_Paint);
            // 
            // GraphicDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox_Canvas);
            this.Name = "GraphicDisplayControl";
            this.Load += new System.EventHandler(this.IxneNia_Load);
            this.BackColor = Color.Black;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Canvas)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }
}
