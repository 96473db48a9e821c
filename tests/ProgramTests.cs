using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Arm40.Tests
{
    // Arm4NetTest run as its users start it, on the sample topology that ships beside it.
    public class ProgramTests
    {
        private static string Run(string log, params string[] args)
        {
            // DOTNET_HOST_PATH, when set, names the host running the tests, so the child uses the
            // same runtime; otherwise dotnet is looked up on the path.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Arm4NetTest.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.Environment["ARM4_STUB_LOG"] = log;
            using (Process program = Process.Start(start))
            {
                // With stdin closed at once, any read of input by the program sees end of stream
                // rather than waiting.
                program.StandardInput.Close();
                // Output is read to the end before waiting, so a full pipe cannot stall the child
                // while the test waits for it to exit.
                string output = program.StandardOutput.ReadToEnd();
                Assert.True(program.WaitForExit(60000));
                Assert.Equal(0, program.ExitCode);
                return output;
            }
        }

        [Fact]
        public void SampleTopologyIsRegisteredAndRunAgainstTheAgent()
        {
            // Each run gets its own temporary log, apart from the one the Agent helper uses.
            string log = Path.GetTempFileName();
            string output = Run(log, "-f", Path.Combine(AppContext.BaseDirectory, "topology.xml"));
            string[] lines = File.ReadAllLines(log);
            File.Delete(log);
            // line asserts exactly one successful call that contains the text and returns that
            // line for further checks.
            Func<string, string, string> line = (call, text) => Assert.Single(lines, l => l.StartsWith(call + " rc=0") && l.Contains(text));

            Assert.Contains("Executed 2 Edge transactions", output);
            // the program keeps properties in a Hashtable, so their order changes from run to run
            string application = line("arm_register_application", "name=\"WebShop\" id=0102030405060708090A0B0C0D0E0F10 charset=1014 identity={");
            Assert.Contains("\"Host\"=\"web1\"", application);
            Assert.Contains("\"Version\"=\"2.1\"", application);
            line("arm_register_metric", "name=\"Load\"");
            line("arm_start_application", "group=\"frontend\" instance=\"web1-a\"");
            Assert.Contains("bindings={0:Items=", line("arm_register_transaction", "name=\"PlaceOrder\""));

            // Checkout starts twice, and only the second start carries the cart context and the
            // URI.
            string[] checkout = lines.Where(l => l.StartsWith("arm_start_transaction rc=0") && l.Contains("tran=\"Checkout\" id=A1A2A3A4A5A6A7A8A9AAABACADAEAFB0")).ToArray();
            Assert.Equal(2, checkout.Length);
            Assert.Contains("context={\"cart-42\"} uri=\"/checkout\"", checkout[1]);
            string charge = line("arm_start_transaction", "tran=\"ChargeCard\"");
            // ChargeCard's parent field equals the current field of the second Checkout start, so
            // it ran as that start's child.
            Assert.Equal(TransactionTests.Field(checkout[1], "current"), TransactionTests.Field(charge, "parent"));
            Assert.Contains("response_ns=", line("arm_stop_transaction", "tran=\"ChargeCard\" status=0"));

            Assert.Contains("context={\"p-7\"} uri=\"/partner\"", line("arm_report_transaction", "tran=\"PartnerCall\" id=41524D54"));
            // The string metric is in slot 6, after the numeric slots 0 to 2.
            Assert.Contains("metrics={0:Items=3,1:Load=0.75,2:Bytes=4096,6:Outcome=\"shipped\"}", line("arm_start_transaction", "tran=\"PlaceOrder\""));
            // BrowseCancelled is discarded, and no stop line is logged for it.
            line("arm_discard_transaction", "tran=\"BrowseCancelled\"");
            Assert.DoesNotContain(lines, l => l.StartsWith("arm_stop_transaction") && l.Contains("BrowseCancelled"));
            line("arm_stop_transaction", "tran=\"Search\" status=2");
            line("arm_stop_application", "instance=\"web1-a\"");
            line("arm_destroy_application", "name=\"WebShop\"");
        }

        [Fact]
        public void TopologyWithoutOptionalIdsAndWithCommentsIsRunWhole()
        {
            string topology = Path.GetTempFileName(), log = Path.GetTempFileName();
            // This topology has no application ID, a comment among the instance's children, one
            // metric with an ID in lowercase hex and one metric without an ID.
            File.WriteAllText(topology, "<TOPOLOGY><ARMAPPLICATIONDEFINITION NAME=\"NoId\"><METRICGROUP NAME=\"G\">"
                + "<METRIC NAME=\"First\" TYPE=\"COUNTER32\" VALUE=\"1\" ARMID=\"abcdef0123456789abcdef0123456789\"/><METRIC NAME=\"Second\" TYPE=\"COUNTER32\" VALUE=\"2\"/>"
                + "</METRICGROUP><ARMAPPLICATIONINSTANCE NAME=\"i\" GROUP=\"g\"><!-- note -->"
                + "<TRANSACTION NAME=\"T\" METRICGROUP=\"G\" URI=\"\" COUNT=\"1\" TREECOUNT=\"0\" DURATION=\"1\"/></ARMAPPLICATIONINSTANCE></ARMAPPLICATIONDEFINITION></TOPOLOGY>");
            string output = Run(log, "-f", topology, "-nat");
            string[] lines = File.ReadAllLines(log);
            File.Delete(log);
            File.Delete(topology);

            Assert.Single(lines, l => l.StartsWith("arm_register_application rc=0 name=\"NoId\""));
            string second = Assert.Single(lines, l => l.StartsWith("arm_register_metric rc=0") && l.Contains("name=\"Second\""));
            // The metric without ARMID is given an ID other than First's, and First's lowercase
            // hex is logged in uppercase.
            Assert.NotEqual("ABCDEF0123456789ABCDEF0123456789", TransactionTests.Field(second, "id"));
            Assert.Contains("id=ABCDEF0123456789ABCDEF0123456789", Assert.Single(lines, l => l.StartsWith("arm_register_metric rc=0") && l.Contains("name=\"First\"")));
            // URI="" is logged as uri=null, and both metrics are sent at start in slots 0 and 1.
            Assert.Contains("uri=null metrics={0:First=1,1:Second=2}", Assert.Single(lines, l => l.StartsWith("arm_start_transaction rc=0") && l.Contains("tran=\"T\"")));
            // -nat times in whole milliseconds, 10000 ticks each
            Assert.Equal(0, long.Parse(Regex.Match(output, @"Executed 1 Edge transactions for \[(\d+)\]").Groups[1].Value) % 10000);
        }

        [Fact]
        public void WithoutArgumentsTheUsageIsPrinted()
        {
            // With an empty log path and no arguments, the output opens with the usage line.
            Assert.StartsWith("-f <filename>", Run(""));
        }
    }
}
