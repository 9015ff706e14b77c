using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.IO;
using System.Reflection;
using Xunit;

namespace Bentley.Licensing.IMSLoginClient.Tests
{
    /// <summary>
    /// The login program's EULA gate: the signed-in user's token is handed to the licensing service only when the
    /// agreement service says the EULA is accepted (MainWindowViewModel.OnInternalLogonProcedure), and accepting asks
    /// that service with a token delegated from the sign-in. Run in an application domain whose configuration is this
    /// assembly's App.config.
    /// </summary>
    public class EulaGate : MarshalByRefObject
    {
        private static readonly Type s_eulaManager = Assembly.Load("Bentley.Licensing.IMSLoginClient").GetType("Bentley.Licensing.IMSLoginClient.EulaManager");

        /// <summary>A sign-in token that ended yesterday.</summary>
        private sealed class EndedToken : SecurityToken
        {
            public override string Id => "ended";
            public override ReadOnlyCollection<SecurityKey> SecurityKeys => new ReadOnlyCollection<SecurityKey>(new SecurityKey[0]);
            public override DateTime ValidFrom => DateTime.UtcNow.AddDays(-2);
            public override DateTime ValidTo => DateTime.UtcNow.AddDays(-1);
        }

        /// <summary>Calls a step of the gate; gives its answer, or the failure it ends with.</summary>
        public string Call(string step, bool endedToken)
        {
            MethodInfo method = s_eulaManager.GetMethod(step, BindingFlags.Public | BindingFlags.Static);
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { endedToken ? new EndedToken() : null };
            try
            {
                return Convert.ToString(method.Invoke(null, args));
            }
            catch (TargetInvocationException e)
            {
                return "failed: " + e.InnerException.Message;
            }
        }
    }

    public sealed class EulaGateFixture
    {
        public EulaGate Gate { get; }

        public EulaGateFixture()
        {
            Assembly tests = typeof(EulaGate).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            Gate = (EulaGate)AppDomain.CreateDomain("login", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(EulaGate).FullName);
        }
    }

    public class EulaGateTests : IClassFixture<EulaGateFixture>
    {
        private readonly EulaGate m_gate;

        public EulaGateTests(EulaGateFixture fixture)
        {
            m_gate = fixture.Gate;
        }

        // Without a sign-in, or with one that has ended, the EULA counts as not accepted, so no credentials go to the
        // licensing service.
        [Fact]
        public void EulaIsNotAcceptedWithoutAValidSignIn()
        {
            Assert.Equal("False", m_gate.Call("HasAcceptedEULA", false));
            Assert.Equal("False", m_gate.Call("HasAcceptedEULA", true));
        }

        // Reading the EULA and accepting it need a token delegated from a valid sign-in: with an ended one both fail
        // (the accept runs with the token the read kept), and nothing is accepted.
        [Fact]
        public void ReadingOrAcceptingTheEulaFailsWithAnEndedSignIn()
        {
            Assert.Equal("failed: Could not Get Client", m_gate.Call("EULAText", true));
            Assert.Equal("failed: Could not Get Client", m_gate.Call("AcceptEULA", false));
        }
    }
}
