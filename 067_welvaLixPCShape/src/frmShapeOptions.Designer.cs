using welvaLix.PC.Shape;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace welvaLix.PC.Shape
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmShapeOptions : System.Windows.Forms.Form
    {
        // Form overrides dispose to clean up the component list.
        private IContainer components;
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(welvaLix.PC.Shape.frmShapeOptions));
            this.grdDimensions = new System.Windows.Forms.DataGridView();
            this.LegName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LegLgth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblShpNameID = new System.Windows.Forms.Label();
            this.txtShpNameID = new System.Windows.Forms.TextBox();
            this.txtPinSz = new System.Windows.Forms.TextBox();
            this.txtBarSzID = new System.Windows.Forms.TextBox();
            this.txtBarMark = new System.Windows.Forms.TextBox();
            this.lblBarMark = new System.Windows.Forms.Label();
            this.lblPinSz = new System.Windows.Forms.Label();
            this.lblBarSzID = new System.Windows.Forms.Label();
            this.lblResNum = new System.Windows.Forms.Label();
            this.lblShpDesc = new System.Windows.Forms.Label();
            this.txtShpDesc = new System.Windows.Forms.TextBox();
            this.cmdFlipHorizontal = new System.Windows.Forms.Button();
            this.cmdFlipVertical = new System.Windows.Forms.Button();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmdRotateShape = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdPrevious = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdCreateManagedShape = new System.Windows.Forms.Button();
            this.cmdSelectNewShape = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.picShape3 = new System.Windows.Forms.PictureBox();
            this.picShape2 = new System.Windows.Forms.PictureBox();
            this.picShape1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdDimensions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape1)).BeginInit();
            this.SuspendLayout();
            // 
            // grdDimensions
            // 
            this.grdDimensions.AllowUserToAddRows = false;
            this.grdDimensions.AllowUserToDeleteRows = false;
            this.grdDimensions.AllowUserToResizeColumns = false;
            this.grdDimensions.AllowUserToResizeRows = false;
            this.grdDimensions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.grdDimensions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdDimensions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LegName,
            this.LegLgth});
            this.grdDimensions.Enabled = false;
            this.grdDimensions.Location = new System.Drawing.Point(13, 66);
            this.grdDimensions.MultiSelect = false;
            this.grdDimensions.Name = "grdDimensions";
            this.grdDimensions.ReadOnly = true;
            this.grdDimensions.RowHeadersVisible = false;
            this.grdDimensions.ScrollBars = ScrollBars.None;
            this.grdDimensions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.grdDimensions.Size = new System.Drawing.Size(142, 474);
            this.grdDimensions.TabIndex = 5;
            // 
            // LegName
            // 
            this.LegName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.LegName.HeaderText = "Leg";
            this.LegName.Name = "LegName";
            this.LegName.ReadOnly = true;
            this.LegName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.LegName.Width = 50;
            // 
            // LegLgth
            // 
            this.LegLgth.HeaderText = "Length";
            this.LegLgth.Name = "LegLgth";
            this.LegLgth.ReadOnly = true;
            // 
            // lblShpNameID
            // 
            this.lblShpNameID.AutoSize = true;
            this.lblShpNameID.Location = new System.Drawing.Point(10, 43);
            this.lblShpNameID.Name = "lblShpNameID";
            this.lblShpNameID.Size = new System.Drawing.Size(38, 13);
            this.lblShpNameID.TabIndex = 29;
            this.lblShpNameID.Text = "Shape";
            // 
            // txtShpNameID
            // 
            this.txtShpNameID.Enabled = false;
            this.txtShpNameID.Location = new System.Drawing.Point(175, 40);
            this.txtShpNameID.Name = "txtShpNameID";
            this.txtShpNameID.Size = new System.Drawing.Size(110, 20);
            this.txtShpNameID.TabIndex = 2;
            // 
            // txtPinSz
            // 
            this.txtPinSz.Enabled = false;
            this.txtPinSz.Location = new System.Drawing.Point(411, 40);
            this.txtPinSz.Name = "txtPinSz";
            this.txtPinSz.Size = new System.Drawing.Size(110, 20);
            this.txtPinSz.TabIndex = 3;
            // 
            // txtBarSzID
            // 
            this.txtBarSzID.Enabled = false;
            this.txtBarSzID.Location = new System.Drawing.Point(411, 14);
            this.txtBarSzID.Name = "txtBarSzID";
            this.txtBarSzID.Size = new System.Drawing.Size(110, 20);
            this.txtBarSzID.TabIndex = 1;
            // 
            // txtBarMark
            // 
            this.txtBarMark.Enabled = false;
            this.txtBarMark.Location = new System.Drawing.Point(175, 14);
            this.txtBarMark.Name = "txtBarMark";
            this.txtBarMark.Size = new System.Drawing.Size(110, 20);
            this.txtBarMark.TabIndex = 0;
            // 
            // lblBarMark
            // 
            this.lblBarMark.AutoSize = true;
            this.lblBarMark.Location = new System.Drawing.Point(10, 17);
            this.lblBarMark.Name = "lblBarMark";
            this.lblBarMark.Size = new System.Drawing.Size(50, 13);
            this.lblBarMark.TabIndex = 28;
            this.lblBarMark.Text = "Bar Mark";
            // 
            // lblPinSz
            // 
            this.lblPinSz.AutoSize = true;
            this.lblPinSz.Location = new System.Drawing.Point(325, 43);
            this.lblPinSz.Name = "lblPinSz";
            this.lblPinSz.Size = new System.Drawing.Size(67, 13);
            this.lblPinSz.TabIndex = 33;
            this.lblPinSz.Text = "Pin Diameter";
            // 
            // lblBarSzID
            // 
            this.lblBarSzID.AutoSize = true;
            this.lblBarSzID.Location = new System.Drawing.Point(325, 17);
            this.lblBarSzID.Name = "lblBarSzID";
            this.lblBarSzID.Size = new System.Drawing.Size(46, 13);
            this.lblBarSzID.TabIndex = 32;
            this.lblBarSzID.Text = "Bar Size";
            // 
            // lblResNum
            // 
            this.lblResNum.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblResNum.Location = new System.Drawing.Point(341, 557);
            this.lblResNum.Name = "lblResNum";
            this.lblResNum.Size = new System.Drawing.Size(118, 18);
            this.lblResNum.TabIndex = 36;
            this.lblResNum.Text = "Label1";
            this.lblResNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblShpDesc
            // 
            this.lblShpDesc.AutoSize = true;
            this.lblShpDesc.Location = new System.Drawing.Point(325, 43);
            this.lblShpDesc.Name = "lblShpDesc";
            this.lblShpDesc.Size = new System.Drawing.Size(60, 13);
            this.lblShpDesc.TabIndex = 38;
            this.lblShpDesc.Text = "Description";
            // 
            // txtShpDesc
            // 
            this.txtShpDesc.Enabled = false;
            this.txtShpDesc.Location = new System.Drawing.Point(411, 40);
            this.txtShpDesc.Name = "txtShpDesc";
            this.txtShpDesc.Size = new System.Drawing.Size(215, 20);
            this.txtShpDesc.TabIndex = 4;
            // 
            // cmdFlipHorizontal
            // 
            this.cmdFlipHorizontal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdFlipHorizontal.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_FlipHorizontal;
            this.cmdFlipHorizontal.Location = new System.Drawing.Point(243, 546);
            this.cmdFlipHorizontal.Name = "cmdFlipHorizontal";
            this.cmdFlipHorizontal.Size = new System.Drawing.Size(40, 40);
            this.cmdFlipHorizontal.TabIndex = 11;
            this.cmdFlipHorizontal.UseVisualStyleBackColor = true;
            // 
            // cmdFlipVertical
            // 
            this.cmdFlipVertical.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdFlipVertical.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_FlipVertical;
            this.cmdFlipVertical.Location = new System.Drawing.Point(288, 546);
            this.cmdFlipVertical.Name = "cmdFlipVertical";
            this.cmdFlipVertical.Size = new System.Drawing.Size(40, 40);
            this.cmdFlipVertical.TabIndex = 12;
            this.cmdFlipVertical.UseVisualStyleBackColor = true;
            // 
            // cmdRotateShape
            // 
            this.cmdRotateShape.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdRotateShape.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_RotateShape;
            this.cmdRotateShape.Location = new System.Drawing.Point(197, 546);
            this.cmdRotateShape.Name = "cmdRotateShape";
            this.cmdRotateShape.Size = new System.Drawing.Size(40, 40);
            this.cmdRotateShape.TabIndex = 10;
            this.cmdRotateShape.UseVisualStyleBackColor = true;
            // 
            // cmdNext
            // 
            this.cmdNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdNext.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_Next;
            this.cmdNext.Location = new System.Drawing.Point(465, 546);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(40, 40);
            this.cmdNext.TabIndex = 14;
            this.cmdNext.UseVisualStyleBackColor = true;
            // 
            // cmdPrevious
            // 
            this.cmdPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdPrevious.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_Previous;
            this.cmdPrevious.Location = new System.Drawing.Point(295, 546);
            this.cmdPrevious.Name = "cmdPrevious";
            this.cmdPrevious.Size = new System.Drawing.Size(40, 40);
            this.cmdPrevious.TabIndex = 13;
            this.cmdPrevious.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdCancel.Image = global::welvaLix.PC.Shape.My.Resources.Resources.Ico_No;
            this.cmdCancel.Location = new System.Drawing.Point(59, 546);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(40, 40);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdCreateManagedShape
            // 
            this.cmdCreateManagedShape.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdCreateManagedShape.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_NewManagedShape;
            this.cmdCreateManagedShape.Location = new System.Drawing.Point(151, 546);
            this.cmdCreateManagedShape.Name = "cmdCreateManagedShape";
            this.cmdCreateManagedShape.Size = new System.Drawing.Size(40, 40);
            this.cmdCreateManagedShape.TabIndex = 9;
            this.cmdCreateManagedShape.UseVisualStyleBackColor = true;
            // 
            // cmdSelectNewShape
            // 
            this.cmdSelectNewShape.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdSelectNewShape.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_BendInfoSelected;
            this.cmdSelectNewShape.Location = new System.Drawing.Point(105, 546);
            this.cmdSelectNewShape.Name = "cmdSelectNewShape";
            this.cmdSelectNewShape.Size = new System.Drawing.Size(40, 40);
            this.cmdSelectNewShape.TabIndex = 8;
            this.cmdSelectNewShape.UseVisualStyleBackColor = true;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdOk.Image = global::welvaLix.PC.Shape.My.Resources.Resources.ico_ok;
            this.cmdOk.Location = new System.Drawing.Point(13, 546);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(40, 40);
            this.cmdOk.TabIndex = 6;
            this.cmdOk.UseVisualStyleBackColor = true;
            // 
            // picShape3
            // 
            this.picShape3.Location = new System.Drawing.Point(175, 390);
            this.picShape3.Name = "picShape3";
            this.picShape3.Size = new System.Drawing.Size(450, 150);
            this.picShape3.TabIndex = 19;
            this.picShape3.TabStop = false;
            // 
            // picShape2
            // 
            this.picShape2.Location = new System.Drawing.Point(175, 228);
            this.picShape2.Name = "picShape2";
            this.picShape2.Size = new System.Drawing.Size(450, 150);
            this.picShape2.TabIndex = 18;
            this.picShape2.TabStop = false;
            // 
            // picShape1
            // 
            this.picShape1.Location = new System.Drawing.Point(175, 66);
            this.picShape1.Name = "picShape1";
            this.picShape1.Size = new System.Drawing.Size(450, 150);
            this.picShape1.TabIndex = 16;
            this.picShape1.TabStop = false;
            // 
            // frmShapeOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 593);
            this.Controls.Add(this.cmdFlipVertical);
            this.Controls.Add(this.cmdFlipHorizontal);
            this.Controls.Add(this.cmdRotateShape);
            this.Controls.Add(this.lblResNum);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdCreateManagedShape);
            this.Controls.Add(this.cmdSelectNewShape);
            this.Controls.Add(this.lblPinSz);
            this.Controls.Add(this.lblBarSzID);
            this.Controls.Add(this.txtBarMark);
            this.Controls.Add(this.grdDimensions);
            this.Controls.Add(this.lblShpNameID);
            this.Controls.Add(this.lblBarMark);
            this.Controls.Add(this.txtPinSz);
            this.Controls.Add(this.txtShpNameID);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.picShape3);
            this.Controls.Add(this.picShape2);
            this.Controls.Add(this.txtBarSzID);
            this.Controls.Add(this.picShape1);
            this.Controls.Add(this.lblShpDesc);
            this.Controls.Add(this.txtShpDesc);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmShapeOptions";
            this.Text = "Rebar Bend Shape Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.grdDimensions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picShape1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        internal virtual DataGridView grdDimensions
        {
            [DebuggerNonUserCode()]
            get
            {
                return _grdDimensions;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                DataGridViewCellEventHandler DataGridViewCellEventHandler = new DataGridViewCellEventHandler(grdDimensions_CellEndEdit);
                DataGridViewCellValidatingEventHandler DataGridViewCellValidatingEventHandler = new DataGridViewCellValidatingEventHandler(grdDimensions_CellValidating);
                if (_grdDimensions != null)
                {
                    _grdDimensions.CellEndEdit -= DataGridViewCellEventHandler;
                    _grdDimensions.CellValidating -= DataGridViewCellValidatingEventHandler;
                }
                _grdDimensions = value;
                if (_grdDimensions != null)
                {
                    _grdDimensions.CellEndEdit += DataGridViewCellEventHandler;
                    _grdDimensions.CellValidating += DataGridViewCellValidatingEventHandler;
                }
            }
        }

        private DataGridView _grdDimensions;
        internal virtual DataGridViewTextBoxColumn LegName
        {
            [DebuggerNonUserCode()]
            get
            {
                return _LegName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _LegName = value;
            }
        }

        private DataGridViewTextBoxColumn _LegName;
        internal virtual DataGridViewTextBoxColumn LegLgth
        {
            [DebuggerNonUserCode()]
            get
            {
                return _LegLgth;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _LegLgth = value;
            }
        }

        private DataGridViewTextBoxColumn _LegLgth;
        internal virtual Label lblShpNameID
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblShpNameID;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblShpNameID = value;
            }
        }

        private Label _lblShpNameID;
        internal virtual TextBox txtShpNameID
        {
            [DebuggerNonUserCode()]
            get
            {
                return _txtShpNameID;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _txtShpNameID = value;
            }
        }

        private TextBox _txtShpNameID;
        internal virtual Button cmdOk
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdOk;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdOk_Click);
                if (_cmdOk != null)
                {
                    _cmdOk.Click -= EventHandler;
                }
                _cmdOk = value;
                if (_cmdOk != null)
                {
                    _cmdOk.Click += EventHandler;
                }
            }
        }

        private Button _cmdOk;
        internal virtual PictureBox picShape3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _picShape3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _picShape3 = value;
            }
        }

        private PictureBox _picShape3;
        internal virtual PictureBox picShape2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _picShape2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _picShape2 = value;
            }
        }

        private PictureBox _picShape2;
        internal virtual PictureBox picShape1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _picShape1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _picShape1 = value;
            }
        }

        private PictureBox _picShape1;
        internal virtual TextBox txtPinSz
        {
            [DebuggerNonUserCode()]
            get
            {
                return _txtPinSz;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _txtPinSz = value;
            }
        }

        private TextBox _txtPinSz;
        internal virtual TextBox txtBarSzID
        {
            [DebuggerNonUserCode()]
            get
            {
                return _txtBarSzID;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _txtBarSzID = value;
            }
        }

        private TextBox _txtBarSzID;
        internal virtual TextBox txtBarMark
        {
            [DebuggerNonUserCode()]
            get
            {
                return _txtBarMark;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _txtBarMark = value;
            }
        }

        private TextBox _txtBarMark;
        internal virtual Label lblBarMark
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblBarMark;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblBarMark = value;
            }
        }

        private Label _lblBarMark;
        internal virtual Label lblPinSz
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblPinSz;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblPinSz = value;
            }
        }

        private Label _lblPinSz;
        internal virtual Label lblBarSzID
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblBarSzID;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblBarSzID = value;
            }
        }

        private Label _lblBarSzID;
        internal virtual Button cmdSelectNewShape
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdSelectNewShape;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdSelectNewShape_Click);
                if (_cmdSelectNewShape != null)
                {
                    _cmdSelectNewShape.Click -= EventHandler;
                }
                _cmdSelectNewShape = value;
                if (_cmdSelectNewShape != null)
                {
                    _cmdSelectNewShape.Click += EventHandler;
                }
            }
        }

        private Button _cmdSelectNewShape;
        internal virtual Button cmdCreateManagedShape
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdCreateManagedShape;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdCreateManagedShape_Click);
                if (_cmdCreateManagedShape != null)
                {
                    _cmdCreateManagedShape.Click -= EventHandler;
                }
                _cmdCreateManagedShape = value;
                if (_cmdCreateManagedShape != null)
                {
                    _cmdCreateManagedShape.Click += EventHandler;
                }
            }
        }

        private Button _cmdCreateManagedShape;
        internal virtual Button cmdCancel
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdCancel_Click);
                if (_cmdCancel != null)
                {
                    _cmdCancel.Click -= EventHandler;
                }
                _cmdCancel = value;
                if (_cmdCancel != null)
                {
                    _cmdCancel.Click += EventHandler;
                }
            }
        }

        private Button _cmdCancel;
        internal virtual Button cmdPrevious
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdPrevious;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdPrevious_Click);
                if (_cmdPrevious != null)
                {
                    _cmdPrevious.Click -= EventHandler;
                }
                _cmdPrevious = value;
                if (_cmdPrevious != null)
                {
                    _cmdPrevious.Click += EventHandler;
                }
            }
        }

        private Button _cmdPrevious;
        internal virtual Button cmdNext
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdNext;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdNext_Click);
                if (_cmdNext != null)
                {
                    _cmdNext.Click -= EventHandler;
                }
                _cmdNext = value;
                if (_cmdNext != null)
                {
                    _cmdNext.Click += EventHandler;
                }
            }
        }

        private Button _cmdNext;
        internal virtual Label lblResNum
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblResNum;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblResNum = value;
            }
        }

        private Label _lblResNum;
        internal virtual Label lblShpDesc
        {
            [DebuggerNonUserCode()]
            get
            {
                return _lblShpDesc;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _lblShpDesc = value;
            }
        }

        private Label _lblShpDesc;
        internal virtual TextBox txtShpDesc
        {
            [DebuggerNonUserCode()]
            get
            {
                return _txtShpDesc;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _txtShpDesc = value;
            }
        }

        private TextBox _txtShpDesc;
        internal virtual Button cmdRotateShape
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdRotateShape;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdRotateShape_Click);
                if (_cmdRotateShape != null)
                {
                    _cmdRotateShape.Click -= EventHandler;
                }
                _cmdRotateShape = value;
                if (_cmdRotateShape != null)
                {
                    _cmdRotateShape.Click += EventHandler;
                }
            }
        }

        private Button _cmdRotateShape;
        internal virtual Button cmdFlipHorizontal
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdFlipHorizontal;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdFlipHorizontal_Click);
                if (_cmdFlipHorizontal != null)
                {
                    _cmdFlipHorizontal.Click -= EventHandler;
                }
                _cmdFlipHorizontal = value;
                if (_cmdFlipHorizontal != null)
                {
                    _cmdFlipHorizontal.Click += EventHandler;
                }
            }
        }

        private Button _cmdFlipHorizontal;
        internal virtual Button cmdFlipVertical
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cmdFlipVertical;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler EventHandler = new EventHandler(cmdFlipVertical_Click);
                if (_cmdFlipVertical != null)
                {
                    _cmdFlipVertical.Click -= EventHandler;
                }
                _cmdFlipVertical = value;
                if (_cmdFlipVertical != null)
                {
                    _cmdFlipVertical.Click += EventHandler;
                }
            }
        }

        private Button _cmdFlipVertical;
        internal virtual ToolTip ToolTip1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ToolTip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _ToolTip1 = value;
            }
        }

        private ToolTip _ToolTip1;
    }
}
