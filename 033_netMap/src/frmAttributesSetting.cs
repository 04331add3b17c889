/*
 * Map display settings dialog. On Load it fills colour swatches, check boxes and a ruler
 * transparency box from the XML element that ReadSettings exposes and from the layer table in
 * settings/LayerConfig.xml. On Confirm it writes those values back. Each colour is held in a
 * PictureBox's BackColor; clicking a swatch goes through the one shared colorSelector_Show, which
 * GetColorSelectorPostion places under that swatch. Confirm builds a new SimulativePlotSettings,
 * saves it, rereads the settings, rewrites the layer table in that order, and then closes; Cancel
 * and Escape only close.
 */
using netCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;

namespace netMap
{
    /// <summary>
    /// Dialog form whose state lives entirely in its controls: colours in PictureBox.BackColor,
    /// flags in CheckBox.Checked, transparency in the NumericUpDown; nothing is stored in fields of
    /// its own.
    /// </summary>
    public class frmAttributesSetting : Form
    {
        /// <summary>
        /// Container created by InitializeComponent and released in Dispose; it stays null until
        /// InitializeComponent has run.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private GroupBox groupBox_SimuColor;
        private Label label_OriginAxies;
        private Label label_SimuG03;
        private Label label_NetGrid;
        private Label label_SimuG02;
        private Label label_SimuG01;
        private Label label_Backgroud;
        private Label label_SimuG00;
        private CheckBox checkBox_DrawNetGrid;
        private Button button_Confirm;
        private Button button_Cancel;
        private PictureBox pictureBox_SimuG00;
        private PictureBox pictureBox_OriginAxies;
        /// <summary>
        /// One colour selector shared by every swatch click handler; each handler loads the
        /// swatch's colour into it, moves it under the swatch and copies its Color back.
        /// </summary>
        private ColorSelector colorSelector_Show;
        private PictureBox pictureBox_NetGrid;
        private PictureBox pictureBox_Backgroud;
        private PictureBox pictureBox_SimuG03;
        private PictureBox pictureBox_SimuG02;
        private PictureBox pictureBox_SimuG01;
        /// <summary>
        /// Ruler transparency; InitializeComponent limits it to -1..3, so a stored value outside
        /// that range makes InitMapAttributes throw when assigning Value.
        /// </summary>
        private NumericUpDown numericUpDown_RulerTransparency;
        private Label label_RulerTransparency;
        private GroupBox groupBox_ShowConfig;
        private CheckBox checkBox_ViewCoor;
        private CheckBox checkBox_OriginCoor;
        private CheckBox checkBox_Ruler;
        private PictureBox pictureBox_ViewAxies;
        private Label label_ViewAxies;
        private PictureBox pictureBox_ProcessOrderColor;
        private Label label_ProcessOrderColor;
        private CheckBox checkBox_ShowText;
        private CheckBox checkBox_ShowProcessDir;
        private CheckBox checkBox_ShowProcessOrder;
        private CheckBox checkBox_ShowGeoAnnotation;
        private PictureBox pictureBox_GeoAnnotationColor;
        private Label label_GeoAnnotation;
        private PictureBox pictureBox_ProcessDirColor;
        private Label label_ProcessDirColor;
        private PictureBox pictureBox_RulerScaleColor;
        private Label label_RulerScale;
        private PictureBox pictureBox_RulerBackColor;
        private Label label_RulerBackColor;
        private GroupBox groupBox_Layers;
        private CheckBox checkBox_OnlyDefLayerXML;
        private CheckBox checkBox_ShowScalpelLine;
        private Label label_ScalpelLine;
        private Label label_ShowText;
        private PictureBox pictureBox_ScalpelLineColor;

        /// <summary>
        /// Builds the controls only; the stored values are loaded later, in the Load handler.
        /// </summary>
        public frmAttributesSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load runs the empty localization hook, then InitMapAttributes; if that throws, the
        /// handler stops before DoubleBuffered is set.
        /// </summary>
        private void frmAttributesSetting_Load(object sender, EventArgs e)
        {
            localization();
            InitMapAttributes();
            this.DoubleBuffered = true;
        }

        private void localization()
        {
        }



        /// <summary>
        /// Copies stored settings into the controls. The colour elements come from ReadSettings'
        /// config element, and the three layer flags come from the LayerConfig.xml table. Values
        /// missing from either source leave the designer defaults in place.
        /// </summary>
        private void InitMapAttributes()
        {
            //获取系统地图属性
            ReadSettings readSetting = new ReadSettings();
            // Reading Result takes the settings object synchronously; its _00Color, _scanXColor
            // and _02Color are used as returned, and the query below overwrites the other fields
            // set here.
            SimulativePlotSettings simulativePlotSettings = readSetting.GetSimulativePlotSettings().Result;
           
     
            // Elements() returns only the direct children of the config element, so a "00ColorKey"
            // entry nested deeper is not found.
            IEnumerable<XElement> element = readSetting._configValueElement.Elements();

            // Every matching element must carry all eleven attributes: a missing one makes
            // Attribute return null and .Value throws. The three Convert calls parse with the
            // current culture.
            IEnumerable<CMapAttribute> query = from apps in element
                                               where (apps.Attribute("Key").Value == "00ColorKey")
                                               select new CMapAttribute
                                               {
                                                   // The query is lazy, so each ToList below runs it
                                                   // again over the same elements.
                                                   AttributeID = apps.Attribute("AttributeID").Value,
                                                   AttributeColor = apps.Attribute("AttributeColor").Value,
                                                   AttributeNumber = apps.Attribute("AttributeNumber").Value,
                                                   AttributeName = apps.Attribute("AttributeName").Value,
                                                   AttributeEnable = apps.Attribute("AttributeEnable").Value,
                                                   BackGround = apps.Attribute("BackGround").Value,
                                                   SimulationPath = apps.Attribute("SimulationPath").Value,
                                                   SimulationSpeed = apps.Attribute("SimulationSpeed").Value,
                                                   Transparency = Convert.ToDouble(apps.Attribute("Transparency").Value),
                                                   DrawNetGrid = Convert.ToInt32(apps.Attribute("DrawNetGrid").Value),
                                                   ViewXY = Convert.ToInt32(apps.Attribute("ViewXY").Value)
                                               };
          // Fields come from the first "00ColorKey" element; with none, FirstOrDefault yields null
          // and this line throws. The cast truncates toward zero, e.g. Transparency 2.9 becomes 2.
          simulativePlotSettings._00Axies = (int)query.ToList().FirstOrDefault().Transparency;
            simulativePlotSettings._Backgroud = query.ToList().FirstOrDefault().BackGround;
            simulativePlotSettings._00Size = query.ToList().FirstOrDefault().SimulationSpeed;
            simulativePlotSettings._GridlineColor = query.ToList().FirstOrDefault().SimulationPath;
            // DrawNetGrid is stored as its decimal text, e.g. 1 becomes "1", which the check on
            // checkBox_DrawNetGrid below compares against.
            simulativePlotSettings._IsDrawXY = query.ToList().FirstOrDefault().DrawNetGrid.ToString();
            simulativePlotSettings._delta_xy = int.Parse(query.ToList().FirstOrDefault().ViewXY.ToString());
            simulativePlotSettings._HideFOVArea = query.ToList().FirstOrDefault().AttributeNumber;
            simulativePlotSettings._LaserSpeed = query.ToList().FirstOrDefault().AttributeID;
            simulativePlotSettings._MachineSpeed = query.ToList().FirstOrDefault().AttributeEnable;

            // Single requires exactly one RulerTransparency attribute across all RulerConfig
            // descendants; none or several throw InvalidOperationException.
            numericUpDown_RulerTransparency.Value = int.Parse(readSetting._configValueElement.Descendants("RulerConfig").Attributes("RulerTransparency").Single().Value);
            pictureBox_Backgroud.BackColor = ColorTranslator.FromHtml(simulativePlotSettings._Backgroud);
            pictureBox_NetGrid.BackColor = ColorTranslator.FromHtml(simulativePlotSettings._GridlineColor);
            pictureBox_SimuG00.BackColor = ColorTranslator.FromHtml(simulativePlotSettings._00Color);
            // The swatches for SimuG01, SimuG02 and ScalpelLineColor are read from separate
            // ProcessOrder, DirectionalItem and ParentLayers entries, and Confirm saves them
            // through layersColorCollection instead of named fields.
            pictureBox_SimuG01.BackColor = ColorTranslator.FromHtml(readSetting._configValueElement.Descendants("ProcessOrder").Attributes("ColorKey").Single().Value);
            pictureBox_SimuG02.BackColor = ColorTranslator.FromHtml(readSetting._configValueElement.Descendants("DirectionalItem").Attributes("MarkArrowowColor").Single().Value);
            pictureBox_SimuG03.BackColor = ColorTranslator.FromHtml(simulativePlotSettings._scanXColor);
            pictureBox_OriginAxies.BackColor = ColorTranslator.FromHtml(simulativePlotSettings._02Color);
            pictureBox_RulerBackColor.BackColor = ColorTranslator.FromHtml(readSetting._configValueElement.Descendants("RulerConfig").Attributes("RulerBackColor").Single().Value);
            pictureBox_RulerScaleColor.BackColor = ColorTranslator.FromHtml(readSetting._configValueElement.Descendants("RulerConfig").Attributes("RulerScaleColor").Single().Value);
            pictureBox_ScalpelLineColor.BackColor = ColorTranslator.FromHtml(readSetting._configValueElement.Descendants("ParentLayers").Attributes("ColorKey").Single().Value);

            // Only the exact text "1" checks these boxes; "0", "true" or empty text all leave them
            // unchecked.
            checkBox_DrawNetGrid.Checked = simulativePlotSettings._IsDrawXY == "1";
            // Convert.ToBoolean on an int is true for any nonzero value, so 2 also checks the box.
            checkBox_ViewCoor.Checked = Convert.ToBoolean(simulativePlotSettings._delta_xy);
            checkBox_OriginCoor.Checked = Convert.ToBoolean(simulativePlotSettings._HideFOVArea);
            checkBox_ShowProcessOrder.Checked = simulativePlotSettings._LaserSpeed == "1";
            checkBox_ShowText.Checked = simulativePlotSettings._MachineSpeed == "1";


            ////******获取自定义图层属性*********////              
            CheckBoxHelper checkBoxHelper = new CheckBoxHelper();
            DataTable dataTable = new DataTable();
            string layerPath = "settings/LayerConfig.xml";
     
            // Column 1 of each row is the layer name and column 2 its flag; the same layout is
            // written back on Confirm.
            dataTable = checkBoxHelper.getXMLData(layerPath);

            // Names other than the three cases are skipped, and an empty table keeps the designer
            // defaults: process direction and geometry annotation checked, scalpel line unchecked.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string layerName = dataTable.Rows[i][1].ToString();
                switch (layerName)
                {
                    case "showProcessDir":
                        checkBox_ShowProcessDir.Checked = (dataTable.Rows[i][2].ToString() == "1" ? true : false);

                        break;
                    case "showGeoAnnotation":
                        checkBox_ShowGeoAnnotation.Checked = (dataTable.Rows[i][2].ToString() == "1" ? true : false);
                        break;

                    case "showScalpelLine":
                        checkBox_ShowScalpelLine.Checked = (dataTable.Rows[i][2].ToString() == "1" ? true : false);
                        break;
                    
                    default:
                        break;
                }

            }

  
        }

     


        #region 地图属性选择颜色块
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Saves in a fixed order: the settings XML first, then a reread of it, then the layer
        /// table. If any step throws, the dialog stays open and the later steps do not run.
        /// </summary>
        private void button_Confirm_Click(object sender, EventArgs e)
        {
            bool wireAttributeColor = true;
          
            // The flag is set true just above, so this block is always entered.
            if (wireAttributeColor)
            {
                // A new object rather than the one loaded in InitMapAttributes, so only the fields
                // assigned here are filled from the dialog.
                SimulativePlotSettings JOBSettings = new SimulativePlotSettings();
           
                JOBSettings._00Color = ColorTranslator.ToHtml(pictureBox_SimuG00.BackColor);
                JOBSettings._Backgroud = ColorTranslator.ToHtml(pictureBox_Backgroud.BackColor);
                JOBSettings._GridlineColor = ColorTranslator.ToHtml(pictureBox_NetGrid.BackColor);
                JOBSettings._01Color = ColorTranslator.ToHtml(pictureBox_OriginAxies.BackColor);
                // _01Color and _02Color both take the origin-axis swatch colour.
                JOBSettings._02Color = ColorTranslator.ToHtml(pictureBox_OriginAxies.BackColor);

                JOBSettings._scanXColor = ColorTranslator.ToHtml(pictureBox_SimuG03.BackColor);
            
             
                JOBSettings._IsDrawXY = (checkBox_DrawNetGrid.Checked == true ? "1" : "0");
                // These map checkbox state to 1/0 (or "1"/"0"), the same encoding
                // InitMapAttributes reads back.
                JOBSettings._delta_xy = (checkBox_ViewCoor.Checked == true ? 1 : 0);
                JOBSettings._HideFOVArea = (checkBox_OriginCoor.Checked == true ? 1 : 0);
                JOBSettings._LaserSpeed = (checkBox_ShowProcessOrder.Checked == true ? "1" : "0");
                JOBSettings._MachineSpeed= (checkBox_ShowText.Checked == true ? "1" : "0");

                //保存图层參数到JOBSettings.cs里面
                JOBSettings.layersColorCollection = new Dictionary<string, Color>();
                Color colorGeoTemp;
                // Keys are the swatches' Name values set in InitializeComponent, e.g.
                // "pictureBox_SimuG01"; renaming a control changes the key that is saved.
                string layersColorCollectionKey = pictureBox_SimuG01.Name;
                colorGeoTemp = pictureBox_SimuG01.BackColor;
                JOBSettings.layersColorCollection[layersColorCollectionKey] = colorGeoTemp;

                layersColorCollectionKey = pictureBox_SimuG02.Name;
                colorGeoTemp = pictureBox_SimuG02.BackColor;
                JOBSettings.layersColorCollection[layersColorCollectionKey] = colorGeoTemp;


                layersColorCollectionKey = pictureBox_ScalpelLineColor.Name;
                colorGeoTemp = pictureBox_ScalpelLineColor.BackColor;
                JOBSettings.layersColorCollection[layersColorCollectionKey] = colorGeoTemp;

                // The control has no decimal places, so its text is a whole number such as "2" and
                // int.Parse succeeds.
                JOBSettings._RulerTransparency = int.Parse(numericUpDown_RulerTransparency.Value.ToString());
                JOBSettings._RulerBackColor = ColorTranslator.ToHtml(pictureBox_RulerBackColor.BackColor);
                JOBSettings._RulerScaleColor = ColorTranslator.ToHtml(pictureBox_RulerScaleColor.BackColor);


                //保存至xml文件配置文件里
                JOBSettings.SaveXMLValue();
                //读取ConfigVaule.xml
                ReadSettings readSetting = new ReadSettings();
                // The reread's return value is discarded.
                _ = readSetting.GetSimulativePlotSettings();

                //读取LayerConfig.xml里面的配置
                CheckBoxHelper checkBoxHelper = new CheckBoxHelper();
                DataTable dataTable = new DataTable();
                string layerPath = "settings/LayerConfig.xml";
                
                // Reloads the table from disk instead of reusing the one read at Load, so rows
                // changed elsewhere since then are kept.
                dataTable = checkBoxHelper.getXMLData(layerPath);

                // Only rows named for the three layers get a new flag; a layer with no row in the
                // file has its checkbox state dropped.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    string layerName = dataTable.Rows[i][1].ToString();
                    switch (layerName)
                    {
                        case "showProcessDir":
                            dataTable.Rows[i][2] = (checkBox_ShowProcessDir.Checked == true ? "1" : "0");
                            break;
                        case "showGeoAnnotation":
                            dataTable.Rows[i][2] = (checkBox_ShowGeoAnnotation.Checked == true ? "1" : "0");
                            break;

                        case "showScalpelLine":
                            dataTable.Rows[i][2] = (checkBox_ShowScalpelLine.Checked == true ? "1" : "0");
                            break;
                        
                        default:
                            break;
                    }

                }

                // Writes the whole table, including the rows this loop did not change, back to the
                // same path.
                checkBoxHelper.InsertXmlData(layerPath, dataTable);
                
                Close();
            }
        }

        /// <summary>
        /// The same four steps appear in every swatch handler: seed the selector with the swatch
        /// colour, reset its label, move it under the swatch, and copy back whatever Color it holds
        /// when these calls return.
        /// </summary>
        private void pictureBox_SimuG00_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_SimuG00.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_SimuG00);
            pictureBox_SimuG00.BackColor = colorSelector_Show.Color;
        }

        /// <summary>
        /// Picture boxes sit inside group boxes, so their bottom-left corner (0, Height) is mapped
        /// to the screen and back into this form's client space. For example, SimuG00 at (8,8), 14
        /// high, inside groupBox_SimuColor at (11,16), gives (8,22) in the group and about (19,38)
        /// in the form.
        /// </summary>
        private Point GetColorSelectorPostion(Control ctrl)
        {
            Point screenPoint = ctrl.PointToScreen(new Point(0, ctrl.Height));
            return this.PointToClient(screenPoint);
        }

        private void pictureBox_SimuG01_Click(object sender, EventArgs e)
        {
           
            colorSelector_Show.Color = pictureBox_SimuG01.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_SimuG01);
            pictureBox_SimuG01.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_SimuG02_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_SimuG02.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_SimuG02);
            pictureBox_SimuG02.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_SimuG03_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_SimuG03.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_SimuG03);
            pictureBox_SimuG03.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_Backgroud_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_Backgroud.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_Backgroud);
            pictureBox_Backgroud.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_NetGrid_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_NetGrid.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_NetGrid);
            pictureBox_NetGrid.BackColor = colorSelector_Show.Color;
        }
        /// <summary>
        /// Wired to pictureBox_OriginAxies, whose colour Confirm saves as both _01Color and
        /// _02Color.
        /// </summary>
        private void pictureBox_Coor_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_OriginAxies.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_OriginAxies);
            pictureBox_OriginAxies.BackColor = colorSelector_Show.Color;

        }

        private void pictureBox_ViewAxies_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_ViewAxies.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_ViewAxies);
            pictureBox_ViewAxies.BackColor = colorSelector_Show.Color;
        }
        private void pictureBox_ProcessOrderColor_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_ProcessOrderColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_ProcessOrderColor);
            pictureBox_ProcessOrderColor.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_ProcessDirColor_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_ProcessDirColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_ProcessDirColor);
            pictureBox_ProcessDirColor.BackColor = colorSelector_Show.Color;
        }
        private void pictureBox_GeoAnnotation_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_GeoAnnotationColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_GeoAnnotationColor);
            pictureBox_GeoAnnotationColor.BackColor = colorSelector_Show.Color;
        }

        private void pictureBox_RulerBackColor_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_RulerBackColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_RulerBackColor);
            pictureBox_RulerBackColor.BackColor = colorSelector_Show.Color;
            // After storing the colour it calls the static frmPrecaution.reDraw, and the ruler
            // scale and scalpel line handlers do the same; the other handlers do not.
            frmPrecaution.reDraw();
        }

        private void pictureBox_RulerScaleColor_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_RulerScaleColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_RulerScaleColor);
            pictureBox_RulerScaleColor.BackColor = colorSelector_Show.Color;
            frmPrecaution.reDraw();
        }

        private void pictureBox_ScalpelLine_Click(object sender, EventArgs e)
        {
            colorSelector_Show.Color = pictureBox_ScalpelLineColor.BackColor;
            colorSelector_Show.ResetLabel();
            colorSelector_Show.Location = GetColorSelectorPostion(pictureBox_ScalpelLineColor);
            pictureBox_ScalpelLineColor.BackColor = colorSelector_Show.Color;
            frmPrecaution.reDraw();
        }


        /// <summary>
        /// Escape closes the dialog without saving, the same as Cancel, and marks the key handled.
        /// </summary>
        private void frmAttributesSetting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer container only when called with disposing true; the base form then
        /// releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox_SimuColor = new System.Windows.Forms.GroupBox();
            this.groupBox_Layers = new System.Windows.Forms.GroupBox();
            this.pictureBox_ScalpelLineColor = new System.Windows.Forms.PictureBox();
            this.checkBox_OnlyDefLayerXML = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowScalpelLine = new System.Windows.Forms.CheckBox();
            this.label_ScalpelLine = new System.Windows.Forms.Label();
            this.pictureBox_GeoAnnotationColor = new System.Windows.Forms.PictureBox();
            this.label_GeoAnnotation = new System.Windows.Forms.Label();
            this.pictureBox_ProcessDirColor = new System.Windows.Forms.PictureBox();
            this.label_ProcessDirColor = new System.Windows.Forms.Label();
            this.checkBox_ShowGeoAnnotation = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowProcessDir = new System.Windows.Forms.CheckBox();
            this.pictureBox_ProcessOrderColor = new System.Windows.Forms.PictureBox();
            this.label_ProcessOrderColor = new System.Windows.Forms.Label();
            this.checkBox_ShowProcessOrder = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowText = new System.Windows.Forms.CheckBox();
            this.pictureBox_ViewAxies = new System.Windows.Forms.PictureBox();
            this.label_ViewAxies = new System.Windows.Forms.Label();
            this.pictureBox_Backgroud = new System.Windows.Forms.PictureBox();
            this.label_SimuG03 = new System.Windows.Forms.Label();
            this.pictureBox_NetGrid = new System.Windows.Forms.PictureBox();
            this.pictureBox_SimuG03 = new System.Windows.Forms.PictureBox();
            this.label_SimuG02 = new System.Windows.Forms.Label();
            this.pictureBox_SimuG02 = new System.Windows.Forms.PictureBox();
            this.label_SimuG01 = new System.Windows.Forms.Label();
            this.pictureBox_SimuG01 = new System.Windows.Forms.PictureBox();
            this.label_Backgroud = new System.Windows.Forms.Label();
            this.label_SimuG00 = new System.Windows.Forms.Label();
            this.pictureBox_SimuG00 = new System.Windows.Forms.PictureBox();
            this.checkBox_OriginCoor = new System.Windows.Forms.CheckBox();
            this.pictureBox_OriginAxies = new System.Windows.Forms.PictureBox();
            this.label_OriginAxies = new System.Windows.Forms.Label();
            this.checkBox_ViewCoor = new System.Windows.Forms.CheckBox();
            this.checkBox_DrawNetGrid = new System.Windows.Forms.CheckBox();
            this.label_NetGrid = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Confirm = new System.Windows.Forms.Button();
            this.colorSelector_Show = new netMap.ColorSelector();
            this.groupBox_ShowConfig = new System.Windows.Forms.GroupBox();
            this.label_RulerBackColor = new System.Windows.Forms.Label();
            this.pictureBox_RulerBackColor = new System.Windows.Forms.PictureBox();
            this.label_RulerScale = new System.Windows.Forms.Label();
            this.pictureBox_RulerScaleColor = new System.Windows.Forms.PictureBox();
            this.numericUpDown_RulerTransparency = new System.Windows.Forms.NumericUpDown();
            this.label_RulerTransparency = new System.Windows.Forms.Label();
            this.checkBox_Ruler = new System.Windows.Forms.CheckBox();
            this.label_ShowText = new System.Windows.Forms.Label();
            this.groupBox_SimuColor.SuspendLayout();
            this.groupBox_Layers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ScalpelLineColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GeoAnnotationColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ProcessDirColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ProcessOrderColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ViewAxies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Backgroud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_NetGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG03)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG02)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG01)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG00)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_OriginAxies)).BeginInit();
            this.groupBox_ShowConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RulerBackColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RulerScaleColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RulerTransparency)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_SimuColor
            // 
            this.groupBox_SimuColor.Controls.Add(this.groupBox_Layers);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_ViewAxies);
            this.groupBox_SimuColor.Controls.Add(this.label_ViewAxies);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_Backgroud);
            this.groupBox_SimuColor.Controls.Add(this.label_SimuG03);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_NetGrid);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_SimuG03);
            this.groupBox_SimuColor.Controls.Add(this.label_SimuG02);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_SimuG02);
            this.groupBox_SimuColor.Controls.Add(this.label_SimuG01);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_SimuG01);
            this.groupBox_SimuColor.Controls.Add(this.label_Backgroud);
            this.groupBox_SimuColor.Controls.Add(this.label_SimuG00);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_SimuG00);
            this.groupBox_SimuColor.Controls.Add(this.checkBox_OriginCoor);
            this.groupBox_SimuColor.Controls.Add(this.pictureBox_OriginAxies);
            this.groupBox_SimuColor.Controls.Add(this.label_OriginAxies);
            this.groupBox_SimuColor.Controls.Add(this.checkBox_ViewCoor);
            this.groupBox_SimuColor.Controls.Add(this.checkBox_DrawNetGrid);
            this.groupBox_SimuColor.Controls.Add(this.label_NetGrid);
            this.groupBox_SimuColor.Location = new System.Drawing.Point(11, 16);
            this.groupBox_SimuColor.Name = "groupBox_SimuColor";
            this.groupBox_SimuColor.Size = new System.Drawing.Size(491, 245);
            this.groupBox_SimuColor.TabIndex = 0;
            this.groupBox_SimuColor.TabStop = false;
            this.groupBox_SimuColor.Text = "模拟图形颜色配置";
            // 
            // groupBox_Layers
            // 
            this.groupBox_Layers.Controls.Add(this.pictureBox_ScalpelLineColor);
            this.groupBox_Layers.Controls.Add(this.checkBox_OnlyDefLayerXML);
            this.groupBox_Layers.Controls.Add(this.checkBox_ShowScalpelLine);
            this.groupBox_Layers.Controls.Add(this.label_ScalpelLine);
            this.groupBox_Layers.Controls.Add(this.pictureBox_GeoAnnotationColor);
            this.groupBox_Layers.Controls.Add(this.label_GeoAnnotation);
            this.groupBox_Layers.Controls.Add(this.pictureBox_ProcessDirColor);
            this.groupBox_Layers.Controls.Add(this.label_ProcessDirColor);
            this.groupBox_Layers.Controls.Add(this.checkBox_ShowGeoAnnotation);
            this.groupBox_Layers.Controls.Add(this.checkBox_ShowProcessDir);
            this.groupBox_Layers.Controls.Add(this.pictureBox_ProcessOrderColor);
            this.groupBox_Layers.Controls.Add(this.label_ProcessOrderColor);
            this.groupBox_Layers.Controls.Add(this.checkBox_ShowProcessOrder);
            this.groupBox_Layers.Controls.Add(this.checkBox_ShowText);
            this.groupBox_Layers.Location = new System.Drawing.Point(247, 12);
            this.groupBox_Layers.Name = "groupBox_Layers";
            this.groupBox_Layers.Size = new System.Drawing.Size(235, 128);
            this.groupBox_Layers.TabIndex = 23;
            this.groupBox_Layers.TabStop = false;
            this.groupBox_Layers.Text = "自定义图层属性";
            // 
            // pictureBox_ScalpelLineColor
            // 
            this.pictureBox_ScalpelLineColor.BackColor = System.Drawing.Color.Black;
            this.pictureBox_ScalpelLineColor.Location = new System.Drawing.Point(140, 73);
            this.pictureBox_ScalpelLineColor.Name = "pictureBox_ScalpelLineColor";
            this.pictureBox_ScalpelLineColor.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_ScalpelLineColor.TabIndex = 25;
            this.pictureBox_ScalpelLineColor.TabStop = false;
            this.pictureBox_ScalpelLineColor.Click += new System.EventHandler(this.pictureBox_ScalpelLine_Click);
            // 
            // checkBox_OnlyDefLayerXML
            // 
            this.checkBox_OnlyDefLayerXML.AutoSize = true;
            this.checkBox_OnlyDefLayerXML.Location = new System.Drawing.Point(128, 99);
            this.checkBox_OnlyDefLayerXML.Name = "checkBox_OnlyDefLayerXML";
            this.checkBox_OnlyDefLayerXML.Size = new System.Drawing.Size(75, 16);
            this.checkBox_OnlyDefLayerXML.TabIndex = 18;
            this.checkBox_OnlyDefLayerXML.Text = "加载配置";
            this.checkBox_OnlyDefLayerXML.UseVisualStyleBackColor = true;
            this.checkBox_OnlyDefLayerXML.Visible = false;
            // 
            // checkBox_ShowScalpelLine
            // 
            this.checkBox_ShowScalpelLine.AutoSize = true;
            this.checkBox_ShowScalpelLine.Location = new System.Drawing.Point(6, 72);
            this.checkBox_ShowScalpelLine.Name = "checkBox_ShowScalpelLine";
            this.checkBox_ShowScalpelLine.Size = new System.Drawing.Size(134, 16);
            this.checkBox_ShowScalpelLine.TabIndex = 16;
            this.checkBox_ShowScalpelLine.Text = "显示模拟起止点图层";
            this.checkBox_ShowScalpelLine.UseVisualStyleBackColor = true;
            // 
            // label_ScalpelLine
            // 
            this.label_ScalpelLine.AutoSize = true;
            this.label_ScalpelLine.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_ScalpelLine.Location = new System.Drawing.Point(119, 73);
            this.label_ScalpelLine.Name = "label_ScalpelLine";
            this.label_ScalpelLine.Size = new System.Drawing.Size(11, 12);
            this.label_ScalpelLine.TabIndex = 24;
            this.label_ScalpelLine.Text = " |";
            // 
            // pictureBox_GeoAnnotationColor
            // 
            this.pictureBox_GeoAnnotationColor.BackColor = System.Drawing.Color.Lime;
            this.pictureBox_GeoAnnotationColor.Location = new System.Drawing.Point(140, 53);
            this.pictureBox_GeoAnnotationColor.Name = "pictureBox_GeoAnnotationColor";
            this.pictureBox_GeoAnnotationColor.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_GeoAnnotationColor.TabIndex = 23;
            this.pictureBox_GeoAnnotationColor.TabStop = false;
            this.pictureBox_GeoAnnotationColor.Click += new System.EventHandler(this.pictureBox_GeoAnnotation_Click);
            // 
            // label_GeoAnnotation
            // 
            this.label_GeoAnnotation.AutoSize = true;
            this.label_GeoAnnotation.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_GeoAnnotation.Location = new System.Drawing.Point(119, 54);
            this.label_GeoAnnotation.Name = "label_GeoAnnotation";
            this.label_GeoAnnotation.Size = new System.Drawing.Size(11, 12);
            this.label_GeoAnnotation.TabIndex = 22;
            this.label_GeoAnnotation.Text = " |";
            // 
            // pictureBox_ProcessDirColor
            // 
            this.pictureBox_ProcessDirColor.BackColor = System.Drawing.Color.Blue;
            this.pictureBox_ProcessDirColor.Location = new System.Drawing.Point(140, 14);
            this.pictureBox_ProcessDirColor.Name = "pictureBox_ProcessDirColor";
            this.pictureBox_ProcessDirColor.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_ProcessDirColor.TabIndex = 25;
            this.pictureBox_ProcessDirColor.TabStop = false;
            this.pictureBox_ProcessDirColor.Click += new System.EventHandler(this.pictureBox_ProcessDirColor_Click);
            // 
            // label_ProcessDirColor
            // 
            this.label_ProcessDirColor.AutoSize = true;
            this.label_ProcessDirColor.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_ProcessDirColor.Location = new System.Drawing.Point(119, 15);
            this.label_ProcessDirColor.Name = "label_ProcessDirColor";
            this.label_ProcessDirColor.Size = new System.Drawing.Size(11, 12);
            this.label_ProcessDirColor.TabIndex = 24;
            this.label_ProcessDirColor.Text = " |";
            // 
            // checkBox_ShowGeoAnnotation
            // 
            this.checkBox_ShowGeoAnnotation.AutoSize = true;
            this.checkBox_ShowGeoAnnotation.Checked = true;
            this.checkBox_ShowGeoAnnotation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowGeoAnnotation.Location = new System.Drawing.Point(6, 53);
            this.checkBox_ShowGeoAnnotation.Name = "checkBox_ShowGeoAnnotation";
            this.checkBox_ShowGeoAnnotation.Size = new System.Drawing.Size(111, 16);
            this.checkBox_ShowGeoAnnotation.TabIndex = 21;
            this.checkBox_ShowGeoAnnotation.Text = "显示几何标注图层";
            this.checkBox_ShowGeoAnnotation.UseVisualStyleBackColor = true;
            // 
            // checkBox_ShowProcessDir
            // 
            this.checkBox_ShowProcessDir.AutoSize = true;
            this.checkBox_ShowProcessDir.Checked = true;
            this.checkBox_ShowProcessDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowProcessDir.Location = new System.Drawing.Point(6, 15);
            this.checkBox_ShowProcessDir.Name = "checkBox_ShowProcessDir";
            this.checkBox_ShowProcessDir.Size = new System.Drawing.Size(111, 16);
            this.checkBox_ShowProcessDir.TabIndex = 27;
            this.checkBox_ShowProcessDir.Text = "显示加工方向图层";
            this.checkBox_ShowProcessDir.UseVisualStyleBackColor = true;
            // 
            // pictureBox_ProcessOrderColor
            // 
            this.pictureBox_ProcessOrderColor.BackColor = System.Drawing.Color.LightCyan;
            this.pictureBox_ProcessOrderColor.Location = new System.Drawing.Point(140, 34);
            this.pictureBox_ProcessOrderColor.Name = "pictureBox_ProcessOrderColor";
            this.pictureBox_ProcessOrderColor.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_ProcessOrderColor.TabIndex = 21;
            this.pictureBox_ProcessOrderColor.TabStop = false;
            this.pictureBox_ProcessOrderColor.Click += new System.EventHandler(this.pictureBox_ProcessOrderColor_Click);
            // 
            // label_ProcessOrderColor
            // 
            this.label_ProcessOrderColor.AutoSize = true;
            this.label_ProcessOrderColor.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_ProcessOrderColor.Location = new System.Drawing.Point(119, 35);
            this.label_ProcessOrderColor.Name = "label_ProcessOrderColor";
            this.label_ProcessOrderColor.Size = new System.Drawing.Size(11, 12);
            this.label_ProcessOrderColor.TabIndex = 20;
            this.label_ProcessOrderColor.Text = " |";
            // 
            // checkBox_ShowProcessOrder
            // 
            this.checkBox_ShowProcessOrder.AutoSize = true;
            this.checkBox_ShowProcessOrder.Checked = true;
            this.checkBox_ShowProcessOrder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowProcessOrder.Location = new System.Drawing.Point(6, 34);
            this.checkBox_ShowProcessOrder.Name = "checkBox_ShowProcessOrder";
            this.checkBox_ShowProcessOrder.Size = new System.Drawing.Size(111, 16);
            this.checkBox_ShowProcessOrder.TabIndex = 19;
            this.checkBox_ShowProcessOrder.Text = "显示加工顺序图层";
            this.checkBox_ShowProcessOrder.UseVisualStyleBackColor = true;
            // 
            // checkBox_ShowText
            // 
            this.checkBox_ShowText.AutoSize = true;
            this.checkBox_ShowText.Checked = true;
            this.checkBox_ShowText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowText.Location = new System.Drawing.Point(195, 197);
            this.checkBox_ShowText.Name = "checkBox_ShowText";
            this.checkBox_ShowText.Size = new System.Drawing.Size(99, 16);
            this.checkBox_ShowText.TabIndex = 26;
            this.checkBox_ShowText.Text = "仅显示标识码";
            this.checkBox_ShowText.UseVisualStyleBackColor = true;
            this.checkBox_ShowText.Visible = false;
            // 
            // pictureBox_ViewAxies
            // 
            this.pictureBox_ViewAxies.BackColor = System.Drawing.Color.DarkOrange;
            this.pictureBox_ViewAxies.Location = new System.Drawing.Point(184, 48);
            this.pictureBox_ViewAxies.Name = "pictureBox_ViewAxies";
            this.pictureBox_ViewAxies.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_ViewAxies.TabIndex = 21;
            this.pictureBox_ViewAxies.TabStop = false;
            this.pictureBox_ViewAxies.Click += new System.EventHandler(this.pictureBox_ViewAxies_Click);
            // 
            // label_ViewAxies
            // 
            this.label_ViewAxies.AutoSize = true;
            this.label_ViewAxies.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_ViewAxies.Location = new System.Drawing.Point(163, 49);
            this.label_ViewAxies.Name = "label_ViewAxies";
            this.label_ViewAxies.Size = new System.Drawing.Size(11, 12);
            this.label_ViewAxies.TabIndex = 20;
            this.label_ViewAxies.Text = " |";
            // 
            // pictureBox_Backgroud
            // 
            this.pictureBox_Backgroud.BackColor = System.Drawing.Color.Black;
            this.pictureBox_Backgroud.Location = new System.Drawing.Point(108, 28);
            this.pictureBox_Backgroud.Name = "pictureBox_Backgroud";
            this.pictureBox_Backgroud.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_Backgroud.TabIndex = 19;
            this.pictureBox_Backgroud.TabStop = false;
            this.pictureBox_Backgroud.Click += new System.EventHandler(this.pictureBox_Backgroud_Click);
            // 
            // label_SimuG03
            // 
            this.label_SimuG03.AutoSize = true;
            this.label_SimuG03.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_SimuG03.Location = new System.Drawing.Point(208, 188);
            this.label_SimuG03.Name = "label_SimuG03";
            this.label_SimuG03.Size = new System.Drawing.Size(17, 12);
            this.label_SimuG03.TabIndex = 12;
            this.label_SimuG03.Text = " │";
            this.label_SimuG03.Visible = false;
            // 
            // pictureBox_NetGrid
            // 
            this.pictureBox_NetGrid.BackColor = System.Drawing.Color.DarkGray;
            this.pictureBox_NetGrid.Location = new System.Drawing.Point(108, 48);
            this.pictureBox_NetGrid.Name = "pictureBox_NetGrid";
            this.pictureBox_NetGrid.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_NetGrid.TabIndex = 12;
            this.pictureBox_NetGrid.TabStop = false;
            this.pictureBox_NetGrid.Click += new System.EventHandler(this.pictureBox_NetGrid_Click);
            // 
            // pictureBox_SimuG03
            // 
            this.pictureBox_SimuG03.BackColor = System.Drawing.Color.White;
            this.pictureBox_SimuG03.Location = new System.Drawing.Point(163, 188);
            this.pictureBox_SimuG03.Name = "pictureBox_SimuG03";
            this.pictureBox_SimuG03.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_SimuG03.TabIndex = 18;
            this.pictureBox_SimuG03.TabStop = false;
            this.pictureBox_SimuG03.Visible = false;
            this.pictureBox_SimuG03.Click += new System.EventHandler(this.pictureBox_SimuG03_Click);
            // 
            // label_SimuG02
            // 
            this.label_SimuG02.AutoSize = true;
            this.label_SimuG02.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_SimuG02.Location = new System.Drawing.Point(51, 46);
            this.label_SimuG02.Name = "label_SimuG02";
            this.label_SimuG02.Size = new System.Drawing.Size(11, 12);
            this.label_SimuG02.TabIndex = 11;
            this.label_SimuG02.Text = " |";
            // 
            // pictureBox_SimuG02
            // 
            this.pictureBox_SimuG02.BackColor = System.Drawing.Color.White;
            this.pictureBox_SimuG02.Location = new System.Drawing.Point(8, 48);
            this.pictureBox_SimuG02.Name = "pictureBox_SimuG02";
            this.pictureBox_SimuG02.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_SimuG02.TabIndex = 17;
            this.pictureBox_SimuG02.TabStop = false;
            this.pictureBox_SimuG02.Click += new System.EventHandler(this.pictureBox_SimuG02_Click);
            // 
            // label_SimuG01
            // 
            this.label_SimuG01.AutoSize = true;
            this.label_SimuG01.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_SimuG01.Location = new System.Drawing.Point(51, 26);
            this.label_SimuG01.Name = "label_SimuG01";
            this.label_SimuG01.Size = new System.Drawing.Size(11, 12);
            this.label_SimuG01.TabIndex = 10;
            this.label_SimuG01.Text = " |";
            // 
            // pictureBox_SimuG01
            // 
            this.pictureBox_SimuG01.BackColor = System.Drawing.Color.DarkGreen;
            this.pictureBox_SimuG01.Location = new System.Drawing.Point(8, 28);
            this.pictureBox_SimuG01.Name = "pictureBox_SimuG01";
            this.pictureBox_SimuG01.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_SimuG01.TabIndex = 18;
            this.pictureBox_SimuG01.TabStop = false;
            this.pictureBox_SimuG01.Click += new System.EventHandler(this.pictureBox_SimuG01_Click);
            // 
            // label_Backgroud
            // 
            this.label_Backgroud.AutoSize = true;
            this.label_Backgroud.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_Backgroud.Location = new System.Drawing.Point(92, 29);
            this.label_Backgroud.Name = "label_Backgroud";
            this.label_Backgroud.Size = new System.Drawing.Size(11, 12);
            this.label_Backgroud.TabIndex = 15;
            this.label_Backgroud.Text = " |";
            // 
            // label_SimuG00
            // 
            this.label_SimuG00.AutoSize = true;
            this.label_SimuG00.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_SimuG00.Location = new System.Drawing.Point(51, 8);
            this.label_SimuG00.Name = "label_SimuG00";
            this.label_SimuG00.Size = new System.Drawing.Size(11, 12);
            this.label_SimuG00.TabIndex = 13;
            this.label_SimuG00.Text = " |";
            // 
            // pictureBox_SimuG00
            // 
            this.pictureBox_SimuG00.BackColor = System.Drawing.Color.White;
            this.pictureBox_SimuG00.Location = new System.Drawing.Point(8, 8);
            this.pictureBox_SimuG00.Name = "pictureBox_SimuG00";
            this.pictureBox_SimuG00.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_SimuG00.TabIndex = 18;
            this.pictureBox_SimuG00.TabStop = false;
            this.pictureBox_SimuG00.Click += new System.EventHandler(this.pictureBox_SimuG00_Click);
            // 
            // checkBox_OriginCoor
            // 
            this.checkBox_OriginCoor.AutoSize = true;
            this.checkBox_OriginCoor.Location = new System.Drawing.Point(8, 172);
            this.checkBox_OriginCoor.Name = "checkBox_OriginCoor";
            this.checkBox_OriginCoor.Size = new System.Drawing.Size(99, 16);
            this.checkBox_OriginCoor.TabIndex = 26;
            this.checkBox_OriginCoor.Text = "显示原点坐标";
            this.checkBox_OriginCoor.UseVisualStyleBackColor = true;
            // 
            // pictureBox_OriginAxies
            // 
            this.pictureBox_OriginAxies.BackColor = System.Drawing.Color.Red;
            this.pictureBox_OriginAxies.Location = new System.Drawing.Point(8, 88);
            this.pictureBox_OriginAxies.Name = "pictureBox_OriginAxies";
            this.pictureBox_OriginAxies.Size = new System.Drawing.Size(35, 14);
            this.pictureBox_OriginAxies.TabIndex = 25;
            this.pictureBox_OriginAxies.TabStop = false;
            this.pictureBox_OriginAxies.Click += new System.EventHandler(this.pictureBox_Coor_Click);
            // 
            // label_OriginAxies
            // 
            this.label_OriginAxies.AutoSize = true;
            this.label_OriginAxies.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_OriginAxies.Location = new System.Drawing.Point(51, 87);
            this.label_OriginAxies.Name = "label_OriginAxies";
            this.label_OriginAxies.Size = new System.Drawing.Size(11, 12);
            this.label_OriginAxies.TabIndex = 24;
            this.label_OriginAxies.Text = " |";
            // 
            // checkBox_ViewCoor
            // 
            this.checkBox_ViewCoor.AutoSize = true;
            this.checkBox_ViewCoor.Location = new System.Drawing.Point(8, 68);
            this.checkBox_ViewCoor.Name = "checkBox_ViewCoor";
            this.checkBox_ViewCoor.Size = new System.Drawing.Size(99, 16);
            this.checkBox_ViewCoor.TabIndex = 23;
            this.checkBox_ViewCoor.Text = "显示视场坐标";
            this.checkBox_ViewCoor.UseVisualStyleBackColor = true;
            // 
            // checkBox_DrawNetGrid
            // 
            this.checkBox_DrawNetGrid.AutoSize = true;
            this.checkBox_DrawNetGrid.Checked = true;
            this.checkBox_DrawNetGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_DrawNetGrid.Location = new System.Drawing.Point(8, 126);
            this.checkBox_DrawNetGrid.Name = "checkBox_DrawNetGrid";
            this.checkBox_DrawNetGrid.Size = new System.Drawing.Size(99, 16);
            this.checkBox_DrawNetGrid.TabIndex = 22;
            this.checkBox_DrawNetGrid.Text = "显示绘图栅格";
            this.checkBox_DrawNetGrid.UseVisualStyleBackColor = true;
            // 
            // label_NetGrid
            // 
            this.label_NetGrid.AutoSize = true;
            this.label_NetGrid.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_NetGrid.Location = new System.Drawing.Point(147, 48);
            this.label_NetGrid.Name = "label_NetGrid";
            this.label_NetGrid.Size = new System.Drawing.Size(11, 12);
            this.label_NetGrid.TabIndex = 16;
            this.label_NetGrid.Text = " |";
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(94, 307);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(60, 24);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Confirm
            // 
            this.button_Confirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Confirm.Location = new System.Drawing.Point(28, 307);
            this.button_Confirm.Name = "button_Confirm";
            this.button_Confirm.Size = new System.Drawing.Size(60, 24);
            this.button_Confirm.TabIndex = 8;
            this.button_Confirm.Text = "确认";
            this.button_Confirm.UseVisualStyleBackColor = true;
            this.button_Confirm.Click += new System.EventHandler(this.button_Confirm_Click);
            // 
            // colorSelector_Show
            // 
            this.colorSelector_Show.Activated = false;
            this.colorSelector_Show.BackColor = System.Drawing.Color.White;
            this.colorSelector_Show.Color = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(190)))), ((int)(((byte)(230)))));
            this.colorSelector_Show.IsDataPoint = true;
            this.colorSelector_Show.KnownColor = System.Drawing.KnownColor.Silver;
            this.colorSelector_Show.Location = new System.Drawing.Point(11, 23);
            this.colorSelector_Show.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.colorSelector_Show.Name = "colorSelector_Show";
            this.colorSelector_Show.Size = new System.Drawing.Size(187, 43);
            this.colorSelector_Show.TabIndex = 9;
            this.colorSelector_Show.Visible = false;
            // 
            // groupBox_ShowConfig
            // 
            this.groupBox_ShowConfig.Controls.Add(this.label_RulerBackColor);
            this.groupBox_ShowConfig.Controls.Add(this.pictureBox_RulerBackColor);
            this.groupBox_ShowConfig.Controls.Add(this.label_RulerScale);
            this.groupBox_ShowConfig.Controls.Add(this.pictureBox_RulerScaleColor);
            this.groupBox_ShowConfig.Controls.Add(this.numericUpDown_RulerTransparency);
            this.groupBox_ShowConfig.Controls.Add(this.label_RulerTransparency);
            this.groupBox_ShowConfig.Controls.Add(this.checkBox_Ruler);
            this.groupBox_ShowConfig.Location = new System.Drawing.Point(11, 266);
            this.groupBox_ShowConfig.Name = "groupBox_ShowConfig";
            this.groupBox_ShowConfig.Size = new System.Drawing.Size(491, 35);
            this.groupBox_ShowConfig.TabIndex = 10;
            this.groupBox_ShowConfig.TabStop = false;
            this.groupBox_ShowConfig.Text = "显示配置";
            // 
            // label_RulerBackColor
            // 
            this.label_RulerBackColor.AutoSize = true;
            this.label_RulerBackColor.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_RulerBackColor.Location = new System.Drawing.Point(394, 16);
            this.label_RulerBackColor.Name = "label_RulerBackColor";
            this.label_RulerBackColor.Size = new System.Drawing.Size(11, 12);
            this.label_RulerBackColor.TabIndex = 30;
            this.label_RulerBackColor.Text = " |";
            // 
            // pictureBox_RulerBackColor
            // 
            this.pictureBox_RulerBackColor.BackColor = System.Drawing.Color.Black;
            this.pictureBox_RulerBackColor.Location = new System.Drawing.Point(409, 14);
            this.pictureBox_RulerBackColor.Name = "pictureBox_RulerBackColor";
            this.pictureBox_RulerBackColor.Size = new System.Drawing.Size(30, 14);
            this.pictureBox_RulerBackColor.TabIndex = 29;
            this.pictureBox_RulerBackColor.TabStop = false;
            this.pictureBox_RulerBackColor.Click += new System.EventHandler(this.pictureBox_RulerBackColor_Click);
            // 
            // label_RulerScale
            // 
            this.label_RulerScale.AutoSize = true;
            this.label_RulerScale.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_RulerScale.Location = new System.Drawing.Point(304, 15);
            this.label_RulerScale.Name = "label_RulerScale";
            this.label_RulerScale.Size = new System.Drawing.Size(11, 12);
            this.label_RulerScale.TabIndex = 28;
            this.label_RulerScale.Text = " |";
            // 
            // pictureBox_RulerScaleColor
            // 
            this.pictureBox_RulerScaleColor.BackColor = System.Drawing.Color.White;
            this.pictureBox_RulerScaleColor.Location = new System.Drawing.Point(319, 14);
            this.pictureBox_RulerScaleColor.Name = "pictureBox_RulerScaleColor";
            this.pictureBox_RulerScaleColor.Size = new System.Drawing.Size(30, 14);
            this.pictureBox_RulerScaleColor.TabIndex = 27;
            this.pictureBox_RulerScaleColor.TabStop = false;
            this.pictureBox_RulerScaleColor.Click += new System.EventHandler(this.pictureBox_RulerScaleColor_Click);
            // 
            // numericUpDown_RulerTransparency
            // 
            this.numericUpDown_RulerTransparency.Location = new System.Drawing.Point(193, 13);
            this.numericUpDown_RulerTransparency.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDown_RulerTransparency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numericUpDown_RulerTransparency.Name = "numericUpDown_RulerTransparency";
            this.numericUpDown_RulerTransparency.Size = new System.Drawing.Size(56, 21);
            this.numericUpDown_RulerTransparency.TabIndex = 26;
            this.numericUpDown_RulerTransparency.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label_RulerTransparency
            // 
            this.label_RulerTransparency.AutoSize = true;
            this.label_RulerTransparency.Location = new System.Drawing.Point(126, 15);
            this.label_RulerTransparency.Name = "label_RulerTransparency";
            this.label_RulerTransparency.Size = new System.Drawing.Size(65, 12);
            this.label_RulerTransparency.TabIndex = 25;
            this.label_RulerTransparency.Text = "标尺透明度:";
            // 
            // checkBox_Ruler
            // 
            this.checkBox_Ruler.AutoSize = true;
            this.checkBox_Ruler.Checked = true;
            this.checkBox_Ruler.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Ruler.Location = new System.Drawing.Point(8, 15);
            this.checkBox_Ruler.Name = "checkBox_Ruler";
            this.checkBox_Ruler.Size = new System.Drawing.Size(72, 16);
            this.checkBox_Ruler.TabIndex = 22;
            this.checkBox_Ruler.Text = "显示标尺";
            this.checkBox_Ruler.UseVisualStyleBackColor = true;
            // 
            // label_ShowText
            // 
            this.label_ShowText.AutoSize = true;
            this.label_ShowText.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label_ShowText.Location = new System.Drawing.Point(28, 265);
            this.label_ShowText.Name = "label_ShowText";
            this.label_ShowText.Size = new System.Drawing.Size(73, 12);
            this.label_ShowText.TabIndex = 9;
            this.label_ShowText.Text = "显示预览图层";
            // 
            // frmAttributesSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 340);
            this.Controls.Add(this.label_ShowText);
            this.Controls.Add(this.groupBox_ShowConfig);
            this.Controls.Add(this.colorSelector_Show);
            this.Controls.Add(this.button_Confirm);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.groupBox_SimuColor);
            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAttributesSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "地图属性设定";
            this.Load += new System.EventHandler(this.frmAttributesSetting_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAttributesSetting_KeyDown);
            this.groupBox_SimuColor.ResumeLayout(false);
            this.groupBox_SimuColor.PerformLayout();
            this.groupBox_Layers.ResumeLayout(false);
            this.groupBox_Layers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ScalpelLineColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GeoAnnotationColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ProcessDirColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ProcessOrderColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ViewAxies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Backgroud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_NetGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG03)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG02)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG01)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimuG00)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_OriginAxies)).EndInit();
            this.groupBox_ShowConfig.ResumeLayout(false);
            this.groupBox_ShowConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RulerBackColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RulerScaleColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RulerTransparency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
