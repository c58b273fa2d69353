// Stand-in for the ExcelOperate.WriteExcel library (not to be had here): only the members that
// ReportWeb_MVC's ExportExcel calls. ExportExcel keeps an XlsDocument by file name and never
// saves it (its workbooks go through Aspose.Cells), so the document holds its name only.
namespace ExcelOperate.WriteExcel
{
    public class XlsDocument
    {
        public XlsDocument()
        {
        }

        public XlsDocument(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>The document's file name.</summary>
        public string FileName { get; set; }
    }
}
