// Stands in for the plant host's property-pane type converters and pick-list editors (Bentley.Plant.TypeConverters,
// Bentley.Plant.OPPropertyEnabler) that the plant modeller API (012) registers for its extended EC types. They offer no
// standard values (the plant database is not there): each converts as plain text, and each editor edits as text.
using System.ComponentModel;
using System.Drawing.Design;

namespace Bentley.Plant.TypeConverters
{
    public partial class BendRadiusTypeConverter : StringConverter { }
    public partial class DepthTypeConverter : StringConverter { }
    public partial class DimTypeConverter : StringConverter { }
    public partial class FoundationTypeConverter : StringConverter { }
    public partial class HVACHeightTypeConverter : StringConverter { }
    public partial class HVACMainDiameterTypeConverter : StringConverter { }
    public partial class HVACWidthTypeConverter : StringConverter { }
    public partial class Head2TypeConverter : StringConverter { }
    public partial class HeadTypeConverter : StringConverter { }
    public partial class KKSSystemCodeTypeConverter : StringConverter { }
    public partial class LegTypeConverter : StringConverter { }
    public partial class NominalDiameterTypeConverter : StringConverter { }
    public partial class PWDesignStateTypeConverter : StringConverter { }
    public partial class PipeLineTypeConverter : StringConverter { }
    public partial class PipelineWithBlankEntryTypeConverter : StringConverter { }
    public partial class RoofTypeConverter : StringConverter { }
    public partial class SQLQueryTypeConverter : StringConverter { }
    public partial class ServiceTypeConverter : StringConverter { }
    public partial class SpecificationTypeConverter : StringConverter { }
    public partial class ValueMapLookupTypeConverter : StringConverter { }
    public partial class ValueMapLookupTypeConverterUseDL : StringConverter { }
}

namespace Bentley.Plant.OPPropertyEnabler
{
    public partial class ShowPickListviewDataBase : UITypeEditor { }
    public partial class ShowPickListviewDataBaseForm : UITypeEditor { }
}
