/*
 * Exercises the transaction-report side of the library, where a transaction measured outside the
 * library is reported to the agent afterwards. The first test builds a report whose parent
 * correlator comes from a started transaction and generates a correlator for it. It then sends it
 * through both report overloads and compares key=value fields across the captured agent lines,
 * using TransactionTests.Field. The second test ends the application first and checks that the
 * agent's error code reaches the report. The third starts a remote application from a system
 * address and reports through it.
 */
using System.Text;
using IBM.arm40.transaction;
using IBM.arm40.tranreport;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.tranreport;
using Xunit;

namespace Arm40.Tests
{
    public class TranReportTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh factories.
        /// </summary>
        private readonly IArmTransactionFactory factory = new Arm40TransactionFactory();

        private readonly IArmTranReportFactory reportFactory = new Arm40TranReportFactory();

        [Fact]
        public void TransactionMeasuredElsewhereIsReported()
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition("Gateway", null, null);
            IArmApplication app = factory.newArmApplication(appDef, "g", "i", null);
            IArmTransactionDefinition def = factory.newArmTransactionDefinition(appDef, "Forward",
                factory.newArmIdentityPropertiesTransaction(null, null, new[] { "route" }, null), null);
            // The caller is started only so that its correlator is filled in and can serve as the
            // parent of the report.
            IArmTransaction caller = factory.newArmTransaction(app, factory.newArmTransactionDefinition(appDef, "Caller", null, null));
            caller.start();
            IArmTranReport report = reportFactory.newArmTranReport(app, def);
            report.setContextValue(0, "north");
            Assert.Equal(0, report.setContextURIValue("/forward"));
            report.setTraceRequested(true);
            // the parent's correlator read at an offset from a buffer larger than a correlator
            byte[] buffer = new byte[1024];
            // Copying at offset 3 means the correlator has to be read from that offset rather than
            // from index 0.
            caller.getCorrelator().getBytes().CopyTo(buffer, 3);
            report.setParentCorrelator(factory.newArmCorrelator(buffer, 3));
            IArmCorrelator corr = null;
            // The lambda assigns corr, so the generated correlator is still available after
            // Agent.Lines has returned the captured lines.
            string generate = Agent.Line(Agent.Lines(() => corr = report.generateCorrelator()), "arm_generate_correlator");

            Assert.Contains("rc=0", generate);
            // This is the flags value expected once trace has been requested, which also matches
            // the isApplicationTrace check below.
            Assert.Contains("flags=1", generate);
            Assert.Contains("context={\"north\"} uri=\"/forward\"", generate);
            // Stopping the caller here yields its handle from the stop line, and the generate line
            // must name that same handle as parent.
            Assert.Equal(TransactionTests.Field(Agent.Line(Agent.Lines(() => caller.stop(0)), "arm_stop_transaction"), "handle"), TransactionTests.Field(generate, "parent"));
            Assert.True(corr.isApplicationTrace());

            // With the two-argument overload no stop time is given, and the line shows stop_ms=-1.
            string reported = Agent.Line(Agent.Lines(() => report.report(ArmConstants.STATUS_GOOD, 2500000L)), "arm_report_transaction");
            Assert.Contains("tran=\"Forward\"", reported);
            Assert.Equal(TransactionTests.Field(generate, "parent"), TransactionTests.Field(reported, "parent"));
            Assert.Contains("status=0 response_ns=2500000 stop_ms=-1", reported);
            // The current correlator is the same in both lines, so report reuses the correlator
            // generated above instead of making a new one.
            Assert.Equal(TransactionTests.Field(generate, "current"), TransactionTests.Field(reported, "current"));
            Assert.Contains("context={\"north\"} uri=\"/forward\"", reported);
            Assert.Equal(2500000L, report.getResponseTime());

            // This four-argument overload carries an explicit stop time in milliseconds and a
            // diagnostic text, and both appear in the line.
            reported = Agent.Line(Agent.Lines(() => report.report(ArmConstants.STATUS_FAILED, 700L, 1700000000000L, "timeout")), "arm_report_transaction");
            Assert.Contains("status=2 response_ns=700 stop_ms=1700000000000", reported);
            // This second report is expected to name no parent, even though a parent correlator
            // was set before the first report.
            Assert.Contains("parent=none", reported);
            Assert.Contains("diag=\"timeout\"", reported);
            Assert.Equal(ArmConstants.STATUS_FAILED, report.getStatus());
        }

        [Fact]
        public void AgentErrorsReachTheReporter()
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition("Closed", null, null);
            IArmApplication app = factory.newArmApplication(appDef, "g", "i", null);
            IArmTranReport report = reportFactory.newArmTranReport(app, factory.newArmTransactionDefinition(appDef, "Late", null, null));
            // After the application has ended, the agent rejects every later call, and -3 is the
            // code this test expects back.
            app.end();

            Assert.Null(report.generateCorrelator());
            Assert.Equal(-3, report.GetErrorCode());
            // report returns the agent's code and also keeps it as the object's error code.
            Assert.Equal(-3, report.report(ArmConstants.STATUS_GOOD, 10L));
            Assert.Equal(-3, report.GetErrorCode());
        }

        [Fact]
        public void RemoteApplicationCarriesItsSystemAddress()
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition("Mainframe", null, null);
            byte[] address = { 0, 0, 10, 1, 2, 3, 0x1F, 0x90 };
            // Offset 2 skips the two leading zero bytes, so the stored address is the six bytes
            // that follow, as the next assertion shows.
            IArmSystemAddress systemAddress = reportFactory.newArmSystemAddress(IArmSystemAddressConstans.FORMAT_IPV4PORT, address, 2, factory.newArmID(new byte[] { 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9 }));
            Assert.Equal(new byte[] { 10, 1, 2, 3, 0x1F, 0x90 }, systemAddress.getAddress());
            IArmApplicationRemote remote = null;
            string start = Agent.Line(Agent.Lines(() => remote = reportFactory.newArmApplicationRemote(appDef, "cics", "region1", new[] { "prod" }, systemAddress)), "arm_start_application");

            Assert.Contains("rc=0", start);
            Assert.Contains("instance=\"region1\"", start);
            // The address and the system ID are written in the line as uppercase hex.
            Assert.Contains("context={\"prod\"} system_address_format=2 system_address=0A0102031F90 system_id=09090909090909090909090909090909", start);
            Assert.Same(systemAddress, remote.getSystemAddress());

            IArmTranReport report = reportFactory.newArmTranReport(remote, factory.newArmTransactionDefinition(appDef, "Remote", null, null));
            string reported = Agent.Line(Agent.Lines(() => report.report(ArmConstants.STATUS_GOOD, 10L)), "arm_report_transaction");
            // The report is tied to the remote application, so its app_handle is the handle from
            // the remote's start line.
            Assert.Contains("rc=0 app_handle=" + TransactionTests.Field(start, "handle"), reported);
        }
    }
}
