using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IChoiceFieldDefinition: IFieldDefinition, ILabeled, INamable
    {
        /// <summary></summary>
        string                  ChoiceDisplayMember { get; }

        /// <summary></summary>
        System.Collections.IList Choices { get; }

        /// <summary></summary>
        string                  ChoiceValueMember { get; }

        /// <summary></summary>
        System.Collections.IList     GetChoicesAt(int aiPosition);

        /// <summary></summary>
        bool                    PickOnly { get; }
    }
}
