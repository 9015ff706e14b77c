/*
 * Exercises an engine data table and function-instance setup. The table's list of column ids must
 * match the width of its value array. A function instance needs a non-zero id and a table already
 * associated under the key it is given.
 */
using System;
using ixtador.mngsrv.impl;
using Xunit;

public class EngineFacadeTests
{
    const uint ParticleID = 1, Strength = 2;

    [Fact]
    public void DataTableHoldsOneColumnPerParameter()
    {
        using (var table = new DataTable(ParticleID, new[] { ParticleID, Strength }, new double[,] { { 10, 0.5 }, { 11, 0.7 } }))
        {
            Assert.Equal(0.7, table.Get(11, Strength));
        }
        // One id against a two-column array is refused, and the error names the "params" argument.
        var e = Assert.Throws<ArgumentOutOfRangeException>(() => new DataTable(ParticleID, new[] { ParticleID }, new double[2, 2]));
        Assert.Equal("params", e.ParamName);
    }

    [Fact]
    public void FunctionInstanceNeedsAnIdAndAnAssociatedTable()
    {
        Testing.Initialize();
        var context = new DeepContext();
        using (var table = new DataTable(ParticleID, new[] { ParticleID }, new double[,] { { 1 } }))
        {
            // An id of 0 fails first on "id". A non-zero id then fails on "tableId" until a table
            // has been associated with 5.
            Assert.Equal("id", Assert.Throws<ArgumentOutOfRangeException>(() => Testing.SetFunctionInstance(context, 5, 0)).ParamName);
            Assert.Equal("tableId", Assert.Throws<ArgumentOutOfRangeException>(() => Testing.SetFunctionInstance(context, 5, 1)).ParamName);

            Testing.AssociateTable(5, table);
            Testing.SetFunctionInstance(context, 5, 3);
            Assert.Equal(3u, context.ID);
        }
        Testing.Cleanup();
    }
}
