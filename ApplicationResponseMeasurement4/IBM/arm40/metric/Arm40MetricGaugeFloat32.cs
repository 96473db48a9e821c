/*
 * Builds 32-bit float gauge metrics by binding the shared 32-bit float metric base class to the
 * float gauge format code.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeGaugeFloat32 = IBM.arm40.metric.helper.Arm40MetricTypeGaugeFloat32;
using Arm40MetricTypeGauge64 = IBM.arm40.metric.helper.Arm40MetricTypeGauge64;

namespace IBM.arm40.metric
{
    public class Arm40MetricGaugeFloat32 : IBM.arm40.metric.helper.Arm40Metric32BitsFloat, IxvoVik.Arm40.Provisional.metric.IArmMetricGaugeFloat32
    {
        /// <summary>
        /// The definition goes straight to the base class with the fixed format; this constructor
        /// adds no checks or state of its own.
        /// </summary>
        public Arm40MetricGaugeFloat32(IxvoVik.Arm40.Provisional.metric.IArmMetricGaugeFloat32Definition definition) : base(definition, Arm40MetricTypeGaugeFloat32.FORMAT)
        {
        }
    }
}
