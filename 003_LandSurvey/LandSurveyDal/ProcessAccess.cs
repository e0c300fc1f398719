/*
 * ProcessAccessParams objects are run as MySQL stored-procedure calls through MySqlConnector.
 * CreateCommand turns the object into a CALL with 26 positional parameters. GetDataSetResult fills
 * a DataSet from the call. GetXmlStrResult and GetJsonStrResult wrap that call for XML and JSON
 * text. GetDataSetNonQuerySQL returns only the affected-row count. Both execute paths catch every
 * exception and return a one-row ErrorTable DataSet instead of throwing. Callers tell a failure
 * from data by the table name.
 */
using System;
using System.Data;
using LandSurveyCal;
using MySqlConnector;
using Newtonsoft.Json;
using static LandSurveyCal.AppCustomClasses;

namespace LandSurveyDal
{
    // Runs a ProcessAccessParams in the database: CALL <ProcName, quoted as a name>(one argument per field), every result set back
    public class ProcessAccess
    {
        private readonly string ConnectionString1;

        public ProcessAccess(string connectionString)
        {
            ConnectionString1 = connectionString;
        }

        public DataSet GetDataSetResult(ProcessAccessParams pap1)
        {
            try
            {
                using (MySqlConnection con1 = new MySqlConnection(ConnectionString1))
                using (MySqlCommand cmd1 = CreateCommand(pap1, con1))
                using (MySqlDataAdapter da1 = new MySqlDataAdapter(cmd1))
                {
                    DataSet ds1 = new DataSet();
                    // Fill opens and closes the connection itself. The result sets become tables
                    // named Table, Table1, and so on.
                    da1.Fill(ds1);
                    return ds1;
                }
            }
            catch (Exception ex)
            {
                return ErrorDataSet(pap1, ex);
            }
        }

        public string GetXmlStrResult(string xmlParams)
        {
            ProcessAccessParams pap1 = AppCustomFunctions.XmlDeserialize<ProcessAccessParams>(xmlParams);
            return AppCustomFunctions.XmlSerialize(GetDataSetResult(pap1));
        }

        public string GetJsonStrResult(string jsonParams, string ds1name, string ds2name)
        {
            ProcessAccessParams pap1 = JsonConvert.DeserializeObject<ProcessAccessParams>(jsonParams);
            // A null or empty name leaves the DataSet name that came from deserialisation.
            if (pap1.parmXml01 != null && !string.IsNullOrEmpty(ds1name))
                pap1.parmXml01.DataSetName = ds1name;
            if (pap1.parmXml02 != null && !string.IsNullOrEmpty(ds2name))
                pap1.parmXml02.DataSetName = ds2name;
            return JsonConvert.SerializeObject(GetDataSetResult(pap1));
        }

        public DataSet GetDataSetNonQuerySQL(ProcessAccessParams pap1)
        {
            try
            {
                using (MySqlConnection con1 = new MySqlConnection(ConnectionString1))
                using (MySqlCommand cmd1 = CreateCommand(pap1, con1))
                {
                    con1.Open();
                    // The count is returned as one int row in column rowsaffected of a table named
                    // Table, so callers read it as Tables[0].Rows[0][0].
                    int rows1 = cmd1.ExecuteNonQuery();
                    DataTable dt1 = new DataTable("Table");
                    dt1.Columns.Add("rowsaffected", typeof(int));
                    dt1.Rows.Add(rows1);
                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(dt1);
                    return ds1;
                }
            }
            catch (Exception ex)
            {
                return ErrorDataSet(pap1, ex);
            }
        }

        // Arguments in the order of ProcessAccessParams' fields; DataSets as Newtonsoft JSON, nulls as SQL NULL
        private static MySqlCommand CreateCommand(ProcessAccessParams pap1, MySqlConnection con1)
        {
            object[] args1 =
            {
                pap1.comCod, pap1.ProcName, pap1.ProcID,
                pap1.parmXml01 == null ? null : JsonConvert.SerializeObject(pap1.parmXml01),
                pap1.parmXml02 == null ? null : JsonConvert.SerializeObject(pap1.parmXml02),
                pap1.parmBin01,
                pap1.parm01, pap1.parm02, pap1.parm03, pap1.parm04, pap1.parm05,
                pap1.parm06, pap1.parm07, pap1.parm08, pap1.parm09, pap1.parm10,
                pap1.parm11, pap1.parm12, pap1.parm13, pap1.parm14, pap1.parm15,
                pap1.parm16, pap1.parm17, pap1.parm18, pap1.parm19, pap1.parm20
            };
            // The timeout is 600 seconds, twenty times MySqlConnector's default of 30.
            MySqlCommand cmd1 = new MySqlCommand { Connection = con1, CommandTimeout = 600 };
            string[] names1 = new string[args1.Length];
            for (int i = 0; i < args1.Length; i++)
            {
                names1[i] = "@p" + i;
                // Argument 5, parmBin01, is typed LongBlob, and all the others LongText. A null
                // value is sent as DBNull, so the procedure sees SQL NULL.
                cmd1.Parameters.Add(new MySqlParameter(names1[i], i == 5 ? MySqlDbType.LongBlob : MySqlDbType.LongText) { Value = args1[i] ?? DBNull.Value });
            }
            // Each dot-separated part of ProcName is back-quoted, with any back-quote inside it
            // doubled. For example, dbo.SP_X gives CALL `dbo`.`SP_X`(@p0, @p1, ..., @p25).
            cmd1.CommandText = "CALL `" + string.Join("`.`", pap1.ProcName.Replace("`", "``").Split('.')) + "`(" + string.Join(", ", names1) + ")";
            return cmd1;
        }

        private static DataSet ErrorDataSet(ProcessAccessParams pap1, Exception ex)
        {
            DataTable dt1 = new DataTable("ErrorTable");
            dt1.Columns.Add("errornumber", typeof(int));
            dt1.Columns.Add("errorseverity", typeof(int));
            dt1.Columns.Add("errorstate", typeof(int));
            dt1.Columns.Add("errorprocedure", typeof(string));
            dt1.Columns.Add("process_id", typeof(string));
            dt1.Columns.Add("errorline", typeof(int));
            dt1.Columns.Add("errormessage", typeof(string));
            MySqlException mex1 = ex as MySqlException;
            // Severity 16 and state 1 are fixed. errornumber is the server's error number for a
            // MySqlException, for example 1644 for a SIGNAL raised in a procedure, and 0 for any
            // other exception.
            dt1.Rows.Add(mex1 == null ? 0 : mex1.Number, 16, 1, pap1?.ProcName ?? "", pap1?.ProcID ?? "", 0, ex.Message);
            DataSet ds1 = new DataSet();
            ds1.Tables.Add(dt1);
            return ds1;
        }
    }
}
