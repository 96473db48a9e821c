/*
 * A string metric read with get and written with set.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
	
public interface IArmMetricString32:IArmMetric
{
	String get();
	int set(String value);
}
}
