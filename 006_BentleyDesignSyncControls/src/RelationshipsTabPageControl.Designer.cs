namespace Bentley.DesignSync.Controls
  {
  partial class RelationshipsTabPageControl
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
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipsTabPageControl));
      this.RelationshipsGridView = new Bentley.DesignSync.Controls.DifferencingDataGridView();
      this.RelationshipName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.RelationshipSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.RelationshipTarget = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.RelationshipStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.RelationshipsGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // RelationshipsGridView
      // 
      this.RelationshipsGridView.AllowUserToAddRows = false;
      this.RelationshipsGridView.AllowUserToDeleteRows = false;
      this.RelationshipsGridView.AllowUserToResizeRows = false;
      this.RelationshipsGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.RelationshipsGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.RelationshipsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.RelationshipsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RelationshipName,
            this.RelationshipSource,
            this.RelationshipTarget,
            this.RelationshipStatus});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.RelationshipsGridView.DefaultCellStyle = dataGridViewCellStyle2;
      resources.ApplyResources(this.RelationshipsGridView, "RelationshipsGridView");
      this.RelationshipsGridView.Name = "RelationshipsGridView";
      this.RelationshipsGridView.ReadOnly = true;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.RelationshipsGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
      this.RelationshipsGridView.RowHeadersVisible = false;
      this.RelationshipsGridView.RowTemplate.Height = 24;
      this.RelationshipsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.RelationshipsGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RelationshipsGridView_CellContentClick);
      this.RelationshipsGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellMouseEnter);
      this.RelationshipsGridView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellMouseLeave);
      // 
      // RelationshipName
      // 
      this.RelationshipName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.RelationshipName.FillWeight = 30F;
      resources.ApplyResources(this.RelationshipName, "RelationshipName");
      this.RelationshipName.Name = "RelationshipName";
      this.RelationshipName.ReadOnly = true;
      // 
      // RelationshipSource
      // 
      this.RelationshipSource.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.RelationshipSource.FillWeight = 40F;
      resources.ApplyResources(this.RelationshipSource, "RelationshipSource");
      this.RelationshipSource.Name = "RelationshipSource";
      this.RelationshipSource.ReadOnly = true;
      // 
      // RelationshipTarget
      // 
      this.RelationshipTarget.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.RelationshipTarget.FillWeight = 40F;
      resources.ApplyResources(this.RelationshipTarget, "RelationshipTarget");
      this.RelationshipTarget.Name = "RelationshipTarget";
      this.RelationshipTarget.ReadOnly = true;
      // 
      // RelationshipStatus
      // 
      this.RelationshipStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.RelationshipStatus.FillWeight = 20F;
      resources.ApplyResources(this.RelationshipStatus, "RelationshipStatus");
      this.RelationshipStatus.Name = "RelationshipStatus";
      this.RelationshipStatus.ReadOnly = true;
      // 
      // RelationshipsTabPageControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.RelationshipsGridView);
      this.Name = "RelationshipsTabPageControl";
      ((System.ComponentModel.ISupportInitialize)(this.RelationshipsGridView)).EndInit();
      this.ResumeLayout(false);
      }

    #endregion
    private DifferencingDataGridView RelationshipsGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn RelationshipName;
    private System.Windows.Forms.DataGridViewTextBoxColumn RelationshipSource;
    private System.Windows.Forms.DataGridViewTextBoxColumn RelationshipTarget;
    private System.Windows.Forms.DataGridViewTextBoxColumn RelationshipStatus;


    }
  }
