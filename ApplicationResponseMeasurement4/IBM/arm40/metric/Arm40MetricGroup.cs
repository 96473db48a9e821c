/*
 * Holds a fixed set of metric slots sharing one group definition, built once in the constructor
 * and then read or flagged by index. The constructor fills four parallel arrays (metric, valid
 * flag, format code, value) of ArmConstants.METRIC_MAX_COUNT entries, pads unused slots, and moves
 * a STRING32 metric into slot METRIC_MAX_INDEX. Construction failures are recorded in the
 * inherited severe-error state, after which the methods that check it return their failure value.
 * The indexed methods reset the error code, check bounds, and report the result through
 * SetErrorCodeInternal.
 */
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricTypeGaugeFloat32 = IBM.arm40.metric.helper.Arm40MetricTypeGaugeFloat32;
using Arm40MetricTypeString32 = IBM.arm40.metric.helper.Arm40MetricTypeString32;

namespace IBM.arm40.metric
{
    public class Arm40MetricGroup : Arm40Common, IxvoVik.Arm40.Provisional.metric.IArmMetricGroup
    {
        /// <summary>
        /// Kept as the concrete type so the constructor can query its severe-error state; null when
        /// the constructor was given no definition.
        /// </summary>
        internal Arm40MetricGroupDefinition metricGroupDefinition = null;
        /// <summary>
        /// Metric objects by slot; this and the next three arrays are parallel and are swapped
        /// together, so one index refers to the same metric in each of them.
        /// </summary>
        internal Arm40Metric[] armMetrics = null;
        /// <summary>
        /// True for every slot the caller's array reached, even when that entry was null; false for
        /// padding slots. setMetricValid can change entries later.
        /// </summary>
        internal bool[] armMetricsValid = null;
        /// <summary>
        /// Format code per slot, ARM_METRIC_FORMAT_INVALID for empty slots; unlike the other arrays
        /// it stays allocated when the metric array is null, with every entry left at zero.
        /// </summary>
        internal sbyte[] formatArray = null;
        /// <summary>
        /// Holds the object each metric returned from getInternalMetricValue during construction,
        /// or null for empty slots.
        /// </summary>
        internal object[] armMetricValues = null;

        /// <summary>
        /// Resets the error code first so it describes this call, and returns null once the group
        /// is in severe error.
        /// </summary>
        public virtual IArmMetricGroupDefinition Definition
        {
            get
            {
                System.String funcname = "getDefinition";

                //reset error code
                ResetErrorCode();

                //check severe error
                if (IsSevereError())
                {
                    ProcessSevereError(funcname);
                    return null;
                }

                return metricGroupDefinition;
            }
        }

        /// <summary>
        /// Returns the internal array itself with no error reset or severe check, so changes made
        /// through it are what isMetricValid reads; null when built with a null metric array.
        /// </summary>
        public virtual bool[] ValidArray
        {
            get
            {
                return armMetricsValid;
            }
        }

        /// <summary>
        /// Returned directly like ValidArray; the entries are those captured in the constructor.
        /// </summary>
        public virtual object[] MetricValueArray
        {
            get
            {
                return armMetricValues;
            }
        }

        /// <summary>
        /// Returned directly; for a group built with a null metric array this is still an array,
        /// all zeros.
        /// </summary>
        public virtual sbyte[] FormatArray
        {
            get
            {
                return formatArray;
            }
        }

        //----------------------------------------------------------------
        //
        //              Constructor - up to 7 metrics, padded with nulls
        //              all metrics can be null
        //
        public Arm40MetricGroup(IArmMetricGroupDefinition groupDefinition, IArmMetric[] metrics)
        {
            // The cast runs before the null check: a null passes through, but another
            // implementation of IArmMetricGroupDefinition throws InvalidCastException here.
            metricGroupDefinition = (Arm40MetricGroupDefinition) groupDefinition;

            System.Int32 tempError = 0;
            // Arrays are allocated before validation, so a failed group still has non-null arrays
            // unless the null-metrics branch below clears them.
            armMetrics = new Arm40Metric[ArmConstants.METRIC_MAX_COUNT];
            armMetricsValid = new bool[ArmConstants.METRIC_MAX_COUNT];
            formatArray = new sbyte[ArmConstants.METRIC_MAX_COUNT];
            armMetricValues = new System.Object[ArmConstants.METRIC_MAX_COUNT];

            if (groupDefinition == null)
            {
                //set error and return
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_MetricGroupDefinition_is_null;
                // Either failure marks the group severely broken and returns, leaving every slot
                // at its default of null, false or zero.
                SetSevereError(tempError);
                SetErrorCode(tempError);
                return;
            }
            else if (metricGroupDefinition.IsSevereError())
            {
                //set error and return
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_MetricGroupDefinition_is_invalid;
                SetSevereError(tempError);
                SetErrorCode(tempError);
                return;
            }

            if (metrics == null)
            {
                // A null metric array is allowed; getMetric, isMetricValid and setMetricValid then
                // report the metric-array-is-null code.
                armMetrics = null;
                armMetricsValid = null;
                armMetricValues = null;
            }
            else
            {
                //get the metrics
                for (int i = 0; i < armMetrics.Length; i++)
                {
                    //item count matched
                    if (i < metrics.Length)
                    {
                        //save the metric
                        armMetrics[i] = (Arm40Metric) metrics[i];
                        // Caller entries beyond METRIC_MAX_COUNT are never read, and a null entry
                        // inside the caller's array is still flagged valid.
                        armMetricsValid[i] = true;
                    }
                    else
                    {
                        //nothing left...
                        armMetrics[i] = null;
                        armMetricsValid[i] = false;
                    }

                    if (armMetrics[i] != null)
                    {
                        armMetricValues[i] = armMetrics[i].getInternalMetricValue();
                        formatArray[i] = armMetrics[i].Format;
                    }
                    else
                    {
                        // Empty slots get a null value and the invalid format code, which keeps
                        // them out of the STRING32 check below.
                        armMetricValues[i] = null;
                        formatArray[i] = Arm40Control.ARM_METRIC_FORMAT_INVALID;
                    }


                    //check severe error
                    if ((armMetrics[i] != null) && (armMetrics[i].IsSevereError()))
                    {
                        //cannot allow
                        tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_array_is_invalid;
                        // A metric already in severe error aborts construction; slots after i keep
                        // their defaults and the STRING32 reordering never runs.
                        SetSevereError(tempError);
                        SetErrorCode(tempError);
                        return;
                    }
                }

                //the last one must be a STRING32 (unsorted)
                for (int i = 0; i < armMetrics.Length; i++)
                {
                    //a STRING32 that is not in the last slot
                    if ((formatArray[i] == Arm40MetricTypeString32.FORMAT) && (i != ArmConstants.METRIC_MAX_INDEX))
                    {
                        //swap with last
                        Arm40Metric tempMetric = armMetrics[ArmConstants.METRIC_MAX_INDEX];
                        // Each STRING32 found before slot METRIC_MAX_INDEX trades places with that
                        // slot in all four arrays. With STRING32 metrics at slots 1 and 3, the
                        // first swap puts slot 1's metric last; the second moves it back into slot
                        // 3 and puts slot 3's metric last, so the highest-indexed STRING32 ends in
                        // slot METRIC_MAX_INDEX.
                        armMetrics[ArmConstants.METRIC_MAX_INDEX] = armMetrics[i];
                        armMetrics[i] = tempMetric;

                        //bool
                        bool tempBool = armMetricsValid[ArmConstants.METRIC_MAX_INDEX];
                        armMetricsValid[ArmConstants.METRIC_MAX_INDEX] = armMetricsValid[i];
                        armMetricsValid[i] = tempBool;

                        //sbyte
                        sbyte tempSbyte = formatArray[ArmConstants.METRIC_MAX_INDEX];
                        formatArray[ArmConstants.METRIC_MAX_INDEX] = formatArray[i];
                        formatArray[i] = tempSbyte;

                        //Object
                        System.Object tempObject = armMetricValues[ArmConstants.METRIC_MAX_INDEX];
                        // The value must move with its metric, or one slot would pair one metric
                        // with another's value.
                        armMetricValues[ArmConstants.METRIC_MAX_INDEX] = armMetricValues[i];
                        armMetricValues[i] = tempObject;
                    }
                }
            }
        }

        //----------------------------------------------------------------
        //
        //               one specific metric
        //
        public virtual IArmMetric getMetric(int index)
        {
            // Gives the metric in a slot, or null with an error code when the group is broken, has
            // no metric array, or index lies outside 0 to length minus 1; an in-range padding slot
            // gives null with code 0.
            System.String funcname = "getMetric";

            //reset error code
            ResetErrorCode();

            //check severe error
            if (IsSevereError())
            {
                ProcessSevereError(funcname);
                return null;
            }

            Arm40Metric tempMetric = null;
            System.Int32 tempError = 0;

            if (armMetrics == null)
            {
                tempMetric = null;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_array_is_null;
            }
            else if ((index >= armMetrics.Length) || (index < 0))
            {
                tempMetric = null;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound;
            }
            else
            {
                tempMetric = armMetrics[index];
            }

            // Reached on every non-severe path, with 0 when the lookup succeeded.
            SetErrorCodeInternal(funcname, tempError);
            return tempMetric;
        }

        //----------------------------------------------------------------
        //
        //               isMetricValid at this index
        //
        public virtual bool isMetricValid(int index)
        {
            // Reads the flag kept by the group, which need not match whether the slot holds a
            // metric: a null entry from the caller reads true.
            System.String funcname = "isMetricValid";

            //reset error code
            ResetErrorCode();

            //check severe error
            if (IsSevereError())
            {
                ProcessSevereError(funcname);
                //return
                return false;
            }

            bool tempBool = false;
            System.Int32 tempError = 0;

            if (armMetrics == null)
            {
                tempBool = false;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_array_is_null;
            }
            else if ((index >= armMetrics.Length) || (index < 0))
            {
                tempBool = false;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound;
            }
            else
            {
                tempBool = armMetricsValid[index];
            }

            SetErrorCodeInternal(funcname, tempError);
            return tempBool;
        }

        //----------------------------------------------------------------
        //
        //              setMetricValid
        //  (this won't affect the users passed in metrics)
        //
        public virtual int setMetricValid(int index, bool value)
        {
            // Returns the code it records: 0 on success, the array-null or out-of-bound code, or
            // ProcessSevereError's result when the group is broken.
            System.String funcname = "setMetricValid";

            //reset error code
            ResetErrorCode();

            //check severe error
            if (IsSevereError())
                return ProcessSevereError(funcname);

            System.Int32 tempError = 0;

            if (armMetrics == null)
            {
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_array_is_null;
            }
            else if ((index >= armMetrics.Length) || (index < 0))
            {
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroup_metric_index_out_of_bound;
            }

            else
            {
                // Only the flag changes; the slot's metric, value and format stay as built, and an
                // empty slot can be flagged true.
                armMetricsValid[index] = value;
            }

            SetErrorCodeInternal(funcname, tempError);
            return tempError;
        }
    }
}
