using IBM.arm40;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Xunit;

namespace Arm40.Tests
{
    public class MetricTests
    {
        private readonly IArmTransactionFactory factory = new Arm40TransactionFactory();

        private readonly IArmMetricFactory metricFactory = new Arm40MetricFactory();

        /// <summary>
        /// Shared by every definition and application in these tests.
        /// </summary>
        private readonly IArmApplicationDefinition appDef;

        private readonly IArmMetricCounter32Definition requestsDef;

        private readonly IArmMetricString32Definition labelDef;

        private readonly IArmMetricGaugeFloat32Definition loadDef;

        private readonly IArmMetricGroupDefinition groupDef;

        private readonly IArmMetricCounter32 requests;

        private readonly IArmMetricString32 label;

        private readonly IArmMetricGaugeFloat32 load;

        /// <summary>
        /// Values set on requests, label and load in one test never reach another, since each test
        /// builds these fields anew.
        /// </summary>
        public MetricTests()
        {
            appDef = factory.newArmApplicationDefinition("Metrics", null, null);
            requestsDef = metricFactory.newArmMetricCounter32Definition(appDef, "requests", "count", IArmMetricDefinitionConstants.METRIC_USE_GENERAL, null);
            labelDef = metricFactory.newArmMetricString32Definition(appDef, "label", null, IArmMetricDefinitionConstants.METRIC_USE_GENERAL, null);
            // load uses the transaction-size usage while the other two use the general one, so the
            // usage differs within one group.
            loadDef = metricFactory.newArmMetricGaugeFloat32Definition(appDef, "load", "%", IArmMetricDefinitionConstants.METRIC_USE_TRAN_SIZE, null);
            // labelDef is passed first but ends in slot 6: [label, requests, load] becomes slot 1
            // requests, slot 2 load, slot 6 label, with slot 0 left empty.
            groupDef = metricFactory.newArmMetricGroupDefinition(new IArmMetricDefinition[] { labelDef, requestsDef, loadDef });
            requests = metricFactory.newArmMetricCounter32(requestsDef);
            label = metricFactory.newArmMetricString32(labelDef);
            load = metricFactory.newArmMetricGaugeFloat32(loadDef);
        }

        private IArmMetricGroup Group()
        {
            // The metrics follow the order of the definitions, so each lands in the slot its
            // definition took.
            return metricFactory.newArmMetricGroup(groupDef, new IArmMetric[] { label, requests, load });
        }

        [Fact]
        public void EachMetricKindIsRegisteredAndKeepsItsValue()
        {
            string[] lines = Agent.Lines(() =>
            {
                // Each kind gets its own definition with usage 0, except n64 whose usage is 2, so
                // its log line can be told apart.
                IArmMetricCounter32 c32 = metricFactory.newArmMetricCounter32(metricFactory.newArmMetricCounter32Definition(appDef, "c32", "u", 0, null));
                IArmMetricCounter64 c64 = metricFactory.newArmMetricCounter64(metricFactory.newArmMetricCounter64Definition(appDef, "c64", "u", 0, null));
                IArmMetricCounterFloat32 cf = metricFactory.newArmMetricCounterFloat32(metricFactory.newArmMetricCounterFloat32Definition(appDef, "cf", "u", 0, null));
                IArmMetricGauge32 g32 = metricFactory.newArmMetricGauge32(metricFactory.newArmMetricGauge32Definition(appDef, "g32", "u", 0, null));
                IArmMetricGauge64 g64 = metricFactory.newArmMetricGauge64(metricFactory.newArmMetricGauge64Definition(appDef, "g64", "u", 0, null));
                IArmMetricGaugeFloat32 gf = metricFactory.newArmMetricGaugeFloat32(metricFactory.newArmMetricGaugeFloat32Definition(appDef, "gf", "u", 0, null));
                IArmMetricNumericId32 n32 = metricFactory.newArmMetricNumericId32(metricFactory.newArmMetricNumericId32Definition(appDef, "n32", "u", 0, null));
                IArmMetricNumericId64 n64 = metricFactory.newArmMetricNumericId64(metricFactory.newArmMetricNumericId64Definition(appDef, "n64", "u", 2, null));
                // s32 is the only metric given an ID, so its registration line is the one that
                // carries an id field.
                IArmMetricString32 s32 = metricFactory.newArmMetricString32(metricFactory.newArmMetricString32Definition(appDef, "s32", "u", 0, factory.newArmID(new byte[16])));
                // c64 is set to 1L << 40, above 32 bits, so reading it back shows that the 64-bit
                // path keeps the high bits.
                c32.set(1); c64.set(1L << 40); cf.set(0.5f); g32.set(-4); g64.set(-5L); gf.set(6.25f); n32.set(7); n64.set(8L); s32.set("nine");
                Assert.Equal(1, c32.get()); Assert.Equal(1L << 40, c64.get()); Assert.Equal(0.5f, cf.get()); Assert.Equal(-4, g32.get());
                Assert.Equal(-5L, g64.get()); Assert.Equal(6.25f, gf.get()); Assert.Equal(7, n32.get()); Assert.Equal(8L, n64.get()); Assert.Equal("nine", s32.get());
                // A 33-character string is refused with the too-long code, and the earlier value
                // "nine" stays in place.
                Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricString_string_too_long, s32.set(new string('x', 33)));
                Assert.Equal("nine", s32.get());
                Assert.Equal("u", s32.getDefinition().getUnits());
            });

            // The constructor's three registrations happen before Lines starts counting, so only
            // the nine made inside the action are found.
            string[] registered = System.Array.FindAll(lines, l => l.StartsWith("arm_register_metric rc=0"));
            Assert.Equal(9, registered.Length);
            // The log gives format and usage as numbers, and the test pins them for cf, n64 and
            // s32.
            Assert.Contains(registered, l => l.Contains("name=\"cf\"") && l.Contains("format=3 usage=0"));
            Assert.Contains(registered, l => l.Contains("name=\"n64\"") && l.Contains("format=8 usage=2"));
            Assert.Contains(registered, l => l.Contains("name=\"s32\" id=00000000000000000000000000000000 format=10"));
        }

        [Fact]
        public void GroupPutsTheString32InTheLastSlotAndChecksIndexes()
        {
            // Slot 6 holds label although it was passed first. Slot 7 is past the end, so the call
            // returns null and leaves the index error on the definition.
            Assert.Same(labelDef, groupDef.getMetricDefinition(6));
            Assert.Same(requestsDef, groupDef.getMetricDefinition(1));
            Assert.Null(groupDef.getMetricDefinition(7));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroupDefinition_definition_index_out_of_bound, groupDef.GetErrorCode());

            IArmMetricGroup group = Group();
            Assert.Same(label, group.getMetric(6));
            Assert.Same(requests, group.getMetric(1));
            // Slot 6 is filled and valid, while slot 3 was never filled.
            Assert.True(group.isMetricValid(6));
            Assert.False(group.isMetricValid(3));
            // Clearing the valid flag on slot 1 returns 0 and the change sticks.
            Assert.Equal(0, group.setMetricValid(1, false));
            Assert.False(group.isMetricValid(1));
            // Index -1 and index 7 are both out of range: the getter returns null, the setter
            // returns the code, and each leaves the code in GetErrorCode.
            Assert.Null(group.getMetric(-1));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound, group.GetErrorCode());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound, group.setMetricValid(7, true));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound, group.GetErrorCode());
            // A null group definition still yields a group object, and that object carries the
            // null-definition code.
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroup_MetricGroupDefinition_is_null, metricFactory.newArmMetricGroup(null, null).GetErrorCode());

            // the definition in the last slot trades places with the STRING32, and a broken STRING32 breaks the group
            IArmMetricDefinition[] seven = { labelDef, requestsDef, loadDef, null, null, null, metricFactory.newArmMetricGauge32Definition(appDef, "depth", null, 0, null) };
            // Here seven[0] is label and seven[6] is depth. After the swap, depth answers index 0
            // and label answers index 6, while slots 1 and 2 keep requests and load.
            IArmMetricGroupDefinition full = metricFactory.newArmMetricGroupDefinition(seven);
            Assert.Same(seven[6], full.getMetricDefinition(0));
            Assert.Same(labelDef, full.getMetricDefinition(6));
            // A STRING32 definition made without an application definition is broken, and a group
            // definition built on it reports the definition-array-null code.
            IArmMetricDefinition brokenLabel = metricFactory.newArmMetricString32Definition(null, "orphan", null, 0, null);
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40MetricGroupDefinition_definition_array_is_null,
                metricFactory.newArmMetricGroupDefinition(new IArmMetricDefinition[] { brokenLabel, requestsDef }).GetErrorCode());
        }

        [Fact]
        public void TransactionWithMetricsSendsBindingsAtRegistrationAndValuesAtStart()
        {
            // def is assigned inside the lambda so that only the factory call's own log lines are
            // captured.
            IArmTransactionWithMetricsDefinition def = null;
            // Registration lists each filled slot as index:name, in slot order: 1, then 2, then 6.
            string register = Agent.Line(Agent.Lines(() => def = metricFactory.newArmTransactionWithMetricsDefinition(appDef, "Metered", null, groupDef, null)), "arm_register_transaction");
            Assert.Contains("bindings={1:requests=", register);
            Assert.Contains(",2:load=", register);
            Assert.Contains(",6:label=", register);
            Assert.Same(groupDef, def.MetricGroupDefinition);

            // The values are set after the group is built but before the transaction exists, and
            // start sends what is current at that moment.
            IArmApplication app = factory.newArmApplication(appDef, "g", "i", null);
            IArmMetricGroup group = Group();
            requests.set(41);
            label.set("blue");
            load.set(0.1f);
            IArmTransactionWithMetrics t = metricFactory.newArmTransactionWithMetrics(app, def, group);
            // 0.1f is logged as 0.1 and the string is logged in quotes.
            Assert.Contains("metrics={1:requests=41,2:load=0.1,6:label=\"blue\"}", Agent.Line(Agent.Lines(() => t.start()), "arm_start_transaction"));

            // The report shares the same group object, so marking slot 2 invalid removes load from
            // its metrics while slots 1 and 6 remain.
            IArmTranReportWithMetrics report = metricFactory.newArmTranReportWithMetrics(app, def, group);
            group.setMetricValid(2, false);
            Assert.Contains("metrics={1:requests=41,6:label=\"blue\"}", Agent.Line(Agent.Lines(() => report.report(0, 5L)), "arm_report_transaction"));

            // The group's only definition lacks an application definition, so the transaction
            // definition built on it reports the invalid-group code.
            IArmMetricGroupDefinition brokenGroup = metricFactory.newArmMetricGroupDefinition(new IArmMetricDefinition[] {
                metricFactory.newArmMetricCounter32Definition(null, "orphan", null, 0, null) });
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40TransactionWithMetricsDefinition_ArmMetricDefinitionGroup_is_invalid,
                metricFactory.newArmTransactionWithMetricsDefinition(appDef, "Broken", null, brokenGroup, null).GetErrorCode());
        }

        [Fact]
        public void UpdateSendsCurrentValuesAndResetDiscards()
        {
            IArmTransactionWithMetricsDefinition def = metricFactory.newArmTransactionWithMetricsDefinition(appDef, "Updated", null, groupDef, null);
            IArmTransactionWithMetrics t = metricFactory.newArmTransactionWithMetrics(factory.newArmApplication(appDef, "g", "i", null), def, Group());
            // requests is 1 at start and 2 by update, and update carries 2 and the new load 12.5,
            // so values are read when update is called.
            requests.set(1);
            t.start();
            requests.set(2);
            load.set(12.5f);
            string update = Agent.Line(Agent.Lines(() => t.update()), "arm_update_transaction");
            Assert.Contains("rc=0", update);
            Assert.Contains("metrics={1:requests=2,2:load=12.5,6:label=", update);

            // reset is logged as a discard, and afterwards update returns the inactive-transaction
            // code.
            Assert.Contains("rc=0 handle=", Agent.Line(Agent.Lines(() => t.reset()), "arm_discard_transaction"));
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive, t.update());
        }
    }
}
