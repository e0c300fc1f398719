// Stand-in for Microsoft.Reporting.WinForms.LocalReport and the types it takes: it reads the RDLC definition
// (datasets with their fields, report parameters), refuses as the real one does when a declared dataset or
// parameter was not supplied, and renders the parameters and every row's fields as plain UTF-8 text
// (extension "txt", whatever format is asked): a renderer is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public sealed class LocalReport
    {
        private string embeddedResource;
        private Assembly resourceAssembly;
        private XDocument definition;
        private readonly Dictionary<string, string[]> parameterValues = new Dictionary<string, string[]>();

        public string DisplayName { get; set; }
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        // As the real one: the resource is looked up in the assembly that sets the name.
        public string ReportEmbeddedResource
        {
            get { return embeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { embeddedResource = value; resourceAssembly = Assembly.GetCallingAssembly(); definition = null; }
        }

        public void LoadReportDefinition(Stream report)
        {
            definition = XDocument.Load(report);
            embeddedResource = null;
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            // Names are stored without checking them against the definition; the real LocalReport
            // throws when a name is not a parameter the report declares.
            foreach (ReportParameter p in parameters)
                parameterValues[p.Name] = p.Values.Cast<string>().ToArray();
        }

        public ReportParameterInfoCollection GetParameters()
        {
            return new ReportParameterInfoCollection(Elements(Definition(), "ReportParameter")
                .Select(e => (string)e.Attribute("Name"))
                .Select(n => new ReportParameterInfo(n, parameterValues.TryGetValue(n, out string[] v) ? v : new string[0]))
                .ToList());
        }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            mimeType = "text/plain";
            encoding = "utf-8";
            fileNameExtension = "txt";
            streams = new string[0];
            warnings = new Warning[0];
            return Encoding.UTF8.GetBytes(RenderText());
        }

        private string RenderText()
        {
            XDocument def = Definition();
            var text = new StringBuilder();
            foreach (XElement p in Elements(def, "ReportParameter"))
            {
                string name = (string)p.Attribute("Name");
                if (!parameterValues.TryGetValue(name, out string[] values))
                    throw new LocalProcessingException("The '" + name + "' parameter is missing a value");
                text.AppendLine(name + ": " + string.Join(", ", values));
            }
            foreach (XElement ds in Elements(def, "DataSet"))
            {
                string name = (string)ds.Attribute("Name");
                ReportDataSource source = DataSources.FirstOrDefault(s => s.Name == name);
                if (source == null)
                    throw new LocalProcessingException("A data source instance has not been supplied for the data source '" + name + "'.");
                string[] fields = Elements(ds, "DataField").Select(f => f.Value).ToArray();
                text.AppendLine("[" + name + "] " + string.Join(" | ", fields));
                foreach (object row in (IEnumerable)source.Value)
                    text.AppendLine(string.Join(" | ", fields.Select(f => FieldText(row, f))));
            }
            return text.ToString();
        }

        private static string FieldText(object row, string field)
        {
            PropertyInfo property = row.GetType().GetProperty(field);
            return property == null ? "#Error" : Convert.ToString(property.GetValue(row, null), CultureInfo.InvariantCulture);
        }

        private XDocument Definition()
        {
            if (definition == null && embeddedResource != null)
                using (Stream s = resourceAssembly.GetManifestResourceStream(embeddedResource))
                    if (s != null) definition = XDocument.Load(s);
            if (definition == null)
                throw new LocalProcessingException("The report definition for report '" + (embeddedResource ?? DisplayName) + "' has not been specified");
            return definition;
        }

        private static IEnumerable<XElement> Elements(XContainer c, string localName)
        {
            return c.Descendants().Where(e => e.Name.LocalName == localName);
        }
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, IEnumerable dataSourceValue) { Name = name; Value = dataSourceValue; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource> { }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Values.Add(value); }
        public string Name { get; set; }
        public StringCollection Values { get; } = new StringCollection();
    }

    public sealed class ReportParameterInfo
    {
        internal ReportParameterInfo(string name, IList<string> values) { Name = name; Values = values; }
        public string Name { get; }
        public IList<string> Values { get; }
    }

    public sealed class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
    {
        internal ReportParameterInfoCollection(IList<ReportParameterInfo> list) : base(list) { }
    }

    public sealed class Warning { }

    public class LocalProcessingException : Exception
    {
        public LocalProcessingException(string message) : base(message) { }
    }
}
