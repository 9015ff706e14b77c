using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICustomCriterionRenderer
    {
        /// <summary></summary>
        string                  Name { get; }

        /// <summary></summary>
        string                  CriterionName { get; }
        /// <summary></summary>
        string Label { get; }
        /// <summary></summary>
        string                  Description { get; }

        /// <summary></summary>
        Image                   Image { get; }

        /// <summary></summary>
        bool                    CanDisplay(IEnumerable<IECClass> classes);

        /// <summary></summary>
        void                    OnClassChanged(QueryForm parent);

        /// <summary></summary>
        void                    OnEditCriterion(QueryForm parent, ICustomCriterion customCriterion);

        /// <summary></summary>
        ICustomCriterion        OnAddCriterion();

        /// <summary></summary>
        bool                    OnAccept();

        /// <summary></summary>
        void                    OnCancel();
    }
}
