/*
 * Runs ParseHL7Messages against a test database and reads back the segment tables. xUnit builds a
 * new class instance for each test, so TestDatabase.Create runs before each one.
 */
using System.Data;
using DataConnectionBase;
using TalroLio;
using Xunit;

namespace Tests
{
    public class HL7ParseTests
    {
        public HL7ParseTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void FieldsAndComponentsLandInTheirColumns()
        {
            // The MSH line ends in CR LF and the others in CR; both split as segment ends, and the
            // empty piece between them is dropped. After the parser inserts '|' as MSH-1, MON^ACME
            // is field 3, 20260101120000^S is field 7, CTRL1^A is field 10 and 2.5 is field 12.
            string message = "MSH|^~\\&|MON^ACME|HOSP^X|||20260101120000^S||ORU^R01|CTRL1^A|P|2.5\r\n"
                + "PID|1||42^^^H\r"
                + "OBR|1||||||20260101120500^Z|20260101121000\r"
                + "NTE|1||skipped\r"
                + "OBX|1|NM|HR^Heart Rate|7^B|72^bpm^L|||||||||20260101120600^Q";
            Assert.True(aaa_hl7datas.ParseHL7Messages(message, "m1", false, TestDatabase.ConnectionString));
            Assert.Equal(new object[] { "m1", "2.5", "MON", "ACME", "HOSP", "20260101120000", "CTRL1" }, Row("aaa_segment_msh_a"));
            Assert.Equal(new object[] { "m1", "42" }, Row("aaa_segment_pid_a"));
            Assert.Equal(new object[] { "m1", "20260101120500", "20260101121000" }, Row("aaa_segment_obr_a"));
            // OBX field 5 is stored whole with its carets, while the other columns keep only the
            // component asked for.
            Assert.Equal(new object[] { "m1", "HR", "Heart Rate", "7", "72^bpm^L", "20260101120600" }, Row("aaa_segment_obx_a"));
        }

        [Fact]
        public void MessageParsedAgainOverwritesItsRows()
        {
            aaa_hl7datas.ParseHL7Messages("MSH|^~\\&|MON|||||||CTRL1", "m1", false, TestDatabase.ConnectionString);
            aaa_hl7datas.ParseHL7Messages("MSH|^~\\&|MON|||||||CTRL2", "m1", false, TestDatabase.ConnectionString);
            // The second parse replaces the first row for m1 rather than adding a second one.
            Assert.Equal("1", DataCore.GetScalar("SELECT COUNT(*) FROM aaa_segment_msh_a"));
            Assert.Equal("CTRL2", DataCore.GetScalar("SELECT MSH_F10_C1 FROM aaa_segment_msh_a"));
        }

        [Fact]
        public void TextWithoutMshSegmentIsNotParsed()
        {
            Assert.False(aaa_hl7datas.ParseHL7Messages("PID|1||42", "m1", false, TestDatabase.ConnectionString));
            Assert.Equal("0", DataCore.GetScalar("SELECT COUNT(*) FROM aaa_segment_pid_a"));
        }

        private static object[] Row(string table)
        {
            return DataCore.GetTable("SELECT * FROM " + table).Rows[0].ItemArray;
        }
    }
}
