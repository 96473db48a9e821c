using System;
using System.Linq;
using IBM.arm40;
using IBM.arm40.transaction;
using IxvoVik.Arm40.Provisional.transaction;
using Xunit;

namespace Arm40.Tests
{
    public class TokenTests
    {
        private readonly IArmTransactionFactory factory = new Arm40TransactionFactory();

        [Fact]
        public void IdsAndCorrelatorsAreReadFromBytesAtAnOffset()
        {
            // bytes holds 0 to 19, so an ID at offset 4 is bytes 4 to 19, exactly 16 of them.
            byte[] bytes = Enumerable.Range(0, 20).Select(i => (byte)i).ToArray();
            IArmID id = factory.newArmID(bytes, 4);
            Assert.Equal(16, id.getLength());
            Assert.Equal(bytes.Skip(4).ToArray(), id.getBytes());
            // Equality goes by content: the same 16 bytes copied out compare equal, while offset 3
            // gives different bytes.
            Assert.Equal(id, factory.newArmID(bytes.Skip(4).ToArray()));
            Assert.NotEqual(id, factory.newArmID(bytes, 3));

            byte[] corrBytes = new byte[10];
            // Bytes 2 and 3 read 0, 6, which is a length of 6, so the correlator takes bytes 2 to
            // 7; byte 9 lies outside it and is ignored.
            corrBytes[2] = 0; corrBytes[3] = 6; corrBytes[4] = 1; corrBytes[5] = 0xC0; corrBytes[9] = 0xFF;
            IArmCorrelator corr = factory.newArmCorrelator(corrBytes, 2);
            Assert.Equal(6, corr.getLength());
            Assert.Equal(new byte[] { 0, 6, 1, 0xC0, 0, 0 }, corr.getBytes());
            // The flag byte 0xC0 sets both trace flags.
            Assert.True(corr.isAgentTrace());
            Assert.True(corr.isApplicationTrace());
            // A seventh byte beyond the stated length is not part of the correlator, yet a flag
            // byte of 0x80 instead of 0xC0 makes the correlators unequal.
            Assert.Equal(corr, factory.newArmCorrelator(new byte[] { 0, 6, 1, 0xC0, 0, 0, 7 }));
            Assert.NotEqual(corr, factory.newArmCorrelator(new byte[] { 0, 6, 1, 0x80, 0, 0 }));
        }

        [Fact]
        public void BrokenTokensReportTheirError()
        {
            // A null array, an empty array and an offset at the array's end each give their own
            // code.
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Token_constructor_array_is_null, factory.newArmID(null).GetErrorCode());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Token_INVALID_INPUT_ARRAY, factory.newArmID(new byte[0]).GetErrorCode());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Token_INVALID_OFFSET, factory.newArmID(new byte[16], 16).GetErrorCode());
            // The stated length of 9 exceeds the 4 bytes given, so getBytes returns null and the
            // length code stays set.
            IArmCorrelator tooShort = factory.newArmCorrelator(new byte[] { 0, 9, 1, 0 });
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Token_LENGTH_ERROR, tooShort.GetErrorCode());
            Assert.Null(tooShort.getBytes());
            Assert.Equal(Arm40ErrorCodes.ARM40_Arm40Token_LENGTH_ERROR, tooShort.GetErrorCode());

            // The shared invalid correlator has length 0 and neither trace flag.
            IArmCorrelator invalid = Arm40Correlator.InvalidCorrelator;
            Assert.Equal(0, invalid.getLength());
            Assert.False(invalid.isAgentTrace());
            Assert.False(invalid.isApplicationTrace());
        }

        [Fact]
        public void AgentMadeCorrelatorIsReadByTheStaticReaders()
        {
            IArmApplicationDefinition appDef = factory.newArmApplicationDefinition("Readers", null, null);
            IArmApplication app = factory.newArmApplication(appDef, "g", "i", null);
            IArmTransaction parent = factory.newArmTransaction(app, factory.newArmTransactionDefinition(appDef, "Outer", null, null));
            IArmTransaction child = factory.newArmTransaction(app, factory.newArmTransactionDefinition(appDef, "Inner", null, null));
            string parentStart = Agent.Line(Agent.Lines(() => parent.start()), "arm_start_transaction");
            string childStart = Agent.Line(Agent.Lines(() => child.start(parent.getCorrelator())), "arm_start_transaction");

            // The array cast reinterprets byte[] as sbyte[], which the runtime allows between
            // integer arrays of the same size, because the static readers take sbyte[].
            sbyte[] bytes = (sbyte[])(Array)child.getCorrelator().getBytes();
            Assert.Equal(Arm40Control.ARM_CORRELATOR_LENGTH, bytes.Length);
            Assert.Equal(1, Arm40Correlator.getVersion(bytes));
            // The current and origin IDs match the current fields logged at the child's start and
            // at the parent's start.
            Assert.Equal(int.Parse(TransactionTests.Field(childStart, "current")), Arm40Correlator.getCurrentTransactionID(bytes));
            Assert.Equal(int.Parse(TransactionTests.Field(parentStart, "current")), Arm40Correlator.getOriginTransactionID(bytes));
            Assert.Equal(16, Arm40Correlator.getManagementServerID(bytes).Length);
            Assert.Equal(0, Arm40Correlator.getTMTPFlags(bytes));
            // Bytes 108 and 109 hold the flags with the high byte first: 1 and 0x80 (-128 as
            // sbyte) read as 0x180.
            bytes[108] = 1;
            bytes[109] = -128;
            Assert.Equal(0x180, Arm40Correlator.getTMTPFlags(bytes));
            // A 4-byte array is too short and null is rejected, and the readers give -1 for both.
            Assert.Equal(-1, Arm40Correlator.getTMTPFlags(new sbyte[4]));
            Assert.Equal(-1, Arm40Correlator.getCurrentTransactionID(null));
        }
    }
}
