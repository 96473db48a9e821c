/*
 * Declares the definition type for STRING32 metrics; metric group definitions test for this type
 * to move it into the last slot.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeString32 = IBM.arm40.metric.helper.Arm40MetricTypeString32;

namespace IBM.arm40.metric
{
    public class Arm40MetricString32Definition : Arm40MetricDefinition, IxvoVik.Arm40.Provisional.metric.IArmMetricString32Definition
    {
        /// <summary>
        /// The application definition, name, units, usage and ID pass through unchanged; only
        /// Arm40MetricTypeString32.FORMAT is added here.
        /// </summary>
        public Arm40MetricString32Definition(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IxvoVik.Arm40.Provisional.transaction.IArmID id) : base(appDef, name, units, Arm40MetricTypeString32.FORMAT, usage, id)
        {
        }
    }
}
