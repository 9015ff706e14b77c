/*
 * Runs a delegate up to maxTries times and stops at the first success. Each exception goes to the
 * optional afterException callback and is not rethrown, so the generic form returns default(T)
 * when every try fails.
 */
using System;
namespace Bentley.Connect.Advisor.Business
{
    public static class Retry
    {
        public static void Run(Action action, int maxTries, Action<Exception> afterException = null)
        {
            int tryCount = 0;
            // With maxTries of zero or less, the action never runs.
            while (tryCount < maxTries)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception e)
                {
                    if (afterException != null)
                    {
                        afterException(e);
                    }

                    ++tryCount;
                }
            }
        }

        public static T Run<T>(Func<T> func, int maxTries, Action<Exception> afterException = null)
        {
            T localResult = default(T);
            Run(() =>
            {
                localResult = func();
            }, maxTries, afterException);

            return localResult;
        }
    }
}
