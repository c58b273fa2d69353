/*
 * Turns a DataTable into spreadsheet or tab-separated text files in the folder held by FilePath,
 * then packs them into a zip and returns the zip's path. CreateExcel chooses the layout from type:
 * paged single-sheet files, per-department files, paged files with one sheet per department, or
 * one text file. Pages come from getOnePageTable, sheets are written by WorkSave, and ZipFileMain
 * bundles the results before the loose files are deleted. CreateExcel_BBC instead writes one
 * unsplit workbook through WorkSave_BBC and returns that path. FilePath and FileName must be set
 * first, because every output path is built from them; DownloadFile streams a finished file to the
 * current HTTP response and then deletes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using Aspose.Cells;
using ExcelOperate.WriteExcel;
using ICSharpCode.SharpZipLib.Zip;

namespace ReportWeb_MVC.Models
{
    /// <summary>
    /// Folder, base name and total line are instance state read by every export method. The
    /// finalizer tries to delete FilePath\FileName when the object is collected and ignores any
    /// failure.
    /// </summary>
    public class ExportExcel
    {

        /// <summary>
        /// Rebuilt by the FileName setter; the exports themselves build and save Aspose Workbook
        /// objects.
        /// </summary>
        private XlsDocument doc;
        private string _filePath;
        private string _fileName;
        /// <summary>
        /// Appended verbatim after the data lines of the text export (type 4) only.
        /// </summary>
        private string _strAll;

        public string FileName
        {
            get { return _fileName; }
            // Assigning a name also replaces doc with a document of that name.
            set
            {
                _fileName = value;
                doc = new XlsDocument(_fileName);
            }
        }
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        public string strAll
        {
            get { return _strAll; }
            set { _strAll = value; }
        }
        /// <summary>
        /// Rows per output page. For example, a table of 130001 rows gives getTotalPage = 3, with
        /// pages of 65000, 65000 and 1 rows.
        /// </summary>
        private int _size = 65000;


        /// <summary>
        /// 创建xls文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        public ExportExcel(string filePath, string fileName)
        {
            // Keeps filePath and fileName in the fields so the export methods can build paths from
            // them.
            doc = new XlsDocument();
            doc.FileName = fileName;

            _fileName = fileName;
            _filePath = filePath;
        }

        public ExportExcel()
        {
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the garbage collector picks, so the file may
        /// outlive the request by an unknown span.
        /// </summary>
        ~ExportExcel()
        {
            //当结束阶段，删除文件
            try
            {
                // The empty catch swallows a missing file or a locked file alike.
                File.Delete(_filePath + "\\" + _fileName);
            }
            catch
            {
            }
        }


        /// <summary>
        /// DataTable To Excel
        /// </summary>
        /// <param name="datatable">要导出的datatable数据</param>
        /// <param name="strReturn">返回的状态</param>
        /// <param name="language">语言种类</param>
        /// <param name="datetime_range">日期范围</param>
        /// <param name="type">导出类型(1：全部导出到一张表，2：分页后按部门导出到多个工作表，3：按部门导出到多个文件，4：导出为txt)</param>
        /// <returns></returns>
        public int CreateExcel(DataTable datatable, out string strReturn, string language, string datetime_range, int type = 1)
        {
            string fileName = "";
            string filePath = "";
            if (fileName.Length > 0)
            {
                _fileName = fileName;
                doc = new XlsDocument(fileName);
            }
            if (filePath.Length > 0)
            {
                _filePath = filePath;
            }
            // Exports need a target folder; a null FilePath throws here, before the try block,
            // rather than returning -1.
            if (FilePath.Length <= 0)
            {
                strReturn = "导出文件路径丢失";
                return -1;
            }


            // Null or empty input returns -1 with a message and writes nothing.
            if (datatable != null && datatable.Rows.Count > 0)
            {
                try
                {
                    // CreateDirectory maps ~\Temp under the application root and needs a live
                    // HttpContext; output still goes to _filePath.
                    if (!CreateDirectory("~\\Temp"))
                    {
                        strReturn = (language == "EN") ? "Temp file creation failed" : "创建Temp文件失败";

                        return -1;
                    }

                    // The two lists are parallel: entry k of listFilePath is the file on disk and
                    // entry k of listFileName is its name inside the zip, and ZipFileMain pairs
                    // them by position.
                    List<string> listFilePath = new List<string>();
                    List<string> listFileName = new List<string>();
                    // The date stamp has day resolution only, so the intermediate files on disk
                    // also get workName, one per export: two exports with the same FileName on the
                    // same day do not share them. The names inside the zip keep the date stamp.
                    string dateStamp = DateTime.Now.ToString("yyyyMMdd");
                    // The "N" format gives 32 hex digits with no hyphens, which is then prefixed
                    // straight onto each on-disk file name.
                    string workName = Guid.NewGuid().ToString("N");


                    if (type == 4)
                    {
                        // For FileName report.xls the on-disk name is workName + "report" +
                        // yyyyMMdd + ".txt". Replace strips every ".xls" in the name, not only a
                        // trailing one.
                        string txtFilePath = _filePath + "\\" + workName + _fileName.Replace(".xls", "") + dateStamp + ".txt";

                        using (StreamWriter sw = new StreamWriter(txtFilePath, false))
                        {
                            try
                            {
                                StringBuilder sb = new StringBuilder();
                                for (int i = 0; i < datatable.Columns.Count; i++)
                                {
                                    // Each header and value is followed by a tab, so every line
                                    // ends with a trailing tab before CRLF.
                                    sb.AppendFormat("{0}\t", datatable.Columns[i]);
                                }
                                sb.Append("\r\n");
                                for (int i = 0; i < datatable.Rows.Count; i++)
                                {
                                    for (int j = 0; j < datatable.Columns.Count; j++)
                                    {
                                        sb.AppendFormat("{0}\t", datatable.Rows[i][j]);
                                    }
                                    sb.Append("\r\n");
                                }
                                //增加数据报表总计行
                                sb.Append(strAll);

                                sw.Write(sb.ToString());
                            }
                            catch (Exception ex)
                            {
                                // Returning here still runs the finally and the using, so the
                                // writer closes, but the partly written text file is left on disk.
                                strReturn = " DataTableToTXT: " + ex.Message;
                                return -1;
                            }
                            finally
                            {
                                // Close followed by the using's Dispose is harmless for a
                                // StreamWriter.
                                sw.Close();
                            }

                        }

                        listFilePath.Add(txtFilePath);
                        listFileName.Add(_fileName.Replace(".xls", "") + dateStamp + ".txt");


                        // The zip is named after the current tick count, so its name carries no
                        // trace of FileName.
                        string ticks = DateTime.Now.Ticks.ToString();

                        // Level 9 is the strongest compression SharpZipLib offers.
                        ZipFileMain(listFilePath.ToArray(), listFileName.ToArray(), _filePath + "\\" + ticks + ".zip", 9);
                        //删除源文件
                        foreach (var item in listFilePath)
                        {
                            // Only the intermediate files are removed; the zip stays for the
                            // caller, for example DownloadFile(string, string) deletes the file it
                            // sends.
                            File.Delete(item);
                        }

                        strReturn = _filePath + "\\" + ticks + ".zip";
                        return 0;
                    }
                    else if (type != 1)
                    {
                        // Reached for every type other than 1 and 4; any value other than 2 takes
                        // the per-department-file path below, so type 3 and also 5 land there.
                        string pageFilePath = "";
                        if (type != 2)
                        {
                            // Maps each department name to a DataTable cloned from the input's
                            // schema. Hashtable enumeration order is not row order, so files and
                            // sheets do not follow the order departments appear in the data.
                            Hashtable htFile = new Hashtable();


                            // The language picks the grouping column and total label:
                            // DepartmentName / "Total" for EN, 部门名称 / 合计 otherwise. A table
                            // lacking that column throws ArgumentException, which the outer catch
                            // turns into -1.
                            if (language == "EN")
                            {
                                //循环数据集，生成对应的数据表
                                for (int i = 0, isize = datatable.Rows.Count; i < isize; i++)
                                {
                                    DataRow row = datatable.Rows[i];
                                    string departmentName = row["DepartmentName"].ToString();
                                    // Total rows are dropped here, so department outputs never
                                    // contain the grand-total row.
                                    if (departmentName != "Total")
                                    {
                                        DataTable newDataTable = null;
                                        if (htFile.ContainsKey(departmentName))
                                        {
                                            newDataTable = htFile[departmentName] as DataTable;
                                        }
                                        else
                                        {
                                            newDataTable = datatable.Clone();
                                            htFile[departmentName] = newDataTable;

                                        }

                                        DataRow newRow = newDataTable.NewRow();
                                        // ItemArray copies values by position, which lines up
                                        // because Clone keeps the column order.
                                        newRow.ItemArray = row.ItemArray;
                                        newDataTable.Rows.Add(newRow);
                                    }

                                }
                            }
                            else
                            {
                                //循环数据集，生成对应的数据表
                                for (int i = 0, isize = datatable.Rows.Count; i < isize; i++)
                                {
                                    DataRow row = datatable.Rows[i];
                                    string departmentName = row["部门名称"].ToString();
                                    if (departmentName != "合计")
                                    {
                                        DataTable newDataTable = null;
                                        if (htFile.ContainsKey(departmentName))
                                        {
                                            newDataTable = htFile[departmentName] as DataTable;
                                        }
                                        else
                                        {
                                            newDataTable = datatable.Clone();
                                            htFile[departmentName] = newDataTable;

                                        }

                                        DataRow newRow = newDataTable.NewRow();
                                        newRow.ItemArray = row.ItemArray;
                                        newDataTable.Rows.Add(newRow);
                                    }

                                }
                            }

                            foreach (string tableName in htFile.Keys)
                            {
                                // Rows with an empty department name are grouped but never
                                // exported.
                                if (tableName != "")
                                {
                                    DataTable table = htFile[tableName] as DataTable;
                                    if (language == "EN")
                                    {
                                        // The row-number column is rewritten as 1..n within each
                                        // department, so rows originally numbered 4, 7 and 9
                                        // become 1, 2 and 3. The index i still advances past a row
                                        // labelled Total.
                                        for (int i = 0; i < table.Rows.Count; i++)
                                        {
                                            if (table.Columns.Contains("Number"))
                                            {
                                                if (table.Rows[i]["Number"].ToString() != "Total")
                                                {
                                                    table.Rows[i]["Number"] = i + 1;
                                                }
                                            }


                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < table.Rows.Count; i++)
                                        {
                                            if (table.Columns.Contains("序号"))
                                            {
                                                if (table.Rows[i]["序号"].ToString() != "合计")
                                                {
                                                    table.Rows[i]["序号"] = i + 1;
                                                }
                                            }


                                        }
                                    }


                                    // A department larger than _size rows is spread over several
                                    // files, one per page.
                                    int totalPage = getTotalPage(table.Rows.Count, _size);
                                    for (int i = 1; i <= totalPage; i++)
                                    {
                                        DataTable pageTable = getOnePageTable(table, i, _size);
                                        // Output name pattern (in the zip; on disk workName goes first):
                                        // department-baseNameyyyyMMdd_page.xls. For example,
                                        // department A with FileName report.xls on page 2 gives
                                        // "A-report20240101_2.xls". The department name goes
                                        // straight into the file name, so it must be valid in a
                                        // path.
                                        pageFilePath = string.Format("{0}/{5}{1}-{2}{3}_{4}.xls", _filePath, tableName, _fileName.Replace(".xls", ""), dateStamp, i.ToString(), workName);


                                        listFilePath.Add(pageFilePath);
                                        listFileName.Add(string.Format("{0}-{1}{2}_{3}.xls", tableName, _fileName.Replace(".xls", ""), dateStamp, i.ToString()));
                                        // Type 3 tells WorkSave to save only, and the null
                                        // hashtable keeps it to a single sheet.
                                        this.WorkSave(pageFilePath, pageTable, 3, language, datetime_range);
                                    }
                                }

                            }
                            string ticks = DateTime.Now.Ticks.ToString();
                            ZipFileMain(listFilePath.ToArray(), listFileName.ToArray(), _filePath + "\\" + ticks + ".zip", 9);
                            //删除源文件
                            foreach (var item in listFilePath)
                            {
                                File.Delete(item);
                            }
                            strReturn = _filePath + "\\" + ticks + ".zip";
                            return 0;
                        }
                        else
                        {
                            // Type 2 pages the whole table first and then splits each page by
                            // department, so a department that straddles a page boundary shows up
                            // in two files.
                            int totalPage = getTotalPage(datatable.Rows.Count, _size);
                            DataTable pageTable;
                            for (int i = 1; i <= totalPage; i++)
                            {
                                pageTable = getOnePageTable(datatable, i, _size);
                                pageFilePath = _filePath + "\\" + workName + _fileName.Replace(".xls", "") + dateStamp + "_" + i.ToString() + ".xls";

                                listFilePath.Add(pageFilePath);
                                listFileName.Add(string.Format("{0}{1}_{2}.xls", _fileName.Replace(".xls", ""), dateStamp, i.ToString()));

                                //------------拆分-----\\

                                Hashtable htFile = new Hashtable();

                                if (language == "EN")
                                {
                                    //循环数据集，生成对应的数据表
                                    for (int j = 0, jsize = pageTable.Rows.Count; j < jsize; j++)
                                    {
                                        DataRow row = pageTable.Rows[j];
                                        string departmentName = row["DepartmentName"].ToString();
                                        if (departmentName != "Total")
                                        {
                                            DataTable newDataTable = null;
                                            if (htFile.ContainsKey(departmentName))
                                            {
                                                newDataTable = htFile[departmentName] as DataTable;
                                            }
                                            else
                                            {
                                                newDataTable = pageTable.Clone();
                                                htFile[departmentName] = newDataTable;

                                            }

                                            DataRow newRow = newDataTable.NewRow();
                                            newRow.ItemArray = row.ItemArray;
                                            newDataTable.Rows.Add(newRow);
                                        }

                                    }
                                }
                                else
                                {
                                    //循环数据集，生成对应的数据表
                                    for (int j = 0, jsize = pageTable.Rows.Count; j < jsize; j++)
                                    {
                                        DataRow row = pageTable.Rows[j];
                                        string departmentName = row["部门名称"].ToString();
                                        if (departmentName != "合计")
                                        {
                                            DataTable newDataTable = null;
                                            if (htFile.ContainsKey(departmentName))
                                            {
                                                newDataTable = htFile[departmentName] as DataTable;
                                            }
                                            else
                                            {
                                                newDataTable = pageTable.Clone();
                                                htFile[departmentName] = newDataTable;

                                            }

                                            DataRow newRow = newDataTable.NewRow();
                                            newRow.ItemArray = row.ItemArray;
                                            newDataTable.Rows.Add(newRow);
                                        }

                                    }
                                }

                                // The sheets come from htFile; the empty table only leaves the
                                // date-range merge span at its default of 6 columns.
                                this.WorkSave(pageFilePath, new DataTable(), 3, language, datetime_range, htFile);
                                //------------拆分-----\\

                            }
                            string ticks = DateTime.Now.Ticks.ToString();
                            ZipFileMain(listFilePath.ToArray(), listFileName.ToArray(), _filePath + "\\" + ticks + ".zip", 9);
                            //删除源文件
                            foreach (var item in listFilePath)
                            {
                                File.Delete(item);
                            }
                            strReturn = _filePath + "\\" + ticks + ".zip";

                            return 0;
                        }
                    }
                    else
                    {
                        // Type 1: every page of the full table becomes its own single-sheet file,
                        // grand-total rows included.
                        int totalPage = getTotalPage(datatable.Rows.Count, _size);
                        DataTable pageTable;
                        string pageFilePath = "";
                        for (int i = 1; i <= totalPage; i++)
                        {
                            pageTable = getOnePageTable(datatable, i, _size);
                            pageFilePath = _filePath + "\\" + workName + _fileName.Replace(".xls", "") + dateStamp + "_" + i.ToString() + ".xls";

                            listFilePath.Add(pageFilePath);
                            listFileName.Add(_fileName.Replace(".xls", "") + dateStamp + "_" + i.ToString() + ".xls");

                            this.WorkSave(pageFilePath, pageTable, 3, language, datetime_range, null);

                        }
                        string ticks = DateTime.Now.Ticks.ToString();
                        ZipFileMain(listFilePath.ToArray(), listFileName.ToArray(), _filePath + "\\" + ticks + ".zip", 9);
                        //删除源文件
                        foreach (var item in listFilePath)
                        {
                            File.Delete(item);
                        }
                        strReturn = _filePath + "\\" + ticks + ".zip";
                        return 0;
                    }


                }
                catch (Exception ex)
                {
                    // Any failure inside the try, including one from WorkSave or ZipFileMain,
                    // returns -1 with the exception message.
                    strReturn = " DataTableToExcel: " + ex.Message;
                    return -1;
                }
            }

            else
            {
                strReturn = "导出数据为空";

                return -1;
            }
        }

        /// <summary>
        /// DataTable To Excel(特殊导出，导出所有数据到一个表格，而且不拆分)
        /// </summary>
        /// <param name="datatable">要导出的datatable数据</param>
        /// <param name="strReturn">返回的状态</param>
        /// <param name="language">语言种类</param>
        /// <returns>文件名称带路径</returns>
        public string CreateExcel_BBC(DataTable datatable, out string strReturn, string language, string datetime_range)
        {
            // Failures return "" for a missing path or temp folder and "-1" for empty data or an
            // exception, so callers must check for both values, while success returns the .xls
            // path, not a zip.
            strReturn = "";
            string fileName = "";
            string filePath = "";
            if (fileName.Length > 0)
            {
                _fileName = fileName;
                doc = new XlsDocument(fileName);
            }
            if (filePath.Length > 0)
            {
                _filePath = filePath;
            }
            if (FilePath.Length <= 0)
            {
                strReturn = "导出文件路径丢失";
                return "";
            }


            if (datatable != null && datatable.Rows.Count > 0)
            {
                try
                {
                    if (!CreateDirectory("~\\Temp"))
                    {
                        strReturn = (language == "EN") ? "Temp file creation failed" : "创建Temp文件失败";

                        return "";
                    }


                    string dateStamp = DateTime.Now.ToString("yyyyMMdd");

                    // The path has no per-export part, so two exports with the same FileName on
                    // the same day target the same file.
                    string xlsFilePath = _filePath + "\\" + _fileName.Replace(".xls", "") + dateStamp + ".xls";

                    this.WorkSave_BBC(xlsFilePath, datatable);

                    // The file is left in place; deleting it is up to the caller.
                    return xlsFilePath;

                }
                catch (Exception ex)
                {
                    strReturn = " DataTableToExcel: " + ex.Message;
                    return "-1";
                }
            }

            else
            {
                strReturn = "导出数据为空";

                return "-1";
            }
        }



        /// <summary>
        /// 保存xls
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="datatable"></param>
        /// <param name="type">3：是转存文件，不下载；其他：直接下载</param>
        private void WorkSave(string filePath, DataTable datatable, int type, string language, string datetime_range, Hashtable hashtable = null)
        {
            // Labels follow the same EN/other split as CreateExcel, and a row counts as a total
            // when a checked cell equals totalLabel.
            string numberColumn = (language == "EN") ? "Number" : "序号";
            string totalLabel = (language == "EN") ? "Total" : "合计";
            Workbook excel = new Workbook();
            Style headerStyle = excel.Styles[excel.Styles.Add()];//新增样式
            headerStyle.HorizontalAlignment = TextAlignmentType.Center;//文字居中
            headerStyle.ForegroundColor = Color.FromArgb(153, 204, 0);//背景颜色
            headerStyle.Pattern = BackgroundType.Solid;//单元格填充模式
            headerStyle.Font.IsBold = true;//加粗

            Style mainStyle = excel.Styles[excel.Styles.Add()];//新增样式
            mainStyle.HorizontalAlignment = TextAlignmentType.Center;//文字居中

            Style footStyle = excel.Styles[excel.Styles.Add()];//新增样式
            footStyle.HorizontalAlignment = TextAlignmentType.Center;//文字居中
            footStyle.Font.IsBold = true;//加粗


            // The date line is merged across as many columns as the table has, or 6 when the table
            // has no columns, as with the empty table passed in the department-sheet case.
            int datetimerangeColSpan = 6;
            if (datatable != null && datatable.Columns.Count > 0)
            {
                datetimerangeColSpan = datatable.Columns.Count;
            }

            // A null hashtable writes datatable to the first sheet; otherwise each non-blank key
            // becomes its own sheet and datatable supplies only the merge width.
            if (hashtable == null)
            {
                if (!string.IsNullOrEmpty(datetime_range))
                {
                    // Layout is row 0 for the date line, row 1 for headers, and data from row 2.
                    // The 日期范围 prefix is used whatever the language.
                    excel.Worksheets[0].Cells[0, 0].PutValue("日期范围：" + datetime_range);
                }


                int rowCount = 1;
                for (int i = 0; i < datatable.Columns.Count; i++)
                {
                    DataColumn col = datatable.Columns[i];
                    string columnName = col.Caption ?? col.ColumnName;
                    excel.Worksheets[0].Cells[rowCount, i].PutValue(columnName);
                    excel.Worksheets[0].Cells[rowCount, i].Style = headerStyle;
                }

                rowCount++;
                foreach (DataRow row in datatable.Rows)
                {
                    for (int i = 0; i < datatable.Columns.Count; i++)
                    {
                        // Every value is written as its ToString text, so numbers and dates land
                        // in cells as strings.
                        excel.Worksheets[0].Cells[rowCount, i].PutValue(row[i].ToString());
                        // The total check reads the first three cells, so this path needs at least
                        // three columns or row[2] throws.
                        if (row[0].ToString() == totalLabel || row[1].ToString() == totalLabel || row[2].ToString() == totalLabel)
                        {
                            excel.Worksheets[0].Cells[rowCount, i].Style = footStyle;
                        }
                        else
                        {
                            excel.Worksheets[0].Cells[rowCount, i].Style = mainStyle;
                        }

                    }
                    rowCount++;
                }



                //自动适应宽度
                for (int i = 1; i < datatable.Columns.Count; i++)
                {
                    // Fitting starts at column 1, so column 0 keeps its default width; only rows 0
                    // to 150 are measured.
                    excel.Worksheets[0].AutoFitColumn(i, 0, 150);
                }
                excel.Worksheets[0].FreezePanes(1, 0, 1, datatable.Columns.Count);



                // The later freeze at row 2 is the one left in effect, keeping the date line and
                // header on screen while scrolling.
                excel.Worksheets[0].FreezePanes(2, 0, 2, datatable.Columns.Count);
                excel.Worksheets[0].Cells.Merge(0, 0, 1, datetimerangeColSpan);
                excel.Save(filePath);

            }
            else
            {
                // Removing the default sheet leaves only the department sheets in the saved
                // workbook.
                excel.Worksheets.Clear();
                foreach (string keyName in hashtable.Keys)
                {
                    if (keyName.Trim().Length > 0)
                    {
                        DataTable departmentTable = hashtable[keyName] as DataTable;


                        // Numbering is redone per sheet here because these tables come straight
                        // from the page split in CreateExcel.
                        for (int i = 0; i < departmentTable.Rows.Count; i++)
                        {
                            if (departmentTable.Columns.Contains(numberColumn))
                            {
                                if (departmentTable.Rows[i][numberColumn].ToString() != totalLabel)
                                {
                                    departmentTable.Rows[i][numberColumn] = i + 1;
                                }
                            }


                        }


                        // Later cells are addressed through the sheet name, so each key must be a
                        // usable worksheet name.
                        excel.Worksheets.Add(keyName);

                        if (!string.IsNullOrEmpty(datetime_range))
                        {
                            excel.Worksheets[keyName].Cells[0, 0].PutValue("日期范围：" + datetime_range);
                        }


                        int rowCount = 1;
                        for (int i = 0; i < departmentTable.Columns.Count; i++)
                        {
                            DataColumn col = departmentTable.Columns[i];
                            string columnName = col.Caption ?? col.ColumnName;
                            excel.Worksheets[keyName].Cells[rowCount, i].PutValue(columnName);
                            excel.Worksheets[keyName].Cells[rowCount, i].Style = headerStyle;
                        }

                        rowCount++;
                        foreach (DataRow row in departmentTable.Rows)
                        {
                            for (int i = 0; i < departmentTable.Columns.Count; i++)
                            {
                                excel.Worksheets[keyName].Cells[rowCount, i].PutValue(row[i].ToString());
                                // Only the first cell is checked for the total label in department
                                // sheets, unlike the three-cell check above.
                                if (row[0].ToString() == totalLabel)
                                {
                                    excel.Worksheets[keyName].Cells[rowCount, i].Style = footStyle;
                                }
                                else
                                {
                                    excel.Worksheets[keyName].Cells[rowCount, i].Style = mainStyle;
                                }

                            }
                            rowCount++;
                        }



                        //自动适应宽度
                        for (int i = 1; i < departmentTable.Columns.Count; i++)
                        {
                            excel.Worksheets[keyName].AutoFitColumn(i, 0, 150);
                        }
                        excel.Worksheets[keyName].FreezePanes(1, 0, 1, departmentTable.Columns.Count);



                        excel.Worksheets[keyName].FreezePanes(2, 0, 2, departmentTable.Columns.Count);
                        excel.Worksheets[keyName].Cells.Merge(0, 0, 1, datetimerangeColSpan);
                    }

                }
                excel.Save(filePath);
            }

            // Any type but 3 sends the saved file to the current response; every call in this
            // class passes 3.
            if (type != 3)
            {
                //单表的就直接当前页  下载
                HttpResponse response = HttpContext.Current.Response;

                response.ClearHeaders();
                response.Clear();
                response.Expires = 0;
                response.Buffer = true;
                response.ContentEncoding = Encoding.GetEncoding("UTF-8");
                response.AddHeader("Accept-Language", "zh-tw");
                //文件名格式
                response.AddHeader("content-disposition", "attachment;filename=" + HttpUtility.UrlEncode(_fileName, Encoding.UTF8));
                response.ContentType = "application/octet-stream";
                //输出文件内容
                response.BinaryWrite(File.ReadAllBytes(filePath));

                // The bytes are already buffered in the response, so the file can go before the
                // response ends.
                File.Delete(filePath);

                // Ends the request; in classic ASP.NET this throws ThreadAbortException, so
                // nothing after it in the request runs.
                response.End();
            }
            //  如果type=3 就是转存文件，不用下载
        }



        /// <summary>
        /// 保存xls（特殊导出，导出所有数据到一个表格，而且不拆分）
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="datatable"></param>
        private void WorkSave_BBC(string filePath, DataTable datatable)
        {
            // Simpler than WorkSave: headers on row 0, no date line, no total styling, one sheet,
            // and auto-fit from column 0.
            Workbook excel = new Workbook();
            Style headerStyle = excel.Styles[excel.Styles.Add()];//新增样式
            headerStyle.HorizontalAlignment = TextAlignmentType.Center;//文字居中
            headerStyle.ForegroundColor = Color.FromArgb(153, 204, 0);//背景颜色
            headerStyle.Pattern = BackgroundType.Solid;//单元格填充模式
            headerStyle.Font.IsBold = true;//加粗

            Style mainStyle = excel.Styles[excel.Styles.Add()];//新增样式
            mainStyle.HorizontalAlignment = TextAlignmentType.Center;//文字居中


            // Row 0 holds the headers, so data begins at row 1 and the freeze below holds just the
            // header row.
            int rowCount = 0;
            for (int i = 0; i < datatable.Columns.Count; i++)
            {
                DataColumn col = datatable.Columns[i];
                string columnName = col.Caption ?? col.ColumnName;
                excel.Worksheets[0].Cells[rowCount, i].PutValue(columnName);
                excel.Worksheets[0].Cells[rowCount, i].Style = headerStyle;
            }

            rowCount++;
            foreach (DataRow row in datatable.Rows)
            {
                for (int i = 0; i < datatable.Columns.Count; i++)
                {
                    excel.Worksheets[0].Cells[rowCount, i].PutValue(row[i].ToString());
                    excel.Worksheets[0].Cells[rowCount, i].Style = mainStyle;
                }
                rowCount++;
            }

            //自动适应宽度
            for (int i = 0; i < datatable.Columns.Count; i++)
            {
                // Each column width is fitted to its contents in rows 0 to 150.
                excel.Worksheets[0].AutoFitColumn(i, 0, 150);
            }
            excel.Worksheets[0].FreezePanes(1, 0, 1, datatable.Columns.Count);
            excel.Save(filePath);
        }

        /// <summary>
        /// 格式化DataTable，取出datatable对应的分页数据
        /// </summary>
        /// <param name="dtAll">数据表</param>
        /// <param name="pageNo">要获取的页码</param>
        /// <param name="pageSize">每页行数</param>
        private static DataTable getOnePageTable(DataTable dtAll, int pageNo, int pageSize)
        {
            // Page numbers are 1-based and clamped into range. For 130001 rows and size 65000,
            // page 3 gives startNo 130000 and endNo min(195000, 130001) = 130001, one row.
            int totalCount = dtAll.Rows.Count;
            int tPage = getTotalPage(totalCount, pageSize);

            // On an empty table tPage is 0, so pageNo drops to 0, the next line lifts it back to
            // 1, endNo becomes 0 and an empty clone is returned.
            pageNo = pageNo > tPage ? tPage : pageNo;
            pageNo = pageNo <= 0 ? 1 : pageNo;

            DataTable newTable = dtAll.Clone();
            int startNo = (pageNo - 1) * pageSize;
            int endNo = pageNo * pageSize;
            endNo = endNo > totalCount ? totalCount : endNo;
            //从起始行到结束行循环
            for (int i = startNo; i <= endNo - 1; i++)
            {
                DataRow newRow = newTable.NewRow();
                DataRow row = dtAll.Rows[i];
                foreach (DataColumn col in dtAll.Columns)
                {
                    // Values are copied by column name into a row of the cloned schema, so the
                    // page has the same columns as the source.
                    newRow[col.ColumnName] = row[col.ColumnName];
                }
                newTable.Rows.Add(newRow);
            }
            return newTable;
        }

        private static int getTotalPage(int totalCount, int pageSize)
        {
            // Ceiling division: 65000 rows gives 1 page, 65001 gives 2, and 0 gives 0. A pageSize
            // of 0 throws DivideByZeroException.
            return totalCount % pageSize > 0 ? totalCount / pageSize + 1 : totalCount / pageSize;
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileName">传输文件名</param>
        /// <param name="filePath">传输文件路径</param>
        /// <param name="paths">要删除的临时文件地址</param>
        private void DownloadFile(string fileName, string filePath, string[] paths)
        {
            // Streams the zip, then deletes both it and the listed intermediate files once the
            // content is flushed.
            FileInfo fileInfo = new FileInfo(filePath);
            //以字符流的形式下载文件


            var response = HttpContext.Current.Response;

            response.Clear();
            response.ClearContent();
            response.ClearHeaders();
            // The name goes into the header as given, without the URL encoding WorkSave applies.
            response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            response.AddHeader("Content-Length", fileInfo.Length.ToString());
            response.AddHeader("Content-Transfer-Encoding", "binary");
            response.ContentType = "application/octet-stream";
            response.ContentEncoding = Encoding.GetEncoding("gb2312");
            response.WriteFile(fileInfo.FullName);
            response.Flush();
            //删除本地临时文件压缩包
            File.Delete(filePath);
            //删除本地临时文件（excel）
            foreach (string path in paths)
            {
                File.Delete(path);
            }

            // Ends the request after the deletions, so the cleanup has already run.
            response.End();

        }


        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileName">传输文件名</param>
        /// <param name="filePath">传输文件路径</param>
        public void DownloadFile(string fileName, string filePath)
        {
            // Same as the overload above but deletes only the sent file.
            FileInfo fileInfo = new FileInfo(filePath);
            //以字符流的形式下载文件


            var response = HttpContext.Current.Response;

            response.Clear();
            response.ClearContent();
            response.ClearHeaders();
            response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            response.AddHeader("Content-Length", fileInfo.Length.ToString());
            response.AddHeader("Content-Transfer-Encoding", "binary");
            response.ContentType = "application/octet-stream";
            response.ContentEncoding = Encoding.GetEncoding("gb2312");
            response.WriteFile(fileInfo.FullName);
            response.Flush();
            //删除本地临时文件压缩包
            File.Delete(filePath);

            // Throws ThreadAbortException in classic ASP.NET, so the caller's code after this call
            // does not run.
            response.End();

        }



        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="filenames">要压缩的文件地址集合</param>
        /// <param name="fileName">压缩后对应的仿真文件名</param>
        /// <param name="name">压缩文件名</param>
        /// <param name="Level">压缩等级0-9</param>

        public void ZipFileMain(string[] filenames, string[] fileName, string name, int Level)
        {
            // Each source file is read whole into memory, and fileName[i] names entry i, so
            // fileName must have at least as many items as filenames.
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(name));
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            zipStream.SetLevel(Level);  //压缩质量和压缩速度的平衡点

            try
            {
                int i = 0;
                foreach (string file in filenames)
                {
                    FileStream fs = File.OpenRead(file);
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // The entry's size and CRC are filled in before PutNextEntry, so the archive
                    // records them up front rather than in a trailing descriptor.
                    ZipEntry entry = new ZipEntry(fileName[i])
                    {
                        DateTime = DateTime.Now,
                        Size = fs.Length
                    };
                    //为每个文件重命名
                    fs.Close();
                    crc.Reset();
                    crc.Update(buffer);
                    // The CRC is computed over the full buffer after Reset clears the previous
                    // file's value.
                    entry.Crc = crc.Value;
                    zipStream.PutNextEntry(entry);
                    zipStream.Write(buffer, 0, buffer.Length);
                    i++;
                }
            }
            finally
            {
                // Finish and Close run even after a failure, so the zip file on disk is always
                // closed.
                zipStream.Finish();
                zipStream.Close();

            }
        }

        /// <summary>
        /// 如果目录不存在则创建
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CreateDirectory(string filePath)
        {
            // Returns false for an empty path or any failure, including a missing HttpContext,
            // whose NullReferenceException the catch absorbs.
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            try
            {
                // MapPath resolves "~" against the application root, so "~\Temp" becomes the Temp
                // folder under the site.
                filePath = HttpContext.Current.Server.MapPath(filePath);
                DirectoryInfo myDirInfo = new DirectoryInfo(filePath);

                if (myDirInfo.Exists)
                {
                    return true;
                }

                // Directory.CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
