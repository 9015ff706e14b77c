using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.MiscFunctions;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.ShapeCompare;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape
{
    public partial class frmShapeOptions
    {
        // This form has two uses:
        // 1.  If the shape is managed, then the purpose of the form is to:
        //     a.  Display the shape that the rule engine matched to the unmanaged shape, along with the dimensions.
        //     b.  Under some circumstances, the local scope rule engine might not match the central rule database
        //         on "length dependent rules".  If these cases, the b-dim might be off by 1/16" or so.
        //         The user will need the option to not use the best guess provided by the PC engine and instead
        //         use his/her own measurement.  This form will allow the user to do so.
        // 2.  If the shape is unmanaged, then the purpose of the form is twofold:
        //     a.  Attempt to match the unmanaged shape with the rule database;  if successful, show the matched
        //         shape.
        //     b.  If the matching in step 2a is not possible, allow the user to convert the shape to managed,
        //         perhaps on a temporary basis.

        // On 03/17/2011, I was asked the following scenario.  A client was close to the automatically coded shape
        // from the rule engine, but the client wanted to use his own best guess, and the client did not
        // feel like going back into the rule engine and perhaps rerouting.
        // If the piece is unmanaged, then the user is free to do whatever he wants to so on.  However, if
        // the piece is managed (and unmatched ("?")) then the user has a need to create an unmanaged shape (or
        // convert a managed shape to unmanaged).  Further, once the unmanaged shape is created, then the
        // user can change the dimensions at his own will, and if desired, create a new managed shape.

        internal enum FormSelection : int
        {
            SelectionDefault = 0,
            SelectionOK = 1,
            SelectionConvertUnmanaged = 2,
            SelectionCancel = 3
        }

        public frmShapeOptions() : base()
        {
            Load += frmShapePreview_Load;
            m_ShapeFinder = null;
            m_BSD = null;
            m_BarMark = string.Empty;
            m_BarSzID = string.Empty;
            m_BarDiam = 0.0;
            m_PinSz = 0.0;
            m_LgthStd = string.Empty;
            m_Index = 0;
            m_UserSelection = FormSelection.SelectionCancel;
            m_Mode = 0;
            m_Button1Left = 0;
            m_ButtonWidth = 0;
            m_ButtonGap = 0;
            m_PrevIndex = 0;
            m_PicShapeHeight1 = 0;
            m_PicShapeHeight3 = 0;
            m_HeavyShape = null;
            m_SimpleComps = null;
            m_OrigLegNames = null;
            InitializeComponent();
        }

        /// <summary>
        /// Shape finder that contains one or more matches.
        /// </summary>
        internal ShapeCompare.ShapeFinder m_ShapeFinder;
        /// <summary>
        /// Assumed bar size (from auto create).
        /// </summary>
        internal BarSizeCollection m_BSD;
        /// <summary>
        /// Assumed mark (from test case).
        /// </summary>
        internal string m_BarMark;
        /// <summary>
        /// Assumed size (from auto create).
        /// </summary>
        internal string m_BarSzID;
        /// <summary>
        /// Assumed diameter (from auto create).
        /// </summary>
        internal double m_BarDiam;
        /// <summary>
        /// Assumed pin size (from auto create).
        /// </summary>
        internal double m_PinSz;
        /// <summary>
        /// Currently it is always UML.
        /// </summary>
        internal string m_LgthStd;

        /// <summary>
        /// Index of m_ShapeFinder.m_RuleEngineSearchCol and m_RuleMatches and m_RuleLgthMatches, always zero based.
        /// This is the user's selection.
        /// </summary>
        internal int m_Index;
        /// <summary>
        /// User's selection.
        /// </summary>
        internal FormSelection m_UserSelection;

        /// <summary>
        /// This form can be in one of three modes.
        /// m_Mode = 1.  The portion of the form that allows the user to convert from unmanaged to managed,
        ///              display the shape, and allow the user to select an existing shape.
        /// m_Mode = 2.  The portion of the form that allows the user to convert from unmanaged to managed
        ///              and display the shape.
        /// </summary>
        private int m_Mode = 0;
        /// <summary>
        /// Left of the leftmost (yes) button, mode=1.
        /// </summary>
        private int m_Button1Left = 0;
        /// <summary>
        /// Width of buttons, mode=1.
        /// </summary>
        private int m_ButtonWidth = 0;
        /// <summary>
        /// Space between consecutive controls (buttons, for mode=1).
        /// </summary>
        private int m_ButtonGap = 0;
        /// <summary>
        /// Index before user changed to Mode2.
        /// </summary>
        private int m_PrevIndex = 0;
        /// <summary>
        /// Height of top picture controls for Mode1 and Mode2.
        /// </summary>
        private int m_PicShapeHeight1 = 0;
        /// <summary>
        /// Height of bottom picture control for mode 3.
        /// </summary>
        private int m_PicShapeHeight3 = 0;
        /// <summary>
        /// Heavy shape used for new managed shape.
        /// </summary>
        private Shape m_HeavyShape;
        /// <summary>
        /// Simple components (contains both names and dimensions) that we copy and modify via
        /// flip and rotate operations, for a passed shape.
        /// </summary>
        private SimpleCompCollection m_SimpleComps;
        /// <summary>
        /// Original leg names.
        /// </summary>
        private string[] m_OrigLegNames;

        /// <summary>
        /// Previous is enabled only above the first match, and Next only below the last match in
        /// m_RuleMatches.
        /// </summary>
        private void SetButtonStatus()
        {
            // Enable Previous button?
            if (m_Index > 0)
            {
                cmdPrevious.Enabled = true;
            }
            else
            {
                cmdPrevious.Enabled = false;
            }
            // Enable Next button?
            if (m_Index < m_ShapeFinder.m_RuleMatches.Count - 1)
            {
                cmdNext.Enabled = true;
            }
            else
            {
                cmdNext.Enabled = false;
            }
        }

        private void SetupGrid(int Mode)
        {
            DataGridView MyGrid = grdDimensions;
            // Unbinding first is needed so that Columns.Clear can remove the columns that
            // DisplayNewManagedShape bound. Mode 3 matches no case, so it gets no columns until it
            // is bound.
            MyGrid.DataSource = null;           // Blow away source
            MyGrid.Columns.Clear();             // Blow away old columns

            // Mode 1 is for owner drawn grid.  Mode 2 for Pro_nn grid.
            switch (Mode)
            {
                case 1 // Mode 1
               :
                    {
                        MyGrid.Columns.Add("LegName", "Leg");
                        MyGrid.Columns["LegName"].Width = 50;
                        MyGrid.Columns.Add("LegLength", "Length");
                        MyGrid.Columns["LegLength"].Width = 100;
                        break;
                    }

                case 2 // Mode 2
               :
                    {
                        MyGrid.Columns.Add("LegName", "Leg");
                        MyGrid.Columns["LegName"].Width = 50;
                        MyGrid.Columns.Add("LegLength", "Length");
                        MyGrid.Columns["LegLength"].Width = 100;
                        break;
                    }
            }
            MyGrid = null;
        }

        private void SetMode1or2Common()
        {

            // By default, everything is visible.

            // Labels.
            lblBarMark.Visible = true;
            lblShpNameID.Visible = true;
            lblBarSzID.Visible = true;
            lblPinSz.Visible = true;

            // Text boxes.
            txtBarMark.Visible = true;
            txtShpNameID.Visible = true;
            txtBarSzID.Visible = true;
            txtPinSz.Visible = true;
            // -------
            lblShpDesc.Visible = false;
            txtShpDesc.Visible = false;
            // -------
            txtShpNameID.Enabled = false;   // By default the text boxes are disabled
            txtShpDesc.Enabled = false;     // to facilitate reading/testing
            picShape1.Visible = true;
            picShape2.Visible = true;
            picShape3.Visible = true;
            picShape1.Height = m_PicShapeHeight1;
            picShape2.Height = m_PicShapeHeight1;
            picShape3.Height = m_PicShapeHeight1;
            // Clear picture controls.
            picShape1.Image = null;
            picShape2.Image = null;
            picShape3.Image = null;

            // Owner drawn grid.
            // **************
            // Okay button.
            cmdOk.Enabled = true;
            cmdOk.Visible = true;
            // Cancel button.
            cmdCancel.Enabled = true;
            cmdCancel.Visible = true;
            // Rotate button.
            cmdRotateShape.Enabled = false;
            cmdRotateShape.Visible = false;
            // Flip button (horizontal).
            cmdFlipHorizontal.Enabled = false;
            cmdFlipHorizontal.Visible = false;
            // Flip button (vertical).
            cmdFlipVertical.Enabled = false;
            cmdFlipVertical.Visible = false;

        }

        private void SetMode1()
        {

            // Mode 1 of 2.
            // *****************
            // 1.  User is existing an existing managed shape.
            // 2.  User has just display a new shape.
            // In Mode 1, the user can convert an unmanaged shape to managed or can select a different managed shape.

            m_Mode = 1;
            SetupGrid(m_Mode);
            SetMode1or2Common();

            // Convert unmanaged to managed button.
            if (m_Index < 0)
            {
                cmdCreateManagedShape.Left = cmdCancel.Left + m_ButtonWidth + m_ButtonGap;
                cmdCreateManagedShape.Enabled = true;
                cmdCreateManagedShape.Visible = true;
                // Remove this option by design.
                cmdSelectNewShape.Enabled = false;
                cmdSelectNewShape.Visible = false;
            }
            else
            {
                cmdSelectNewShape.Left = cmdCancel.Left + m_ButtonWidth + m_ButtonGap;
                cmdSelectNewShape.Enabled = true;
                cmdSelectNewShape.Visible = true;
                // Remove this option by design.
                cmdCreateManagedShape.Enabled = false;
                cmdCreateManagedShape.Visible = false;
            }

            // Previous button.
            cmdPrevious.Visible = false;
            // Resulting number..
            lblResNum.Visible = false;
            // Next button.
            cmdNext.Visible = false;
        }

        private void SetMode2()
        {

            // Mode 2 of 2.
            // *****************
            // In Mode 2, the user is browsing the search column results.

            m_Mode = 2;
            SetupGrid(m_Mode);
            SetMode1or2Common();

            // Convert unmanaged to managed button.
            cmdSelectNewShape.Enabled = false;
            cmdSelectNewShape.Visible = false;
            cmdCreateManagedShape.Enabled = false;
            cmdCreateManagedShape.Visible = false;
            // Previous button.
            cmdPrevious.Enabled = true;
            cmdPrevious.Visible = true;
            // Resulting number..
            lblResNum.Visible = true;
            // Next button.
            cmdNext.Enabled = true;
            cmdNext.Visible = true;
            SetButtonStatus();
        }

        private void SetMode3()
        {
            // In Mode 3, the user is converting an existing unmanaged shape to be managed.
            int MyLeft = 0;

            //    Customize form for Mode 3.
            m_Mode = 3;

            // Setup grid to be user-input-able.
            SetupGrid(m_Mode);

            // Labels.
            lblBarMark.Visible = false;
            lblBarSzID.Visible = false;
            lblPinSz.Visible = false;
            lblShpDesc.Visible = true;

            // Text boxes.
            txtBarMark.Visible = false;
            txtBarSzID.Visible = false;
            txtPinSz.Visible = false;
            txtShpDesc.Visible = true;

            // -------
            txtShpNameID.Enabled = true;    // Must be true for user to be able to input text.
            txtShpDesc.Enabled = true;      // Must be true for user to be able to input text.
            txtShpNameID.Text = string.Empty;
            cmdCreateManagedShape.Enabled = false;
            cmdCreateManagedShape.Visible = false;

            // Rotate button.
            MyLeft = picShape1.Left;
            // The three mode-3 buttons are centred under picShape1. The first starts 1.5 button
            // widths plus one gap to the left of the centre.
            MyLeft += picShape1.Width / 2;
            MyLeft -= (int)System.Math.Round(cmdRotateShape.Width * 1.5);
            MyLeft -= m_ButtonGap;
            cmdRotateShape.Enabled = true;
            cmdRotateShape.Visible = true;
            cmdRotateShape.Top = cmdOk.Top;
            cmdRotateShape.Left = MyLeft;

            // Flip button (horizontal).
            MyLeft += m_ButtonWidth + m_ButtonGap;
            cmdFlipHorizontal.Enabled = true;
            cmdFlipHorizontal.Visible = true;
            cmdFlipHorizontal.Top = cmdOk.Top;
            cmdFlipHorizontal.Left = MyLeft;

            // Flip button (vertical).
            MyLeft += m_ButtonWidth + m_ButtonGap;
            cmdFlipVertical.Enabled = true;
            cmdFlipVertical.Visible = true;
            cmdFlipVertical.Top = cmdOk.Top;
            cmdFlipVertical.Left = MyLeft;

            // In mode 3, only one picture will be seen.
            picShape1.Height = m_PicShapeHeight3;
            picShape2.Visible = false;
            picShape3.Visible = false;

            // Clear picture controls.
            picShape1.Image = null;
            picShape2.Image = null;
            picShape3.Image = null;

            // Focus goes to the shape name because it must be filled in before Ok will save.
            txtShpNameID.Focus();
        }

        private void SetTooltips()
        {
            ToolTip1.SetToolTip(this.cmdOk, "Ok");
            ToolTip1.SetToolTip(this.cmdCancel, "Cancel");
            ToolTip1.SetToolTip(this.cmdSelectNewShape, "Select a different shape");
            ToolTip1.SetToolTip(this.cmdCreateManagedShape, "Create a new managed shape");
            ToolTip1.SetToolTip(this.cmdFlipHorizontal, "Flip horizontal");
            ToolTip1.SetToolTip(this.cmdFlipVertical, "Flip vertical");
            ToolTip1.SetToolTip(this.cmdNext, "Next");
            ToolTip1.SetToolTip(this.cmdPrevious, "Previous");
            ToolTip1.SetToolTip(this.cmdRotateShape, "Rotate shape");
        }

        private void frmShapePreview_Load(object sender, EventArgs e)
        {
            // Put up shape preview.
            // Display the unmanaged shape.
            // Get the preview.

            if (m_ShapeFinder.m_RuleMatches is null)
            {
                // Close does not stop the rest of this handler from running, so return at once.
                Close();
                return;
            }

            m_Button1Left = cmdOk.Left;
            m_ButtonWidth = cmdOk.Width;
            // The gap between buttons is measured from the designer layout of Ok and Cancel. It is
            // used to place buttons in modes 1 and 3.
            m_ButtonGap = cmdCancel.Left - (cmdOk.Left + cmdOk.Width);
            m_PicShapeHeight1 = picShape1.Height;
            // This is the height from the top of picShape1 to the bottom of picShape3. Mode 3
            // stretches picShape1 over all three picture slots.
            m_PicShapeHeight3 = picShape3.Top + picShape3.Height - picShape1.Top;

            // Display certain information that we passed in from the calling form.
            txtBarMark.Text = m_BarMark;
            txtBarSzID.Text = m_BarSzID;
            // "I" uses feet and inches, rounded to the nearest half. Any other length standard
            // shows the pin size as a whole number.
            if ((string)m_LgthStd == (string)"I")
            {
                // For Imperial, show 16 as 1'-4"
                txtPinSz.Text = Convert.mmToFtInches((int)System.Math.Round(m_PinSz), true, Convert.RoundToNearest.Half);
            }
            else
            {
                txtPinSz.Text = Conversion.Int((int)System.Math.Round(m_PinSz)).ToString();
            }
            SetTooltips();
            SetMode1();
            DisplayShape();
        }

        private void DrawShape(Shape MyShape, PictureBox OutputControl, DrawModeTypes DrawMode)
        {
            string View;
            System.Drawing.Bitmap imgPic = null;
            System.Drawing.Graphics g = null;
            imgPic = new Bitmap(OutputControl.Width, OutputControl.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            g = System.Drawing.Graphics.FromImage(imgPic);
            View = "XY";
            // For shape type "TP" the view is "ISO" and the camera is moved to the shape's home
            // point. All other types are drawn in plan view ("XY").
            if ((string)MyShape.ShpTypeID == (string)"TP")
            {
                View = "ISO";
                MyShape.Camera = MyShape.HomePoint;
            }

            // The shape draws through a raw device context. ReleaseHdc must run before the bitmap
            // is used, otherwise the Graphics object stays locked.
            IntPtr gHdc = g.GetHdc();
            // ToInt32 throws in a 64-bit process if the handle value does not fit in 32 bits.
            int hdc = gHdc.ToInt32();
            MyShape.Draw(ref hdc, OutputControl.Width, OutputControl.Height, MyShape.GridScale, View, DrawMode, "", GridType.None, 0, 0, -1, 3, true);
            g.ReleaseHdc();
            OutputControl.Image = imgPic;
        }

        private void DisplayUnmanagedShape()
        {

            // Called from DisplayShape, for unmanaged shapes that cannot
            // be automatically converted.

            // Enable controls as user might desire to change unmanaged shape to managed.

            txtShpNameID.Text = "Unmanaged";
            cmdCreateManagedShape.Enabled = true;
            cmdSelectNewShape.Enabled = false;
        }

        private void DisplayManagedShape()
        {

            // Called from DisplayShape, for managed shapes with some sort of code, ?, ??, ???...

            var MyShape = new welvaLix.PC.Shape.Shape();
            ShapeComponent MyComp = null;
            double MinDiffDia;
            int BestBarSzKey;
            string BestMatTypeID, BestStdUnitID;
            welvaLix.PC.Common.BarSize.BarSize MyBarSz;
            Exception Ex;
            // m_Index must lie within 0 to Count-1 of m_RuleMatches. DisplayShape only sends
            // in-range indexes here.
            ShapeDataNameWorker MyPair = m_ShapeFinder.m_RuleMatches[m_Index];
            // The label shows a one-based position, for example index 2 of 5 matches shows "3 of
            // 5".
            lblResNum.Text = m_Index + 1 + " of " + m_ShapeFinder.m_RuleMatches.Count;
            txtShpNameID.Text = MyPair.ShpNameID;
            // Not that these "set" property boys don't really preserve data.
            MyPair.CopyToHeavyShape(MyShape);
            MyPair = null;
            MyShape.UML = m_LgthStd;
            MyShape.BarDiam = m_BarDiam;
            // m_PinSz has already been derived by calling procedure for this form.
            MyShape.PinSz = (int)System.Math.Round(m_PinSz);
            // Connecting legs don't have a keyin length, per se.  At time of
            // ShpDim class creation, in the rule engine, the legs are created
            // with zero length of course.  However, they have visible letters with white labels.
            foreach (ShapeComponent tempLoopVar_MyComp in MyShape.Components)
            {
                MyComp = tempLoopVar_MyComp;
                // A zero length marks a connecting leg. Its KeyIn is left empty so that
                // PCValidateLegs works its length out, instead of treating zero as a length the
                // user typed in.
                if (MyComp.Length == 0)
                {
                    // That means it's a connecting leg.  Set KeyIn field to zero
                    // so that it computes properly:  if Mid then KeyIn=kVal else KeyIn=BarDia
                    MyComp.KeyIn = string.Empty;
                }
                else
                {
                    MyComp.KeyIn = MyComp.Length.ToString();
                }
            }
            // The desired bar size, as given by the test case, exists in the bar size dictionary.
            // Get the minimum difference.
            // Note:  We cannot compare against BarDiam, because the bar size for the best-fit match might be #3,
            // while the bar size arrived at using the BSD is maybe #3.04 or whatever.
            BestBarSzKey = -1;
            // Picks the bar size whose nominal diameter is nearest m_BarDiam. The first one found
            // wins a tie because the comparison is strict. If m_BSD is empty, the key stays -1 and
            // the IDs stay empty.
            MinDiffDia = 9999.0;
            BestMatTypeID = string.Empty;
            BestStdUnitID = string.Empty;
            foreach (welvaLix.PC.Common.BarSize.BarSize tempLoopVar_MyBarSz in m_BSD)
            {
                MyBarSz = tempLoopVar_MyBarSz;
                if (System.Math.Abs(MyBarSz.NomDia - m_BarDiam) < MinDiffDia)
                {
                    MinDiffDia = System.Math.Abs(MyBarSz.NomDia - m_BarDiam);
                    BestMatTypeID = MyBarSz.MatTypeID;
                    BestBarSzKey = MyBarSz.BarSzKey;
                    BestStdUnitID = MyBarSz.StdUnitID;
                }
            }

            // Import because SP4 = SP and 'P' only has one entry in db.
            if (BestMatTypeID.Length > 1)
                BestMatTypeID = Strings.Left(BestMatTypeID, 1);
            // Need to call so that Dimensions show up right, particularly if
            // shape is letter with white/blue/yello letter that has legs set to zero.
            MyShape.PCValidateLegs(BestMatTypeID, BestBarSzKey, -1, -1, BestStdUnitID, "M", "T", 0, 1, -1, 0, (int)System.Math.Round(System.Math.Round(m_PinSz)), m_BSD, true);
            MyShape.UML = m_LgthStd;
            // Fill grid.
            DataGridView MyGrid = grdDimensions;   // Reference.
            MyGrid.DataSource = null;           // Blow away source
            MyGrid.Rows.Clear();                // Clear rows
            MyGrid.ReadOnly = true;
            foreach (ShapeComponent tempLoopVar_MyComp in MyShape.Components)
            {
                MyComp = tempLoopVar_MyComp;
                // Only components that are shown on screen, are display elements and have a
                // non-zero length become grid rows, so connecting legs do not appear.
                if (MyComp.DspOnScrn == true & MyComp.DspElem == true & MyComp.Length != 0d)
                {
                    MyGrid.Rows.Add(MyComp.LegName, MyComp.get_DisplayLength(true));
                }
            }
            MyGrid = null;

            // Draw Shape.
            try
            {
                DrawShape(MyShape, picShape1, DrawModeTypes.FullPictureLegNamesRefined);
                DrawShape(MyShape, picShape2, DrawModeTypes.PartialPictureLegLengthsRefined);
                DrawShape(MyShape, picShape3, DrawModeTypes.ScaledPictureRefined);
            }
            catch (Exception ex)
            {
                Ex = ex;
            }
            MyShape.Dispose();
            MyShape = null;
        }

        private void DisplayNewManagedShape()
        {

            // Just like ShapeFinder.ConvertManagedToUnmanaged.
            // However, this time, we put them in the grid through a call to the grid's
            // binding via a collection of type ShapeComponent.

            int i = 0;
            ShapeComponent ShpDim = null;
            i = 0;

            // Grid to custom dimensions.
            m_HeavyShape.UML = m_LgthStd;
            // No need to re-populate the bar sizes and pin sizes.
            // After all, user is just using this and shape cannot be sent back.
            m_HeavyShape.BarDiam = m_BarDiam;
            // m_PinSz has already been derived by calling procedure for this form.
            m_HeavyShape.PinSz = (int)System.Math.Round(m_PinSz);

            // Preserve original leg names.
            m_OrigLegNames = null;
            // The array is one slot longer than the number of components, so the last slot stays
            // null. Indexes follow the order of the components, which is the same order as the
            // bound grid rows.
            m_OrigLegNames = new string[m_HeavyShape.Components.Count() + 1];
            foreach (ShapeComponent tempLoopVar_ShpDim in m_HeavyShape.Components)
            {
                ShpDim = tempLoopVar_ShpDim;
                m_OrigLegNames[i] = ShpDim.LegName;
                i += 1;
            }
            DataGridView shapeGrid = grdDimensions;                        // Reference.
            // The grid is bound directly to the component collection, so edits go straight into
            // m_HeavyShape. This is why UpdateLegName only has to repair the names that depend on
            // the edited leg.
            shapeGrid.DataSource = m_HeavyShape.Components;     // Databind
            shapeGrid.Enabled = true;                   // Grid is enabled
            shapeGrid.ReadOnly = false;                 // and not read only.
                                                        // We cannot use AutoSizeColumnMode.AllCells, because when you change
                                                        // the leg name, it gets bigger, and then if it's too big, users
                                                        // cannot change back to original.  Therefore, only the
                                                        // LegName column is shown, with a width of 80.

            int EndIndex = shapeGrid.Columns.Count - 1;
            // Only the LegName column stays visible. Every other column exposed by the binding is
            // hidden.
            for (i = 0; i <= EndIndex; i++)
            {
                string ColName = shapeGrid.Columns[i].Name;
                if ((string)ColName == (string)"LegName")
                {
                    shapeGrid.Columns[i].Visible = true;
                    shapeGrid.Columns[i].Width = 80;
                    shapeGrid.Columns[i].HeaderText = "Leg";
                }
                else
                {
                    shapeGrid.Columns[i].Visible = false;
                }
            }
            shapeGrid = null;

            // Attempt to draw the shape.
            DrawShape(m_HeavyShape, picShape1, DrawModeTypes.FullPictureLegNamesUnRefined);
        }

        private void DisplayShape()
        {
            txtShpNameID.Text = string.Empty;
            grdDimensions.Rows.Clear();
            picShape1.Image = null;
            picShape2.Image = null;
            picShape3.Image = null;
            lblResNum.Text = string.Empty;

            // Draw shape.
            if (m_Index < 0 | m_Index > m_ShapeFinder.m_RuleMatches.Count - 1)
            {
                // Index -1 means that the shape is unmanaged, and therefore no preview was attempted for it.
                // Index > nMatches - 1 means a "?".
                DisplayUnmanagedShape();
            }
            else
            {
                DisplayManagedShape();
            }
        }

        private bool SaveNewManagedShape()
        {

            // Mode 3 Specific Save a new shape into the shape list and sort.

            if ((string)txtShpNameID.Text.Trim() == (string)string.Empty)
            {
                Interaction.MsgBox("Shape name is required.");
                txtShpNameID.Focus();
                return false;
            }

            // User-entered shape name must be unique.
            foreach (ShapeDataNameWorker MyShp in m_ShapeFinder.m_ShapeList)
            {
                // The name check ignores case, but the name is stored exactly as typed.
                if ((string)MyShp.ShpNameID.ToUpper() == (string)txtShpNameID.Text.ToUpper())
                {
                    Interaction.MsgBox("A shape with that name already exists.");
                    txtShpNameID.Focus();
                    return false;
                }
            }
            // Shape name is unique; store the name and description the user entered.
            var tempVar = m_HeavyShape;
            tempVar.ShpNameID = txtShpNameID.Text;
            tempVar.ShpDesc = txtShpDesc.Text;
            // The shape finder is given the index by ref, so it may change m_Index, and the
            // DisplayShape call that follows depends on it.
            m_ShapeFinder.SaveNewManagedShape(m_HeavyShape, ref m_Index);
            return true;
        }


        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Ok closes the form only in mode 1. Modes 2 and 3 return to mode 1, with mode 3
            // returning only after a successful save.
            switch (m_Mode)
            {
                case 1
               :
                    {
                        m_UserSelection = FormSelection.SelectionOK;
                        Close();
                        break;
                    }
                // O.K...we're going to go back to mode 1.

                case 2
               :
                    {
                        SetMode1();
                        DisplayShape();
                        break;
                    }

                case 3
               :
                    {
                        if (SaveNewManagedShape() == true)
                        {
                            // Mode3-of-Mode 3.  If they chose an unmanaged shape to start with...
                            // They've just created a managed shape and returned them to mode 1 via CreateManagedShape button.
                            // Now they're finished and want Ok button to return to Mode1.
                            // When they call this form, the mode will be 0.
                            SetMode1();
                            DisplayShape();
                        }
                        break;
                    }
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            switch (m_Mode)
            {
                case 1
               :
                    {
                        m_UserSelection = FormSelection.SelectionCancel;
                        Close();
                        break;
                    }
                // M_Mode = 2
                case 2
               :
                    {
                        // The user was displaying the shapes found during he FindShape search.
                        // He/She clicked Cancel, which will mean back to mode 1.
                        // Restore index.
                        m_Index = m_PrevIndex;
                        SetMode1();
                        DisplayShape();
                        break;
                    }

                case 3
               :
                    {
                        // Cancel button..send'em back to mode 1, selection canceled for now.
                        SetMode1();
                        DisplayShape();
                        break;
                    }
            }
        }

        private void cmdSelectNewShape_Click(object sender, EventArgs e)
        {

            // Switch from Mode1 to Mode2, which allows user to pursue a "?"/"??"/"???" match.
            // Save our indexing number so we know up to what point we've been browsing the shapes.

            m_PrevIndex = m_Index;
            SetMode2();
            DisplayShape();
        }

        private void cmdCreateManagedShape_Click(object sender, EventArgs e)
        {

            // Create shape manager, empty shape.

            // Switch from Mode1 to Mode3, which allows user to customize an unmanaged shape.
            SetMode3();
            // SetMode3 runs first so that the grid and buttons are set up before the shape is
            // converted and bound.
            m_ShapeFinder.ConvertUnmanagedToManaged(ref m_SimpleComps, ref m_HeavyShape);
            DisplayNewManagedShape();
        }

        private void cmdPrevious_Click(object sender, EventArgs e)
        {

            // Display previous.  The answer will not be zero because all toggles should have been disabled.
            // When they click Yes, we will pick up here, as no changes were made to the index.
            if (m_Index > 0)
            {
                m_Index -= 1;
            }
            DisplayShape();
            SetButtonStatus();
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {

            // Display next.  The answer will not be zero because all toggles should have been disabled.
            // When they click Yes, we will pick up here, as no changes were made to the index.
            if (m_Index < m_ShapeFinder.m_RuleMatches.Count - 1)
            {
                m_Index += 1;
            }
            DisplayShape();
            SetButtonStatus();
        }

        private void cmdRotateShape_Click(object sender, EventArgs e)
        {

            // Rotate by 90 degrees.
            // Preload the simple components collection with our shape.
            m_ShapeFinder.RotateManagedShape(ref m_SimpleComps, ref m_HeavyShape);
            DisplayNewManagedShape();
        }

        private void cmdFlipHorizontal_Click(object sender, EventArgs e)
        {

            // Preload the simple components collection with our shape.
            m_ShapeFinder.FlipHorizontal(ref m_SimpleComps, ref m_HeavyShape);
            DisplayNewManagedShape();
        }

        private void cmdFlipVertical_Click(object sender, EventArgs e)
        {

            // Preload the simple components collection with our shape.
            m_ShapeFinder.FlipVertical(ref m_SimpleComps, ref m_HeavyShape);
            DisplayNewManagedShape();
        }

        /// <summary>
        /// Checks a leg name and, through the ref parameter, rewrites it to canonical form: one
        /// upper-case letter from the allowed set plus an optional numeric suffix. On false the
        /// parameter may already be partly changed, because the first character has been removed.
        /// Example: "b07" becomes "B7", and "a0" becomes "A" because a zero suffix is dropped.
        /// </summary>
        private bool ValidateLegName(ref string InLegName, bool DisplayMessages)
        {

            // Takes slightly varied code found three places.
            // Returns true for success, false otherwise.
            string s;
            int i = 0;
            s = string.Empty;
            if (string.IsNullOrEmpty(InLegName))
            {
                return false;
            }
            s = InLegName.Substring(0, 1).ToUpper();
            if (Strings.InStr("ABCDEFGHKJRO", s, CompareMethod.Binary) == 0)
            {
                if (DisplayMessages == true)
                {
                    Interaction.MsgBox("Invalid character in position 1 of leg name.");
                }
                return false;
            }

            // On 12/16/2009, I realized for the first time that the dimsn dictionary has a leg index suffix from 0 to 9."
            // In other words, if you key in BA, entry to leg is 1. If you key in BA1, entry to leg is also 1.
            // However, if you key in BAHelp, an error results inside that function.
            InLegName = InLegName.Remove(0, 1);
            if ((string)InLegName != (string)string.Empty)
            {
                if (!Information.IsNumeric(InLegName))
                {
                    if (DisplayMessages == true)
                    {
                        Interaction.MsgBox("Leg name suffix must be numeric and in the range of 1 to 99.");
                    }
                    return false;
                }
                // Val, Round and Abs turn a suffix such as "-5" or "4.6" into 5, so the "1 to 99"
                // message is never shown for a negative or fractional suffix. Only values above 99
                // are rejected.
                i = System.Math.Abs((int)System.Math.Round(System.Math.Round(Conversion.Val(InLegName))));
                if (i > 99)
                {
                    if (DisplayMessages == true)
                    {
                        Interaction.MsgBox("Leg name suffix must be numeric and in the range of 1 to 99.");
                    }
                    return false;
                }
            }

            // Otherwise, valid index.
            InLegName = s;
            // A suffix of zero is left off, so "B" and "B0" come out as the same name.
            if (i > 0)
            {
                InLegName += i.ToString();
            }

            // It is prudent NOT to attempt to replace the user's entry with the output from this function,
            // because we may be using this function merely for validation.
            return true;
        }

        private void grdDimensions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            // grdDimensions.CellValidating:  Is called when the user clicks out of the cell
            // that has the leg name in it.

            if (m_Mode != 3)
                return;
            // Negative row or column indexes (headers) are skipped; every real cell is checked.
            if (e.RowIndex < 0 | e.ColumnIndex < 0)
                return;
            if (grdDimensions.DataSource is null)
                return;

            string FormattedLegName;
            string CurrLegName = e.FormattedValue.ToString().Trim();
            int i = 0;
            FormattedLegName = string.Empty;
            // The old value is read from the edited cell of the row. The
            // uniqueness test below only excludes a match against this value.
            string OldLegName = grdDimensions.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
            if ((string)CurrLegName == (string)string.Empty)
                return;
            // The uniqueness test compares the rewritten name, so "b1" clashes with an existing
            // "B1".
            if (!ValidateLegName(ref CurrLegName, true))
            {
                e.Cancel = true;
                return;
            }
            foreach (ShapeComponent ShpDim in m_HeavyShape.Components)
            {
                // If another leg already has this name, the edit is cancelled and the cell keeps
                // focus until the user changes it.
                if ((string)ShpDim.LegName == (string)CurrLegName & (string)ShpDim.LegName != (string)OldLegName)
                {
                    Interaction.MsgBox("Leg name must be unique within the shape.");
                    e.Cancel = true;
                    return;
                }
            }
            e.Cancel = false;
        }

        /// <summary>
        /// Renames references to a leg inside the shape. Bases equal to OldName plus "s" or "e" get
        /// the same suffix on NewName, and every "Dim[Old]" token in a rule equation becomes
        /// "Dim[New]". Other bases are left untouched.
        /// </summary>
        private void UpdateLegName(string OldName, string NewName)
        {

            // The underlying data source received the leg name update.

            // It's important for the shape to not swallow up imm/mid/ext extension.
            // We replace known values only, so as long as they abide by the letter rules,
            // it will work.
            ShapeComponent ShpDim = default;
            ShapeRule ShpRel = default;
            if ((string)OldName == (string)NewName)
                return;

            // Look for any legs with those two suffixes and replace.
            foreach (ShapeComponent currentShpDim in m_HeavyShape.Components)
            {
                ShpDim = currentShpDim;
                string MyBase = ShpDim.Base;
                if ((string)MyBase == (string)OldName + "s")
                {
                    ShpDim.Base = NewName + "s";
                }
                else if ((string)MyBase == (string)OldName + "e")
                {
                    ShpDim.Base = NewName + "e";
                }
            }

            // Look at all formulas.
            foreach (ShapeRule currentShpRel in m_HeavyShape.Rules)
            {
                ShpRel = currentShpRel;
                // Matching includes the brackets, so renaming "B" does not touch "Dim[B1]". The
                // replace is case-sensitive.
                ShpRel.Equation = Strings.Replace(ShpRel.Equation, "Dim[" + OldName + "]", "Dim[" + NewName + "]", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
            }
        }

        /// <summary>
        /// After an edit, the cell value is replaced with its canonical form. Dependent bases and
        /// rule equations are then renamed, and the grid and picture are rebuilt from m_HeavyShape.
        /// </summary>
        private void grdDimensions_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

            // Permits the user to click on a column
            // ************************************
            // Strip out the a, e, o, j, k, r, and index.
            var CurrLegName = grdDimensions.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
            // A failed check leaves the cell and the shape untouched.
            if (!ValidateLegName(ref CurrLegName, false))
                return;
            grdDimensions.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CurrLegName;

            // Look for legs with suffix 's' or 'e'
            UpdateLegName(m_OrigLegNames[e.RowIndex], CurrLegName);
            DisplayNewManagedShape();
            return;
        }
    }
}
