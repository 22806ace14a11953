/*
 * Holds the current training or test as static fields and keeps records in text files under the
 * current directory, one record per line made of <tag>value</tag> pairs. LoadTrainInfo and
 * LoadTestInfo find a line by its Name tag and fill the fields. SaveTrainInfo and SaveTestInfo
 * append a line built from the fields, so a record is replaced by deleting its line first.
 * LoadRows reads the dated closes of the current stock, and TrainingFile names the per-training
 * files in the Model directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DTO;

namespace BUS
{
    /// <summary>
    /// The current training or test, the settings of the training screen, and the info files
    /// of the workspace (the current directory).
    /// </summary>
    public static class ProgramInfo
    {
        //training or test
        public static string Name = "";
        public static string DataSetName = "";
        public static string StockID = "";
        public static string StockModel = "";
        public static string IoType = "";
        public static int NumDaysBefore;
        public static int NumDaysPredict;
        public static string status = "";
        public static string result = "";
        /// <summary>
        /// Filled by LoadDataSet from the Content tag, split on ';'.
        /// </summary>
        public static string[] contentDataGridView = new string[0];

        //training data
        public static DateTime TrainingStartDate;
        public static DateTime TrainingEndDate;

        //testing data
        public static DateTime TestingStartDate;
        public static DateTime TestingEndDate;

        //SVR
        public static double MinCPower;
        public static double MaxCPower;
        public static double MinGPower;
        public static double MaxGPower;
        public static double MinEPower;
        public static double MaxEPower;
        public static bool UseCrossValidation = true;

        //ANN
        public static double Momentum;
        public static double LearningRate;
        public static int MaxEpoch;

        //GA
        public static int PopulationSize;
        public static int MaxIteration;

        private static readonly string DataSetFile = Path.Combine("Data", "DataSet.txt");
        private static readonly string TrainInfoFile = Path.Combine("Model", "TrainInfo.txt");
        private static readonly string TestInfoFile = Path.Combine("Model", "TestInfo.txt");

        public static string GetTagValue(string line, string tag)
        {
            // Only the first occurrence of the tag is read; for tag Name in "<Name>abc</Name>",
            // start becomes 6, just after the opening tag, and abc is returned.
            int start = line.IndexOf("<" + tag + ">");
            if (start == -1)
            {
                // A missing opening tag gives ""; a missing closing tag makes the length negative,
                // and Substring throws.
                return "";
            }
            start += tag.Length + 2;
            return line.Substring(start, line.IndexOf("</" + tag + ">", start) - start);
        }

        public static string AddTagValue(string tag, string value)
        {
            return "<" + tag + ">" + value + "</" + tag + ">";
        }

        public static List<string> GetListDataSet()
        {
            return new List<string>(File.ReadAllLines(DataSetFile));
        }

        public static List<string> GetListTestInfo()
        {
            return new List<string>(File.ReadAllLines(TestInfoFile));
        }

        public static void LoadDataSet(string name)
        {
            string line = FindLine(DataSetFile, name);
            contentDataGridView = GetTagValue(line, "Content").Split(';');
        }

        public static void LoadTrainInfo(string name)
        {
            string line = FindLine(TrainInfoFile, name);
            Name = name;
            DataSetName = GetTagValue(line, "DataSetName");
            StockID = GetTagValue(line, "StockID");
            StockModel = GetTagValue(line, "StockModel");
            IoType = GetTagValue(line, "IoType");
            NumDaysBefore = int.Parse(GetTagValue(line, "NumDaysBefore"));
            // int.Parse throws when the tag is missing, as it is when no line has this name and
            // FindLine returns "".
            NumDaysPredict = int.Parse(GetTagValue(line, "NumDaysPredict"));
            status = GetTagValue(line, "Status");
        }

        /// <summary>
        /// Loads the test and the model fields of its training, which has the same name.
        /// </summary>
        public static void LoadTestInfo(string name)
        {
            // The training's fields are loaded first, and the test's own Status then overwrites
            // the training's.
            LoadTrainInfo(name);
            string line = FindLine(TestInfoFile, name);
            TestingStartDate = DateTime.Parse(GetTagValue(line, "From"));
            TestingEndDate = DateTime.Parse(GetTagValue(line, "To"));
            status = GetTagValue(line, "Status");
            //the result tags follow the status
            result = line.Substring(line.IndexOf("</Status>") + "</Status>".Length);
        }

        public static string GetResult()
        {
            // Reads the three result tags from result, the text LoadTestInfo kept after Status; a
            // missing tag shows as an empty value.
            return "MSE: " + GetTagValue(result, "TestingMSE") + "\r\nMAPE: " + GetTagValue(result, "TestingMAPE") +
                " %\r\nHit rate: " + GetTagValue(result, "TestingHitRate") + " %";
        }

        public static void DeleteTrainInfo(string name)
        {
            // Removes every line with this name, not only the first.
            DeleteLine(TrainInfoFile, name);
        }

        public static void SaveTrainInfo(string name)
        {
            // Appends a new line without looking for an existing one, so DeleteTrainInfo must come
            // first to replace a record.
            File.AppendAllText(TrainInfoFile, AddTagValue("Name", name) + AddTagValue("DataSetName", DataSetName) +
                AddTagValue("StockID", StockID) + AddTagValue("StockModel", StockModel) + AddTagValue("IoType", IoType) +
                AddTagValue("NumDaysBefore", NumDaysBefore.ToString()) +
                AddTagValue("NumDaysPredict", NumDaysPredict.ToString()) + AddTagValue("Status", status) + Environment.NewLine);
        }

        public static void DeleteTestInfo(string name)
        {
            DeleteLine(TestInfoFile, name);
        }

        public static void SaveTestInfo(string name)
        {
            File.AppendAllText(TestInfoFile, AddTagValue("Name", name) + AddTagValue("DataSetName", DataSetName) +
                AddTagValue("StockID", StockID) + AddTagValue("From", TestingStartDate.ToString("yyyy-MM-dd")) +
                AddTagValue("To", TestingEndDate.ToString("yyyy-MM-dd")) + AddTagValue("Status", status) + result + Environment.NewLine);
        }

        public static string TrainingFile(string suffix)
        {
            // Every file of a training, and of the test that shares its name, lives in Model as
            // Name_suffix; Name abc and suffix Model.txt give abc_Model.txt there.
            return Path.Combine("Model", Name + "_" + suffix);
        }

        public static string AppInfoFile()
        {
            return Path.Combine("Model", "App", "AppInfo.txt");
        }

        public static string ProcessedFile()
        {
            return Path.Combine("Data", "Processed", StockID + ".txt");
        }

        /// <summary>
        /// The rows of the stock's processed file dated from..to, both included.
        /// </summary>
        public static StockData LoadRows(DateTime from, DateTime to)
        {
            List<DateTime> dates = new List<DateTime>();
            List<double> closes = new List<double>();
            string[] lines = File.ReadAllLines(ProcessedFile());
            // The first three lines of a processed file are skipped; each later line starts with
            // the date and the close.
            for (int i = 3; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split(',');
                DateTime date = Convert.ToDateTime(fields[0]);
                // Only the date parts of from and to count, so the whole of the to day is
                // included.
                if (date >= from.Date && date <= to.Date)
                {
                    dates.Add(date);
                    closes.Add(double.Parse(fields[1]));
                }
            }
            return new StockData { Dates = dates.ToArray(), Closes = closes.ToArray() };
        }

        private static string FindLine(string file, string name)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                // The first line whose Name tag matches is returned, and "" comes back when none
                // does.
                if (GetTagValue(line, "Name") == name)
                {
                    return line;
                }
            }
            return "";
        }

        private static void DeleteLine(string file, string name)
        {
            List<string> lines = new List<string>(File.ReadAllLines(file));
            lines.RemoveAll(line => GetTagValue(line, "Name") == name);
            File.WriteAllLines(file, lines);
        }
    }
}
