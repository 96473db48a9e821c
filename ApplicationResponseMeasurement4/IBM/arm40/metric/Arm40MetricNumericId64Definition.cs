/*
 * Declares the definition type for 64-bit numeric ID metrics, differing from the shared definition
 * base class only in the format code it passes on.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeNumericId64 = IBM.arm40.metric.helper.Arm40MetricTypeNumericId64;

namespace IBM.arm40.metric
{
    public class Arm40MetricNumericId64Definition : Arm40MetricDefinition, IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId64Definition
    {
        /// <summary>
        /// The application definition, name, units, usage and ID pass through unchanged; only
        /// Arm40MetricTypeNumericId64.FORMAT is added here.
        /// </summary>
        public Arm40MetricNumericId64Definition(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IxvoVik.Arm40.Provisional.transaction.IArmID id) : base(appDef, name, units, Arm40MetricTypeNumericId64.FORMAT, usage, id)
        {
        }
    }
}
