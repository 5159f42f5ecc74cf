using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Globalization;

namespace CynoVik
{
    internal class CsvFile
    {
        public const string SEP = ";";

        /// <summary>
        /// Saves DataTable to a CSV file.
        /// </summary>
        /// <param name="data">Data to be saved.</param>
        /// <param name="file">Full path.</param>
        /// <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code></param>
        public static void SaveDataTable(DataTable data, string file, string separator = ";")
        {
            if (data.Columns.Count == 0)
                throw new ArgumentException("Save CSV " + file + ": no columns in table");
            StreamWriter sw = new StreamWriter(file, false, Encoding.Default);
            try
            {
                sw.AutoFlush = true;
                int colCount = data.Columns.Count;
                for (int i = 0; i < colCount; i++)
                {
                    sw.Write(escape(data.Columns[i].ColumnName, separator));
                    if (i < colCount - 1)
                        sw.Write(separator);
                }
                foreach (DataRow row in data.Rows)
                {
                    sw.WriteLine();
                    for (int i = 0; i < colCount; i++)
                    {
                        var v = row[i];
                        sw.Write(escape(v.ToString(), separator));
                        if (i < colCount - 1)
                            sw.Write(separator);
                    }
                }
            }
            finally
            {
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Saves key-value dictionary to a CSV file, overwriting it if it exists. Separator defaults to <code>;</code>
        /// </summary>
        /// <param name="dic">Data to be saved.</param>
        /// <param name="file">Full path.</param>
        /// <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code></param>
        public static void SaveDic(Dictionary<object, object> dic, string file, string separator = ";")
        {
            StreamWriter sw = new StreamWriter(file, false, Encoding.Default);
            try
            {
                sw.AutoFlush = true;
                foreach (KeyValuePair<object, object> kvp in dic)
                {
                    sw.Write(escape(kvp.Key.ToString(), separator));
                    sw.Write(separator);
                    sw.Write(escape(kvp.Value.ToString(), separator));
                    sw.WriteLine();
                }
            }
            finally
            {
                sw.Close();
                sw.Dispose();
            }

        }

        /// <summary>
        /// Loads data stored in CSV file to a array list. Each non-empty line in the file is a separate array entry. Empty lines are skipped.
        /// </summary>
        /// <param name="file">File path.</param>
        /// <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code></param>
        /// <param name="useComments">Currently unused; parts of lines marked with C/C++ style <code>//</code> comments are always ignored.</param>
        /// <returns>List of arrays containing data from each consecutive line of <paramref name="file"/>.</returns>
        /// <exception cref="ArgumentException">ArgumentException</exception>
        public static List<string[]> LoadArrayList(string file, string separator = ";", bool useComments = true)
        {
            if (separator.Length != 1)
                throw new ArgumentException("Currently only single char separator supported.");
            bool skipVoidLines = true;
            char sepChar = separator.ToCharArray()[0];

            // The same code page that the Save methods write; a file with a byte order mark is
            // read by its mark.
            StreamReader sr = new StreamReader(file, Encoding.Default);
            List<string[]> lineList = new List<string[]>();
            bool quotedContent = false;
            bool hasComment = false;
            bool maybeComment = false;
            StringBuilder currData = new StringBuilder();
            List<String> currentLine = new List<string>();
            while (!sr.EndOfStream)
            {
                char currC = (char)sr.Read();
                if (currC == '\r') continue;
                else if (quotedContent)
                {
                    if (currC == '\"')
                        quotedContent = false;
                    else
                        currData.Append(currC);
                }
                else if (currC == '\n') //newline: if the line ended now, save it to list
                {
                    //a single slash right before the newline is data, not a comment
                    if (maybeComment)
                        currData.Append('/');
                    maybeComment = false;
                    hasComment = false;
                    //we will save line to list if it is not empty line or empty lines should not be skipped
                    if (!skipVoidLines || currentLine.Count != 0 || currData.Length != 0)
                    {
                        currentLine.Add(currData.ToString());
                        currData = new StringBuilder();
                        lineList.Add(currentLine.ToArray());
                        currentLine = new List<string>();
                    }
                }
                else if (!hasComment)
                {
                    if (currC == '/')
                        if (maybeComment)
                        {
                            //yes, it is a comment..(thus we will ignore rest of the line)..
                            hasComment = true;
                            maybeComment = false;
                        }
                        else
                            maybeComment = true;
                    else
                    {
                        //not a comment.. but..
                        //was there a slash before this char?
                        if (maybeComment)
                            currData.Append('/');
                        maybeComment = false;
                        if (currC == sepChar)
                        {
                            currentLine.Add(currData.ToString());
                            currData = new StringBuilder();
                        }
                        else if (currC == '"')
                            quotedContent = true;
                        else
                            currData.Append(currC);
                    }
                }
            }
            if (maybeComment)//a single slash at the very end is data too
                currData.Append('/');
            if ((currentLine.Count != 0 || currData.Length != 0))//something still in memory? (file does not end with a newline)
            {//so save what we have
                currentLine.Add(currData.ToString());
                lineList.Add(currentLine.ToArray());
            }
            sr.Close();
            sr.Dispose();
            return lineList;
        }

        /// <summary>
        /// Loads CSV data to a data table.
        /// </summary>
        /// <param name="path">File to load from.</param>
        ///  <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code>.</param>
        /// <returns>DataTable containing data, columns taken from CSV first line.</returns>
        public static DataTable LoadDataTable(string path, string separator = ";")
        {
            return LoadDataTable(path, null, separator);
        }

        /// <summary>
        /// Loads CSV data to a data table.
        /// </summary>
        /// <param name="path">File to load from.</param>
        ///  <param name="colDefs">Column types. Columns not listed here (or all columns, if null) are loaded as strings.</param>
        ///  <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code>.</param>
        /// <returns>DataTable containing data, columns taken from CSV first line.</returns>
        public static DataTable LoadDataTable(string path, List<DataColumn> colDefs, string separator = ";")
        {
            List<string[]> values = LoadArrayList(path, separator, true);
            return LoadDataTable(values, Path.GetFileNameWithoutExtension(path), colDefs);
        }

        private static DataTable LoadDataTable(List<string[]> values, string tableTitle, List<DataColumn> colDefs)
        {
            if (values.Count < 1)
            { //the first line holds the column names
                throw new ArgumentException(tableTitle + ": Invalid data list: no columns defined.");
            }
            bool fillInVoidValues = false; //whether void fields should be filled with void data
            DataTable dataTable = new DataTable(tableTitle);
            String[] columnNames = values[0];
            int noOfFields = columnNames.Length;
            Dictionary<string, DataColumn> colDefDictionary = new Dictionary<string, DataColumn>();
            if (colDefs != null)
            {
                foreach (DataColumn d in colDefs)
                {
                    colDefDictionary.Add(d.ColumnName, d);
                }
            }
            foreach (string s in columnNames)
            {
                if (s == null || s == "")
                    throw new ArgumentException("Loading " + tableTitle + ": empty column name.");
                else if (colDefDictionary.ContainsKey(s)) dataTable.Columns.Add(s, colDefDictionary[s].DataType);
                else dataTable.Columns.Add(s);
            }

            DataColumnCollection cols = dataTable.Columns;
            for (int i = 1; i < values.Count; i++)
            {
                String[] currLine = values[i];
                if (currLine.Length != noOfFields)
                {
                    throw new ArgumentException("Loading " + tableTitle + ": wrong column count on line " + i + ". Check the number of semicolons on this line.");
                }
                DataRow row = dataTable.NewRow();
                for (int j = 0; j < noOfFields; j++)
                { //parse the actual field values:
                    if (currLine[j] == null || currLine[j] == "")
                    {
                        if (!fillInVoidValues)
                        {
                            throw new ArgumentException("Loading " + tableTitle + ": empty field in row " + i);
                        }
                    }
                    else
                    {
                        try
                        {
                            if (cols[columnNames[j]].DataType == typeof(ColorBGR))
                            {
                                row[columnNames[j]] = ColorBGR.Parse(currLine[j]);
                            }
                            else if (cols[columnNames[j]].DataType == typeof(Guid))
                            {
                                row[columnNames[j]] = Guid.Parse(currLine[j]);
                            }
                            else
                            {
                                row[columnNames[j]] = Convert.ChangeType(currLine[j],
                                    cols[columnNames[j]].DataType, CultureInfo.InvariantCulture);
                            }
                        }//end inner try
                        catch (Exception ex)
                        {
                            if (ex is InvalidCastException || ex is FormatException)
                            {
                                throw new InvalidCastException("Loading " + tableTitle + ": invalid data in column " + columnNames[j] + " on row " + i,
                                ex);
                            }
                            else
                                throw;
                        }
                    }
                }
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }

        /// <summary>
        /// Loads two-column CSV data into key-value dictionary. First element is key, second is value.
        /// </summary>
        /// <typeparam name="TKey">Key data type.</typeparam>
        /// <typeparam name="TValue">Value data type.</typeparam>
        /// <param name="file">File to load from.</param>
        ///  <param name="separator">Character(s) used as separator. Currently only single character supported. Default: <code>;</code>.</param>
        /// <returns>Dictionary containing loaded key-value pairs.</returns>
        public static Dictionary<TKey, TValue> LoadDic<TKey, TValue>(string file, string separator = ";")
        {
            List<string[]> rawData = LoadArrayList(file, separator, true);
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            foreach (string[] line in rawData)
            {
                if (line.Length != 2)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (String value in line)
                        builder.Append(value + ",");
                    throw new ArgumentException("Wrong number of columns for key-value pair list near " + builder.ToString() + " in " + file);
                }
                else
                {
                    try
                    {
                        result.Add((TKey)Convert.ChangeType(line[0], typeof(TKey), CultureInfo.InvariantCulture),
                            (TValue)Convert.ChangeType(line[1], typeof(TValue), CultureInfo.InvariantCulture));
                    }
                    catch (FormatException fe)
                    {
                        throw new ArgumentException("Invalid value near " + line[0].ToString() + "," + line[1].ToString() + " in " + file, fe);
                    }
                }
            }
            return result;
        }


        private static string escape(string data, string separator)
        {
            if (data.Contains("\""))
                throw new ArgumentException("Invalid data: contains quotes (\" disallowed, ' allowed).");
            // Quoted also when it holds "//", which the loader would otherwise take for a comment.
            if (data.Contains(separator) || data.Contains("\n") || data.Contains("//"))
                return "\"" + data + "\"";
            else
                return data;
        }

    }
}
