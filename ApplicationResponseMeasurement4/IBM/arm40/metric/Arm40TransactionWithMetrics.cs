/*
 * Adds a metric group to a measured transaction. The base constructor is called with subbuffer
 * creation turned off, because the initSubbuffers override reads the group. The group is stored
 * only after the base checks pass and the group is found not to be in a severe-error state. The
 * override then puts the same group into start slot 4 and update slot 0, so each start and update
 * sends it to the native layer. If the base or the group is in error, no subbuffers are built and
 * later calls stop at the severe-error check.
 */
using System;



using IxvoVik.Arm40.Provisional.transaction;



using IxvoVik.Arm40.Provisional.metric;



using IBM.arm40;



using IBM.arm40.transaction;



using IBM.arm40.metric;





namespace IBM.arm40.metric

{



	public class Arm40TransactionWithMetrics : Arm40Transaction, IArmTransactionWithMetrics

	{

		public virtual IArmMetricGroup MetricGroup

		{

			get

			{

				String functionName = "getMetricGroup";

				ResetErrorCode();

				if (IsSevereError())

				{

					ProcessSevereError(functionName);

					return null;

				}

				return this.metricGroup;

			}

		}



		public virtual IArmTransactionWithMetricsDefinition TransactionWithMetricsDefinition

		{

			get

			{

				String functionName = "getTransactionWithMetricsDefinition";

				ResetErrorCode();

				if (IsSevereError())

				{

					ProcessSevereError(functionName);

					return null;

				}

				return this.getDefinition() as Arm40TransactionWithMetricsDefinition;

			}

		}

		internal Arm40MetricGroup metricGroup;



		public Arm40TransactionWithMetrics(IArmApplication app, IArmTransactionWithMetricsDefinition definition, IArmMetricGroup group) : base(app, definition, false)

		{



			int errorCode;



			/*

			* Try and highlight the previous error.

			*/

			if (IsSevereError())

			{

				return;

			}



			if (group != null && ((Arm40MetricGroup) group).IsSevereError())

			{



				errorCode = Arm40ErrorCodes.ARM40_Arm40TransactionWithMetrics_ArmTransactionWithMetricsDefinition_is_invalid;

				SetSevereError(errorCode);

				SetErrorCode(errorCode);



			}

			else


			{
                this.metricGroup = (Arm40MetricGroup)group;

				initSubbuffers();

			}

		}



		protected internal override void initSubbuffers()

		{

			base.initSubbuffers();


            startSubbuffers[4] = this.metricGroup;
            updateSubbuffers[0] = this.metricGroup;
        }

	}

}
