/*
 * Sets up no handlers, so only the base defaults apply: instances of same-named classes and copies
 * of primitive values.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmSchemaConverter_2_to_3 : IsmSchemaConverterBase
    {
        protected override void Setup(Bentley.ECObjects.Schema.IECSchema fromSchema, Bentley.ECObjects.Schema.IECSchema toSchema)
        {
        }
    }
}
