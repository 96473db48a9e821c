/*
 * Tests the transaction factory end to end: application and transaction registration, application
 * start and end, transaction start and stop, and linking by correlators. Each test runs library
 * calls inside Agent.Lines, picks one captured agent line by call name with Agent.Line, and reads
 * single fields from it with Field. Other tests check that rule violations are caught before the
 * agent is called and that agent error codes come back to the caller. One test temporarily
 * replaces the static Arm40Common.nativeMethod with the fallback implementation and puts it back
 * afterwards. The last test checks that error codes are named and sent to a callback set on the
 * factory.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using IBM.arm40;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.transaction;
using Xunit;

namespace Arm40.Tests
{
    public class TransactionTests
    {
        private readonly IArmTransactionFactory factory = new Arm40TransactionFactory();

        /// <summary>
        /// A 16-byte ID used as both an application ID and a user ID. Agent lines show it as
        /// uppercase hex.
        /// </summary>
        private static readonly byte[] AppId = { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F };

        /// <summary>
        /// Matches a space, the name and '=', then either a quoted run or a run without spaces, and
        /// returns that value with any quotes kept. For example, in "rc=0 app_handle=5 handle=7
        /// tran=\"X\"", asking for handle gives 7 because the leading space rules out app_handle,
        /// and asking for tran gives "X" with its quotes. If nothing matches, the result is an
        /// empty string.
        /// </summary>
        internal static string Field(string line, string name)
        {
            return Regex.Match(line, " " + name + "=(\"[^\"]*\"|\\S+)").Groups[1].Value;
        }

        /// <summary>
        /// Builds a separate application definition named after the transaction with the suffix
        /// "App", plus an application with group "g" and instance "i". It returns the transaction
        /// unstarted and hands back the application so the test can end it or add more transactions
        /// to it.
        /// </summary>
        private IArmTransaction Transaction(string name, string[] contextNames, out IArmApplication app)
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition(name + "App", null, null);
            app = factory.newArmApplication(appDef, "g", "i", null);
            IArmIdentityPropertiesTransaction props = factory.newArmIdentityPropertiesTransaction(null, null, contextNames, null);
            return factory.newArmTransaction(app, factory.newArmTransactionDefinition(appDef, name, props, null));
        }

        [Fact]
        public void ApplicationDefinitionIsRegisteredWithItsIdentityAndDestroyed()
        {
            IArmApplicationDefinition def = null;
            string[] lines = Agent.Lines(() => def = factory.newArmApplicationDefinition("Shop",
                factory.newArmIdentityProperties(new[] { "host" }, new[] { "h1" }, new[] { "user", "region" }), factory.newArmID(AppId)));

            Assert.Equal(0, def.GetErrorCode());
            // The line lists name, id, charset, identity pairs and context names in this order.
            Assert.Contains("rc=0 name=\"Shop\" id=101112131415161718191A1B1C1D1E1F charset=1014 identity={\"host\"=\"h1\"} context_names={\"user\",\"region\"}",
                Agent.Line(lines, "arm_register_application"));
            Assert.Contains("rc=0 id=101112131415161718191A1B1C1D1E1F name=\"Shop\"", Agent.Line(Agent.Lines(() => def.destroy()), "arm_destroy_application"));
        }

        [Fact]
        public void ApplicationInstanceStartsUnderTheAgentsIdWithContextValuesAndEnds()
        {
            IArmApplication app = null;
            // Both the definition and the application are created inside the lambda, so the
            // register line and the start line are captured together.
            string[] lines = Agent.Lines(() => app = factory.newArmApplication(factory.newArmApplicationDefinition("Billing", null, null), "grp", "inst", new[] { "eu", "blue" }));

            string start = Agent.Line(lines, "arm_start_application");
            // No ID was passed, so the start line's app field is compared with whatever id the
            // register line shows.
            Assert.Equal(Field(Agent.Line(lines, "arm_register_application"), "id"), Field(start, "app"));
            Assert.Contains("rc=0", start);
            Assert.Contains("group=\"grp\" instance=\"inst\"", start);
            Assert.Contains("context={\"eu\",\"blue\"}", start);
            Assert.Equal("blue", app.getContextValue(1));
            // There are two context values, so index 2 is out of range. It returns null and sets
            // the error code checked on the next line.
            Assert.Null(app.getContextValue(2));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Application_context_value_index_out_of_bound, app.GetErrorCode());
            // Ending the application sends arm_stop_application with the handle from the start
            // line.
            Assert.Contains("rc=0 handle=" + Field(start, "handle"), Agent.Line(Agent.Lines(() => app.end()), "arm_stop_application"));
        }

        [Fact]
        public void TransactionDefinitionIsRegisteredWithIdentityContextNamesAndUri()
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition("Orders", null, null);
            IArmIdentityPropertiesTransaction props = factory.newArmIdentityPropertiesTransaction(new[] { "kind" }, new[] { "web" }, new[] { "customer" }, "/orders");
            IArmTransactionDefinition def = null;
            string line = Agent.Line(Agent.Lines(() => def = factory.newArmTransactionDefinition(appDef, "PlaceOrder", props, null)), "arm_register_transaction");

            Assert.Equal(0, def.GetErrorCode());
            Assert.Contains("rc=0", line);
            Assert.Contains("name=\"PlaceOrder\"", line);
            Assert.Contains("identity={\"kind\"=\"web\"} context_names={\"customer\"} uri=\"/orders\"", line);
        }

        [Fact]
        public void TransactionIsMeasuredFromStartToStop()
        {
            IArmApplication app;
            IArmTransaction t = Transaction("Measured", null, out app);
            string[] lines = Agent.Lines(() =>
            {
                t.start();
                Assert.Equal(ArmConstants.STATUS_INVALID, t.getStatus());
                // While the transaction is active, its correlator is 112 bytes long. After stop it
                // is empty, as checked at the end of this test.
                Assert.Equal(112, t.getCorrelator().getLength());
                // The 50 ms sleep sets the lower bound of 50,000,000 ns on response_ns. The 5 s
                // upper bound leaves room for a slow test run.
                Thread.Sleep(50);
                t.stop(ArmConstants.STATUS_ABORT);
            });

            Assert.Contains("rc=0", Agent.Line(lines, "arm_start_transaction"));
            string stop = Agent.Line(lines, "arm_stop_transaction");
            Assert.Contains("rc=0 handle=" + Field(Agent.Line(lines, "arm_start_transaction"), "handle") + " tran=\"Measured\" status=1", stop);
            Assert.InRange(long.Parse(Field(stop, "response_ns")), 50000000L, 5000000000L);
            Assert.Equal(ArmConstants.STATUS_ABORT, t.getStatus());
            Assert.Equal(0, t.getCorrelator().getLength());
        }

        [Fact]
        public void ChildStartedUnderParentsCorrelatorIsLinkedToIt()
        {
            IArmApplication app;
            IArmTransaction parent = Transaction("Parent", null, out app);
            IArmTransaction child = factory.newArmTransaction(app, factory.newArmTransactionDefinition(app.getDefinition(), "Child", null, null));
            string parentStart = Agent.Line(Agent.Lines(() => parent.start()), "arm_start_transaction");
            // Starting with the parent's correlator makes the child's parent field equal the
            // parent's current field. The origin is shared, and the child gets its own current
            // value.
            string childStart = Agent.Line(Agent.Lines(() => child.start(parent.getCorrelator())), "arm_start_transaction");

            Assert.Equal(Field(parentStart, "current"), Field(childStart, "parent"));
            Assert.Equal(Field(parentStart, "origin"), Field(childStart, "origin"));
            Assert.NotEqual(Field(parentStart, "current"), Field(childStart, "current"));
            Assert.Equal(parent.getCorrelator(), child.getParentCorrelator());

            IArmTransaction second = factory.newArmTransaction(app, child.getDefinition());
            byte[] shifted = new byte[3].Concat(parent.getCorrelator().getBytes()).ToArray();
            // The parent's correlator sits after three zero bytes, so the start(byte[], offset)
            // overload has to read from offset 3.
            string secondStart = Agent.Line(Agent.Lines(() => second.start(shifted, 3)), "arm_start_transaction");
            Assert.Equal(Field(parentStart, "current"), Field(secondStart, "parent"));
            Assert.Equal(Field(parentStart, "origin"), Field(secondStart, "origin"));
        }

        [Fact]
        public void ContextUriUserAndArrivalTimeReachTheAgentAtStart()
        {
            IArmApplication app;
            IArmTransaction t = Transaction("Contexts", new[] { "customer", "cart" }, out app);
            // Only the second context value is set. The unset first value appears as an empty
            // string in the start line.
            t.setContextValue(1, "cart-7");
            t.setContextURIValue("/checkout");
            t.setUser(factory.newArmUser("alice", factory.newArmID(AppId)));
            t.setTraceRequested(true);
            // setArrivalTime runs inside the capture, so its arm_get_arrival_time line can be
            // compared with the arrival field of the start line.
            string[] lines = Agent.Lines(() => { t.setArrivalTime(); t.start(); });

            string start = Agent.Line(lines, "arm_start_transaction");
            Assert.Contains("context={\"\",\"cart-7\"} uri=\"/checkout\" user=\"alice\" user_id=101112131415161718191A1B1C1D1E1F", start);
            Assert.Equal(Field(Agent.Line(lines, "arm_get_arrival_time"), "time"), Field(start, "arrival"));
            Assert.True(t.isTraceRequested());
            Assert.Equal("cart-7", t.getContextValue(1));
        }

        [Fact]
        public void StopHandsOnTheDiagnosticDetail()
        {
            IArmApplication app;
            IArmTransaction t = Transaction("Failing", null, out app);
            t.start();
            string stop = Agent.Line(Agent.Lines(() => t.stop(ArmConstants.STATUS_FAILED, "disk full")), "arm_stop_transaction");

            Assert.Contains("status=2", stop);
            Assert.Contains("diag=\"disk full\"", stop);
        }

        [Fact]
        public void TransactionRulesAreKeptBeforeTheAgentIsCalled()
        {
            IArmApplication app;
            // Rules is built with no context names, so setContextValue below cannot create the
            // context buffer.
            IArmTransaction t = Transaction("Rules", null, out app);
            IArmTransaction parent = factory.newArmTransaction(app, t.getDefinition());
            parent.start();
            // Only the start with a parent reaches the agent. The earlier calls fail on an
            // inactive transaction, and the second start fails on an active one, all without an
            // agent line, which is why exactly one line is captured.
            string[] lines = Agent.Lines(() =>
            {
                Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive, t.stop(ArmConstants.STATUS_GOOD));
                Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive, t.update());
                Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_tran_context_subbuffer_will_not_be_created, t.setContextValue(0, "x"));
                Assert.Equal(0, t.start(parent.getCorrelator()));
                Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_active, t.start());
            });
            Assert.Single(lines);
            Assert.Equal(parent.getCorrelator(), t.getParentCorrelator());

            // A null application is caught when the transaction is created, and start returns the
            // same code.
            IArmTransaction orphan = factory.newArmTransaction(null, t.getDefinition());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_Application_is_null, orphan.GetErrorCode());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_Application_is_null, orphan.start());
        }

        [Fact]
        public void AgentErrorsReachTheCaller()
        {
            IArmApplication app;
            IArmTransaction t = Transaction("Ended", null, out app);
            app.end();
            // The ended application makes the agent reject the start with -3. The transaction
            // stays inactive with the shared InvalidCorrelator, so stop fails on the library's own
            // check.
            Assert.Equal(-3, t.start());
            // The library has no message text for the agent's -3, so it returns
            // returnCodeNotFound.
            Assert.Equal(Arm40ErrorCodes.returnCodeNotFound, t.GetErrorMessage(t.GetErrorCode()));
            Assert.Same(Arm40Correlator.InvalidCorrelator, t.getCorrelator());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive, t.stop(ArmConstants.STATUS_GOOD));

            IArmApplicationDefinition gone = app.getDefinition();
            gone.destroy();
            // A destroyed application definition makes both a new transaction definition and a
            // second destroy fail with -2.
            Assert.Equal(-2, factory.newArmTransactionDefinition(gone, "Late", null, null).GetErrorCode());
            gone.destroy();
            Assert.Equal(-2, gone.GetErrorCode());
        }

        [Fact]
        public void CallsWithoutTheAgentReportItsLoadingFailure()
        {
            IArmApplication app;
            IArmTransaction stopped = Transaction("Unloaded", null, out app);
            IArmTransaction discarded = factory.newArmTransaction(app, stopped.getDefinition());
            // Both transactions are started while the real agent is in place, so that the calls
            // made after the swap reach the fallback.
            stopped.start();
            discarded.start();
            int failed = Arm40ErrorCodes.ARM40_MISC_Native_library_loading_failed;
            // the fallback that the library loads in place of an agent it cannot load
            Arm40NativeInterface agent = Arm40Common.nativeMethod;
            // nativeMethod is a static field, and the finally block restores it so that a failing
            // assertion cannot leave the fallback in place for later tests.
            Arm40Common.nativeMethod = new Arm40NonNativeImplementation();
            try
            {
                Assert.Equal(failed, stopped.setArrivalTime());
                Assert.Equal(failed, stopped.stop(ArmConstants.STATUS_GOOD));
                // reset gives no return code here, so the failure is read from the error code it
                // records.
                discarded.reset();
                Assert.Equal(failed, discarded.GetErrorCode());
                // The fallback's armGetErrorMessage returns the loading failure as well, instead
                // of a message.
                Assert.Equal(failed, Arm40Common.nativeMethod.armGetErrorMessage(0, 0, new sbyte[Arm40Control.ERROR_MESSAGE_MAX_CHAR]));
            }
            finally
            {
                Arm40Common.nativeMethod = agent;
            }
        }

        [Fact]
        public void NativeCallsThatThrowAreReportedAsFailed()
        {
            IArmApplication app;
            // The casts expose InternalHandle and InternalID, which the direct native calls below
            // need.
            Arm40Transaction t = (Arm40Transaction)Transaction("Throwing", null, out app);
            Arm40NativeImplementation native = new Arm40NativeImplementation();
            // output buffers shorter than the agent's ID and correlator
            Assert.Equal(Arm40ErrorCodes.ARM40_MISC_Native_call_failed, native.armRegisterApplication("Short", null, 0, new object[] { null, 106 }, new byte[8]));
            long handle = 0;
            // The 16-byte correlator buffer is shorter than the 112-byte correlator, so the call
            // is expected to fail with ARM40_MISC_Native_call_failed.
            Assert.Equal(Arm40ErrorCodes.ARM40_MISC_Native_call_failed, native.armStartTransaction(((Arm40Application)app).InternalHandle,
                ((Arm40TransactionDefinition)t.getDefinition()).InternalID, null, 0, 0, new object[] { null, null, 0L, null, null }, new byte[16], ref handle));
        }

        [Fact]
        public void IdentityPropertiesAnswerAndReportTheirErrors()
        {
            IArmIdentityProperties props = factory.newArmIdentityProperties(new[] { "a", "b" }, new[] { "1", "2" }, new[] { "c" });
            Assert.Equal("b", props.getIdentityName(1));
            Assert.Equal("2", props.getIdentityValue(1));
            Assert.Equal("c", props.getContextName(0));
            // Every out-of-range lookup returns null and records an error code specific to the
            // array involved. The code is read right after each call, because the next lookup
            // replaces it.
            Assert.Null(props.getIdentityName(2));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_name_index_out_of_bound, props.GetErrorCode());
            Assert.Null(props.getIdentityValue(-1));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_index_out_of_bound, props.GetErrorCode());
            Assert.Null(props.getContextName(1));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40IdentityProperties_context_name_index_out_of_bound, props.GetErrorCode());
            IArmIdentityProperties longValue = factory.newArmIdentityProperties(new[] { "long" }, new[] { new string('v', 256) }, null);
            // A 256-character value is cut down to PROPERTY_VALUE_MAX_LENGTH.
            Assert.Equal(ArmConstants.PROPERTY_VALUE_MAX_LENGTH, longValue.getIdentityValue(0).Length);

            IArmIdentityProperties empty = factory.newArmIdentityProperties(null, null, null);
            Assert.Null(empty.getContextName(0));
            // When the context name array is null, the lookup reports the null array rather than
            // an index error.
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40IdentityProperties_context_name_array_is_null, empty.GetErrorCode());

            // Two names with one value are rejected when the object is built. A definition built
            // from it sends nothing to the agent and has no name.
            IArmIdentityProperties broken = factory.newArmIdentityProperties(new[] { "a", "b" }, new[] { "1" }, null);
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40IdentityProperties_name_and_value_array_mismatch, broken.GetErrorCode());
            IArmApplicationDefinition def = null;
            Assert.Empty(Agent.Lines(() => def = factory.newArmApplicationDefinition("Broken", broken, null)));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40ApplicationDefinition_IdentityProperties_is_invalid, def.GetErrorCode());
            Assert.Null(def.getName());

            // Values without names make the transaction properties invalid. The URI is then
            // unavailable, and a transaction definition built from them fails.
            IArmIdentityPropertiesTransaction brokenTran = factory.newArmIdentityPropertiesTransaction(null, new[] { "1" }, null, "/u");
            Assert.Null(brokenTran.getURIValue());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40TransactionDefinition_IdentityProperties_is_invalid,
                factory.newArmTransactionDefinition(factory.newArmApplicationDefinition("Sound", null, null), "T", brokenTran, null).GetErrorCode());
        }

        /// <summary>
        /// Appends interfaceName.methodName=code; for each call, reading the source's error code at
        /// the moment the callback runs.
        /// </summary>
        private class Callback : IArmErrorCallback
        {
            public string Calls = "";

            public void errorCodeSet(IArmInterface source, string interfaceName, string methodName)
            {
                Calls += interfaceName + "." + methodName + "=" + source.GetErrorCode() + ";";
            }
        }

        [Fact]
        public void ErrorsAreNamedAndReportedToTheFactorysCallback()
        {
            Callback callback = new Callback();
            Assert.True(factory.SetErrorCallback(callback));
            IArmApplication app = factory.newArmApplication(factory.newArmApplicationDefinition("Called", null, null), "g", "i", new[] { "x" });
            // Creating the definition and the application succeeds, so nothing is reported.
            Assert.Equal("", callback.Calls);

            app.getContextValue(3);
            int code = Arm40ErrorCodes.ARM40_Arm40Application_context_value_index_out_of_bound;
            // The callback names the public interface, IBM.arm40.transaction.ArmApplication, and
            // not the concrete class.
            Assert.Equal("IBM.arm40.transaction.ArmApplication.getContextValue=" + code + ";", callback.Calls);
            Assert.Equal("ARM40 Arm40Application context value index out of bound", app.GetErrorMessage(app.GetErrorCode()));

            factory.newArmApplication(null, "g", "i", null);
            // EndsWith is needed because Calls still holds the getContextValue entry from above.
            // The factory itself reports the null definition under its own interface name.
            Assert.EndsWith("IBM.arm40.transaction.ArmTransactionFactory.newArmApplication=" + Arm40ErrorCodes.ARM40_Arm40Application_ApplicationDefinition_is_null + ";", callback.Calls);
        }
    }
}
