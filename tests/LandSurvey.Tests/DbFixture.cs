using System;
using LandSurveyDal;

namespace LandSurvey.Tests
{
    // The test database: scripts/test.sh starts it (scripts/db.sh) and exports its connection string
    public static class DbFixture
    {
        public const string ComCod = "4100";

        public static ProcessAccess Access => new ProcessAccess(Environment.GetEnvironmentVariable("LANDSURVEY_DB"));

        // A fresh digit string, so that tests do not depend on each other's writes
        public static string NewDigits(int length)
        {
            string s1 = Guid.NewGuid().ToString("N");
            char[] c1 = new char[length];
            for (int i = 0; i < length; i++)
                c1[i] = (char)('0' + Convert.ToInt32(s1[i].ToString(), 16) % 10);
            return new string(c1);
        }
    }
}
