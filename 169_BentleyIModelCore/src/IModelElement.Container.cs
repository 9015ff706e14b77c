using System.Collections.Generic;

namespace Bentley.IModel.Core
{
    // The members of IContainer that IModelElement lacked.
    public partial class IModelElement
        {
        /// <summary>Removes the business-data object of the class that T names from this element.</summary>
        public void Remove<T>()
            {
            BusinessData.Dynamics d = GetObject(typeof(T));
            if (null != d && d.Remove())
                m_objects.Remove(d);
            }

        /// <summary>Removes the business-data object that stands for the given instance.</summary>
        public void Remove<T>(T instance)
            {
            BusinessData.Dynamics d = instance as BusinessData.Dynamics ?? GetObject(instance);
            if (null != d && d.Remove())
                m_objects.Remove(d);
            }

        /// <summary>Attaches the given objects to this element.</summary>
        public void Augment<T>(IEnumerable<T> instances, string tag)
            {
            Add(instances);
            }
        }
}

namespace Bentley.IModel.Core
{
    public partial class IModelElement
        {
        /// <summary>Puts the element on the level and saves the change.</summary>
        private void SetLevel(Bentley.DgnPlatformNET.LevelId levelId)
            {
            element.SetLevel(levelId);
            if (IModel.m_openOption == FileOpenOption.AUGMENT)
                element.DgnModel.GetDgnFile().ProcessChanges(Bentley.DgnPlatformNET.DgnSaveReason.ApplInitiated);
            }

        /// <summary>The element's fill colour; false when it has none (the platform stand-in's elements carry no fill).</summary>
        private bool GetFillColor(out uint fillColor, out bool outsideVisibleDGNs)
            {
            fillColor = 0;
            outsideVisibleDGNs = false;
            return false;
            }
        }
}
