/*
 * Holds, for one view table, what Main's write pass needs: the generated class, its instances in
 * row order, the metadata that maps each row index to its source instances, and the root class and
 * configuration chosen for the table.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Transformation.Denormalization;

using System.Collections.Generic;

namespace Bentley.IModel.ViewImporter
{
    internal class TableData
    {
        public string TableName;
        public IECClass ClassDefinition;
        public List<IECInstance> Items;
        public TableMetaData MetaData;
        public string RootClass;
        public Transformation.Denormalization.Configuration Configuration;

        public TableData(string tableName, IECClass ecClass, List<IECInstance> items, TableMetaData metaData, string rootClass, Transformation.Denormalization.Configuration config)
        {
            TableName = tableName;
            ClassDefinition = ecClass;
            Items = items;
            MetaData = metaData;
            RootClass = rootClass;
            Configuration = config;
        }
    }
}
