/*
 * Holds state that the forms share as static fields. It also sets a DataGridView up as a read-only
 * list where one whole row is selected at a time and the columns fill the width.
 */
using System.Windows.Forms;
using LanguageHelp;

namespace thickness_gauge
{
    static class myHelper
    {
        public static MyEnumLanguage language;

        /// <summary>
        /// The template that frmLoad's export reads; a path that cannot be read stops the export
        /// after an error message.
        /// </summary>
        public static string ExcelModelFileName;

        /// <summary>
        /// The group that frmLoad's Load button chose.
        /// </summary>
        public static int GID;

        public static void gridviewSetup(DataGridView dgv)
        {
            dgv.DoubleBuffered(true);
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.ReadOnly = true;
            dgv.MultiSelect = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }
    }
}
