using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Editor put on a read-only struct property that has an editor of its own: the struct's real editor
    /// still opens so the value can be looked at, but whatever it returns is dropped.
    /// </summary>
    public class ReadOnlyStructUITypeEditor : UITypeEditor
        {
        private static UITypeEditor RealEditor (ITypeDescriptorContext context)
            {
            ECMultiInstancePropertyAdapter.StructurePropertyDescriptor descriptor = null == context ? null : context.PropertyDescriptor as ECMultiInstancePropertyAdapter.StructurePropertyDescriptor;
            return null == descriptor ? null : descriptor.RealUITypeEditor;
            }

        /// <summary>The real editor's style, or none when there is no real editor.</summary>
        public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
            {
            UITypeEditor editor = RealEditor (context);
            return null == editor ? UITypeEditorEditStyle.None : editor.GetEditStyle (context);
            }

        /// <summary>Shows the value in the real editor and returns it unchanged.</summary>
        public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            UITypeEditor editor = RealEditor (context);
            if (null != editor)
                editor.EditValue (context, provider, value);

            return value;
            }

        /// <inheritdoc/>
        public override bool GetPaintValueSupported (ITypeDescriptorContext context)
            {
            UITypeEditor editor = RealEditor (context);
            return null != editor && editor.GetPaintValueSupported (context);
            }

        /// <inheritdoc/>
        public override void PaintValue (PaintValueEventArgs e)
            {
            UITypeEditor editor = RealEditor (e.Context);
            if (null != editor)
                editor.PaintValue (e);
            }
        }
    }
