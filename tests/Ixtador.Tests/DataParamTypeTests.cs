using System.Reflection;
using Ixtador;
using Xunit;

public class DataParamTypeTests
{
    public DataParamTypeTests()
    {
        // The host starts with its engine loaded; the quantity ids come from there.
        Assembly.Load("std");
    }

    [Fact]
    public void QuantityIdIsLookedUpByItsKey()
    {
        var byName = new DataParamType("GridRowId");

        Assert.Equal(DataParamType.eGridRowId, byName);
        Assert.NotEqual(0u, byName.ID);
        Assert.NotEqual(DataParamType.eGridColumnId, byName);
        // The key, not the field name, identifies the quantity.
        Assert.Equal(DataParamType.eDirectionalSeismicForceX, new DataParamType("DirectionalSeismicForce"));
    }
}
