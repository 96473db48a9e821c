using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
	
	/*
	* IArmMetricDefinition provides mechanisms for direct access to ARM 4.0
	* metric attributes.
	*/
public interface IArmMetricDefinition:IArmInterface
{
	
	/// <summary>Return ID of this metric.</summary>
	/// <returns>The ID of this metric.</returns>
	IArmID getID();
	
	/// <summary>Return name of this metric.</summary>
	/// <returns>The name of this metric.</returns>
	String getName();
	
	/// <summary>Return units of this metric.</summary>
	/// <returns>The units of this metric.</returns>
	String getUnits();
	
	/// <summary>
	/// Usage is a short, like the usage parameter of every IArmMetricFactory definition method. Its
	/// values are not interpreted here.
	/// </summary>
	short getUsage();
}
}
