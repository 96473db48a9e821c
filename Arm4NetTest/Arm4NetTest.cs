/*
 * Reads an XML topology file through the MSXML DOM and registers ARM 4.0 application definitions,
 * metric groups, application instances and nested transaction definitions through the factory
 * interfaces. Each parsed transaction becomes an Arm4Node, and top-level nodes are kept per
 * application instance in instance hashtables. Registration must finish before run() is started,
 * because run() only walks the tables that parsing filled. run() drives every node tree through
 * start, optional sleep, child runs and stop, timing each call and logging average times per
 * top-level node. After the trees it ends each application and destroys each definition; Main
 * builds one runner per requested thread, loads the file into each, then starts all threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Arm4NetTest
{
	class Arm4NetTest
	{
		/// <summary>
		/// Element and attribute names looked up in the topology file; matching with getAttribute
		/// and getElementsByTagName is exact, so case in the XML must match these strings.
		/// </summary>
		private static String APP_DEF_TAG = "ARMAPPLICATIONDEFINITION";
		private static String APP_INSTANCE_TAG = "ARMAPPLICATIONINSTANCE";
		private static String APP_INSTANCE_GROUP = "GROUP";
		private static String ARMID_TAG = "ARMID";
		private static String NAME_TAG = "NAME";
		private static String DURATION_TAG = "DURATION";
		private static String TRANS_DEF_TAG = "TRANSACTION";
		private static String NOSTOP_TAG="NOSTOP";
		private static String URI_TAG="URI";
		private static String IURI_TAG = "IURI";
		private static String METRICS_DEF_TAG = "METRIC";
		private static String DISCARD_TAG = "DISCARD";
		private static String STATUS_TAG = "STATUS";
		
		/// <summary>
		/// Accepted STATUS attribute spellings; the value is upper-cased before comparison, so
		/// "abort" and "Abort" both map to the abort status.
		/// </summary>
		private static String STATUS_GOOD = "GOOD";
		private static String STATUS_ABORT = "ABORT";
		private static String STATUS_FAILED = "FAILED";
		private static String STATUS_INVALID = "INVALID";
		private static String STATUS_UNKNOWN = "UNKNOWN"; 
		
	 	
	 	private static String METRICGROUP_DEF_TAG = "METRICGROUP";
	 	private static String IDENTITYPROPERTIES_TAG = "IDENTITYPROPERTIES";
	 	private static String CONTEXTPROPERTIES_TAG = "CONTEXTPROPERTIES";
	 	/// <summary>
	 	/// Holds the same string as CONTEXTPROPERTIES_TAG, so context-property lookups for
	 	/// definitions and for instances both search the same element name.
	 	/// </summary>
	 	private static String CONTEXTPROPERTYNAMES_TAG = "CONTEXTPROPERTIES";
	 	private static String METRIC_GROUPNAME_TAG = "METRICGROUP";
	 	private static String TRANCOUNT_TAG = "COUNT";
	 	private static String TREECOUNT_TAG = "TREECOUNT";
	 	private static String TYPE_TAG = "TYPE";
	 	private static String VALUE_TAG = "VALUE";
	 	private static String UNITS_TAG = "UNITS";
	 	private static String USAGE_TAG = "USAGE";
	 	
	 	/// <summary>
	 	/// Accepted metric TYPE values, compared after upper-casing the attribute; a TYPE matching
	 	/// none of them creates no metric definition.
	 	/// </summary>
	 	private static String METRIC_GAUGE32 = "GAUGE32"; 
	 	private static String METRIC_GAUGE64 = "GAUGE64"; 
	 	private static String METRIC_COUNTER32 = "COUNTER32"; 
	 	private static String METRIC_COUNTER64 = "COUNTER64"; 
	 	private static String METRIC_COUNTERFLOAT32 = "COUNTERFLOAT32"; 
	 	private static String METRIC_GAUGEFLOAT32 = "GAUGEFLOAT32"; 
	 	private static String METRIC_NUMERICID32 = "NUMERICID32"; 
	 	private static String METRIC_NUMERICID64 = "NUMERICID64"; 
	 	private static String METRIC_STRING32 = "STRING32"; 
	 		
	 	private static int NUMREQUIREDPARAMS = 2;
	 	private static String PARAM_PROMPTAFTER = "-pa";
	 	
		/// <summary>
		/// Static, so the -nat switch changes timing for every runner in the process.
		/// </summary>
		private static Boolean useAccurateTime = true;

	 
		/// <summary>
		/// Factories shared by all registration in this runner; the constructor also hands them to
		/// Arm4Node.
		/// </summary>
		public IxvoVik.Arm40.Provisional.transaction.IArmTransactionFactory tranFactory;
	 	public IxvoVik.Arm40.Provisional.tranreport.IArmTranReportFactory reportFactory;
		public IxvoVik.Arm40.Provisional.metric.IArmMetricFactory metricFactory;
	 
		/// <summary>
		/// Worker thread whose body is run(); Main names and starts it only after loadFromFile has
		/// finished for every runner.
		/// </summary>
		Thread lthread;
	 
	 	/// <summary>
	 	/// Maps each application definition to the ArrayList of application instances parsed under
	 	/// it; run() destroys every key after the trees finish.
	 	/// </summary>
	 	Hashtable htApplicationDefinitions = new Hashtable();
	 	/// <summary>
	 	/// Maps each application instance to the ArrayList of its top-level Arm4Node trees, filled
	 	/// by the outermost ParseTransactions call.
	 	/// </summary>
	 	Hashtable htApplications = new Hashtable();
	 	/// <summary>
	 	/// Maps a metric group name to its registered group definition; names must be unique across
	 	/// the whole file, because Hashtable.Add throws ArgumentException on a duplicate key.
	 	/// </summary>
	 	Hashtable htMetricGroups = new Hashtable();
	 	/// <summary>
	 	/// Maps a metric group name to the ArrayList of metric objects created for it, in the same
	 	/// order as the definitions that built the group.
	 	/// </summary>
	 	Hashtable htMetricValues = new Hashtable();
	 
	 	ArrayList vArm2AppIDs = new ArrayList();
	 
	 	public static Boolean bMakeArmV2Calls = false;
	 	public static Boolean DEBUG = false;
	 	public static Boolean bWaitBeforeStart = false;
	 	public static int promptAfter = 0;
	 
	 	/// <summary>
	 	/// Running totals for one top-level node at a time: run() resets all four before each edge,
	 	/// and runTransactionTree adds to the edge pair at depth 0 and to the sub pair deeper down.
	 	/// </summary>
	 	long edgeTransactionCount = 0;
	 	long subTransactionCount = 0;
	 	double edgeTransactionTime = 0;
	 	double subTransactionTime = 0;
		/// <summary>
		/// Each runner owns its own factory instances and hashtables, so runners on separate
		/// threads share only the static flags.
		/// </summary>
		public Arm4NetTest() 
	 	{
			tranFactory = new IBM.arm40.transaction.Arm40TransactionFactory();
			reportFactory = new IBM.arm40.tranreport.Arm40TranReportFactory();
			metricFactory = new IBM.arm40.metric.Arm40MetricFactory();
	
			// Gives Arm4Node the factories it needs when it starts and stops transactions later.
			Arm4Node.setFactories(tranFactory, reportFactory, metricFactory);
	
			// The thread is created but not started here; Main starts it after XML loading.
			lthread = new Thread(new ThreadStart(run));
	 	}
	 
	 	/// <summary>
	 	/// Plain accessors; runTransactionTree accumulates through them with read-add-write, which
	 	/// is safe only because each runner's counters are touched by its own thread.
	 	/// </summary>
	 	public long getEdgeTransactionCount()
	 	{
	 		return edgeTransactionCount;
	 	}
	 	public void setEdgeTransactionCount(long count )
	 	{
	 		edgeTransactionCount = count;
	 	}
	 	public void resetEdgeTransactionCount()
	 	{
	 		edgeTransactionCount = 0;
	 	}
	 
	 
	 	public long getSubTransactionCount()
	 	{
	 		return subTransactionCount;
	 	}
	 	public void setSubTransactionCount(long count )
	 	{
	 		subTransactionCount = count;
	 	}
	 	public void resetSubTransactionCount()
	 	{
	 		subTransactionCount = 0;
	 	}
	 	
	 	public double getEdgeTransactionTime()
	 	{
	 		return edgeTransactionTime;
	 	}
	 		
	 	public void setEdgeTransactionTime(double count )
	 	{
	 		edgeTransactionTime = count;
	 	}
	 	public void resetEdgeTransactionTime()
	 	{
	 		edgeTransactionTime = (double)0;
	 	}
	 
	 	public double getSubTransactionTime()
	 	{
	 		return subTransactionTime;
	 	}
	 	public void setSubTransactionTime(double count )
	 	{
	 		subTransactionTime = count;
	 	}
	 	public void resetSubTransactionTime()
	 	{
	 		subTransactionTime = 0;
	 	}
	 
	 
	 	/// <summary>
	 	/// Collects every attribute of an element into a name-to-value table; a null element yields
	 	/// an empty table, never null, and a missing value is stored as an empty string.
	 	/// </summary>
	 	public Hashtable getProperties(MSXML2.IXMLDOMElement node)
	 	{
			String sName = null;
			String sValue = null;
			
			MSXML2.IXMLDOMNamedNodeMap nodeAttributes = null;
			IEnumerator e = null;
			Hashtable ht = new Hashtable();
	 		if (node != null)
			{
				nodeAttributes = node.attributes;
				if (nodeAttributes != null)
				{
					e = nodeAttributes.GetEnumerator();
					while (e != null && e.MoveNext()) 
					{
						MSXML2.IXMLDOMAttribute a = (MSXML2.IXMLDOMAttribute)e.Current;
					sName = a.name;
					// The value is fetched again by name through getAttribute rather than taken
					// from the attribute object.
					sValue = (String)node.getAttribute(sName);
					if (sValue == null)
						sValue = "";
					// XML attribute names on one element are unique, so Add does not meet a
					// duplicate key here.
					ht.Add(sName,sValue);
					}
				}
			}
			return ht;
	 	}
	 
	 	/// <summary>
	 	/// Hashtable key order is unspecified, so the returned names come in no fixed order;
	 	/// callers pair them with values by name, not by position.
	 	/// </summary>
	 	public String[] getPropertyNames(Hashtable htProperties)
	 	{
			ICollection ic = htProperties.Keys;
		  	String[] sValue;
			ArrayList al = new ArrayList(ic);
			
		    // ToArray with typeof(String) gives a real String[] that the ARM factory calls accept.
		    sValue = (String[])al.ToArray(typeof(String));
	 		return sValue;
	 	}
	 	/// <summary>
	 	/// Builds a values array aligned with names: entry i is the value whose key equals
	 	/// names[i], found by a linear scan of the table, or null if no key matches.
	 	/// </summary>
	 	public String[] getPropertyValues(Hashtable htProperties, String[] names)
	 	{
	        String[] values = new String[names.Length];
			for(int i = 0; i < names.Length;i++)
			{
				IDictionaryEnumerator e = htProperties.GetEnumerator();
				bool flag = true;
				while (flag && e.MoveNext())
				{
					// Both sides are typed String, so == compares text, not references.
					if(names[i] == (String)e.Key)
					{
						values[i] = (String)e.Value;
						flag = false;
					}
				}
			}
	 		return values;
	 	}
	 	
	 	/// <summary>
	 	/// Registers every TRANSACTION child of node as a transaction definition and wraps each in
	 	/// an Arm4Node, recursing so nested TRANSACTION elements become children of their enclosing
	 	/// node. With parent null the nodes are collected into a list stored in htApplications for
	 	/// appInstance; otherwise they are attached to parent. Metric groups must already be in
	 	/// htMetricGroups, since a transaction naming a group only gets a metrics definition if the
	 	/// lookup finds it.
	 	/// </summary>
	 	public void ParseTransactions(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, IxvoVik.Arm40.Provisional.transaction.IArmApplication appInstance, MSXML2.IXMLDOMElement node, Arm4Node parent, int appID)
	 	{
	 		String method = "ParseTransactions()";
	 		String[] propNames = null;
	 		String[] propValues = null;
	 		String[] propNamesContext = null;
	 		String[] propValuesContext = null;
	 		Hashtable htProperties = null;
	 		Hashtable htContextProperties = null;
	 		MSXML2.IXMLDOMElement transactionNode = null;
	 		IxvoVik.Arm40.Provisional.transaction.IArmTransactionDefinition trandef = null;
			String tranName = null;
	 		ArrayList nodes = new ArrayList();
	 		int iCount = 0;
	 		int iTreeCount = 0;
			long lDuration = 0;
			String nodeGroupName = null;
			int nodeAppID = 0;
	 
	 		MSXML2.IXMLDOMNodeList nodelist = node.childNodes;
	 		DEBUGLOG("Enter:" + method);
	 		// Only direct children are scanned here; deeper levels are reached through the
	 		// recursive call at the end of each iteration.
	 		if (nodelist.length != 0)
	 		{
	 			//Enumerate through all transaction definitions.
	 			
	 			IEnumerator ie = nodelist.GetEnumerator();
	 			while (ie != null && ie.MoveNext()) 
	 			{
	 				IxvoVik.Arm40.Provisional.transaction.IArmIdentityPropertiesTransaction propsTran = null;
	 				transactionNode = ie.Current as MSXML2.IXMLDOMElement;
	 				// Text nodes and comments fail the cast to an element and other tag names are
	 				// set to null, so both are skipped.
	 				if (transactionNode != null && transactionNode.tagName != TRANS_DEF_TAG)
		 				transactionNode = null;
	 				if (transactionNode != null)
	 				{
	 					System.Console.WriteLine("enter the parse transaction once");
	 					
						Object oName = transactionNode.getAttribute(NAME_TAG);
	 					if (oName != null)
	 						tranName = oName.ToString();
	 					else
	 						tranName = null;
	 					
	 					String sArmID = null;
	 					Object oArmID = transactionNode.getAttribute(ARMID_TAG);
	 					if (oArmID != null)
	 						sArmID = oArmID.ToString();
	 					else
	 						sArmID = null;
	 					
	 					IxvoVik.Arm40.Provisional.transaction.IArmID armid = null;
	 					if (sArmID != null)
	 					{
	 						// The ARMID attribute is read as hex text, e.g. "0A1B" becomes the two
	 						// bytes 0x0A, 0x1B; an odd-length string makes hexStringToByteArray
	 						// throw.
	 						armid = tranFactory.newArmID(hexStringToByteArray(sArmID));
	 					}
	 					
	 					Object oMetricGroup = transactionNode.getAttribute(METRIC_GROUPNAME_TAG);
	 					String metricGroup;
	 					if (oMetricGroup != null)
	 						metricGroup = oMetricGroup.ToString();
	 					else
	 						metricGroup = null;
	 						
						Object oType = transactionNode.getAttribute(TYPE_TAG);
						String type;
						if ( oType != null )
							type = oType.ToString();
						else
							type = null;
						bool reportTransaction;
						// Any non-empty TYPE attribute marks the node as a report transaction; its
						// actual text is not otherwise used here.
						if ( type == "" || type == null )
							reportTransaction = false;
						else
							reportTransaction = true;
						
					
						Object oURI = transactionNode.getAttribute(URI_TAG);
						String uri;
						if (oURI != null)
							uri = oURI.ToString();
						else
							uri = null;
		
						String iUri = null;
						Object oIURI = transactionNode.getAttribute(IURI_TAG);
						if (oIURI != null)
							iUri = oIURI.ToString();
						else
							iUri = null;
					
						Object oDiscard = transactionNode.getAttribute(DISCARD_TAG);
						String discard;
						if ( oDiscard != null )
							discard = oDiscard.ToString();
						else
							discard = null;
	
						bool discardBits;
						// As with TYPE, any non-empty DISCARD value turns discarding on, so
						// DISCARD="false" also counts as true.
						if ( discard == ("") || discard == null)
							discardBits = false;
						else
							discardBits = true;
		
						Object oNoStop = transactionNode.getAttribute(NOSTOP_TAG);
						String noStop;
						if ( oNoStop != null )
							noStop = oNoStop.ToString();
						else
							noStop = null;
		 
						Object oStatus = transactionNode.getAttribute(STATUS_TAG);
						String status;
						// Starts as good, so a STATUS value outside the five known spellings
						// leaves the status good.
						int statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_GOOD;
						if ( oStatus != null )
							status = oStatus.ToString();
						else
							status = null;
		
						if ( status == null )
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_GOOD;
						}
						else if (status.ToUpper() == STATUS_GOOD)
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_GOOD;
						}
						else if (status.ToUpper() == STATUS_ABORT)
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_ABORT;
						}
						else if (status.ToUpper() == STATUS_FAILED)
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_FAILED;
						}
						else if (status.ToUpper() == STATUS_INVALID)
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_INVALID;
						}
						else if (status.ToUpper() == STATUS_UNKNOWN)
						{
							statusCode = IxvoVik.Arm40.Provisional.transaction.ArmConstants.STATUS_UNKNOWN;
						}
						   
						// A missing attribute makes getAttribute return null and Parse throw, so
						// an absent COUNT prints the exception and falls back to 0 flat
						// iterations.
						try
						{
							iCount = Int32.Parse((String)transactionNode.getAttribute(TRANCOUNT_TAG));
						}
						catch (System.Exception e)
						{
							Console.Write(e.ToString());
							iCount = 0;
						}
						try
						{
							// An absent or bad TREECOUNT falls back to 1, so by default a node
							// runs its children once; DURATION below falls back to 0, meaning no
							// sleep.
							iTreeCount = Int32.Parse((String)transactionNode.getAttribute(TREECOUNT_TAG));
						}
						catch (System.Exception e)
						{
							Console.Write(e.ToString());
							iTreeCount = 1;
						}
						try
						{
							lDuration = Int64.Parse((String)transactionNode.getAttribute(DURATION_TAG));
						}
						catch (System.Exception e)
						{
							lDuration = 0;
							Console.Write(e.ToString());
						}
		
						// getElementsByTagName searches all descendants, so only the first
						// IDENTITYPROPERTIES under this transaction is used, which can belong to a
						// nested transaction if this one has none of its own.
						MSXML2.IXMLDOMNodeList nl = transactionNode.getElementsByTagName(IDENTITYPROPERTIES_TAG);
						IEnumerator tempie = nl.GetEnumerator();
						tempie.MoveNext();
						MSXML2.IXMLDOMElement temp = (MSXML2.IXMLDOMElement)tempie.Current;
						htProperties = getProperties(temp);
						
						if (htProperties !=null)
						{
							propNames = getPropertyNames(htProperties);
							propValues = getPropertyValues(htProperties, propNames);	
						}
						else
						{
							propNames = null;
							propValues = null;
						}							
							

						// Context properties are found the same way; their names and values are
						// both read, but only the names go into the identity-properties object,
						// while the values are handed to the Arm4Node.
						MSXML2.IXMLDOMNodeList nl1 = transactionNode.getElementsByTagName(CONTEXTPROPERTYNAMES_TAG);
						tempie = nl1.GetEnumerator();
						tempie.MoveNext();
						temp = (MSXML2.IXMLDOMElement)tempie.Current;
						htContextProperties = getProperties(temp);
						if (htContextProperties !=null)
						{
							propNamesContext = getPropertyNames(htContextProperties);
							propValuesContext = getPropertyValues(htContextProperties, propNamesContext);	
						}
						else
						{
							propNamesContext = null;
							propValuesContext = null;
						}
						// Bundles identity names and values, context names and the IURI attribute
						// into the object the transaction definition is registered with.
						propsTran = tranFactory.newArmIdentityPropertiesTransaction(propNames, propValues, propNamesContext, iUri);
					
						IxvoVik.Arm40.Provisional.metric.IArmMetricGroupDefinition metricGroupDef= null;
						ArrayList metricValues = null;
						// The group is looked up in htMetricGroups by name for the definition and
						// in htMetricValues for the metric objects, each by a linear scan with
						// Equals.
						if ( metricGroup != null )
						{
							IDictionaryEnumerator de = htMetricGroups.GetEnumerator();
							bool flag = true;
							while (flag && de.MoveNext())
							{
								if(metricGroup.Equals(de.Key))
								{
									metricGroupDef = (IxvoVik.Arm40.Provisional.metric.IArmMetricGroupDefinition)de.Value;
									flag = false;
								}
							}
							
							
							de = htMetricValues.GetEnumerator();
							flag = true;
							while (flag && de.MoveNext())
							{
								if(metricGroup.Equals(de.Key))
								{
									metricValues = (ArrayList)de.Value;
									flag = false;
								}
							}
						}
	 
	 					Arm4Node newnode = null;
						
						
	 					// With no registered group, a plain transaction definition is created; a
	 					// group defined with no valid metrics never reaches htMetricGroups, so it
	 					// also takes this path.
	 					if ( metricGroupDef == null )
	 					{
	 						System.Console.WriteLine("tranName[" + tranName + "] properties=[" + propsTran.getIdentityValue(1) + "]");
	 						trandef = tranFactory.newArmTransactionDefinition(appDef,tranName,propsTran,armid);
	 						
	 					}
	 					else
	 					{
	 						trandef = metricFactory.newArmTransactionWithMetricsDefinition(appDef,tranName,propsTran,metricGroupDef,armid);
	 					}
	 					// A non-zero error code is only printed; the definition is still wrapped
	 					// in a node and run later.
	 					if (trandef.GetErrorCode() != 0)
	 					{
	 								System.Console.WriteLine("Error registering transaction:" + trandef.GetErrorCode());
	 					}
	 				
	 					if ( reportTransaction == true)
	 						System.Console.WriteLine("this is report transaction!!!");
	 				
	 					// The node carries everything runTransactionTree needs later: iteration
	 					// counts, sleep duration, status, the metric objects and the context
	 					// values.
	 					newnode = new Arm4Node(appInstance,trandef,metricValues,propValuesContext,iTreeCount,iCount,lDuration,nodeGroupName,uri,statusCode,reportTransaction, nodeAppID,discardBits, noStop);
						
	 					// Top-level transactions go to the local list, nested ones become children
	 					// of the node built one level up.
	 					if (parent != null)
	 					{
	 						parent.addChild(newnode);
	 					}
	 					else
	 					{
							nodes.Add(newnode);
	 					}
	 					// Recurses into this transaction element with the new node as parent, so
	 					// the node tree mirrors the XML nesting.
	 					ParseTransactions(appDef, appInstance, transactionNode, newnode, appID);
	 				}
	 			}
	 			// Only the outermost call stores the list, and only when the instance element had
	 			// child nodes at all.
	 			if (parent == null)
	 			{
	 				htApplications.Add(appInstance, nodes);
	 			}
	 		}
	 		DEBUGLOG("Exit:" + method);
	 	}
	 
	 	/// <summary>
	 	/// Creates an application instance for each ARMAPPLICATIONINSTANCE element under the
	 	/// definition element, then parses that instance's transactions; all instances are recorded
	 	/// against appDef in htApplicationDefinitions.
	 	/// </summary>
	 	public void ParseApplicationInstances(IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef, MSXML2.IXMLDOMElement app, int appID)
	 	{
	 		String method = "ParseApplicationInstances(Element)";
	 		String[] names=null;
	 		String[] values = null;
	 		Hashtable htProperties = null;
			String appInstName,appGroupValue;
	 		// Matches instance elements at any depth below the definition element, not just direct
	 		// children.
	 		MSXML2.IXMLDOMNodeList appNodes = app.getElementsByTagName(APP_INSTANCE_TAG);
	 		ArrayList vInstances = new ArrayList();
	 		IxvoVik.Arm40.Provisional.transaction.IArmApplication appinstance=null;
	 		
			DEBUGLOG("Enter:" + method);
	 		if (appNodes != null)
	 		{
	 			IEnumerator ie = appNodes.GetEnumerator();
				System.Console.WriteLine("instance number is " + appNodes.length);
	 			while (ie != null && ie.MoveNext())
	 			{
	 				// The parameter is reused to hold the current instance element from here on.
	 				app = (MSXML2.IXMLDOMElement)ie.Current;
	 				if (app != null)
	 				{ 
						appInstName = (String)app.getAttribute(NAME_TAG);
						appGroupValue = (String)app.getAttribute(APP_INSTANCE_GROUP);
	 					// Only the values of the context properties are passed to the instance;
	 					// the names were registered on the definition.
	 					MSXML2.IXMLDOMNodeList nl = app.getElementsByTagName(CONTEXTPROPERTIES_TAG);
	 					IEnumerator tempie = nl.GetEnumerator();
	 					tempie.MoveNext();
	 					MSXML2.IXMLDOMElement temp = (MSXML2.IXMLDOMElement)tempie.Current;
	 					htProperties = getProperties(temp);
	 					if (htProperties !=null)
	 					{
	 						names = getPropertyNames(htProperties);
	 						values = getPropertyValues(htProperties, names);	
	 					}
	 					else
	 					{
	 						names = null;
	 						values = null;
	 					}
	 					
	 					System.Console.WriteLine("appInst is "+appInstName + " appgroup is " + appGroupValue);
	 					// Group and instance name come from the GROUP and NAME attributes; a
	 					// missing attribute reaches the factory as null.
	 					appinstance = tranFactory.newArmApplication(appDef,appGroupValue,appInstName, values);
	 					// Passing null as parent makes the transactions under this instance become
	 					// top-level trees stored for this instance.
	 					ParseTransactions(appDef, appinstance, app, null, appID);
						
	 				}
					
	 				vInstances.Add(appinstance);
	 			} // while
	 			// Add throws on a repeated key; each appDef is a fresh factory result, so one call
	 			// per definition is expected.
	 			htApplicationDefinitions.Add(appDef, vInstances);
	 		} // if
	 		DEBUGLOG("Exit:" + method);
	 	}
	 	/// <summary>
	 	/// Creates one metric definition and one metric object for each METRIC element under a
	 	/// group element, sets each metric's initial value from VALUE, stores the metric objects in
	 	/// htMetricValues under the group name and returns the definitions, or null when none were
	 	/// created.
	 	/// </summary>
	 	public IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition[] ParseMetricDefinitions(String metricGroupName, MSXML2.IXMLDOMElement root, IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef)
	 	{
	 		String method = "ParseMetricDefinitions(String metricGroupName,Element root,ArmApplicationDefinition appDef)";
	 		MSXML2.IXMLDOMElement element = null;
	 		String elementName = null;
	 		String elementType=null;
	 		IxvoVik.Arm40.Provisional.transaction.IArmID armID=null;
			IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition metricDef;
	 		ArrayList vDefs = new ArrayList();
	 		ArrayList vMetrics = new ArrayList();
	 		IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition[] metricList=null;
	 		IxvoVik.Arm40.Provisional.metric.IArmMetric metric=null;
	 		
			DEBUGLOG("Enter:" + method);
	 		MSXML2.IXMLDOMNodeList nl = root.getElementsByTagName(METRICS_DEF_TAG);
	 		if (nl != null)
	 		{
	 			IEnumerator ie = nl.GetEnumerator();
	 			while (ie != null && ie.MoveNext())
	 			{
	 				element = (MSXML2.IXMLDOMElement)ie.Current;
	 				if (element != null)
	 				{
	 				 	elementName = (String)element.getAttribute(NAME_TAG);
	 				 	elementType = (String)element.getAttribute(TYPE_TAG);
		 				String sValue = (String)element.getAttribute(VALUE_TAG);
		 				String displayUnits=null;
		 				short usage=0;
		 				String sArmID=null;
		 				metricDef = null;
		 				metric=null;
		 				armID=null;
	 					// UNITS, USAGE and ARMID are read together; if any of them throws, for
	 					// example USAGE="abc", all three drop back to null, 0 and null.
	 					try
		 				{
		 		    		Object displayUnformat = element.getAttribute(UNITS_TAG);
				
		 		       		// An empty UNITS string is treated the same as a missing one.
		 		       		if ( displayUnformat == null )
		 		        		displayUnits = null;
		 		      		else if ( displayUnformat.ToString().Equals("") )
		 		           		displayUnits = null;
		 		      		else
		 		        		displayUnits = displayUnformat.ToString();
		 					
		 		       
		 		       		Object usageFormat = element.getAttribute(USAGE_TAG);
		 		       		if ( usageFormat == null )
		 		            	usage = 0;
		 		      		else if ( usageFormat.ToString().Equals("") )
		 		            	usage = 0;
		 		        	else
		 		          		usage = Int16.Parse(usageFormat.ToString());
		 		       
		 		       		
		 		        	Object armIDFormat = element.getAttribute(ARMID_TAG);
		 		        	if ( armIDFormat == null )
		 		         		sArmID = null;
		 		      	
		 		      		else 
		 		            	sArmID = armIDFormat.ToString();
		 		      	}
		 				catch (Exception e)
		 				{
		 					displayUnits = null;
		 					usage = 0;
		 					sArmID = null;
		 					Console.Write(e.ToString());
		 				}
		 				
		 		       // The metric's ARMID uses the same hex conversion as transactions and
		 		       // applications.
		 		       if ( sArmID != null )
		 		       {
		 		          armID = tranFactory.newArmID(hexStringToByteArray(sArmID));
		 		       }
	 					// Each branch pairs a definition factory call with a metric object of the
	 					// same kind; a VALUE that fails to parse is printed and the metric is kept
	 					// without an initial value.
	 					if (elementType.ToUpper() == METRIC_GAUGE32)
	 					{
		 		          metricDef = metricFactory.newArmMetricGauge32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricGauge32((IxvoVik.Arm40.Provisional.metric.IArmMetricGauge32Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricGauge32)metric).set(Int32.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_GAUGE64)
		 		       {
		 		          metricDef = metricFactory.newArmMetricGauge64Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricGauge64((IxvoVik.Arm40.Provisional.metric.IArmMetricGauge64Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricGauge64)metric).set(Int64.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_COUNTER32)
		 		       {
		 		          metricDef = metricFactory.newArmMetricCounter32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricCounter32((IxvoVik.Arm40.Provisional.metric.IArmMetricCounter32Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricCounter32)metric).set(Int32.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_COUNTER64)
		 		       {
		 		          metricDef = metricFactory.newArmMetricCounter64Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricCounter64((IxvoVik.Arm40.Provisional.metric.IArmMetricCounter64Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricCounter64)metric).set(Int64.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_COUNTERFLOAT32)
		 		       {
		 		          metricDef = metricFactory.newArmMetricCounterFloat32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricCounterFloat32((IxvoVik.Arm40.Provisional.metric.IArmMetricCounterFloat32Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricCounterFloat32)metric).set(Single.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_GAUGEFLOAT32)
		 		       {
		 		          metricDef = metricFactory.newArmMetricGaugeFloat32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricGaugeFloat32((IxvoVik.Arm40.Provisional.metric.IArmMetricGaugeFloat32Definition)metricDef);
	 					   try
	 					   {
		 		          	((IxvoVik.Arm40.Provisional.metric.IArmMetricGaugeFloat32)metric).set(Single.Parse(sValue));
		 		           }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_NUMERICID32)
		 		       {
		 		          metricDef = metricFactory.newArmMetricNumericId32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricNumericId32((IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId32Definition)metricDef);
	 					   try
	 					   {
		 		          ((IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId32)metric).set(Int32.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_NUMERICID64)
		 		       {
		 		          metricDef = metricFactory.newArmMetricNumericId64Definition(appDef, elementName, displayUnits, usage, armID);
		 		          metric = metricFactory.newArmMetricNumericId64((IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId64Definition)metricDef);
	 					   try
	 					   {
		 		          ((IxvoVik.Arm40.Provisional.metric.IArmMetricNumericId64)metric).set(Int64.Parse(sValue));
		 		          }
	 					   catch (Exception e)
	 					   {
	 						Console.Write(e.ToString());
	 					   }
		 		       }
		 		       else if ( elementType.ToUpper() == METRIC_STRING32)
		 		       {
		 		          metricDef = metricFactory.newArmMetricString32Definition(appDef, elementName, displayUnits, usage, armID);
		 		          // STRING32 takes VALUE as text, so no parse step can fail here.
		 		          metric = metricFactory.newArmMetricString32((IxvoVik.Arm40.Provisional.metric.IArmMetricString32Definition)metricDef);
		 		       		((IxvoVik.Arm40.Provisional.metric.IArmMetricString32)metric).set(sValue);
		 		       }
		 		       // An unrecognised TYPE leaves metricDef null, so that element is dropped
		 		       // from both lists and the two lists stay the same length and order.
		 		       if ( metricDef != null )
		 		       {
		 		          vDefs.Add(metricDef);
		 		          vMetrics.Add(metric);
		 		       }
	 				}
	 			} // while
	 		}
		
	 		// An empty group returns null so the caller does not register a group definition for
	 		// it.
	 		if ( vDefs.Count > 0 )
	 		{
	 			metricList =
	 				(IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition[])vDefs.ToArray(typeof(IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition));
	 		}
	 		else
	 		{
	 			metricList = null;
	 		}
	 		// The metric objects are stored even when the list is empty, so htMetricValues can
	 		// hold a name that htMetricGroups lacks.
	 		htMetricValues.Add(metricGroupName,vMetrics);
	 		DEBUGLOG("Exit:" + method);
	 		return metricList;
	 	}
	 	/// <summary>
	 	/// Registers a group definition for every METRICGROUP element under the application
	 	/// definition element, built from the metric definitions parsed inside it; must run before
	 	/// ParseApplicationInstances, whose transactions look groups up by name.
	 	/// </summary>
	 	public void ParseMetricGroupDefinitions(MSXML2.IXMLDOMElement root, IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appDef)
	 	{
	 		String method = "ParseMetricGroupDefinitions(Element,ArmApplicationDefinition appDef)";
	 		MSXML2.IXMLDOMElement element = null;
	 		String elementName= null;
			IxvoVik.Arm40.Provisional.metric.IArmMetricGroupDefinition metricGroup= null;
	 		IxvoVik.Arm40.Provisional.metric.IArmMetricDefinition[] defArray = null;
	 
	 		DEBUGLOG("Enter:" + method);
	 		
	 		MSXML2.IXMLDOMNodeList nl = root.getElementsByTagName(METRICGROUP_DEF_TAG);
	 		if (nl != null)
	 		{
	 			IEnumerator ie = nl.GetEnumerator();
	 			while (ie != null && ie.MoveNext())
	 			{
	 				element = (MSXML2.IXMLDOMElement)ie.Current;
	 				if (element != null)
	 				{
						elementName = (String)element.getAttribute(NAME_TAG);
	 					defArray = ParseMetricDefinitions(elementName, element, appDef);
	 					// Groups with no usable metrics are skipped and so are never registered.
	 					if (defArray != null && defArray.Length > 0)
	 					{
	 						metricGroup = metricFactory.newArmMetricGroupDefinition(defArray);
							htMetricGroups.Add(elementName,metricGroup);
	 					}
	 				}
	 			} // while
	 		} // if
	 
	 		DEBUGLOG("Exit:" + method);
	 	}
	 
	 	/// <summary>
	 	/// Top-level parse: for each ARMAPPLICATIONDEFINITION element, registers the definition
	 	/// with its identity properties and ARMID, then its metric groups, then its instances and
	 	/// their transaction trees, in that order.
	 	/// </summary>
	 	public void ParseApplicationDefinitions(MSXML2.IXMLDOMElement root)
	 	{
	 		String method = "ParseApplicationDefinitions(Element)";
	 		MSXML2.IXMLDOMElement element;
	 		IEnumerator ie;
	 		IEnumerator propertyIe;
	 		Hashtable htProperties=null,htContextNames=null;
	 		String[] idenNames = null,idenValues=null,conNames=null;
	 		IxvoVik.Arm40.Provisional.transaction.IArmIdentityProperties appIdentityProperties=null;
	 		String appName;
	 		
			MSXML2.IXMLDOMElement appProperty;
	 		MSXML2.IXMLDOMNodeList appPropertyList;
	 		IxvoVik.Arm40.Provisional.transaction.IArmID armID;
	 		int iApp = 0;
	 
	 		DEBUGLOG("Enter:" + method);
	 
	 		MSXML2.IXMLDOMNodeList nl = root.getElementsByTagName(APP_DEF_TAG);
	 		if (nl != null)
	 		{
				ie = nl.GetEnumerator();
	 			while (ie != null && ie.MoveNext())
	 			{
	 				appIdentityProperties=null;
	 				element = (MSXML2.IXMLDOMElement)ie.Current;
	 				if (element != null)
	 				{
	 					appName = (String)element.getAttribute(NAME_TAG);
	 					Object armIDFormat = element.getAttribute(ARMID_TAG);
	 					// A missing ARMID gives a null ID instead of an empty byte array.
	 					String sArmID = armIDFormat == null ? null : armIDFormat.ToString();
	 					armID = sArmID == null ? null : tranFactory.newArmID(hexStringToByteArray(sArmID));
	 					// As with transactions, only the first IDENTITYPROPERTIES element found
	 					// anywhere below the definition is used.
	 					appPropertyList = element.getElementsByTagName(IDENTITYPROPERTIES_TAG);
						
	 					propertyIe = appPropertyList.GetEnumerator();
		 				propertyIe.MoveNext();
	 			
	 					appProperty = (MSXML2.IXMLDOMElement)propertyIe.Current;
		 				htProperties = getProperties(appProperty);
						
		 				if (htProperties !=null)
	 					{
	 						idenNames  = getPropertyNames(htProperties);
		 					idenValues = getPropertyValues(htProperties, idenNames);	
	 					}
	 					else
	 					{
	 						idenNames = null;
	 						idenValues = null;
	 					}
	 					
	 				    
	 					// Only the attribute names of the context element are kept here; values
	 					// are supplied per instance.
	 					appPropertyList = element.getElementsByTagName(CONTEXTPROPERTYNAMES_TAG);
	 					propertyIe = appPropertyList.GetEnumerator();
	 					propertyIe.MoveNext();
	 					appProperty = (MSXML2.IXMLDOMElement)propertyIe.Current;
		 				htContextNames = getProperties(appProperty);
	 					if (htContextNames !=null)
	 					{
	 						conNames = getPropertyNames(htContextNames);
	 					}
	 					else
	 					{
	 						conNames = null;
	 					}
						
	 					// The identity-properties object is built unless both name arrays are
	 					// null.
	 					if ( !(idenNames == null && conNames == null) )
	 					{
	 						appIdentityProperties = tranFactory.newArmIdentityProperties(idenNames,idenValues,conNames);
							System.Console.WriteLine("property has value");
	 					}
	 				
	 					else
	 					{
	 						appIdentityProperties = null;
	 						System.Console.WriteLine("property is null");
	 					}
	 					System.Console.WriteLine("iden is " + idenNames.Length + ". iden value is " + idenValues.Length + ". con is " + conNames.Length);
	 					// Definition registration must come first, since both the metric groups
	 					// and the instances are created against appdef.
	 					IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition appdef = tranFactory.newArmApplicationDefinition(appName,appIdentityProperties,armID);
	 					// Groups go into htMetricGroups before instances are parsed, which is what
	 					// lets transactions find their metric group.
	 					ParseMetricGroupDefinitions(element, appdef);
	 					
	 					ParseApplicationInstances(appdef, element, iApp);
	 				}	
	 			}
	 		}
	 		DEBUGLOG("Exit:" + method);
	 
	 	}
	 
		
	 	/// <summary>
	 	/// Loads the topology synchronously and runs all registration for this runner; any
	 	/// exception during parsing is printed and stops the remaining parse, leaving whatever was
	 	/// registered so far.
	 	/// </summary>
	 	public void loadFromFile(String strFileName)
	 	{
	 		MSXML2.IXMLDOMDocument xmldoc = new MSXML2.DOMDocument40Class();
	 		
	 		try
	 		{
	 			// async false makes load block until the file is parsed, so documentElement is
	 			// ready on the next line.
	 			xmldoc.async = false;
	 			xmldoc.resolveExternals = false;
	 			xmldoc.load(strFileName);
	 			// A parse error is only reported; processing continues with whatever
	 			// documentElement the load produced.
	 			if (xmldoc.parseError.errorCode != 0)
	 				System.Console.WriteLine("error message is " + xmldoc.parseError.reason);
	 			MSXML2.IXMLDOMElement rootE = xmldoc.documentElement;
				
	 			ParseApplicationDefinitions(rootE);
			}
			catch (System.Exception e)
			{
				Console.Write(e.ToString());
			}
	 	
	 	}
	 
	 	/// <summary>
	 	/// Runs one node and its subtree: first COUNT flat iterations of start, optional sleep and
	 	/// stop with no children, then TREECOUNT iterations where all children run recursively
	 	/// between this node's start and stop. Example: COUNT=2 and TREECOUNT=1 with one child of
	 	/// COUNT=0, TREECOUNT=1 gives three starts of the root and one of the child.
	 	/// </summary>
	 	public void runTransactionTree(Arm4Node parent, Arm4Node root, int depth)
	 	{
	 		
	 		int iter, treeCount;
	 		int iCount = 0;
	 		long lDuration = 0;
	 		Object[] children;
	 		int rc = 0;
	 		double timeBefore, timeAfter;
	   
	 		if (root != null)
	 		{
	 		iter = root.getIterCount();
	 		treeCount = root.getTreeCount();
	 		lDuration = root.getDuration();
	 		DEBUGLOG("Running:" + root.ToString());
	 		// Flat phase: children are never run in these iterations.
	 		for ( iCount =0; iCount < iter; iCount++ )
				{
					DEBUGLOG("Running iteration:" + iCount);
					// Only the start and stop calls are timed; sleeping and, in the tree phase,
					// child runs fall outside both measured windows.
					timeBefore = getAccurateCurrentTime();
	 				rc = root.start(parent);
					timeAfter = getAccurateCurrentTime();
					if ( depth == 0 )
					{
						setEdgeTransactionTime(getEdgeTransactionTime() + (timeAfter-timeBefore));
						setEdgeTransactionCount(getEdgeTransactionCount() + 1);
					}
					else
					{
						setSubTransactionTime(getSubTransactionTime() + (timeAfter-timeBefore));
						setSubTransactionCount(getSubTransactionCount() + 1);
					}
	 				if ( rc != 0 )
	 				{
	 					ERRORLOG("start return code =" + rc);
	 				}
	 				// DURATION is in milliseconds; it is honoured only if the node's doSleep
	 				// allows it.
	 				if (lDuration > 0)
	 				{
	 					if (root.doSleep())
	 					{
	 						try
	 						{
	 							Thread.Sleep((int)lDuration);
	 						}
	 						catch (System.Exception e)
	 						{
	 							Console.Write(e.ToString());
	 						}
	 					}
	 				}
					// If doStop declines, the stop window measures almost nothing and rc keeps the
					// start result.
					timeBefore = getAccurateCurrentTime();
	 				if (root.doStop())
	 				{
	 					rc = root.stop(parent);
	 				}
					timeAfter = getAccurateCurrentTime();
					if ( depth == 0 )
					{
						setEdgeTransactionTime(getEdgeTransactionTime() + (timeAfter-timeBefore));
					}
					else
					{
						setSubTransactionTime(getSubTransactionTime() + (timeAfter-timeBefore));
					}
					if ( rc != 0 )
					{
						ERRORLOG ("return code =" + rc);
					}
				}
	 			
	 		/*
				* now deal with tree transactions
				*/
				for ( iCount =0; iCount < treeCount; iCount++ )
				{
					// Pauses for a key press when the iteration index is a multiple of
					// promptAfter, including index 0; with promptAfter=3 the pauses come before
					// iterations 0, 3, 6 and so on.
					if ( (promptAfter != 0) && (iCount%promptAfter == 0) )
	 				{
	 					System.Console.WriteLine("Press <ENTER> to continue");
	 					try
	 					{
							System.Console.Read();
	 					}
	 					catch (System.Exception e)
	 					{
	 						System.Console.WriteLine(e.ToString());
	 					}
	 				}
					DEBUGLOG("Running Tree iteration:" + iCount);
					timeBefore = getAccurateCurrentTime();
	 				rc = root.start(parent);
					timeAfter = getAccurateCurrentTime();
					if ( depth == 0 )
					{
						setEdgeTransactionTime(getEdgeTransactionTime() + (timeAfter-timeBefore));
						setEdgeTransactionCount(getEdgeTransactionCount() + 1);
					}
					else
					{
						setSubTransactionTime(getSubTransactionTime() + (timeAfter-timeBefore));
						setSubTransactionCount(getSubTransactionCount() + 1);
					}
	 				if ( rc != 0 )
	 				{
	 					ERRORLOG ("start return code =" + rc);
	 				}
	 				if (lDuration > 0)
	 				{
	 					if (root.doSleep())
	 					{
	 						try
	 						{
	 							Thread.Sleep((int)lDuration);
	 						}
	 						catch (System.Exception e)
	 						{
	 							System.Console.WriteLine(e.ToString());
	 						}
	 					}
	 				}
					// Children run with this node as their parent and depth one higher, so all
					// their time is counted in the sub totals.
					children = root.getChildren();
	 				for ( int i = 0; children != null && i < children.Length; i++ )
	 				{
	 					runTransactionTree(root, (Arm4Node)(children[i]), depth + 1);
	 				}
					// Stopping after the children keeps each child transaction nested inside this
					// node's start and stop.
					timeBefore = getAccurateCurrentTime();
	 				if (root.doStop())
	 				{
	 					rc = root.stop(parent);
						
	 				}
					timeAfter = getAccurateCurrentTime();
					if ( depth == 0 )
					{
						setEdgeTransactionTime(getEdgeTransactionTime() + (timeAfter-timeBefore));
					}
					else
					{
						setSubTransactionTime(getSubTransactionTime() + (timeAfter-timeBefore));
					}
	 				if ( rc != 0 )
	 				{
	 					ERRORLOG ("start return code =" + rc);
	 				}
				}
	 		
	 		}
	 	}
	 	/// <summary>
	 	/// Thread body: for each registered application instance, runs each of its top-level trees
	 	/// with fresh counters and logs average times, then ends the instance; afterwards destroys
	 	/// every application definition. Hashtable key order is unspecified, so applications run in
	 	/// no fixed order.
	 	/// </summary>
	 	public void run()
		{
			System.Console.WriteLine("Begin Thread:" + lthread.Name);
	 		// Keys are copied into arrays first so the loops do not enumerate the hashtables
	 		// directly.
	 		ICollection ic = htApplications.Keys;
			ArrayList al = new ArrayList(ic);
			Object[] appInstances = al.ToArray();
			
	
			ICollection ic2 = htApplicationDefinitions.Keys;
			ArrayList al2 = new ArrayList(ic2);	
			Object[] appDefinitions = al2.ToArray();
	 		
	 		DEBUGLOG("Found " + appInstances.Length + " applications.");
	 		for (int index = 0; index < appInstances.Length; index++)
	 		{
				ArrayList vNodes = null;
	 			DEBUGLOG("\n\n\nRunning application:" + ((IxvoVik.Arm40.Provisional.transaction.IArmApplication)appInstances[index]).getDefinition().getName()
	 					+ " Instance Name:" + ((IxvoVik.Arm40.Provisional.transaction.IArmApplication)appInstances[index]).getInstance() + "Group Name:" + 
	 					((IxvoVik.Arm40.Provisional.transaction.IArmApplication)appInstances[index]).getGroup());
				// The instance's node list is found by a linear scan using Equals on the key.
				IDictionaryEnumerator de = htApplications.GetEnumerator();
				bool flag = true;
				while (flag && de.MoveNext())
				{
					if(appInstances[index].Equals(de.Key))
					{
						vNodes = (ArrayList)de.Value;
						flag = false;
					}
				}
				
				Object[] nodes = vNodes.ToArray();
	 			DEBUGLOG("Found " + nodes.Length + " edges.");
	 			for (int j = 0; j < nodes.Length; j++)
	 			{
	 				// Counters are per top-level node, so each log pair below covers one edge and
	 				// its whole subtree.
	 				resetEdgeTransactionCount();
	 			    resetSubTransactionCount();
	 			    resetEdgeTransactionTime();
	 			    resetSubTransactionTime();
	 			    double subTransStartTime = getAccurateCurrentTime();
	 				runTransactionTree(null, (Arm4Node)nodes[j], 0);
	 			    double subTransEndTime = getAccurateCurrentTime();
	 			    // Multiplier of 1, so logged counts equal the raw counts.
	 			    long count = 1;
	 			    
	 			    // Average is total time divided by count, in the units of
	 			    // getAccurateCurrentTime: 3 edge calls totalling 600 give 200. With no
	 			    // sub-transactions, 0.0 divided by 0 yields NaN rather than throwing.
	 			    PERFSTATLOG("  Executed " + (getEdgeTransactionCount() * count) + " Edge transactions for [" + (getEdgeTransactionTime()/(getEdgeTransactionCount()*count)) + "]ms average time.");
	 			    PERFSTATLOG("  Executed " + (getSubTransactionCount() * count) + " Sub transactions for [" + (getSubTransactionTime()/(getSubTransactionCount()*count)) + "]ms average time.");
	 			} // for nodes
				
				((IxvoVik.Arm40.Provisional.transaction.IArmApplication)appInstances[index]).end();
	 		}
			// Definitions are destroyed only after every instance has been ended.
			for( int iD = 0; iD < appDefinitions.Length; iD++)
			{
				System.Console.WriteLine("Calling Destroy App:" + Thread.CurrentThread.Name);
				((IxvoVik.Arm40.Provisional.transaction.IArmApplicationDefinition)appDefinitions[iD]).destroy();
			}
			System.Console.WriteLine("End   Thread:" + Thread.CurrentThread.Name);
		}
	 
	 	/// <summary>
	 	/// Prints only when the static DEBUG flag, set by -d, is on; the flag is shared by all
	 	/// runners.
	 	/// </summary>
	 	public static void DEBUGLOG(String message)
	 	{
	 		if (DEBUG == true)
	 		{
	 			System.Console.WriteLine("::" + message);
	 		}
	 	}
	 
	 	/// <summary>
	 	/// Always printed, prefixed with the current thread's name so output from parallel runners
	 	/// can be told apart.
	 	/// </summary>
	 	public static void ERRORLOG(String message)
	 	{
			System.Console.WriteLine(Thread.CurrentThread.Name + "::" + message);
	 	}
	 
	 	public static void PERFSTATLOG(String message)
	 	{
			System.Console.WriteLine(Thread.CurrentThread.Name + "::" + message);
	 	}
	 
	 	/// <summary>
	 	/// Turns a hex string into bytes, two characters per byte, case-insensitive: "1f" gives
	 	/// first = 1 &lt;&lt; 4 = 16, second = 15, 16 | 15 = 31, i.e. 0x1F. Null yields an empty
	 	/// array.
	 	/// </summary>
	 	public static byte[] hexStringToByteArray(String hexString)
	 	{
	 		const String hex = "0123456789ABCDEF";
	 		byte[] bytes = null;
	 		if (hexString != null)
	 		{
	 			// An odd-length string cannot be split into pairs, so it throws before any byte is
	 			// built.
	 			if (hexString.Length % 2 != 0)
	 				throw new System.Exception();
	 
	 			bytes = new byte[hexString.Length / 2];
	 			for (int bytesarrayindex = 0, stringIndex = 0; stringIndex < hexString.Length; bytesarrayindex++, stringIndex += 2)
	 			{
					// The digit's position in the table is its value; the high digit is shifted
					// into the upper four bits.
					int first = (hex.IndexOf(Char.ToUpper(hexString[stringIndex]))) << 4;
					int second = hex.IndexOf(Char.ToUpper(hexString[stringIndex + 1]));
	 				int hexvalue = second | first;
	 				bytes[bytesarrayindex] = (byte)hexvalue;
	 			}
	 		}
	 		else
	 			bytes = new byte[0];
	 			
	 		return bytes;
		}

	 
	 
	 
	 	//converts bytes available in an array to a readable hex string.
	 	public static String byteArrayToHexString(byte[] bytes)
	 	{
	 		// Inverse of hexStringToByteArray, producing upper-case digits: the byte 0xA5 gives
	 		// left = 0xA0 >> 4 = 10 ('A') and right = 5, so "A5". A null array gives the text
	 		// "null".
	 		const String hex = "0123456789ABCDEF";
	 		System.Text.StringBuilder hexStr =null;
	 		int LHS_MASK = 0xf0;
	 		int RHS_MASK = 0x0f;
	 
	 		if (bytes != null)
	 		{
	 			hexStr = new System.Text.StringBuilder(bytes.Length * 2);		 
	 			for (int i = 0; i < bytes.Length; i++)
	 			{
	 				int left = (bytes[i] & LHS_MASK) >> 4;
	 				int right = (bytes[i] & RHS_MASK);
	 				hexStr.Append(hex[left]);
	 				hexStr.Append(hex[right]);
	 
	 					}
	 		}
	 		else
	 			hexStr = new System.Text.StringBuilder("null");
	 		return hexStr.ToString();
	 	}

	 	
	/// <summary>
	/// Prints the command-line help.
	/// </summary>
	public static void usage()
	{
		System.Console.WriteLine("-f <filename> [-t <threadcount> -d]\n" +
							"-f <filename>    - filename describing the topology to run.\n" +
							"-t <threadcount> - Number of threads to simultaneously run this topology\n" +
							"-d               - Log debug messages.\n" +
							"-v2              - makes ARM v2 calls also.\n" +
							"-nat              - Do not use accurate timing (native call)\n" +
							" []  optional paramters.\n");
	}

	/// <summary>
	/// Returns a time in 100-nanosecond ticks either way: the default reads the wall clock through
	/// DateTime.Now, while -nat scales Environment.TickCount64 milliseconds to ticks, so it changes
	/// only in 1 ms steps. Only differences between two calls are used.
	/// </summary>
	public static long getAccurateCurrentTime()
	{
		if (!useAccurateTime)
			return Environment.TickCount64 * TimeSpan.TicksPerMillisecond;
		return DateTime.Now.Ticks;
	}

	 	

	/// <summary>
	/// Parses the options, builds the runners, loads the topology into each runner before any
	/// thread starts, then starts all runner threads.
	/// </summary>
	static void Main(string[] argv)
	{
	
		Arm4NetTest[] runners=null;
		int i = 0,iThreadCount=1;
		String filename = null;
	
		// Exit code 0 is used even when arguments are missing.
		if (argv.Length < NUMREQUIREDPARAMS)
		{
			usage();
			Environment.Exit(0);
		}
	
		/*
		* Parse all args.
		*/
		for(i = 0; i < argv.Length; i++)
		{
			// Options compare case-insensitively; options that take a value consume the next
			// argument only when one exists.
			if (argv[i].ToLower().CompareTo("-f") == 0 && i+1 < argv.Length)
			{
				filename = argv[++i];
			}
			else if (argv[i].ToLower().CompareTo("-t") == 0 && i+1 < argv.Length)
			{
				try
				{
					iThreadCount = Int32.Parse(argv[++i]);
					iThreadCount=1;
				}
				catch (System.Exception e)
				{
					System.Console.WriteLine(e.ToString());
				}
			}
			else if (argv[i].ToLower().CompareTo("-v2") == 0)
			{
				bMakeArmV2Calls = true;
			}
			else if (argv[i].ToLower().CompareTo("-d") == 0)
			{
				DEBUG = true;
			}

			else if (argv[i].ToLower().CompareTo("-w") == 0)
			{
				bWaitBeforeStart = true;
			}
			else if (argv[i].ToLower().CompareTo(PARAM_PROMPTAFTER) == 0)
			{
				// The index is not advanced, so the number is also visited as an option on the
				// next pass and matches none.
				promptAfter = Int32.Parse(argv[i+1]);
			}
			
				else if (argv[i].ToLower().CompareTo("-nat") == 0)
			{
				// Switches all timing to the tick-count clock in getAccurateCurrentTime.
				useAccurateTime = false;
			}

		}
		
		DEBUGLOG("Loading from filename:" + filename);
	
		// One runner per thread, each with its own factories and tables.
		runners = new Arm4NetTest[iThreadCount];
	
		/*
		 * 
		 * We are about to create iThreadCount test runners.
		 * Each of these parses the XML file and performs all
		 * transaction/app registrations before any thread is started.
		 */
		
		for (i = 0; i < iThreadCount; i++)
		{
			// Constructing a runner also calls Arm4Node.setFactories with that runner's factories.
			runners[i] = new Arm4NetTest();
	 		runners[i].lthread.Name = "TestArm4-" + i;
			DEBUGLOG("thread [" + runners[i].lthread.Name + "] Loading XML testcases.this performs all transaction/app registrations.");
			// All registration happens here, on the main thread, before any worker thread runs.
			runners[i].loadFromFile(filename);
		}
	
		/*
		 * Now start iThreadCount threads, each calling run().
		 * run() is a sequence of calls:
		 * 1) all ARM Transactions
		 * 2) end() of each application
		 * 3) destroy() of each application definition.
		 * 
		 */
	
		for (i = 0; i < iThreadCount; i++)
		{
			DEBUGLOG("Starting thread [" + runners[i].lthread.Name + "].");
			// Threads created with new Thread are foreground by default, so the process stays
			// alive until they finish; the ReadLine that follows only keeps Main from returning
			// until Enter is pressed.
			runners[i].lthread.Start(); // we are calling Arm4NetTest.run() several times simultaneously.
		}
		//Wait for the thread run to complete.
		System.Console.ReadLine();
	}
}


}
