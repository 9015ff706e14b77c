using System.Collections.Generic;
using Bentley.ECSystem.Extensibility;
using Bentley.ModelingFramework.MicrostationTools;
using Xunit;

namespace Bentley.ModelingFramework.MicrostationTools.Tests
{
    /// <summary>The host event relay: a new design file event triggered as the relay does (Trigger(false)) reaches
    /// the hooks of the "MicrostationEvents" application under its own event code.</summary>
    public class EventRelayTests
    {
        private sealed class DesignFileOpened : NewDesignFileEvent
        {
            public DesignFileOpened(string fileName, WhenCode when) : base(fileName, when) { }
        }

        private sealed class Listener : IEventHookHandler
        {
            public readonly List<(int Code, object Args)> Received = new List<(int, object)>();
            public bool Throws;
            public string[] ApplicationTypes { get { return new[] { "MicrostationEvents" }; } }

            public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
                Received.Add((hookCode, args));
                if (Throws)
                    throw new System.InvalidOperationException("listener failed");
                return true;
            }
        }

        [Fact]
        public void NewDesignFileEventReachesEveryListenerEvenWhenOneFails()
        {
            Listener failing = new Listener { Throws = true };
            Listener listener = new Listener();
            EventHookManager.RegisterEventHook(failing);
            EventHookManager.RegisterEventHook(listener);
            try
            {
                new DesignFileOpened("/tmp/a.dgn", WhenCode.Before).Trigger(false);
                new DesignFileOpened("/tmp/a.dgn", WhenCode.After).Trigger(false);
            }
            finally
            {
                EventHookManager.UnregisterEventHook(failing);
                EventHookManager.UnregisterEventHook(listener);
            }

            Assert.Equal(2, failing.Received.Count);
            Assert.Equal(2, listener.Received.Count);
            Assert.All(listener.Received, r => Assert.Equal(1, r.Code));
            NewDesignFileEvent before = Assert.IsAssignableFrom<NewDesignFileEvent>(listener.Received[0].Args);
            NewDesignFileEvent after = Assert.IsAssignableFrom<NewDesignFileEvent>(listener.Received[1].Args);
            Assert.Equal(WhenCode.Before, before.When);
            Assert.Equal(WhenCode.After, after.When);
            Assert.Equal("/tmp/a.dgn", after.FileName);
        }

        [Fact]
        public void ListenerFailureIsPassedOnWhenTheTriggerAsksForIt()
        {
            Listener failing = new Listener { Throws = true };
            EventHookManager.RegisterEventHook(failing);
            try
            {
                Assert.Throws<System.InvalidOperationException>(() => new DesignFileOpened("", WhenCode.After).Trigger(true));
            }
            finally
            {
                EventHookManager.UnregisterEventHook(failing);
            }
        }
    }
}
