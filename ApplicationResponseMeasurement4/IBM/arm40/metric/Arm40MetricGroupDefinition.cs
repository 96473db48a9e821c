/*
 * Collects metric definitions into ArmConstants.METRIC_MAX_COUNT fixed slots, places a STRING32
 * definition in slot METRIC_MAX_INDEX, and caches each slot's format code, usage and internal ID
 * in parallel arrays. All of this happens in the constructor; the getters then return those arrays
 * or one entry. A null input leaves every array null, and a definition already in severe error
 * puts the group definition into severe error.
 */
using System;
using Thread = System.Threading.Thread;
using IBM.arm40.metric;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using Arm40MetricString32 = IBM.arm40.metric.Arm40MetricString32;
using Arm40MetricString32Definition = IBM.arm40.metric.Arm40MetricString32Definition;
using Arm40MetricTypeString32 = IBM.arm40.metric.helper.Arm40MetricTypeString32;

namespace IBM.arm40.metric
{
    public class Arm40MetricGroupDefinition : Arm40Common, IxvoVik.Arm40.Provisional.metric.IArmMetricGroupDefinition
    {
        /// <summary>
        /// Definitions by slot, null for padding; null altogether when the constructor received
        /// null.
        /// </summary>
        internal Arm40MetricDefinition[] metricDefinitions = null;

        //cache the current values
        internal sbyte[] formatArray = null;
        /// <summary>
        /// Parallel to metricDefinitions, as are formatArray and metricIDArray; filled only after
        /// every definition passed its severe-error check, so a failed constructor leaves them at
        /// zeros and nulls.
        /// </summary>
        internal short[] usageArray = null;
        internal byte[][] metricIDArray = null;

        /// <summary>
        /// These getters return the internal arrays themselves with no error reset or severe check;
        /// each is null when the constructor received null.
        /// </summary>
        public virtual Arm40MetricDefinition[] InternalDefinitions
        {
            get
            {
                return metricDefinitions;
            }
        }

        public virtual short[] UsageArray
        {
            get
            {
                return usageArray;
            }
        }

        public virtual byte[][] InternalIDArray
        {
            get
            {
                return metricIDArray;
            }
        }

        //----------------------------------------------------------------
        public Arm40MetricGroupDefinition(IArmMetricDefinition[] definitions)
        {
            System.String funcname = "Arm40MetricGroupDefinition";

            //reset error code
            ResetErrorCode();

            System.Int32 tempError = 0;

            //can be null
            if (definitions == null)
            {
                metricDefinitions = null;
            }
            else
            {
                //create the metric arrays
                metricDefinitions = new Arm40MetricDefinition[ArmConstants.METRIC_MAX_COUNT];
                formatArray = new sbyte[ArmConstants.METRIC_MAX_COUNT];
                usageArray = new short[ArmConstants.METRIC_MAX_COUNT];
                metricIDArray = new byte[ArmConstants.METRIC_MAX_COUNT][];

                // Walks from the highest slot down, so slot METRIC_MAX_INDEX is already filled
                // when a STRING32 at i trades places with it. With STRING32 definitions at slots 1
                // and 4, slot 4's goes last first, then slot 1's pushes it into slot 1, so the
                // lowest-indexed STRING32 ends last.
                for (int i = metricDefinitions.Length - 1; i >= 0; i--)
                {
                    // Input entries past the slot count are ignored; shorter inputs are padded
                    // with null.
                    if (i < definitions.Length)
                    {
                        //[STRING32] unsorted
                        if (definitions[i] is Arm40MetricString32Definition)
                        {
                            metricDefinitions[i] = metricDefinitions[ArmConstants.METRIC_MAX_INDEX];
                            metricDefinitions[ArmConstants.METRIC_MAX_INDEX] = (Arm40MetricDefinition) definitions[i];
                        }
                        else
                        {
                            // Null entries pass the cast as null, while another implementation of
                            // IArmMetricDefinition throws InvalidCastException.
                            metricDefinitions[i] = (Arm40MetricDefinition) definitions[i];
                        }
                    }
                    else
                    {
                        //padding nulls
                        metricDefinitions[i] = null;
                    }


                    //check severe error
                    if ((i < definitions.Length) && (definitions[i] != null) && (((Arm40MetricDefinition) definitions[i]).IsSevereError()))
                    {
                        //error
                        tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroupDefinition_definition_array_is_null;
                        // Tests the caller's entry at i, not the slot it landed in; the first
                        // broken definition stops construction with lower slots unfilled and the
                        // cached arrays left at their defaults.
                        SetSevereError(tempError);
                        SetErrorCode(tempError);
                        return;
                    }
                }

                //cache the current values
                for (int i = 0; i < metricDefinitions.Length; i++)
                {
                    // Values are read once here; null slots get the invalid format and usage
                    // markers and a null ID.
                    if (metricDefinitions[i] != null)
                    {
                        formatArray[i] = metricDefinitions[i].Format;
                        usageArray[i] = metricDefinitions[i].getUsage();
                        metricIDArray[i] = metricDefinitions[i].InternalID;
                    }
                    else
                    {
                        formatArray[i] = Arm40Control.ARM_METRIC_FORMAT_INVALID;
                        usageArray[i] = Arm40Control.ARM_METRIC_USAGE_INVALID;
                        metricIDArray[i] = null;
                    }
                }
            }
        }

        //----------------------------------------------------------------
        //
        //       Get one definition at a time
        //
        public virtual IArmMetricDefinition getMetricDefinition(int index)
        {
            // Returns the stored definition object itself; a padding slot gives null with code 0,
            // while a null array or an index outside 0 to length minus 1 gives null with an error
            // code.
            System.String funcname = "getMetricDefinition";

            //reset error code
            ResetErrorCode();

            //check severe error
            if (IsSevereError())
            {
                ProcessSevereError(funcname);
                return null;
            }

            Arm40MetricDefinition definitionCopy = null;
            System.Int32 tempError = 0;

            if (metricDefinitions == null)
            {
                definitionCopy = null;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroupDefinition_definition_array_is_null;
            }
            else if ((index >= metricDefinitions.Length) || (index < 0))
            {
                definitionCopy = null;
                tempError = Arm40ErrorCodes.ARM40_Arm40MetricGroupDefinition_definition_index_out_of_bound;
            }
            else
            {
                definitionCopy = metricDefinitions[index];
            }

            SetErrorCodeInternal(funcname, tempError);
            return definitionCopy;
        }
    }
}
