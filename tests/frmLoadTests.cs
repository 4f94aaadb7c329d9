/*
 * Drives frmLoad in-process. Each test builds a fresh database in its own temp folder, shows the
 * form in English, and reaches private controls through reflection to click buttons and read the
 * grid, count label, progress bar and export thread. Every click is followed by
 * Application.DoEvents so that handlers and pending messages finish before the asserts. Parallel
 * runs are off because DbHelperACE.connectionString and myHelper's fields are static: tests
 * running at once would read and write each other's databases.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DBAcess;
using LanguageHelp;
using Mono.Data.Sqlite;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace thickness_gauge.Tests
{
    /// <summary>
    /// frmLoad as the program joins it, on a database made from the shipped schema: groups 1 to 3 measured
    /// on 10, 12 and 13 December 2026 with 2, 1 and 3 values.
    /// </summary>
    public class frmLoadTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test holds its database and exports; Dispose deletes it with
        /// everything inside.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "frmLoadTests-" + Guid.NewGuid().ToString("N"));
        private readonly frmLoad form = new frmLoad();

        public frmLoadTests()
        {
            Directory.CreateDirectory(folder);
            createDatabase(Path.Combine(folder, "thickness_gauge.mdb"));
            // Set before form.Show(), which raises the form's Load.
            myHelper.language = MyEnumLanguage.EN;
            form.Show();
            // Lets the shown form process its pending messages before any test step.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Resolves a file next to the test assembly, where schema.sql and Template.xlsx are read
        /// from.
        /// </summary>
        internal static string shipped(string fileName) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);

        /// <summary>
        /// Makes the database from the shipped schema, through DbHelperACE, and adds the three groups.
        /// </summary>
        internal static void createDatabase(string database)
        {
            // Static, so every later DbHelperACE call in the tests, ProgramTests included, goes to
            // this database; only its Data Source picks the file.
            DbHelperACE.connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database + ";User Id=Admin;Password=";
            DbHelperACE.ExecuteSql(File.ReadAllText(shipped("schema.sql")));
            addGroup(database, 1, new DateTime(2026, 12, 10, 9, 0, 0), 1.5, 2.25);
            addGroup(database, 2, new DateTime(2026, 12, 12, 10, 30, 0), 3.1);
            addGroup(database, 3, new DateTime(2026, 12, 13, 8, 0, 0), 4, 5, 6.125);
        }

        private static void addGroup(string database, int gid, DateTime timer, params double[] values)
        {
            // Writes straight to SQLite with parameters, so no value needs a SQL literal.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                // Column order here is what the export test reads back: 5900, S1, Steel, test and
                // mm in rows 2 to 6 of column 1.
                SqliteCommand command = new SqliteCommand("INSERT INTO Groups VALUES (@gid, @timer, 5900, 'S1', 'Steel', 'test', 'mm')", connection);
                command.Parameters.AddWithValue("@gid", gid);
                command.Parameters.AddWithValue("@timer", timer);
                command.ExecuteNonQuery();
                foreach (double value in values)
                {
                    // One Data row per value, so groups 1 to 3 get 2, 1 and 3 rows.
                    command = new SqliteCommand("INSERT INTO Data VALUES (@gid, @value)", connection);
                    command.Parameters.AddWithValue("@gid", gid);
                    command.Parameters.AddWithValue("@value", value);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Fetches a private designer field by name; a renamed control makes GetField return null
        /// and GetValue throw.
        /// </summary>
        private T control<T>(string name) => (T)typeof(frmLoad).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

        private void click(string button)
        {
            control<Button>(button).PerformClick();
            Application.DoEvents();
        }

        private int[] listed(string column) => control<DataGridView>("dgvData").Rows.Cast<DataGridViewRow>().Select(row => Convert.ToInt32(row.Cells[column].Value)).ToArray();

        private void select(int row)
        {
            DataGridView grid = control<DataGridView>("dgvData");
            // Selects the row by making one of its cells current, so the "Velocity" column must
            // exist.
            grid.CurrentCell = grid.Rows[row].Cells["Velocity"];
        }

        [Fact]
        public void All_lists_every_group_with_its_data_count_newest_first()
        {
            // Nothing is listed yet, so there is nothing to export.
            Assert.False(control<Button>("btnExport").Enabled);
            click("btnAll");

            // Newest first gives groups 3, 2, 1, whose value counts 3, 1 and 2 make the Data
            // column 3, 1, 2.
            Assert.Equal(new[] { 3, 2, 1 }, listed("GID"));
            Assert.Equal(new[] { 3, 1, 2 }, listed("Data"));
            Assert.Equal("3", control<ToolStripStatusLabel>("lblCount").Text);
            Assert.True(control<Button>("btnExport").Enabled);
        }

        [Fact]
        public void Search_lists_the_groups_between_the_dates_both_days_included()
        {
            // Begin falls late on group 2's day and End early on group 3's day. Group 2 at 10:30
            // is before Begin and group 3 at 8:00 is after End, so only a whole-day comparison
            // lists both.
            control<DateTimePicker>("dtpBegin").Value = new DateTime(2026, 12, 12, 23, 0, 0);
            control<DateTimePicker>("dtpEnd").Value = new DateTime(2026, 12, 13, 1, 0, 0);
            // In a culture that writes the day first, the dates still reach the database month first.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                click("btnFind");
            }
            finally
            {
                // Restored in finally so the thread's culture is back even when the click throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(new[] { 3, 2 }, listed("GID"));
            Assert.Equal("2", control<ToolStripStatusLabel>("lblCount").Text);
        }

        [Fact]
        public void Search_whose_range_holds_no_group_lists_none_and_disables_export()
        {
            click("btnAll");
            // A day on which no group was measured; the list that All filled must be replaced by
            // an empty one.
            control<DateTimePicker>("dtpBegin").Value = new DateTime(2026, 12, 11);
            control<DateTimePicker>("dtpEnd").Value = new DateTime(2026, 12, 11);
            click("btnFind");

            Assert.Empty(listed("GID"));
            Assert.Equal("0", control<ToolStripStatusLabel>("lblCount").Text);
            Assert.False(control<Button>("btnExport").Enabled);
        }

        [Fact]
        public void Delete_removes_the_selected_group_and_its_data_then_lists_again()
        {
            click("btnAll");
            // After All, row 1 is group 2.
            select(1);
            click("btnDelete");

            Assert.Equal(new[] { 3, 1 }, listed("GID"));
            Assert.Equal(0, DbHelperACE.Query("SELECT DATA FROM DATA WHERE GID = 2").Tables[0].Rows.Count);
            // Group 2 held one value, so 6 − 1 = 5 remain.
            Assert.Equal(5, DbHelperACE.Query("SELECT DATA FROM DATA").Tables[0].Rows.Count);
        }

        [Fact]
        public void Delete_with_nothing_selected_deletes_nothing()
        {
            // The grid is still empty here, so no row is selected.
            click("btnDelete");
            click("btnAll");

            Assert.Equal(new[] { 3, 2, 1 }, listed("GID"));
        }

        [Fact]
        public void Load_hands_on_the_selected_group_and_closes_the_window()
        {
            click("btnAll");
            // Row 2 after All is group 1.
            select(2);
            click("btnLoad");

            Assert.Equal(1, myHelper.GID);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.False(form.Visible);
        }

        /// <summary>
        /// All, then Export into the test's folder with the shipped template.
        /// </summary>
        private void startExport()
        {
            myHelper.ExcelModelFileName = shipped("Template.xlsx");
            click("btnAll");
            control<TextBox>("txtFolderPath").Text = folder;
            click("btnExport");
        }

        [Fact]
        public void Export_writes_each_listed_group_and_its_values_into_the_template()
        {
            startExport();
            // The export runs on the form's thread field; Join waits until the workbook is
            // written.
            control<Thread>("thread").Join();

            ISheet sheet;
            using (FileStream file = File.OpenRead(Directory.GetFiles(folder, "*.xlsx").Single()))
            {
                sheet = new XSSFWorkbook(file).GetSheetAt(0);
            }
            string cell(int row, int column) => sheet.GetRow(row).GetCell(column).ToString();
            // Each group fills a 27-row block, in list order. Values run down column 2 from row 1,
            // twenty per column across columns 2 to 7, giving 120 slots, and empty slots show
            // "---.--". Group 3 starts at row 0 and group 2 at row 27, where 3.1 sits at row 28.
            // Group 1 starts at row 54, so 2.25, its second value, is at row 56. Cell (20, 7) is
            // slot 120 of group 3.
            Assert.Equal(new[] { "Name", "Value", "1-20", "21-40", "41-60", "61-80", "81-100", "101-120" }, Enumerable.Range(0, 8).Select(column => cell(0, column)));
            Assert.Equal(new[] { "Timer", "Velocity", "Sensor", "Material", "Remark", "units" }, Enumerable.Range(1, 6).Select(row => cell(row, 0)));
            Assert.Equal(new[] { "5900", "S1", "Steel", "test", "mm" }, Enumerable.Range(2, 5).Select(row => cell(row, 1)));
            Assert.Equal(new[] { "4", "5", "6.125", "---.--" }, Enumerable.Range(1, 4).Select(row => cell(row, 2)));
            Assert.Equal("---.--", cell(20, 7));
            Assert.Equal("Name", cell(27, 0));
            Assert.Equal("3.1", cell(28, 2));
            Assert.Equal("2.25", cell(56, 2));
            // The bar counts the groups written: 3.
            Assert.Equal(3, control<ProgressBar>("progressBarExcel").Value);
            Assert.False(control<Panel>("pnlProgress").Visible);

            // A template that cannot be read: its error is shown, then the export stops.
            myHelper.ExcelModelFileName = shipped("missing.xlsx");
            click("btnExport");
            // The error message opens as a second form; the test polls for up to 5 s.
            for (int i = 0; i < 100 && Application.OpenForms.Count < 2; i++) Thread.Sleep(50);
            Form message = Application.OpenForms[1];
            // The message belongs to the export thread, so it is closed through Invoke on that
            // thread; the thread can then end.
            message.Invoke((Action)message.Close);
            Assert.True(control<Thread>("thread").Join(5000));
            // Still one file: the failed export wrote nothing.
            Assert.Single(Directory.GetFiles(folder, "*.xlsx"));
            Assert.False(control<Panel>("pnlProgress").Visible);
        }

        [Fact]
        public void Cancel_stops_the_export_and_hides_the_progress_panel()
        {
            startExport();
            // Cancel comes right after the start, while the export thread may still be running.
            click("btnBreak");

            Assert.False(control<Panel>("pnlProgress").Visible);
            Assert.True(control<Button>("btnFind").Enabled);
            Assert.True(control<Button>("btnExport").Enabled);
            // Join(5000) is true only if the cancelled thread ends within 5 s.
            Assert.True(control<Thread>("thread").Join(5000));
        }
    }
}
