using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public class Graphics2DControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.drawingControl2d1 = new AltaRel.DrawingControl2d.DrawingControl2d();
            this.SuspendLayout();
            // 
            // drawingControl2d1
            // 
            this.drawingControl2d1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.drawingControl2d1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawingControl2d1.Location = new System.Drawing.Point(0, 0);
            this.drawingControl2d1.Name = "drawingControl2d1";
            this.drawingControl2d1.Size = new System.Drawing.Size(529, 364);
            this.drawingControl2d1.TabIndex = 0;
            // 
            // Graphics2DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.drawingControl2d1);
            this.Name = "Graphics2DControl";
            this.Size = new System.Drawing.Size(529, 364);
            this.ResumeLayout(false);

        }

        #endregion

        private AltaRel.DrawingControl2d.DrawingControl2d drawingControl2d1;
        private AltaRel.DrawingControl2d.Layer currentLayer;
        private Client.SpcSection _scSection;
        private Client.CMSPipeSupport _cmsPipeSupport;
        private Client.CMSJoist _Joist;
        private Client.CMSMetalDeck _metalDeck;

        private bool _geoAxisOn = true;
        private bool _uvAxisOn = true;
        private bool _pqAxisOn = true;
        private bool _pnaAxisOn = true;
        private bool _InsertionPointOn = true;
        private bool _boundaryOn = true;
        private bool _dimensionOn = true;
        private bool _meshOn = false;

        #region Pen and Brush for Shape    
        void MakePen()
        {
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.BoundaryPen, new System.Drawing.Pen(System.Drawing.Color.Yellow, 0));
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.OutlinePen, new System.Drawing.Pen(System.Drawing.Color.Red, 0));

            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.MeshPen, new System.Drawing.Pen(System.Drawing.Color.Red, 0));
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.LineWithinShapePen, new System.Drawing.Pen(System.Drawing.Color.Red, 0));
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.LoadPen, new System.Drawing.Pen(System.Drawing.Color.Green, 0.1F));

            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.DimensionLinePen, new System.Drawing.Pen(System.Drawing.Color.Red, 0.1F));
            System.Drawing.Pen dimLineExtPen = new System.Drawing.Pen(System.Drawing.Color.Red, 0.1F);
            dimLineExtPen.DashPattern = new Single[] { 5, 2 };
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.DimensionLineExtPen, dimLineExtPen);

            System.Drawing.Pen axisLinePen = new System.Drawing.Pen(System.Drawing.Color.Aqua, 0.2F);
            axisLinePen.DashPattern = new Single[] { 5, 2 };
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.AxisUVLinePen, axisLinePen);

            axisLinePen = new System.Drawing.Pen(System.Drawing.Color.Blue, 0.2F);
            axisLinePen.DashPattern = new Single[] { 5, 2 };
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.AxisPQLinePen, axisLinePen);

            axisLinePen = new System.Drawing.Pen(System.Drawing.Color.Yellow, 0.2F);
            axisLinePen.DashPattern = new Single[] { 5, 2 };
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.AxisPNALinePen, axisLinePen);

            System.Drawing.Pen arrowPen = new System.Drawing.Pen(System.Drawing.Color.White);
            arrowPen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            arrowPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

            System.Drawing.Pen leaderPen = new System.Drawing.Pen(System.Drawing.Color.White);
            System.Drawing.Drawing2D.GraphicsPath triangle = new System.Drawing.Drawing2D.GraphicsPath();
            triangle.AddLine(new System.Drawing.Point(-4, -8), new System.Drawing.Point(0, 0));
            triangle.AddLine(new System.Drawing.Point(0, 0), new System.Drawing.Point(4, -8));
            triangle.StartFigure();
            triangle.AddLine(new System.Drawing.Point(5, 0), new System.Drawing.Point(-5, 0));

            System.Drawing.Drawing2D.CustomLineCap tCap = new System.Drawing.Drawing2D.CustomLineCap(null, triangle);
            tCap.BaseInset = 0;
            leaderPen.CustomStartCap = tCap;
            leaderPen.CustomEndCap = tCap;

            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.TextPen, arrowPen);
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.LeaderPen, leaderPen);
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.DefaultPen, new System.Drawing.Pen(System.Drawing.Color.White));

            System.Drawing.Pen SpcPen = new System.Drawing.Pen(System.Drawing.Color.White, 0.1F);
            System.Drawing.Drawing2D.GraphicsPath triangle1 = new System.Drawing.Drawing2D.GraphicsPath();
            triangle1.AddLine(new System.Drawing.Point(-4, -8), new System.Drawing.Point(0, 0));
            triangle1.AddLine(new System.Drawing.Point(0, 0), new System.Drawing.Point(4, -8));
            System.Drawing.Drawing2D.CustomLineCap tCap1 = new System.Drawing.Drawing2D.CustomLineCap(null, triangle1);
            tCap1.BaseInset = 0;
            SpcPen.CustomStartCap = tCap1;
            this.drawingControl2d1.Drawing.Pens.SetObject((int)PenID.HiddenMarkPen, SpcPen);
        }
        void MakeBrush()
        {
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.NoBrush, null);
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.EmptyBrush, null);
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.PolygonBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Red));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.CenterPtBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Purple));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.JoinPointBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Purple));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.BackgroundBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Black));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.TextBrush, new System.Drawing.SolidBrush(System.Drawing.Color.White));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.ArrowBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Aqua));
            this.drawingControl2d1.Drawing.Brushes.SetObject((int)BrushID.DotBrush, new System.Drawing.SolidBrush(System.Drawing.Color.Red));
        }
        #endregion

        public Graphics2DControl()
        {
            InitializeComponent();

            drawingControl2d1.Drawing.DrawingAxes = AltaRel.DrawingControl2d.DrawingAxes.Far;
            drawingControl2d1.Drawing.Background = System.Drawing.Color.Black;
            drawingControl2d1.Drawing.AllowedNavigation = AltaRel.DrawingControl2d.NavigationFlags.All;
            drawingControl2d1.Drawing.AutoScale = AltaRel.DrawingControl2d.AutoScale.None;

            MakePen();
            MakeBrush();
        }

        #region Properties

        public bool GAxisOn
        {
            get { return _geoAxisOn; }
            set { _geoAxisOn = value; }
        }

        public bool UVAxisOn
        {
            get { return _uvAxisOn; }
            set { _uvAxisOn = value; }
        }

        public bool PQAxisOn
        {
            get { return _pqAxisOn; }
            set { _pqAxisOn = value; }
        }

        public bool PNAAxisOn
        {
            get { return _pnaAxisOn; }
            set { _pnaAxisOn = value; }
        }

        public bool InsertionPointOn
        {
            get { return _InsertionPointOn; }
            set { _InsertionPointOn = value; }
        }

        public bool BoundaryOn
        {
            get { return _boundaryOn; }
            set { _boundaryOn = value; }
        }

        public bool DimensionOn
        {
            get { return _dimensionOn; }
            set { _dimensionOn = value; }
        }

        public bool MeshOn
        {
            get { return _meshOn; }
            set { _meshOn = value; }
        }
        #endregion

        #region PublicMethods

        public void SetSection(Client.SpcSection section)
        {
            try
            {
                _scSection = section;
                drawingControl2d1.DisplayDataChanges();
                if (currentLayer != null)
                {
                    if (drawingControl2d1.Drawing.Layers["AxisUV"] == null && _scSection["ALPHA"]?.DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisUV", LayerBuilderUVAxis);
                        currentLayer.Visible = _uvAxisOn;
                    }
                    if (drawingControl2d1.Drawing.Layers["AxisPQ"] == null && _scSection["XP"]?.DNativeData != null && _scSection["YP"]?.DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisPQ", LayerBuilderPQAxis);
                        currentLayer.Visible = _pqAxisOn;
                    }
                    if (drawingControl2d1.Drawing.Layers["AxisPNA"] == null && _scSection["ALPHA"]?.DNativeData != null && _scSection["UP"]?.DNativeData != null && _scSection["VP"]?.DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisPNA", LayerBuilderPNAAxis);
                        currentLayer.Visible = _pnaAxisOn;
                    }
                    drawingControl2d1.Drawing.Layers.InvalidateAllLayers();
                    drawingControl2d1.DisplayDataChanges();
                    drawingControl2d1.Refresh();
                }
                else
                {
                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("shapes", LayerBuilderShapes);
                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("Mesh", LayerBuilderMesh);

                    currentLayer.Visible = _meshOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("dimentionline", LayerBuilderDimentionLine);
                    currentLayer.Visible = _dimensionOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("cardinalpts", LayerBuilderCardinalPoints);
                    currentLayer.Visible = _InsertionPointOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisXY", LayerBuilderXYAxis);
                    currentLayer.Visible = _geoAxisOn;

                    if (_scSection["ALPHA"].DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisUV", LayerBuilderUVAxis);
                        currentLayer.Visible = _uvAxisOn;
                    }

                    if (_scSection["XP"].DNativeData != null && _scSection["YP"].DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisPQ", LayerBuilderPQAxis);
                        currentLayer.Visible = _pqAxisOn;
                    }

                    if (_scSection["ALPHA"].DNativeData != null && _scSection["UP"].DNativeData != null && _scSection["VP"].DNativeData != null)
                    {
                        currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisPNA", LayerBuilderPNAAxis);
                        currentLayer.Visible = _pnaAxisOn;
                    }
                }
                drawingControl2d1.DisplayDataChanges();
                drawingControl2d1.Refresh();
            }
            catch
            {
            }
        }

        public void SetMetalDeck(Client.CMSMetalDeck metalDeck)
        {
            try
            {
                _metalDeck = metalDeck;
                drawingControl2d1.DisplayDataChanges();
                if (currentLayer != null)
                {
                    drawingControl2d1.Drawing.Layers.InvalidateAllLayers();
                    drawingControl2d1.DisplayDataChanges();
                    drawingControl2d1.Refresh();
                }
                else
                {

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("shapes", LayerBuilderMetalDecks);
                }
                drawingControl2d1.DisplayDataChanges();
                drawingControl2d1.Refresh();
            }
            catch
            {
            }
        }

        public void SetJoist(Client.CMSJoist joist)
        {
            try
            {
                _Joist = joist;
                drawingControl2d1.DisplayDataChanges();
                if (currentLayer != null)
                {
                    drawingControl2d1.Drawing.Layers.InvalidateAllLayers();
                    drawingControl2d1.DisplayDataChanges();
                    drawingControl2d1.Refresh();
                }
                else
                {

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("shapes", LayerBuilderJoists);

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("dimentionline", LayerBuilderDimentionLine);
                    currentLayer.Visible = _dimensionOn;
                }
                drawingControl2d1.DisplayDataChanges();
                drawingControl2d1.Refresh();
            }
            catch
            {
            }
        }

        public void SetPipeSupport(Client.CMSPipeSupport pipeSupport)
        {
            try
            {
                _cmsPipeSupport = pipeSupport;
                drawingControl2d1.DisplayDataChanges();
                if (currentLayer != null)
                {
                    drawingControl2d1.Drawing.Layers.InvalidateAllLayers();
                    drawingControl2d1.DisplayDataChanges();
                    drawingControl2d1.Refresh();
                }
                else
                {
                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("shapes", LayerBuilderShapes);
                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("Mesh", LayerBuilderMesh);

                    currentLayer.Visible = _meshOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("dimentionline", LayerBuilderDimentionLine);
                    currentLayer.Visible = _dimensionOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("cardinalpts", LayerBuilderCardinalPoints);
                    currentLayer.Visible = _InsertionPointOn;

                    currentLayer = drawingControl2d1.Drawing.Layers.AddLayer("AxisXY", LayerBuilderXYAxis);
                    currentLayer.Visible = _geoAxisOn;
                }
                drawingControl2d1.DisplayDataChanges();
                drawingControl2d1.Refresh();
            }
            catch
            {
            }
        }

        public void RedrawImage()
        {
            if (drawingControl2d1.Drawing.Layers.Count > 0)
            {
                AltaRel.DrawingControl2d.Layer lyr = drawingControl2d1.Drawing.Layers["cardinalpts"];
                if (lyr != null) lyr.Visible = _InsertionPointOn;
                lyr = drawingControl2d1.Drawing.Layers["AxisUV"];
                if (lyr != null) lyr.Visible = _uvAxisOn;
                lyr = drawingControl2d1.Drawing.Layers["AxisPQ"];
                if (lyr != null) lyr.Visible = _pqAxisOn;
                lyr = drawingControl2d1.Drawing.Layers["dimentionline"];
                if (lyr != null) lyr.Visible = _dimensionOn;
                lyr = drawingControl2d1.Drawing.Layers["AxisPNA"];
                if (lyr != null) lyr.Visible = _pnaAxisOn;
                lyr = drawingControl2d1.Drawing.Layers["AxisXY"];
                if (lyr != null) lyr.Visible = _geoAxisOn;
                drawingControl2d1.DisplayDataChanges();
                drawingControl2d1.Refresh();
            }
        }
        #endregion

        #region Layer Builder
        private void LayerBuilderDimentionLine(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null || _scSection.Profile.DimensionLines == null)
                {
                    return;
                }
                if (_scSection.Profile.DimensionLines == null)
                    return;
                #region Front Section
                foreach (Client.SpcDimensionLine dimLine in _scSection.Profile.DimensionLines)
                {
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)dimLine.StartPoint.X, (float)dimLine.StartPoint.Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)dimLine.EndPoint.X, (float)dimLine.EndPoint.Y);

                    float lineLen = (float)(Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2)));
                    if (!dimLine.DrawExtensionLine)
                    {
                        layer.AddDimensionLine(dimLine.ID, (int)PenID.LeaderPen, (int)PenID.LoadPen, (int)BrushID.DotBrush,
                        pt1, pt2, dimLine.DimensionText, dimLine.StandOff, (AltaRel.DrawingControl2d.DimLineEndStyle)dimLine.DimLineEndStyle, (AltaRel.DrawingControl2d.DimLineTextPoint)dimLine.DimLineTextPoint, (AltaRel.DrawingControl2d.DimLineTextDirection)dimLine.DimLineTextDirection);
                    }
                    else
                    {
                        layer.AddDimensionLine(dimLine.ID, (int)PenID.DefaultPen, (int)PenID.LoadPen, (int)BrushID.DotBrush,
                        pt1, pt2, dimLine.DimensionText, dimLine.StandOff, (AltaRel.DrawingControl2d.DimLineEndStyle)dimLine.DimLineEndStyle, (AltaRel.DrawingControl2d.DimLineTextPoint)dimLine.DimLineTextPoint, (AltaRel.DrawingControl2d.DimLineTextDirection)dimLine.DimLineTextDirection, (int)PenID.DefaultPen);
                    }                    
                }

                #endregion Front Section
            }
            catch
            {

            }
        }

        private void LayerBuilderMetalDecks(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_metalDeck == null)
                    return;
                if (_metalDeck.Profile.HighResBounday == null)
                    return;
                #region Front Section
                foreach (Client.CMSGeomEntity curEntity in _metalDeck.Profile.HighResBounday)
                {
                    if (curEntity.EntityType == Client.CMSGeomEntityType.cmsPolyLine)
                    {
                        Client.CMSPolyLine polyLine = (Client.CMSPolyLine)curEntity;
                        List<Client.SpcPoint> spcPoints;
                        spcPoints = polyLine.PointList;

                        for (int i = 0; i < spcPoints.Count - 1; i++)
                        {
                            System.Drawing.PointF pointF1 = new System.Drawing.PointF((float)spcPoints[i].X, (float)spcPoints[i].Y);
                            System.Drawing.PointF pointF2 = new System.Drawing.PointF((float)spcPoints[i + 1].X, (float)spcPoints[i + 1].Y);
                            layer.AddLine(spcPoints[i].ID, (int)PenID.BoundaryPen, pointF1, pointF2);
                        }
                    }
                    else if (curEntity.EntityType == Client.CMSGeomEntityType.cmsSinCurve)
                    {
                        Client.CMSSinCurve sinCurve = (Client.CMSSinCurve)curEntity;
                        layer.AddSinCurve("S1", (int)PenID.BoundaryPen, (float)sinCurve.StartX, (float)sinCurve.EndX, (float)sinCurve.Amplitude, (float)sinCurve.WaveLength, (float)sinCurve.OffsetY, sinCurve.Divisions);
                    }
                }

                if (_metalDeck.Profile.DimensionLines == null)
                    return;
                foreach (Client.SpcDimensionLine dimLine in _metalDeck.DimensionLines)
                {
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)dimLine.StartPoint.X, (float)dimLine.StartPoint.Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)dimLine.EndPoint.X, (float)dimLine.EndPoint.Y);

                    float lineLen = (float)(Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2)));

                    layer.AddDimensionLine(dimLine.ID, (int)PenID.LeaderPen, (int)PenID.LoadPen, (int)BrushID.DotBrush,
                        pt1, pt2, dimLine.DimensionText, dimLine.StandOff);
                }
                #endregion Front Section
            }
            catch
            {
            }
        }

        private void LayerBuilderJoists(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_Joist == null || _Joist.Profile == null)
                    return;

                int nTopCount, nBottomCount, nWebCount, i;
                nTopCount = _Joist.Profile.TopChord.PanelPoints.Length;
                nBottomCount = _Joist.Profile.BottomChord.PanelPoints.Length;
                nWebCount = _Joist.Profile.WebMembers.Length;

                if (nTopCount == 0 || nBottomCount == 0 || nWebCount == 0)
                    return;

                #region Joist Shape
                for (i = 0; i < nTopCount - 1; i++)
                {
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)_Joist.Profile.TopChord.PanelPoints[i].X, (float)_Joist.Profile.TopChord.PanelPoints[i].Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)_Joist.Profile.TopChord.PanelPoints[i + 1].X, (float)_Joist.Profile.TopChord.PanelPoints[i + 1].Y);
                    layer.AddLine("TC", (int)PenID.BoundaryPen, pt1, pt2);
                }

                for (i = 0; i < nBottomCount - 1; i++)
                {
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)_Joist.Profile.BottomChord.PanelPoints[i].X, (float)_Joist.Profile.BottomChord.PanelPoints[i].Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)_Joist.Profile.BottomChord.PanelPoints[i + 1].X, (float)_Joist.Profile.BottomChord.PanelPoints[i + 1].Y);
                    layer.AddLine("BC", (int)PenID.BoundaryPen, pt1, pt2);
                }

                for (i = 0; i < nWebCount; i++)
                {
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)_Joist.Profile.WebMembers[i].StartPoint.X, (float)_Joist.Profile.WebMembers[i].StartPoint.Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)_Joist.Profile.WebMembers[i].EndPoint.X, (float)_Joist.Profile.WebMembers[i].EndPoint.Y);
                    layer.AddLine("W" + (i + 1).ToString(), (int)PenID.BoundaryPen, pt1, pt2);
                }

                if (_Joist.Profile.LoadLines == null)
                    return;
                foreach (Client.Line2D line2D in _Joist.LoadLines)
                {
                    Client.Line2D line = (Client.Line2D)line2D;
                    System.Drawing.PointF pt1 = new System.Drawing.PointF((float)line.P1.X, (float)line.P1.Y);
                    System.Drawing.PointF pt2 = new System.Drawing.PointF((float)line.P2.X, (float)line.P2.Y);

                    float lineLen = (float)(Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2)));
                    layer.AddLine("1", (int)PenID.HiddenMarkPen, pt1, pt2);
                }

                #endregion JoistShape
            }
            catch
            {

            }
        }

        private void LayerBuilderShapes(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null)
                {
                    return;
                }

                #region Front Section
                foreach (Client.SpcSectionBoundary Boundary in _scSection.Profile.HighResBoundaries)
                {
                    AddShapeFromClosedRegion(Boundary.OuterBoundary, layer, false);
                    if (Boundary.InnerBoundaries != null)
                    {
                        foreach (Client.SpcClosedRegion scRegion in Boundary.InnerBoundaries)
                        {
                            AddShapeFromClosedRegion(scRegion, layer, true);
                        }
                    }
                }
                #endregion Front Section
            }
            catch
            {

            }
        }

        private void LayerBuilderCardinalPoints(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                foreach (string key in _scSection.InsertionPoints.Keys)
                {
                    Client.SpcPoint pt = _scSection.InsertionPoints[key];
                    if (pt.IsEmpty())
                        continue;
                    float x = Convert.ToSingle(pt.X);
                    float y = Convert.ToSingle(pt.Y);
                    layer.AddDot(null, (int)PenID.TextPen, AltaRel.DrawingControl2d.DotStyle.MediumCircle, new System.Drawing.PointF(x, y));
                }
            }
            catch
            {
            }
        }

        private void LayerBuilderXYAxis(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null)
                {
                    return;
                }

                float dGeoMax = Convert.ToSingle(_scSection.Profile.MaxX);
                float dGeoMin = Convert.ToSingle(_scSection.Profile.MinX);
                float hGeoMax = Convert.ToSingle(_scSection.Profile.MaxY);
                float hGeoMin = Convert.ToSingle(_scSection.Profile.MinY);

                System.Drawing.PointF p1 = new System.Drawing.PointF();
                System.Drawing.PointF p2 = new System.Drawing.PointF();

                double lenFactor = 0.1; //extending gfactor of 0.10
                double offset = (dGeoMax - dGeoMin) * (lenFactor / 2);
                double hoffset = (hGeoMax - hGeoMin) * (lenFactor / 2);

                #region X-Axis
                p1.X = (float)(dGeoMin - offset);
                p1.Y = (float)(0);
                p2.X = (float)(dGeoMax + offset);
                p2.Y = (float)(0);

                layer.AddLine(null, (int)PenID.DimensionLineExtPen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "X+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "X-");
                #endregion X-Axis

                #region Y-Axis
                p1.X = (float)(0);
                p1.Y = (float)(hGeoMin - hoffset);
                p2.X = (float)(0);
                p2.Y = (float)(hGeoMax + hoffset);

                layer.AddLine(null, (int)PenID.DimensionLineExtPen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "Y+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "Y-");
                #endregion Y-Axis

                layer.AddDot(null, (int)PenID.DimensionLinePen, AltaRel.DrawingControl2d.DotStyle.SmallRect, new System.Drawing.PointF(0, 0));
            }
            catch
            {
            }
        }

        private void LayerBuilderPQAxis(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null)
                {
                    return;
                }

                float dGeoMax = Convert.ToSingle(_scSection.Profile.MaxX);
                float dGeoMin = Convert.ToSingle(_scSection.Profile.MinX);
                float hGeoMax = Convert.ToSingle(_scSection.Profile.MaxY);
                float hGeoMin = Convert.ToSingle(_scSection.Profile.MinY);

                double? XP = null;
                double? YP = null;
                System.Drawing.PointF p1 = new System.Drawing.PointF();
                System.Drawing.PointF p2 = new System.Drawing.PointF();

                if (_scSection["XP"].DNativeData != null)
                    XP = _scSection["XP"].ConvertTo(_scSection.Profile.LengthUnit);
                if (_scSection["YP"].DNativeData != null)
                    YP = _scSection["YP"].ConvertTo(_scSection.Profile.LengthUnit);

                if (XP == null || YP == null || _scSection["ALPHA"].DValue == null)
                {
                    return;
                }

                //display p-axis 
                double lenFactor = 0.3; //display p axis in 30% exceeded of the section model
                double extlen1 = (dGeoMax - dGeoMin) * (lenFactor / 2);
                double extlen2 = (hGeoMax - hGeoMin) * (lenFactor / 2);
                Client.SpcPointList lnHelper = new Client.SpcPointList();
                double Px = 0;
                double Py = 0;
                Client.SpcPoint[] lnIntPoints = new Client.SpcPoint[2];
                lnIntPoints[0] = new Client.SpcPoint();
                lnIntPoints[1] = new Client.SpcPoint();
                int index = 0;
                double explen = Math.Sqrt((dGeoMax + extlen1 - (dGeoMin - extlen1)) * (dGeoMax + extlen1 - (dGeoMin - extlen1))
                    + (hGeoMax + extlen1 - (hGeoMin - extlen1)) * (hGeoMax + extlen1 - (hGeoMin - extlen1)));
                Client.Line2D[] extLines = {new Client.Line2D(dGeoMin - extlen2, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMin - extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMax + extlen2, dGeoMin - extlen1 , hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMin - extlen1, hGeoMax + extlen2, dGeoMin - extlen1, hGeoMin - extlen2) };

                index = 0;
                Px = 0; Py = 0;
                Client.Line2D tempLine = new Client.Line2D(XP.Value, YP.Value, explen, YP.Value);
                for (int i = 0; i < 4; i++)
                {
                    if (extLines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                Px = 0; Py = 0;
                tempLine = new Client.Line2D(-explen, YP.Value, XP.Value, YP.Value);
                for (int i = 0; i < 4; i++)
                {
                    if (extLines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);
                layer.AddLine(null, (int)PenID.AxisUVLinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "P+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "P-");

                //display q-axis
                index = 0;
                Px = 0; Py = 0;
                tempLine = new Client.Line2D(XP.Value, YP.Value, XP.Value, explen);
                for (int i = 0; i < 4; i++)
                {
                    if (extLines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                Px = 0; Py = 0;
                tempLine = new Client.Line2D(XP.Value, -explen, XP.Value, YP.Value);
                for (int i = 0; i < 4; i++)
                {
                    if (extLines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);
                layer.AddLine(null, (int)PenID.AxisUVLinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "Q+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "Q-");
            }
            catch
            {

            }
        }

        private void LayerBuilderUVAxis(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null)
                {
                    return;
                }
                float dGeoMax = Convert.ToSingle(_scSection.Profile.MaxX);
                float dGeoMin = Convert.ToSingle(_scSection.Profile.MinX);
                float hGeoMax = Convert.ToSingle(_scSection.Profile.MaxY);
                float hGeoMin = Convert.ToSingle(_scSection.Profile.MinY);
                double? alpha = _scSection["ALPHA"].ConvertTo("rad");
                double? orgNCAX = 0;
                double? orgNCAY = 0;
                if (alpha == null || orgNCAX == null || orgNCAY == null)
                {
                    return;
                }
                double Sinpheta = Math.Sin((double)alpha);
                double Cospheta = Math.Cos((double)alpha);
                System.Drawing.PointF p1 = new System.Drawing.PointF();
                System.Drawing.PointF p2 = new System.Drawing.PointF();

                double lenFactor = 0.2;
                double extlen1 = (dGeoMax - dGeoMin) * (lenFactor / 2);
                double extlen2 = (hGeoMax - hGeoMin) * (lenFactor / 2);
                Client.SpcPointList lnHelper = new Client.SpcPointList();
                double NCAx = 0;
                double NCAy = 0;
                Client.SpcPoint[] lnIntPoints = new Client.SpcPoint[2];
                lnIntPoints[0] = new Client.SpcPoint();
                lnIntPoints[1] = new Client.SpcPoint();
                int index = 0;
                double explen = Math.Sqrt((dGeoMax + extlen1 - (dGeoMin - extlen1)) * (dGeoMax + extlen1 - (dGeoMin - extlen1))
                    + (hGeoMax + extlen1 - (hGeoMin - extlen1)) * (hGeoMax + extlen1 - (hGeoMin - extlen1)));
                Client.Line2D[] lines = {new Client.Line2D(dGeoMin - extlen2, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMin - extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMax + extlen2, dGeoMin - extlen1 , hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMin - extlen1, hGeoMax + extlen2, dGeoMin - extlen1, hGeoMin - extlen2) };

                index = 0;
                NCAx = 0;
                NCAy = 0;
                Client.Line2D tempLine = new Client.Line2D(0, 0, explen * Cospheta - 0, explen * Sinpheta - 0);
                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref NCAx, ref NCAy))
                    {
                        lnIntPoints[index].X = NCAx;
                        lnIntPoints[index].Y = NCAy;
                        index++;
                        break;
                    }
                }

                NCAx = 0;
                NCAy = 0;
                tempLine = new Client.Line2D(0 - explen * Cospheta, 0 - explen * Sinpheta, 0 - 0, 0 - 0);
                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref NCAx, ref NCAy))
                    {
                        lnIntPoints[index].X = NCAx;
                        lnIntPoints[index].Y = NCAy;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);

                layer.AddLine(null, (int)PenID.AxisPNALinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "U+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "U-");

                // V-axis
                index = 0;
                NCAx = 0;
                NCAy = 0;

                tempLine = new Client.Line2D(0 - 0, 0 - 0, 0 - explen * Sinpheta, 0 + explen * Cospheta);

                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref NCAx, ref NCAy))
                    {
                        lnIntPoints[index].X = NCAx;
                        lnIntPoints[index].Y = NCAy;
                        index++;
                        break;
                    }
                }

                NCAx = 0;
                NCAy = 0;
                tempLine = new Client.Line2D(0 + explen * Sinpheta, 0 - explen * Cospheta, 0 - 0, 0 - 0);
                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref NCAx, ref NCAy))
                    {
                        lnIntPoints[index].X = NCAx;
                        lnIntPoints[index].Y = NCAy;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);

                layer.AddLine(null, (int)PenID.AxisPNALinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "V+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "V-");
            }
            catch
            {

            }
        }

        private void LayerBuilderPNAAxis(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null)
                {
                    return;
                }
                float dGeoMax = Convert.ToSingle(_scSection.Profile.MaxX);
                float dGeoMin = Convert.ToSingle(_scSection.Profile.MinX);
                float hGeoMax = Convert.ToSingle(_scSection.Profile.MaxY);
                float hGeoMin = Convert.ToSingle(_scSection.Profile.MinY);
                double? alpha = _scSection["ALPHA"].ConvertTo("rad");
                double? up = null;
                double? vp = null;
                if (_scSection["UP"].DNativeData != null)
                    up = _scSection["UP"].ConvertTo(_scSection.Profile.LengthUnit);
                if (_scSection["VP"].DNativeData != null)
                    vp = _scSection["VP"].ConvertTo(_scSection.Profile.LengthUnit);
                if (up == null || vp == null || alpha == null)
                {
                    return;
                }
                double Sinpheta = Math.Sin((double)alpha);
                double Cospheta = Math.Cos((double)alpha);
                double? X = up * Cospheta - vp * Sinpheta;
                double? Y = vp * Cospheta + up * Sinpheta;
                System.Drawing.PointF p1 = new System.Drawing.PointF();
                System.Drawing.PointF p2 = new System.Drawing.PointF();

                double lenFactor = 0.4;
                double extlen1 = (dGeoMax - dGeoMin) * (lenFactor / 2);
                double extlen2 = (hGeoMax - hGeoMin) * (lenFactor / 2);
                Client.SpcPointList lnHelper = new Client.SpcPointList();
                double Px = 0;
                double Py = 0;
                Client.SpcPoint[] lnIntPoints = new Client.SpcPoint[2];
                lnIntPoints[0] = new Client.SpcPoint();
                lnIntPoints[1] = new Client.SpcPoint();
                int index = 0;
                double explen = Math.Sqrt((dGeoMax + extlen1 - (dGeoMin - extlen1)) * (dGeoMax + extlen1 - (dGeoMin - extlen1))
                    + (hGeoMax + extlen1 - (hGeoMin - extlen1)) * (hGeoMax + extlen1 - (hGeoMin - extlen1)));
                Client.Line2D[] lines = {new Client.Line2D(dGeoMin - extlen2, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMin - extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMin - extlen2, dGeoMax + extlen1, hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMax + extlen1, hGeoMax + extlen2, dGeoMin - extlen1 , hGeoMax + extlen2), 
                                new Client.Line2D(dGeoMin - extlen1, hGeoMax + extlen2, dGeoMin - extlen1, hGeoMin - extlen2) };

                index = 0;
                Px = 0; Py = 0;
                Client.Line2D tempLine = new Client.Line2D((double)X, (double)Y, explen * Cospheta + (double)X, explen * Sinpheta + (double)Y);
                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                Px = 0; Py = 0;
                tempLine = new Client.Line2D(-explen * Cospheta + (double)X, -explen * Sinpheta + (double)Y, (double)X, (double)Y);

                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);

                layer.AddLine(null, (int)PenID.AxisPQLinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "Pu+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "Pu-");

                index = 0;
                Px = 0; Py = 0;

                tempLine = new Client.Line2D((double)X, (double)Y, -explen * Sinpheta + (double)X, explen * Cospheta + (double)Y);

                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                Px = 0; Py = 0;
                tempLine = new Client.Line2D(explen * Sinpheta + (double)X, -explen * Cospheta + (double)Y, (double)X, (double)Y);
                for (int i = 0; i < 4; i++)
                {
                    if (lines[i].GetIntersectionLengthLimited2(tempLine, ref Px, ref Py))
                    {
                        lnIntPoints[index].X = Px;
                        lnIntPoints[index].Y = Py;
                        index++;
                        break;
                    }
                }

                p1.X = Convert.ToSingle(lnIntPoints[0].X);
                p1.Y = Convert.ToSingle(lnIntPoints[0].Y);
                p2.X = Convert.ToSingle(lnIntPoints[1].X);
                p2.Y = Convert.ToSingle(lnIntPoints[1].Y);
                layer.AddLine(null, (int)PenID.AxisPQLinePen, p1, p2);
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p1, "Qu+");
                layer.AddText(null, (int)PenID.LoadPen, (int)BrushID.TextBrush, p2, "Qu-");
            }
            catch
            {

            }
        }

        private void AddJoistShape(Client.SpcClosedRegion scRegion, AltaRel.DrawingControl2d.Layer layer, bool bOpening)
        {
            if (scRegion.RegionType == Client.SpcClosedRegionType.Polygonal) // polygon
            {
                System.Drawing.PointF[] pts = new System.Drawing.PointF[scRegion.Points.Count];
                for (int i = 1; i < scRegion.Points.Count; i++)
                {
                    pts[i].X = (float)scRegion.PointsArray[i].X;
                    pts[i].Y = (float)scRegion.PointsArray[i].Y;

                    layer.AddLine("BB" , (int)PenID.MeshPen, new System.Drawing.PointF((float)scRegion.PointsArray[i - 1].X, (float)scRegion.PointsArray[i - 1].Y), new System.Drawing.PointF((float)scRegion.PointsArray[i].X, (float)scRegion.PointsArray[i].Y));                    
                }
            }
        }

        private void AddShapeFromClosedRegion(Client.SpcClosedRegion scRegion, AltaRel.DrawingControl2d.Layer layer, bool bOpening)
        {
            if (scRegion.RegionType == Client.SpcClosedRegionType.Polygonal) // polygon
            {
                System.Drawing.PointF[] pts = new System.Drawing.PointF[scRegion.Points.Count];
                for (int i = 0; i < scRegion.Points.Count; i++)
                {
                    pts[i].X = (float)scRegion.PointsArray[i].X;
                    pts[i].Y = (float)scRegion.PointsArray[i].Y;
                }

                if (bOpening)
                {
                    layer.StartShapeHole();
                }
                else
                {
                    layer.StartShape("Polygon", (int)PenID.MeshPen, (int)BrushID.CenterPtBrush);
                }
                layer.AddShapePolyLine(pts);
            }
            else if (scRegion.RegionType == Client.SpcClosedRegionType.Circular) // circle
            {
                System.Drawing.PointF center = new System.Drawing.PointF((float)scRegion.Center.X, (float)scRegion.Center.Y);
                if (bOpening)
                {
                    layer.StartShapeHole();
                }
                else
                {
                    layer.StartShape("Circle", (int)PenID.LineWithinShapePen, (int)BrushID.JoinPointBrush);
                }
                layer.AddCircleToShape(center, (float)scRegion.Radius);
            }
            else if (scRegion.RegionType == Client.SpcClosedRegionType.Elliptical) // ellipse
            {
                System.Drawing.PointF center = new System.Drawing.PointF((float)scRegion.Center.X, (float)scRegion.Center.Y);
                if (bOpening)
                {
                    layer.StartShapeHole();
                }
                else
                {
                    layer.StartShape("Ellipse", (int)PenID.LineWithinShapePen, (int)BrushID.JoinPointBrush);
                }
                layer.AddEllipseToShape(center, (float)scRegion.MajorRadius, (float)scRegion.MinorRadius);
            }
        }

        private void LayerBuilderMesh(AltaRel.DrawingControl2d.Layer layer)
        {
            try
            {
                if (_scSection == null || _scSection.Profile == null || _scSection.Profile.MeshElements.Count == 0)
                {
                    return;
                }
                #region Mesh Section
                System.Drawing.PointF[] pts = new System.Drawing.PointF[4];
                int nLpc=1;
                foreach (Client.SpcElement2D curElement in _scSection.Profile.MeshElements)
                {
                    pts[0].X = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.A].X);
                    pts[0].Y = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.A].Y);
                    pts[1].X = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.B].X);
                    pts[1].Y = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.B].Y);
                    pts[2].X = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.C].X);
                    pts[2].Y = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.C].Y);
                    pts[3].X = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.D].X);
                    pts[3].Y = Convert.ToSingle(_scSection.Profile.MeshNodes[curElement.D].Y);

                    layer.StartShape("Quad" + nLpc.ToString(), (int) PenID.MeshPen, (int) BrushID.CenterPtBrush);
                    layer.AddShapePolyLine(pts);

                    nLpc++;
                }
                #endregion Mesh Section
            }
            catch
            {

            }
        }
        #endregion


    }
}
