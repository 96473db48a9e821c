/*
 * Builds STRING32 metrics by passing the shared string metric base class the STRING32 format code
 * and its fixed string length.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeString32 = IBM.arm40.metric.helper.Arm40MetricTypeString32;

namespace IBM.arm40.metric
{
    public class Arm40MetricString32 : IBM.arm40.metric.helper.Arm40MetricString, IxvoVik.Arm40.Provisional.metric.IArmMetricString32
    {
        /// <summary>
        /// Both the format and Arm40MetricTypeString32.STRING_LENGTH come from the STRING32 type
        /// helper, not from the caller.
        /// </summary>
        public Arm40MetricString32(IArmMetricString32Definition definition) : base(definition, Arm40MetricTypeString32.FORMAT, Arm40MetricTypeString32.STRING_LENGTH)
        {
        }
    }
}
