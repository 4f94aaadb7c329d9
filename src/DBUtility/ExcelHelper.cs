using System;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// An Excel workbook made from a template: its first sheet is filled in and written to a new file.
    /// </summary>
    public class ExcelHelper
    {
        private readonly string fileName;

        private IWorkbook workbook;

        public ISheet xssfsheet;

        public ExcelHelper(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Reads the template and gives its first sheet to xssfsheet; false when it cannot be read.
        /// </summary>
        public bool ReadToDataTable()
        {
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    workbook = new XSSFWorkbook(stream);
                }
                xssfsheet = workbook.GetSheetAt(0);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the workbook to the path given; false when it cannot.
        /// </summary>
        public bool WriteToExcel(string path)
        {
            try
            {
                using (FileStream stream = File.Create(path))
                {
                    workbook.Write(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a folder dialog at the folder given and returns the chosen folder, "" when cancelled.
        /// </summary>
        public static string saveFolderShow(string selectedPath)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = selectedPath;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : "";
            }
        }

        /// <summary>
        /// The row and cell that the next value goes to.
        /// </summary>
        public class excelTable
        {
            public int ROW;
            public int CELL;

            public excelTable(int row, int cell)
            {
                ROW = row;
                CELL = cell;
            }
        }
    }
}
