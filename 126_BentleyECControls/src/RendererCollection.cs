/*
 * Typed list of criterion renderers owned by one WhereControl, which is passed in at construction
 * and must not be null. Items are read by index or found by Name, and each removal is reported
 * back to that control after it completes.
 */
using System;
using System.Collections.Generic;


using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Controls
{
public class RendererCollection : System.Collections.CollectionBase
    {
    WhereControl m_parent;

    public RendererCollection(WhereControl parent)
        {
        if (parent == null)
            throw new NullReferenceException("Parent must be specified!");

        m_parent = parent;
        }

    public ICustomCriterionRenderer this[int index]
        {
        get { return (ICustomCriterionRenderer)this.List[index]; }
        }

    public int IndexOf(ICustomCriterionRenderer renderer)
        {
        for (int i = 0; i < this.List.Count; i++)
            {
            // Matches by Name, not by reference: returns the index of the first renderer whose
            // Name equals the argument's, or -1 when none does.
            if (this[i].Name == renderer.Name)
                return i;
            }
        return -1;
        }

    public void AddRange(ICustomCriterionRenderer[] renderers)
        {
        foreach (ICustomCriterionRenderer renderer in renderers)
            this.List.Add(renderer);
        }

    protected override void OnRemoveComplete(int index, object value)
        {
        base.OnRemoveComplete(index, value);

        m_parent.OnRemoveRenderer((ICustomCriterionRenderer)value);
        }
    }

}
