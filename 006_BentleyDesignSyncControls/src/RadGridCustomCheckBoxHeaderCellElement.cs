namespace Bentley.DesignSync.Controls
  {
  #region Using Directives

  using System.Drawing;
  using System.Windows.Forms;

  using Telerik.WinControls;

  #endregion

  /// <summary>
  /// Custom Grid Header Cell Element
  /// </summary>
  internal class RadGridCustomCheckBoxHeaderCellElement : Telerik.WinControls.UI.GridCheckBoxHeaderCellElement
    {

    #region Fields

    // The underlying RadCheckBoxElement.
    private Telerik.WinControls.UI.RadCheckBoxElement checkbox;

    #endregion

    #region Constructor

    public RadGridCustomCheckBoxHeaderCellElement
      (
      Telerik.WinControls.UI.GridViewColumn column,
      Telerik.WinControls.UI.GridRowElement row
      )
      : base(column, row)
      {
      }

    #endregion

    #region Methods

    public override void
    Initialize
      (
      Telerik.WinControls.UI.GridViewColumn column,
      Telerik.WinControls.UI.GridRowElement row
      )
      {
      base.Initialize(column, row);

      (column as Telerik.WinControls.UI.GridViewColumn).TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      }

    /// <summary>
    /// Returning false leaves the header checkbox unchanged by the rows' checked values.
    /// </summary>
    protected override bool SetCheckBoxState()
      {
      // The checkbox is always displayed in indeterminate state.

      return false;
      }

    // Create the child elements.
    protected override void CreateChildElements()
      {
      // The base call creates CheckBox, so it must run before the reference is taken; read
      // earlier, it would be null.
      base.CreateChildElements();

      // Keep a reference to the base RadCheckBoxElement.
      this.checkbox = this.CheckBox;
      }

    /// <summary>
    /// The checkbox gets a fixed 20x20 box. For a width of 100, a desired width of 16 and a client
    /// height of 30, it lands at (42, 5).
    /// </summary>
    protected override SizeF ArrangeOverride(SizeF finalSize)
      {
      SizeF arrangedSize = base.ArrangeOverride(finalSize);

      // Defines the rectangle to arrange checkbox.
      RectangleF clientRectangle = GetClientRectangle(finalSize);

      // Align the checkbox in the center of the
      // clientRectangle.
      this.checkbox.Arrange(new RectangleF(((finalSize.Width - this.checkbox.DesiredSize.Width) / 2),
      (clientRectangle.Height - 20) / 2, 20, 20));

      // The base size is returned unchanged; only the checkbox position differs.
      return arrangedSize;
      }

    #endregion    

    }
  }
