/*
 * Declares the definition type for 64-bit gauge metrics, a thin subclass whose only behaviour is
 * fixing the format code it hands to the shared definition base class.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeGauge64 = IBM.arm40.metric.helper.Arm40MetricTypeGauge64;

namespace IBM.arm40.metric
{
    public class Arm40MetricGauge64Definition : Arm40MetricDefinition, IxvoVik.Arm40.Provisional.metric.IArmMetricGauge64Definition
    {
        /// <summary>
        /// All five caller arguments pass through untouched; only the format argument,
        /// Arm40MetricTypeGauge64.FORMAT, is supplied here.
        /// </summary>
        public Arm40MetricGauge64Definition(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, string name, string units, short usage, IxvoVik.Arm40.Provisional.transaction.IArmID id) : base(appDef, name, units, Arm40MetricTypeGauge64.FORMAT, usage, id)
        {
        }
    }
}
