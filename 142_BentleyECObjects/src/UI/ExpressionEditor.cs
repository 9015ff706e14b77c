namespace Bentley.ECObjects.UI
  {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using System.Xml.XPath;

  using Bentley.ECObjects.Instance;
  using Bentley.ECObjects.Schema;
  using Bentley.ECObjects.Expressions;
 
    /// <summary>
    /// Expression editor for an EC Property.
    /// </summary>
  public class ExpressionEditor : ECPropertyUITypeEditor
    {
    private ECSymbolProviderManager m_symbolManager;

        /// <summary>
        /// Constructs the <see cref="ExpressionEditor"/>.
        /// </summary>
    public ExpressionEditor()
      {
            // Each editor owns its manager; derived types may override SymbolManager to supply
            // another.
            m_symbolManager = new ECSymbolProviderManager();
      }

    /// <summary>
    /// Determines if the user interface is to be read-only.
    /// Derived types may override to change the value.
    /// </summary>
    public virtual bool               IsReadOnly          {get {return false;}}

        /// <summary>
        /// Symbol manager for this editor
        /// </summary>
    public virtual ECSymbolProviderManager SymbolManager          {get {return m_symbolManager;}}

        /// <summary>
        /// Determines whether or not we can display the raw value.
        /// </summary>
    public override bool GetPaintValueSupported(ITypeDescriptorContext context,
                                                             IECPropertyValue       propertyValue,
                                                             ECEnumerablePropertyDescriptor    propertyDescriptor)
      {
      return  false;
      }
      
        /// <summary>
        /// Paints a representation of the value of an object with the specified value, using the specified Graphics and PaintValueEventArgs.
        /// </summary>
    public override void           PaintValue           (PaintValueEventArgs   args,
                                                             IECPropertyValue       propertyValue,
                                                             ECEnumerablePropertyDescriptor    propertyDescriptor) 
      {
      }
      
        /// <summary>
        /// Gets the UITypeEditorEditStyle used by the EditValue method.
        /// </summary>
    public override UITypeEditorEditStyle   GetEditStyle      (ITypeDescriptorContext context)
      {
      // Drop-down style makes the grid host the editor below the property through DropDownControl.
      return (UITypeEditorEditStyle.DropDown);
      }
    
        /// <summary>
        /// Edits the specified value using the editor style indicated by the GetEditStyle method.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that can be used to gain additional context information.
        /// </param>
        /// <param name="provider">
        /// An IServiceProvider that this editor can use to obtain services.
        /// </param>
        /// <param name="value">
        /// The object to edit.
        /// </param>
        /// <param name="propertyValue">
        /// The associated ECPropertyValue.
        /// </param>
        /// <param name="propertyDescriptor">
        /// The associated ECPropertyDescriptor.
        /// </param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this 
        /// should return the same object it was passed.
        /// </returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value,
                                                          IECPropertyValue propertyValue,
                                                          ECEnumerablePropertyDescriptor propertyDescriptor)
      {
      // A null value opens no drop-down and stays null.
      if (value == null) 
        return (null);

      // Without an editor service there is no host for the drop-down, so the value is returned
      // unchanged.
      IWindowsFormsEditorService      fes = (System.Windows.Forms.Design.IWindowsFormsEditorService) provider.GetService (typeof (IWindowsFormsEditorService));
      
      if (null == fes)
        return (value);
        
      // The value must be a string; any other type throws here.
      String                          originalValue = (String) value;
      ExpressionEditorForm            editorDisplayForm = new ExpressionEditorForm (fes, SymbolManager, originalValue);
        
      // Read-only is fixed when the form is created for this edit.
      editorDisplayForm.DataIsReadOnly = IsReadOnly;

      // Blocks until the drop-down closes.
      fes.DropDownControl (editorDisplayForm);
      
      // On cancel the original object is returned, so the grid records no change.
      if (editorDisplayForm.UserCanceled)
        return (value);
        
      String   newExpression = editorDisplayForm.ExpressionSpecification;
      
      // Unchanged text returns without firing change events or writing to any instance.
      if (string.Equals (newExpression, originalValue))
        return (originalValue);
        
      // The before and after events bracket the writes. Every value the descriptor enumerates
      // receives the same string, so differing values across a selection become one.
      ECPropertyPane.CallMultiInstanceBeforeChangeEvent (propertyDescriptor);
                                                                
      foreach (IECPropertyValue cntPropValue in propertyDescriptor)
        cntPropValue.StringValue = newExpression;
        
      ECPropertyPane.CallMultiInstanceAfterChangeEvent (propertyDescriptor);
        
      return (newExpression);
      }
    }
  }
