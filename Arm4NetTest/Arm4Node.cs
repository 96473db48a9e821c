/*
 * Drives one node of a tree of ARM test transactions; each node runs either a live transaction or
 * a transaction report, optionally with metrics, context values, a URI and a parent correlator.
 * setFactories must run before a node is built with metric values and before start, because both
 * use the static factories. start creates the transaction or report on first use and links it to
 * the parent's correlator. stop either stops the transaction, resets it when discard is set, or
 * sends the report with the stored status and duration.
 */
using System;
using System.Collections;
using IxvoVik.Arm40.Provisional.metric;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.tranreport;
using IBM.arm40;
using IBM.arm40.native;
using System.Text;

// Auxiliary class used by the performance test app
namespace Arm4NetTest {

  internal class Arm4Node {

    // factories are static because it is enough to create this instances only
    // once
    private static IArmTransactionFactory tranFactory;

    private static IArmTranReportFactory reportFactory;

    /// <summary>
    /// Shared by every node; the constructor calls it when metric values are given, so it must be
    /// set before such a node is built.
    /// </summary>
    private static IArmMetricFactory metricFactory;

    private IArmTransactionDefinition transactionDef;

    private IArmApplication application;

    private IArmTransaction transaction;

    private IArmTranReport tranReport;

    /// <summary>
    /// Child nodes in insertion order; this class only stores them and hands them out through
    /// getChildren.
    /// </summary>
    private ArrayList children;

    private int iterCount;

    private int treeCount;

    /// <summary>
    /// Passed to report for report nodes; for live transactions this class only stores it and
    /// returns it from getDuration.
    /// </summary>
    private long duration;

    private bool hasMetrics;

    private IArmMetric[] metrics;

    private IArmMetricGroupDefinition metricGroupDef;

    private IArmMetricGroup metricGroup;

    private bool isTranReport;

    private string URI;

    private string user;

    private int status;

    private int armV2TranID;

    private bool discard;

    private string nostop;

    private string[] aContextValues;

    /// <summary>
    /// A report receives its duration as a value at stop, so only live transactions need the caller
    /// to wait between start and stop.
    /// </summary>
    public bool doSleep()
    {
      return !isTranReport;
    }

    public string toString(String name)
    {
      StringBuilder result = new StringBuilder();
      result.Append(name);
      result.Append("[");
      result.Append("\nisTranReport=" + isTranReport);
      result.Append("\napplication=");
      result.Append(application.ToString());
      result.Append("\ntransactionDef=");
      result.Append(transactionDef.ToString());
      result.Append("\nuser=" + user);
      result.Append("\nURI=" + URI);
      result.Append("\nduration=");
      result.Append(duration);
      result.Append("\ntreeCount=");
      result.Append(treeCount);
      result.Append("\nstatus=");
      result.Append(status);
      result.Append("\nhasMetrics=");
      result.Append(hasMetrics);
      if (hasMetrics) {
        // Every slot up to METRIC_MAX_COUNT gets a validity line, but only slots backed by a
        // metric get details; with three metrics, only slots 0 to 2 show name, units, usage and
        // id.
        for (int i=0; i<ArmConstants.METRIC_MAX_COUNT; i++) {
          result.Append("\nisValid["+i+"=" + metricGroup.isMetricValid(i));
          if (i<metrics.Length) {
            result.Append("\nMetric:" + i);
            result.Append("\t\nname=" + metrics[i].getDefinition().getName());
            result.Append("\t\nunits=" + metrics[i].getDefinition().getUnits());
            result.Append("\t\nusage=" + metrics[i].getDefinition().getUsage());
            result.Append("\t\nid=" + metrics[i].getDefinition().getID());
          }
        }
      }
      result.Append("]\n");
      return result.ToString();
    }

    public Arm4Node(IArmApplication app, IArmTransactionDefinition tranDef,
        ArrayList metricValues, string[] ContextValues,
        int tCount, int count, long delay,
        string pUser, string pURI, int pStatus,
        bool doTranReport, int tranID, bool _discard, string _nostop)
    {
      this.aContextValues = ContextValues;
      this.armV2TranID = tranID;
      this.status = pStatus;
      this.duration = delay;
      this.treeCount = tCount;
      this.iterCount = count;
      this.application = app;
      this.transactionDef = tranDef;
      this.transaction = null;
      this.tranReport = null;
      this.children = new ArrayList();
      this.isTranReport = doTranReport;
      this.URI = pURI;
      this.user = pUser;
      this.discard = _discard;
      this.nostop = _nostop;
      // A non-null metricValues requires tranDef to be a metrics definition, because it is cast to
      // IArmTransactionWithMetricsDefinition to build the group.
      if (metricValues != null) {
        this.metrics = (IArmMetric[])metricValues.ToArray(typeof(IArmMetric));
        this.metricGroupDef = ((IArmTransactionWithMetricsDefinition)
          transactionDef).MetricGroupDefinition;
        this.metricGroup = metricFactory.newArmMetricGroup(
          this.metricGroupDef,this.metrics);
      }
      else {
        this.metrics = null;
        this.metricGroupDef = null;
        this.metricGroup = null;
      }

      // hasMetrics depends on the definition's type alone, not on whether metricValues was
      // supplied.
      if (tranDef is IArmTransactionWithMetricsDefinition) {
        this.hasMetrics = true;
      }
      else {
        this.hasMetrics = false;
      }

    }

    /// <summary>
    /// ToArray returns a new array, so children added later do not appear in an array already
    /// handed out.
    /// </summary>
    public Object[] getChildren()
    {
      return children.ToArray();
    }

    /// <summary>
    /// Replaces the factories for all nodes at once; later constructors and every later start use
    /// the new ones.
    /// </summary>
    public static void setFactories(IArmTransactionFactory pTran,
      IArmTranReportFactory pReport, IArmMetricFactory mFactory)
    {
      tranFactory = pTran;
      reportFactory = pReport;
      metricFactory = mFactory;
    }

    public long getDuration()
    {
      return this.duration;
    }

    public int getTreeCount()
    {
      return treeCount;
    }

    public int getIterCount()
    {
      return iterCount;
    }

    public void addChild(Arm4Node child)
    {
      children.Add(child);
    }

    /// <summary>
    /// Returns GetErrorCode of the started transaction, or of the report after its correlator is
    /// generated.
    /// </summary>
    public int start(Arm4Node parent)
    {
      IArmCorrelator parentCorr = null;
      int result = 0;
      // With no parent, parentCorr stays null and the node starts as a root; a parent not yet
      // started also yields null.
      if (parent != null) {
        parentCorr = parent.getCorrelator();
      }
      // The objects are created only once and then reused, so a second start on the same node
      // restarts the same transaction or report.
      if (transaction == null && tranReport == null) {
        IArmUser user = tranFactory.newArmUser(this.user, null);
        if (!isTranReport) {
          if (!hasMetrics) {
            transaction = tranFactory.newArmTransaction(application,
                transactionDef);
            // The URI is applied only when non-empty; the report-with-metrics branch below sets
            // none.
            if (URI != null && URI != "") {
              System.Console.WriteLine("Setting URI=" + URI);
              transaction.setContextURIValue(URI);
            }
          }
          else {
            transaction = metricFactory.newArmTransactionWithMetrics(
                application, (IArmTransactionWithMetricsDefinition)
                transactionDef, metricGroup);
            if (URI != null && URI != "") {
              System.Console.WriteLine("Setting URI=" + URI);
              transaction.setContextURIValue(URI);
            }
          }
        }
        else {
          if (!hasMetrics) {
            tranReport = reportFactory.newArmTranReport(application,
                transactionDef);
            if (URI != null && URI != "") tranReport.setContextURIValue(URI);
          }
          else {
            tranReport = metricFactory.newArmTranReportWithMetrics(
                application,
                (IArmTransactionWithMetricsDefinition) transactionDef,
                metricGroup);
          }
        }
      }
      // Context values are applied on every start, with array position i going to context slot i.
      if (transaction != null && aContextValues != null) {
        for (int i=0;i<aContextValues.Length;i++) {
          transaction.setContextValue(i, aContextValues[i]);
        }
      }
      if (tranReport != null && aContextValues != null) {
        for (int i=0;i<aContextValues.Length;i++) {
          tranReport.setContextValue(i, aContextValues[i]);
        }
      }
      if (!this.isTranReport) {
        // A child transaction starts under its parent's correlator; the message flags the case
        // where the child's correlator equals the parent's.
        if (parentCorr != null) {
          transaction.start(parentCorr);
          System.Console.WriteLine("start SUB transaction " + transaction.getDefinition().getName());
          if (transaction.getCorrelator().Equals(parentCorr)) System.Console.WriteLine("same correlator!!!");
        }
        else {
          transaction.start();
          byte[] tmpCorr = transaction.getCorrelator().getBytes();
          System.Console.WriteLine("start transaction " + transaction.getDefinition().getName());
        }
        result = transaction.GetErrorCode();
      }
      else {
        // A report has no start call; generating its correlator here lets children started next
        // read it through getCorrelator before this node reports.
        if (hasMetrics) {
          ((IArmTranReportWithMetrics)tranReport).setParentCorrelator(parentCorr);
          ((IArmTranReportWithMetrics)tranReport).generateCorrelator();
        }
        else {
          tranReport.setParentCorrelator(parentCorr);
          tranReport.generateCorrelator();
        }
        result = tranReport.GetErrorCode();
      }
      return result;
    }

    /// <summary>
    /// Returns GetErrorCode of the stopped, reset or reported object, or -10000 when start never
    /// created one.
    /// </summary>
    public int stop(Arm4Node parent)
    {
      int result = 0;
      IArmCorrelator parentCorr = null;
      if (transaction != null) {
        System.Console.WriteLine("stop transaction " + transaction.getDefinition().getName());
      }
      // Reports set the parent correlator again just before reporting; a live transaction already
      // received it at start.
      if (parent != null && isTranReport)  {
        parentCorr = parent.getCorrelator();
      }
      if (transaction != null || tranReport != null) {
        if (!isTranReport) {
          // With discard set, the transaction is reset instead of stopped, so status is not
          // passed.
          if (discard) {
            transaction.reset();
          }
          else {
            transaction.stop(status);
          }
          result = transaction.GetErrorCode();
        }
        else {
          if (hasMetrics) {
            ((IArmTranReportWithMetrics)tranReport).setParentCorrelator(parentCorr);
            tranReport.report(status,duration);
          }
          else {
            tranReport.setParentCorrelator(parentCorr);
            tranReport.report(status,duration);
          }
          result = tranReport.GetErrorCode();
        }
        // Negative codes are printed, and the result is still returned to the caller.
        if (result < 0) {
          System.Console.WriteLine("arm_stop_transaction returned:" + result);
        }
      }
      else {
        result = -10000;
      }
      return result;
    }

    /// <summary>
    /// A live transaction takes precedence over a report; null means the node has not been started,
    /// so any child started under it becomes a root.
    /// </summary>
    public IArmCorrelator getCorrelator()
    {
      IArmCorrelator corr = null;
      if (this.transaction != null) {
        corr = transaction.getCorrelator();
      }
      else {
        if (this.tranReport != null) {
          corr = tranReport.getCorrelator();
        }
      }
      return corr;
    }

    public bool doStop()
    {
      return true;
    }
  }
}
