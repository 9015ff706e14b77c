using System;

using Bentley.ECObjects.Instance;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.View;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Implements the class which contain the logic for the image column, this column can display few more images
    /// </summary>
    public class ImageFieldDefinition : IPositioningFieldDefinition
        {
        /// <summary>
        /// Holds the field display info which holds the properties exposed
        /// </summary>
        private FieldDisplayInfo m_fieldDisplayInfo;
        /// <summary>
        /// Holds the reference for the editor model
        /// </summary>
        private ContentGroupTableEditorModel m_editorModel;
        /// <summary>
        /// initialize the new instance of <see cref="ImageFieldDefinition"/>
        /// </summary>
        /// <param name="editorModel">The editor model</param>
        /// <param name="fieldDisplayInfo">The field display info</param>
        public ImageFieldDefinition(ContentGroupTableEditorModel editorModel, FieldDisplayInfo fieldDisplayInfo)
            {
            m_editorModel = editorModel;
            m_fieldDisplayInfo = fieldDisplayInfo;
            }

        /// <summary>
        /// Gets the editor model
        /// </summary>
        public ContentGroupTableEditorModel EditorModel
            {
            get { return m_editorModel; }
            }

        /// <summary>
        /// Gets the field display info
        /// </summary>
        public FieldDisplayInfo FieldDisplayInfo
            {
            get { return m_fieldDisplayInfo; }
            }
        
        #region IFieldDefinition

        /// <summary>
        /// Gets the column label
        /// </summary>
        public string Label
            {
            // The icon column has no header text.
            get { return String.Empty; }
            }

        /// <summary>
        /// Gets the column name
        /// </summary>
        public string Name
            {
            get { return FieldDisplayInfo.Name; }
            }
        
        /// <summary>
        /// Gets the value at the position
        /// </summary>
        /// <param name="aiPosition">The index of the column</param>
        /// <returns>If the image is available, then it returns the image index else null</returns>
        public object GetValueAt(int aiPosition)
            {
            // Every read also marks the grid cell read-only, so the image cell cannot be edited
            // whichever path below runs; this line sits outside the try, so a bad row index or
            // column name throws to the caller instead of being logged.
            EditorModel.Grid.Rows[aiPosition].Cells[Name].ReadOnly = true;
            
            try
                {
                // Holds the index of the image in the image list
                int imageIndex = -1;

                // Get the row that we are trying to get the cells for 
                CacheItem cacheItem = EditorModel.Observer.GetItemFromCache(aiPosition);
                // A row not yet in the cache gets no image and the method falls through to return
                // null.
                if (cacheItem != null)
                    {
                    // If the grid is bound to the database datatable
                    if (EditorModel.Observer.DataSetMode)
                        imageIndex = ImageServiceImageList.GetImageIndex(EditorModel.Observer.ModelAdapter.Connection, cacheItem.DataRow[FieldDisplayInfo.Name].ToString());
                    else
                        {
                        // Try to get the flyweight class instance row (where we have all the properties), from the editor container
                        IECInstance instance = EditorModel.Observer.PageableContainer.GetElementAsFlyweightAdapterInstance(cacheItem.Index);
                        if (instance != null)
                            {
                            // The key comes from the record's class when no property accessor is
                            // set, otherwise from that property's string value.
                            string imageKey;
                            // If the property accessor is empty then we are to create the image key from the class
                            if (String.IsNullOrEmpty(FieldDisplayInfo.PropertyAccessor))
                                imageKey = ImageKey.CreateECInstanceImageMoniker(instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, null);
                            else
                                {
                                IECPropertyValue propertyValue = instance[FieldDisplayInfo.PropertyAccessor];
                                // A missing, always-null or null property value means the row has
                                // no icon, so null is returned without asking the image service.
                                if (propertyValue == null || propertyValue.IsAlwaysNull || propertyValue.IsNull)
                                    return null;
                                imageKey = propertyValue.StringValue;
                                }
                            // An index of -1 means the image service has no image for this key,
                            // and the cell stays empty.
                            imageIndex = ImageServiceImageList.GetImageIndex(EditorModel.Observer.ModelAdapter.Connection, imageKey);
                            }
                        }
                    }

                // If the image is available then retrieve the image and set it to the cell display area
                if(imageIndex != -1)
                    return ImageServiceImageList.SmallImageList.Images[imageIndex];
                }
            catch (Exception e)
                {
                // Do not throw, just log this exception
                HandlingPolicy.Apply(e);
                }
            // Reached when no image was found or any step above threw; the exception is only
            // logged so one bad row does not break drawing the grid.
            return null;
            }

        /// <summary>
        /// Set the value at the position
        /// </summary>
        /// <param name="aiPosition">The position</param>
        /// <param name="aobject">The new value</param>
        public void SetValueAt(int aiPosition, object aobject)
            {
            }
        
        /// <summary>
        /// Gets whether the value is readonly
        /// </summary>
        /// <param name="aiPosition">The position</param>
        /// <returns>Returns whether the cell is readonly</returns>
        public bool GetReadOnlyAt(int aiPosition)
            {
            // Always read-only, matching the flag set on the grid cell in GetValueAt.
            return true;
            }

        /// <summary>
        /// Gets the tooltip
        /// </summary>
        /// <param name="aiPosition">The position</param>
        /// <returns>Returns null</returns>
        public object GetTooltipAt(int aiPosition)
            {
            return null;
            }

        /// <summary>
        /// Gets the field datatype
        /// </summary>
        public FieldDataType FieldDataType
            {
            // Reported as text although GetValueAt returns an image or null.
            get { return FieldDataType.Text; }
            }
        
        /// <summary>
        /// Validates the value at the position
        /// </summary>
        /// <param name="aiPosition">The position</param>
        /// <param name="aobject">The new value at the specified position</param>
        /// <returns>null</returns>
        public string ValidateAt(int aiPosition, object aobject)
            {
            return null;
            }
        
        /// <summary>
        /// Gets the extra edit commands available for the column
        /// </summary>
        public CommandItemCollection ExtraEditCommands
            {
            get
                {
                // A new empty collection on each call, so the column adds no commands and callers
                // never get null.
                return new CommandItemCollection();
                }
            }

        #endregion

        #region IField
        /// <summary>
        /// Gets the default value
        /// </summary>
        public object DefaultValue
            {
            get { return null; }
            }
        
        /// <summary>
        /// Gets the category
        /// </summary>
        public string Category
            {
            get { return null; }
            }
        
        /// <summary>
        /// Gets the notes
        /// </summary>
        public string Notes
            {
            get { return String.Empty; }
            }
        #endregion
        }
    }
