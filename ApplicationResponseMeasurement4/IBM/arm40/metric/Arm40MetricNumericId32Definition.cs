/*
 * Declares the definition type for 32-bit numeric ID metrics, differing from the shared definition
 * base class only in the format code it passes on.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeNumericId32 = IBM.arm40.metric.helper.Arm40MetricTypeNumericId32;

namespace IBM.arm40.metric
{
    public class Arm40MetricNumericId32Definition : Arm40MetricDefinition, IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId32Definition
    {
        /// <summary>
        /// The application definition, name, units, usage and ID pass through unchanged; only
        /// Arm40MetricTypeNumericId32.FORMAT is added here.
        /// </summary>
        public Arm40MetricNumericId32Definition(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, string name, string units, short usage, IxvoVik.Arm40.Provisional.transaction.IArmID id) : base(appDef, name, units, Arm40MetricTypeNumericId32.FORMAT, usage, id)
        {
        }
    }
}
