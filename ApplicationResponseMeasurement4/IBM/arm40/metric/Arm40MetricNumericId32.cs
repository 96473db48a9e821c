/*
 * Builds 32-bit numeric ID metrics by handing their definition and the fixed numeric ID format to
 * the shared 32-bit metric base class.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeNumericId32 = IBM.arm40.metric.helper.Arm40MetricTypeNumericId32;

namespace IBM.arm40.metric
{
    public class Arm40MetricNumericId32 : IBM.arm40.metric.helper.Arm40Metric32Bits, IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId32
    {
        /// <summary>
        /// Adds no state or checks beyond the base class constructor.
        /// </summary>
        public Arm40MetricNumericId32(IArmMetricNumericId32Definition definition) : base(definition, Arm40MetricTypeNumericId32.FORMAT)
        {
        }
    }
}
