/*
 * Extension helpers for the service host: one runs an action on each element of a sequence, and
 * the other gets a WCF callback channel of a given type without throwing when the cast fails.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.Connect.Client.Service.Server.V2
{
    public static class ServerLinqExtensions
    {
        public static void ForEach(this IEnumerable<object> source, Action<object> act)
        {
            foreach (var element in source)
                act(element);
        }

        public static bool TryGetCallbackChannel<T>(this OperationContext context, out object callbackChannel)
        {
            try
            {
                callbackChannel = context.GetCallbackChannel<T>();
                return true;
            }
            catch(InvalidCastException)
            {
                // A failed cast gives false and a null channel, while any other exception from
                // GetCallbackChannel still propagates to the caller.
                callbackChannel = null;
                return false;
            }
        }
    }
}
