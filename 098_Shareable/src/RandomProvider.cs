/*
 * Gives each thread its own Random, seeded from a shared tick-count counter that is bumped
 * atomically so threads get distinct seeds.
 */
using System;
using System.Threading;

public static class RandomProvider
{
    [ThreadStatic] private static Random _random;
    private static int _seed = Environment.TickCount;

    /// <summary>
    /// A thread safe random class
    /// </summary>
    public static Random GetThreadRandom()
    {
        return _random ?? (_random = new Random(Interlocked.Increment(ref _seed)));
    }

}
