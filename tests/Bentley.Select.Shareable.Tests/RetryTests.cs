/*
 * Pins down Retry.Do with a zero delay: it calls a throwing function again until it returns, gives
 * up after the retry count and rethrows the first call's exception, rethrows at once any exception
 * not of the given type, and in its success-value form stops when that value comes back.
 */
using System;
using System.IO;
using Xunit;

public class RetryTests
{
    [Fact]
    public void Do_RetriesUntilTheActionSucceeds()
    {
        int calls = 0;
        int result = Retry.Do(() => { if (++calls < 3) throw new IOException("busy"); return 42; }, TimeSpan.Zero);

        Assert.Equal(42, result);
        Assert.Equal(3, calls);
    }

    [Fact]
    public void Do_GivesUpAfterRetryCountWithTheFirstException()
    {
        int calls = 0;
        var ex = Assert.Throws<IOException>(() => Retry.Do(() => { throw new IOException("try " + ++calls); }, TimeSpan.Zero, 2));

        Assert.Equal("try 1", ex.Message);
        // A retry count of 2 means the first call plus two retries, three calls in all.
        Assert.Equal(3, calls);
    }

    [Fact]
    public void Do_WithExceptionType_RethrowsOtherExceptionsAtOnce()
    {
        int calls = 0;
        Assert.Throws<InvalidOperationException>(() => Retry.Do<int, IOException>(() => { calls++; throw new InvalidOperationException(); }, TimeSpan.Zero));

        Assert.Equal(1, calls);
    }

    [Fact]
    public void Do_WithSuccessValue_StopsOnceTheValueComesBack()
    {
        int calls = 0;
        bool done = Retry.Do(() => ++calls == 2, true, TimeSpan.Zero, 5);

        Assert.True(done);
        Assert.Equal(2, calls);
    }
}
