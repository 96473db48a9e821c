/*
 * Builds 64-bit numeric ID metrics by handing their definition and the fixed numeric ID format to
 * the shared 64-bit metric base class.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeNumericId64 = IBM.arm40.metric.helper.Arm40MetricTypeNumericId64;

namespace IBM.arm40.metric
{
    public class Arm40MetricNumericId64 : IBM.arm40.metric.helper.Arm40Metric64Bits, IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId64
    {
        /// <summary>
        /// Adds no state or checks beyond the base class constructor.
        /// </summary>
        public Arm40MetricNumericId64(IArmMetricNumericId64Definition definition) : base(definition, Arm40MetricTypeNumericId64.FORMAT)
        {
        }
    }
}
