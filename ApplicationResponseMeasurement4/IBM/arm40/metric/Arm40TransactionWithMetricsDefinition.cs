/*
 * Defines a transaction that is registered together with a metric group definition. The
 * constructor stores the group and then registers. The initSubbuffers override places the group in
 * slot 1 of the registration sub-buffers, where the convertor turns its IDs into metric bindings.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.metric;
using IBM.arm40.transaction;

namespace IBM.arm40.metric
{
	public class Arm40TransactionWithMetricsDefinition : Arm40TransactionDefinition, IArmTransactionWithMetricsDefinition
	{
		public virtual IArmMetricGroupDefinition MetricGroupDefinition
		{
			get
			{
				String functionName = "getMetricGroupDefinition";
				ResetErrorCode();
				if (IsSevereError())
				{
					ProcessSevereError(functionName);
					return null;
				}
				return this.metricGroupDefinition;
			}
		}

		internal Arm40MetricGroupDefinition metricGroupDefinition;

		public Arm40TransactionWithMetricsDefinition(IArmApplicationDefinition appDef, String name, IArmIdentityPropertiesTransaction identityProperties, IArmMetricGroupDefinition definition, IArmID id) : base(appDef, name, identityProperties, id, false)
		{
			int errorCode;
			/*
			* Try and highlight the previous error.
			*/
			if (IsSevereError())
			{
				return;
			}
			// A group already in severe error marks this definition as invalid and skips
			// registration. A null group goes on to registration, which then carries no metric
			// bindings.
			if (definition != null && ((Arm40MetricGroupDefinition) definition).IsSevereError())
			{
				errorCode = Arm40ErrorCodes.ARM40_Arm40TransactionWithMetricsDefinition_ArmMetricDefinitionGroup_is_invalid;
				SetSevereError(errorCode);
				SetErrorCode(errorCode);
			}
			else
			{
				// The group is stored before registering because the registration sub-buffers are
				// built from it.
				this.metricGroupDefinition = (Arm40MetricGroupDefinition) definition;
				SetErrorCode(callArmRegisterTransaction());
			}
		}

		protected internal override void initSubbuffers()
		{
			base.initSubbuffers();
			registerTranSubbuffers[1] = this.metricGroupDefinition;
		}
	}
}
