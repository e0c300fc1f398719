using System;
using System.Data;
using System.Linq;
using LandSurveyCal;
using LandSurveyDal;
using Xunit;
using static LandSurveyCal.AppCustomClasses;

namespace LandSurvey.Tests
{
    // The test database: scripts/test.sh starts it (scripts/db.sh) and exports its connection string
    public static class DbFixture
    {
        public const string ComCod = "4100";

        public static ProcessAccess Access => new ProcessAccess(Environment.GetEnvironmentVariable("LANDSURVEY_DB"));

        // As WpfProcessClass.GetLmsDataSet: an ErrorTable fails the test with its message
        public static DataSet Run(ProcessAccessParams pap1)
        {
            DataSet ds1 = Access.GetDataSetResult(pap1);
            Assert.NotEmpty(ds1.Tables.Cast<DataTable>());
            // The message is read only when the first table is the ErrorTable, so Rows[0] is never
            // touched on success.
            Assert.True(ds1.Tables[0].TableName != "ErrorTable", ds1.Tables[0].TableName == "ErrorTable" ? ds1.Tables[0].Rows[0]["errormessage"].ToString() : "");
            return ds1;
        }

        // A refusal: the ErrorTable alone, with its message
        public static DatabaseErrorInfo RunError(ProcessAccessParams pap1)
        {
            DataSet ds1 = Access.GetDataSetResult(pap1);
            // A refusal must return exactly one table, the ErrorTable, and nothing else.
            Assert.Single(ds1.Tables.Cast<DataTable>());
            Assert.Equal("ErrorTable", ds1.Tables[0].TableName);
            return AppCustomFunctions.DataTableToList<DatabaseErrorInfo>(ds1.Tables[0]).Single();
        }

        // A fresh digit string, so that tests do not depend on each other's writes
        public static string NewDigits(int length)
        {
            // The "N" form gives 32 hex characters, so length must not exceed 32.
            string s1 = Guid.NewGuid().ToString("N");
            char[] c1 = new char[length];
            for (int i = 0; i < length; i++)
                c1[i] = (char)('0' + Convert.ToInt32(s1[i].ToString(), 16) % 10);
            return new string(c1);
        }
    }
}
