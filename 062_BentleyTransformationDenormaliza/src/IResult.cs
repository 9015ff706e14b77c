/*
 * Declares a row cursor over a query result: reset, advance row by row, read cells by column
 * index, close.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Define a query result
    /// </summary>
    public interface IResult
        {
        List<IECProperty> Colums { get; }

        void MoveToBeforeFirstRow();
        bool MoveToNextRow();
        object GetData(int column);
        void Close();
        }
    }
