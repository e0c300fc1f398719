/*
 * Runs integration tests against the land survey WCF service by launching its built executable
 * under Mono and calling it over basic HTTP. ServiceFixture starts the host once for the test
 * class, waits for its first output line, and passes its client to ServiceTests through the xUnit
 * class-fixture constructor. The tests send parameters built by uimLisGeneral through each call
 * style and expect company 4100 back, or an error table for an unknown procedure id.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using LandSurveyUil;
using LandSurveyWpf.LandSurveyService1;
using Newtonsoft.Json;
using Xunit;
using static LandSurveyCal.AppCustomClasses;

namespace LandSurvey.Tests
{
    // Starts 004_LandSurveyService (built by scripts/test.sh) under Mono; its App.config names the test database.
    public class ServiceFixture : IDisposable
    {
        public const string Address = "http://127.0.0.1:8733/LandSurveyService/";
        public Process Host;
        public LandSurveyServiceClient Client;

        public ServiceFixture()
        {
            string root = AppContext.BaseDirectory;
            // Climbs parent directories until one holds LandSurvey.sln, so the tests must run from
            // inside the solution tree.
            while (!File.Exists(Path.Combine(root, "LandSurvey.sln")))
                root = Path.GetDirectoryName(root);
            ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(root, "004_LandSurveyService", "bin", "Release", "net48", "LandSurveyService.exe"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            Host = Process.Start(psi);
            // Blocks until the host prints its first line, so the client is not built before the
            // host has produced output.
            Host.StandardOutput.ReadLine();
            // Raises the reply size limit, since DataSet replies can exceed the binding's default
            // 64 KB cap.
            Client = new LandSurveyServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(Address));
        }

        public void Dispose()
        {
            Client.Abort();
            // Kills the host and its child processes, then waits, so a later fixture can bind the
            // same fixed port.
            Host.Kill(true);
            Host.WaitForExit();
        }
    }

    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly LandSurveyServiceClient svc;
        private readonly uimLisGeneral uimGen1 = new uimLisGeneral();

        public ServiceTests(ServiceFixture f)
        {
            svc = f.Client;
        }

        [Fact]
        public void GetData_AnswersTheConnectionTest()
        {
            Assert.Equal("You entered: 5", svc.GetData(5));
        }

        [Fact]
        public void GetDataSetResult_ReadsTheCompanyListAsAppStartupDoes()
        {
            ProcessAccessParams sp1 = uimGen1.SetParamCompBrnSecCodeBook("4100", "1", "200920.1");
            DataSet ds1 = svc.GetDataSetResult(sp1, "4100");
            Assert.Equal("4100", uimGen1.PrepareCompBrnSecList(ds1)[0].comcod);
        }

        [Fact]
        public void GetDataSetResult_RefusalComesBackAsErrorTable()
        {
            // The ProcID is unknown to the service, and the assertions expect it echoed in the
            // errormessage column.
            ProcessAccessParams sp1 = new ProcessAccessParams { comCod = "4100", ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01", ProcID = "NOSUCHPROC01" };
            DataSet ds1 = svc.GetDataSetResult(sp1, "4100");
            Assert.Contains("ERRORTABLE", ds1.Tables[0].TableName.ToUpper());
            Assert.Contains("NOSUCHPROC01", ds1.Tables[0].Rows[0]["errormessage"].ToString());
        }

        [Fact]
        public void GetXmlStrResultAndGetJsonStrResult_CarryTheCompanyList()
        {
            // as WpfProcessClass.GetLmsDataSet's "XML" and "JSON" branches
            ProcessAccessParams pap1 = uimGen1.SetParamCompBrnSecCodeBook("4100", "1", "200920.1");
            string ds0 = svc.GetXmlStrResult(LandSurveyCal.AppCustomFunctions.XmlSerialize(pap1), "4100");
            DataSet ds1 = LandSurveyCal.AppCustomFunctions.XmlDeserialize<DataSet>(ds0);
            Assert.Equal("4100", uimGen1.PrepareCompBrnSecList(ds1)[0].comcod);

            string ds2 = svc.GetJsonStrResult(JsonConvert.SerializeObject(pap1, Formatting.Indented), "", "", "4100");
            ds1 = JsonConvert.DeserializeObject<DataSet>(ds2);
            Assert.Equal("4100", ds1.Tables[0].Rows[0]["comcod"].ToString());
        }
    }
}
