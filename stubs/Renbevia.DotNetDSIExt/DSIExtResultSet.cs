// Stand-in for the driver vendor's SQL-engine SDK (Renbevia.DotNetDSIExt): the table result sets a driver's data
// engine opens. A table names its catalog, schema and table, and a simple table walks forward only.
using System.Collections.Generic;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

namespace Renbevia.DotNetDSIExt
{
    /// <summary>How a table is opened; the engine here only reads.</summary>
    public enum DSIExtTableOpenType
    {
        ReadOnly,
        ReadWrite
    }

    /// <summary>A table of the data source as the engine reads it.</summary>
    public abstract class DSIExtResultSet : IResultSet
    {
        public abstract string CatalogName { get; }
        public abstract string SchemaName { get; }
        public abstract string TableName { get; }
        public abstract long RowCount { get; }
        public abstract IList<IColumn> SelectColumns { get; }
        public abstract void CloseCursor();
        public abstract bool GetData(int column, long offset, long maxSize, out object out_data);
        public abstract bool Move(MoveDirection direction, long offset);
        public abstract void Reset();
        public virtual void SetCursorType(CursorType cursorType) { }
        public virtual void SetFetchRowsetSize(uint rowsetSize) { }
        public virtual void Dispose() { CloseCursor(); }
    }

    /// <summary>A forward-only table: the driver moves its own cursor.</summary>
    public abstract class DSIExtSimpleResultSet : DSIExtResultSet
    {
        protected DSIExtSimpleResultSet(ILogger logger)
        {
            Utilities.NullCheck("logger", logger);
            Log = logger;
        }

        protected ILogger Log { get; private set; }

        public override void CloseCursor() { DoCloseCursor(); }

        public override bool Move(MoveDirection direction, long offset)
        {
            if (MoveDirection.Next != direction)
                throw new DSIException(ErrorCode.DIAG_OPTL_FEAT_NOT_IMPLD, ErrorMessages.Messages.ForwardOnly, 0);
            return MoveToNextRow();
        }

        public override void Reset() { MoveToBeforeFirstRow(); }

        protected abstract void DoCloseCursor();
        protected abstract void MoveToBeforeFirstRow();
        protected abstract bool MoveToNextRow();
    }
}
