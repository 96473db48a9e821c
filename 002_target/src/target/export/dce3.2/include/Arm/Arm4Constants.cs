using System;

namespace IxvoVik.Arm40.Provisional.metric {
  public struct IArmMetricDefinitionConstants {
    // from libarm4.h
    public static readonly short METRIC_USE_GENERAL = ((short)0);

    public static readonly short METRIC_USE_TRAN_SIZE = ((short)1);

    public static readonly short METRIC_USE_TRAN_STATUS = ((short)2);

  }

  public struct IArmMetricFactoryConstants {
    public static readonly String propertyKey = "Arm40.ArmMetricFactory";

  }
}

namespace IxvoVik.Arm40.Provisional.tranreport {

  public struct IArmSystemAddressConstans {
    // from libarm4.h

    public static readonly short FORMAT_HOSTNAME = ((short)7);

    public static readonly short FORMAT_IPV4 = ((short)1);

    public static readonly short FORMAT_IPV4PORT = ((short)2);

    public static readonly short FORMAT_IPV6 = ((short)3);

    public static readonly short FORMAT_IPV6PORT = ((short)4);

    public static readonly short FORMAT_SNA = ((short)5);

    public static readonly short FORMAT_X25 = ((short)6);

    public static readonly short FORMAT_UUID = ((short)8);

  }

  public struct IArmTranReportFactoryConstants {
    public static readonly String propertyKey = "Arm40.ArmTranReportFactory";

  }
}

namespace IxvoVik.Arm40.Provisional.transaction {

  public struct ArmConstants {
    // from libarm4.h

    public static readonly int CORR_MAX_LENGTH = 512;

    public static readonly int CORR_MIN_LENGTH = 4;

    public static readonly int DIAG_DETAILS_MAX_LENGTH = 4095;

    public static readonly int ID_LENGTH = 16;

    public static readonly int METRIC_MAX_COUNT = 7;

    public static readonly int METRIC_MAX_INDEX = 6;

    public static readonly int METRIC_MIN_INDEX = 0;

    public static readonly int NAME_MAX_LENGTH = 127;

    public static readonly int PROPERTY_MAX_COUNT = 20;

    public static readonly int PROPERTY_MAX_INDEX = 19;

    public static readonly int PROPERTY_MIN_INDEX = 0;

    public static readonly int PROPERTY_NAME_MAX_LENGTH = 127;

    public static readonly int PROPERTY_URI_MAX_LENGTH = 4095;

    public static readonly int PROPERTY_VALUE_MAX_LENGTH = 255;

    public static readonly int STATUS_ABORT = 1;

    public static readonly int STATUS_FAILED = 2;

    public static readonly int STATUS_GOOD = 0;

    public static readonly int STATUS_INVALID = -1;

    public static readonly int STATUS_UNKNOWN = 3;

    public static readonly int USE_CURRENT_TIME = -1;

  }

  public struct IArmTransactionFactoryConstants {
    public static readonly String propertyKey = "Arm40.ArmTransactionFactory";

  }
}
