/*
 * Holds the criterion renderers a WhereControl can switch between, typed over CollectionBase's
 * untyped list, and reports each completed removal to the owning control so it can detach handlers
 * and replace a panel showing the removed renderer.
 */
namespace Bentley.EC.Controls
{
    using System;
    using System.Collections;
    using Bentley.EC.AbstractUI;

    public class RendererCollection : CollectionBase
    {
        private WhereControl m_parent;
        
        public RendererCollection(WhereControl parent)
        {
            if (null == parent)
                throw new NullReferenceException("Parent must be specified!");

            m_parent = parent;
        }

        public ICustomCriterionRenderer this[int index]
        {
            get { return (ICustomCriterionRenderer)List[index]; }
        }

        public int IndexOf(ICustomCriterionRenderer renderer)
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Matches by Name, not by reference, so a different instance with the same Name
                // counts as found.
                if (this[i].Name == renderer.Name)
                    return i;
            }
            return -1;
        }

        public void AddRange(ICustomCriterionRenderer[] renderers)
        {
            foreach (ICustomCriterionRenderer renderer in renderers)
                List.Add(renderer);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            m_parent.OnRemoveRenderer((ICustomCriterionRenderer)value);
        }
    }
}
