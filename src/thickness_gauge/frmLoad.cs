/*
 * Lets the user browse measurement groups stored in the database, pick one to load, delete one, or
 * export the listed groups to an Excel workbook. Search and All each put a query into FindSql, and
 * findData runs it, binds the result to the grid and keeps it in dsData. Export starts a
 * background thread running WriteExcelAll, which fills a template sheet with one block per row of
 * dsData, saves it under a time-based name and opens its folder. Load stores the chosen GID in
 * myHelper.GID and closes the form with OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LanguageHelp;
using NPOI.SS.UserModel;

namespace thickness_gauge
{
	public class frmLoad : Form
	{
		/// <summary>
		/// Created by btnExport_Click and aborted by btnBreak_Click.
		/// </summary>
		private Thread thread;

		/// <summary>
		/// Result of the last query; WriteExcelAll reads its rows, not the grid's, so an export
		/// always follows the last Search or All.
		/// </summary>
		private DataSet dsData;

		/// <summary>
		/// Query text set by btnAll_Click or btnFind_Click and run again by findData after a
		/// delete.
		/// </summary>
		private string FindSql;

		private Button btnLoad;

		private Button btnDelete;

		private GroupBox gbxDate;

		private Panel panel1;

		private Button btnFind;

		private Label label1;

		private DateTimePicker dtpBegin;

		private DataGridView dgvData;

		private Button btnExport;

		private Panel pnlProgress;

		private Button btnBreak;

		private ProgressBar progressBarExcel;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel toolStripStatusLabel1;

		private ToolStripStatusLabel lblCount;

		private Button btnSelectFolderPath;

		private TextBox txtFolderPath;

		private Label label3;

		private Label label2;

		private DateTimePicker dtpEnd;
        private Button btnAll;
        private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public frmLoad()
		{
			InitializeComponent();
			// Turns off the cross-thread check for all controls, so WriteExcelAll can change
			// buttons, the panel and the progress bar from its worker thread.
			Control.CheckForIllegalCrossThreadCalls = false;
			this.DialogResult = DialogResult.Cancel;
		}

		private void frmLoad_Load(object sender, EventArgs e)
		{
			myHelper.gridviewSetup(dgvData);
			LanguageHelp.clsLanguage.setFormLanguage(this, myHelper.language);
		}

		private void findData()
		{
			// Clearing the old DataSet empties the table still bound to the grid before the new
			// query replaces it.
			if (dsData != null)
			{
				dsData.Clear();
			}
			// If the query or the GID column lookup throws, the exception is ignored, and the
			// count label and Export button keep their earlier state.
			try
			{
				dsData = DBAcess.DbHelperACE.Query(FindSql);
				dgvData.DataSource = dsData.Tables[0];
				// GID stays in the table because Load, Delete and the export read it, but the user
				// does not see it.
				dgvData.Columns["GID"].Visible = false;
				lblCount.Text = dsData.Tables[0].Rows.Count.ToString();
				// Export is enabled only when the grid shows at least one row.
				if (dgvData.RowCount > 0)
				{
					btnExport.Enabled = true;
				}
				else
				{
					btnExport.Enabled = false;
				}
			}
			catch (Exception)
			{
			}
		}

        private void btnAll_Click(object sender, EventArgs e)
        {
            // Lists every group, newest first, with a count of its DATA rows; the LEFT JOIN keeps
            // groups without data, whose count is 0.
            FindSql = "SELECT  Groups.GID ,Groups.timer,Groups.Velocity, Groups.Sensor, Groups.Material, Groups.Remark, Groups.units, COUNT(data.gid) AS [Data] " +
            " FROM Groups Left JOIN DATA ON groups.gid = data.gid " +
            " GROUP BY  Groups.gid, Groups.timer,  Groups.Velocity, Groups.Sensor, Groups.Material, Groups.Remark, Groups.units " +
            " ORDER BY Groups.timer DESC";
            findData();
        }
        private void btnFind_Click(object sender, EventArgs e)
		{
			// Limits the same query to whole days: DateDiff('d', Timer, begin) <= 0 keeps groups
			// on or after the start day, and DateDiff('d', Timer, end) >= 0 keeps those on or
			// before the end day. Dates are formatted month first with the invariant culture, so
			// the # literal is built the same on any locale.
			FindSql = "SELECT Groups.GID ,Groups.timer,Groups.Velocity, Groups.Sensor, Groups.Material, Groups.Remark, Groups.units, COUNT(data.gid) AS [Data] " +
            " FROM Groups Left JOIN DATA ON groups.gid = data.gid " +
            " WHERE DateDiff('d', Groups.Timer, #" + dtpBegin.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#)<=0  AND DateDiff( 'd', Groups.Timer, #" + dtpEnd.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#) >=0 " +
            " GROUP BY  Groups.gid, Groups.timer,  Groups.Velocity, Groups.Sensor, Groups.Material, Groups.Remark, Groups.units " +
            " ORDER BY  Groups.timer DESC";
            findData();
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			this.pnlProgress.Visible = true;
			this.progressBarExcel.Value = 0;
			this.progressBarExcel.Minimum = 0;
			// The bar's maximum is the grid's row count, while WriteExcelAll advances it by one
			// for each dsData row.
			this.progressBarExcel.Maximum = this.dgvData.Rows.Count;
			// Search and Export stay disabled until the worker turns them back on.
			this.btnFind.Enabled = false;
			this.btnExport.Enabled = false;
			// A background thread does not keep the process alive if the application exits
			// mid-export.
			this.thread = new Thread(new ThreadStart(WriteExcelAll));
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		private void WriteExcelAll()
		{
			string caption = "";
			string message = "";
			// Both checks run even when the first fails, so two messages can appear before the
			// export is abandoned.
			bool cannotExport = false;
			Maticsoft.DBUtility.ExcelHelper.excelTable excelTable = new Maticsoft.DBUtility.ExcelHelper.excelTable(0, 0);
			if (!Directory.Exists(this.txtFolderPath.Text))
			{
				if (myHelper.language == LanguageHelp.MyEnumLanguage.CN)
				{
					caption = "提示";
					message = "请选择正确的目录路径!";
				}
				else
				{
					caption = "hint";
					message = "Please choose the correct directory path!";
				}
				MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				cannotExport = true;
			}
			// Loads the template workbook; its sheet is filled in below and saved under a new file
			// name.
			Maticsoft.DBUtility.ExcelHelper excelHelper = new Maticsoft.DBUtility.ExcelHelper(myHelper.ExcelModelFileName);
			if (!excelHelper.ReadToDataTable())
			{
				if (myHelper.language == LanguageHelp.MyEnumLanguage.CN)
				{
					message = "读取EXCEL模板错误!";
				}
				else
				{
					message = "Error reading EXCEL template!";
				}
				MessageBox.Show(message);
				cannotExport = true;
			}
			if (cannotExport)
			{
				this.btnFind.Enabled = true;
				this.btnExport.Enabled = true;
				this.pnlProgress.Visible = false;
			}
			else
			{
				// Each group fills a block of 27 rows starting at ROW. The first row holds the
				// headers Name, Value and six 20-reading ranges in columns 0 to 7. Under it, the
				// six field names go down column 0, their values down column 1, and readings run
				// 20 per column through columns 2 to 7. The first block uses rows 0 to 20, and the
				// second starts at row 27.
				excelTable.ROW = 0;
				for (int i = 0; i < this.dsData.Tables[0].Rows.Count; i++)
				{
					excelTable.CELL = 0;
					// returnrow and cell remember the block's top-left corner, so the writer can
					// walk down a column and jump back.
					int returnrow = excelTable.ROW;
					int cell = excelTable.CELL;
					this.setCellString(ref excelHelper, excelTable, "Name");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "Value");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "1-20");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "21-40");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "41-60");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "61-80");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "81-100");
					excelTable.CELL++;
					this.setCellString(ref excelHelper, excelTable, "101-120");
					excelTable.CELL = cell;
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "Timer");
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "Velocity");
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "Sensor");
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "Material");
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "Remark");
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, "units");
					excelTable.ROW = returnrow;
					// Values start one row below the header, beside Timer, in column 1.
					excelTable.ROW++;
					returnrow = excelTable.ROW;
					excelTable.CELL++;
					cell = excelTable.CELL;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["Timer"].ToString());
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["Velocity"].ToString());
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["Sensor"].ToString());
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["Material"].ToString());
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["Remark"].ToString());
					excelTable.ROW++;
					this.setCellString(ref excelHelper, excelTable, this.dsData.Tables[0].Rows[i]["units"].ToString());
					excelTable.ROW++;
					excelTable.ROW = returnrow;
					// Fetches this group's readings; with no ORDER BY, they are written in
					// whatever order the database returns them.
					string sql = "SELECT DATA FROM DATA WHERE GID =" + this.dsData.Tables[0].Rows[i]["GID"].ToString();
					DataSet dataSet = DBAcess.DbHelperACE.Query(sql);
					// Exactly 120 slots are written. At j % 20 == 0 the writer moves one column
					// right and back to the first value row, so j = 0 lands in column 2, j = 20 in
					// column 3, and j = 100 in column 7. Readings past 120 are dropped, and
					// missing ones show "---.--".
					for (int j = 0; j < 120; j++)
					{
						if (j % 20 == 0)
						{
							excelTable.CELL++;
							excelTable.ROW = returnrow;
						}
						if (j < dataSet.Tables[0].Rows.Count)
						{
							this.setCellNumber(ref excelHelper, excelTable, Math.Round(Convert.ToDouble(dataSet.Tables[0].Rows[j]["DATA"]), 3));
						}
						else
						{
							this.setCellString(ref excelHelper, excelTable, "---.--");
						}
						excelTable.ROW++;
					}
					// The loop left ROW 20 rows below returnrow; six more rows leave a gap before
					// the next block.
					excelTable.ROW += 6;
					this.progressBarExcel.Value = i + 1;
				}
				// The file is named after the current hour, minute and second, so two exports
				// within the same second target the same path.
				string filePath = this.txtFolderPath.Text + "\\" + DateTime.Now.ToString("HH点mm分ss秒") + ".xlsx";
				// If the write fails, the controls are restored and no folder is opened.
				if (!excelHelper.WriteToExcel(filePath))
				{
					this.btnFind.Enabled = true;
					this.btnExport.Enabled = true;
					this.pnlProgress.Visible = false;
					return;
				}
				Process.Start("explorer.exe", Path.GetDirectoryName(filePath));
				this.btnFind.Enabled = true;
				this.btnExport.Enabled = true;
				this.pnlProgress.Visible = false;
			}
		}

		/// <summary>
		/// Writes a string cell at exceldata.ROW and exceldata.CELL. A new row is created only past
		/// LastRowNum, so rows already in the template keep their other cells.
		/// </summary>
		private void setCellString(ref Maticsoft.DBUtility.ExcelHelper myexecl, Maticsoft.DBUtility.ExcelHelper.excelTable exceldata, string str)
		{
			if (exceldata.ROW > myexecl.xssfsheet.LastRowNum)
			{
				myexecl.xssfsheet.CreateRow(exceldata.ROW);
			}
			myexecl.xssfsheet.GetRow(exceldata.ROW).CreateCell(exceldata.CELL).SetCellType(CellType.String);
			myexecl.xssfsheet.GetRow(exceldata.ROW).GetCell(exceldata.CELL).SetCellValue(str);
		}

		/// <summary>
		/// Same as setCellString, but the cell is stored as a number.
		/// </summary>
		private void setCellNumber(ref Maticsoft.DBUtility.ExcelHelper myexecl, Maticsoft.DBUtility.ExcelHelper.excelTable exceldata, double number)
		{
			if (exceldata.ROW > myexecl.xssfsheet.LastRowNum)
			{
				myexecl.xssfsheet.CreateRow(exceldata.ROW);
			}
			myexecl.xssfsheet.GetRow(exceldata.ROW).CreateCell(exceldata.CELL).SetCellType(CellType.Numeric);
			myexecl.xssfsheet.GetRow(exceldata.ROW).GetCell(exceldata.CELL).SetCellValue(number);
		}

		/// <summary>
		/// Reads GID from the row of the last entry in SelectedCells. With nothing selected,
		/// myHelper.GID keeps its old value, yet the form still closes with OK.
		/// </summary>
		private void btnLoad_Click(object sender, EventArgs e)
		{
			int count = this.dgvData.SelectedCells.Count;
			if (count > 0)
			{
				myHelper.GID = Convert.ToInt32(this.dgvData.Rows[this.dgvData.SelectedCells[count - 1].RowIndex].Cells["GID"].Value);
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Deletes the group in the first selected cell's row: its DATA rows first, then its GROUPS
		/// row, then the list is re-queried with the current FindSql. With no selection,
		/// SelectedCells[0] throws and nothing is deleted.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			int gid = 0;
			int rowIndex = 0;
			try
			{
				rowIndex = this.dgvData.SelectedCells[0].RowIndex;
			}
			catch (Exception)
			{
				return;
			}
			gid = Convert.ToInt32(this.dgvData.Rows[rowIndex].Cells["GID"].Value);
			string cmdText = "DELETE FROM DATA WHERE GID = " + gid.ToString();
			DBAcess.DbHelperACE.ExecuteSql(cmdText);
			cmdText = "DELETE FROM GROUPS WHERE GID = " + gid.ToString();
			DBAcess.DbHelperACE.ExecuteSql(cmdText);
			findData();
		}

		/// <summary>
		/// Aborts the export thread; the workbook is saved only at the end of WriteExcelAll, so
		/// nothing is written.
		/// </summary>
		private void btnBreak_Click(object sender, EventArgs e)
		{
			this.pnlProgress.Visible = false;
			this.thread.Abort();
			this.btnFind.Enabled = true;
			this.btnExport.Enabled = true;
		}

		/// <summary>
		/// The folder dialog opens at the typed folder if it exists, otherwise at the SaveFilePath
		/// setting. A non-empty choice is saved back to that setting and shown in the text box.
		/// </summary>
		private void btnSelectFolderPath_Click(object sender, EventArgs e)
		{
			string selectedPath;
			if (Directory.Exists(this.txtFolderPath.Text))
			{
				selectedPath = this.txtFolderPath.Text;
			}
			else
			{
				selectedPath = ReadConfigHelp.ReadConfig.GetAppConfig("SaveFilePath");
			}
			string folderPath = Maticsoft.DBUtility.ExcelHelper.saveFolderShow(selectedPath);
			if (folderPath != "")
			{
				ReadConfigHelp.ReadConfig.SetAppConfig("SaveFilePath", folderPath);
				this.txtFolderPath.Text = folderPath;
			}
		}

		/// <summary>
		/// pnlProgress is added to Controls first, which puts it in front of the docked grid
		/// whenever it is shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.dgvData = new DataGridView();
			this.btnLoad = new Button();
			this.btnDelete = new Button();
			this.panel1 = new Panel();
			this.statusStrip1 = new StatusStrip();
			this.toolStripStatusLabel1 = new ToolStripStatusLabel();
			this.lblCount = new ToolStripStatusLabel();
			this.gbxDate = new GroupBox();
            this.btnAll = new Button();
			this.label2 = new Label();
			this.dtpEnd = new DateTimePicker();
			this.btnSelectFolderPath = new Button();
			this.txtFolderPath = new TextBox();
			this.label3 = new Label();
			this.btnExport = new Button();
			this.btnFind = new Button();
			this.label1 = new Label();
			this.dtpBegin = new DateTimePicker();
			this.pnlProgress = new Panel();
			this.btnBreak = new Button();
			this.progressBarExcel = new ProgressBar();
			((ISupportInitialize)this.dgvData).BeginInit();
			this.panel1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.gbxDate.SuspendLayout();
			this.pnlProgress.SuspendLayout();
			this.SuspendLayout();
			this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvData.Dock = DockStyle.Fill;
			this.dgvData.Location = new Point(0, 120);
			this.dgvData.Name = "dgvData";
			this.dgvData.RowTemplate.Height = 23;
			this.dgvData.Size = new Size(598, 369);
			this.dgvData.TabIndex = 0;
			this.btnLoad.Location = new Point(170, 26);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new Size(75, 23);
			this.btnLoad.TabIndex = 1;
			this.btnLoad.Text = "Load";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
			this.btnDelete.Location = new Point(325, 26);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(75, 23);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.panel1.Controls.Add(this.statusStrip1);
			this.panel1.Controls.Add(this.btnDelete);
			this.panel1.Controls.Add(this.btnLoad);
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new Point(0, 489);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(598, 84);
			this.panel1.TabIndex = 3;
			this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1, this.lblCount });
			this.statusStrip1.Location = new Point(0, 62);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(598, 22);
			this.statusStrip1.TabIndex = 3;
			this.statusStrip1.Text = "statusStrip1";
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new Size(54, 17);
			this.toolStripStatusLabel1.Text = "Count：";
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new Size(15, 17);
			this.lblCount.Text = "0";
            this.gbxDate.Controls.Add(this.btnAll);
            this.gbxDate.Controls.Add(this.label2);
			this.gbxDate.Controls.Add(this.dtpEnd);
			this.gbxDate.Controls.Add(this.btnSelectFolderPath);
			this.gbxDate.Controls.Add(this.txtFolderPath);
			this.gbxDate.Controls.Add(this.label3);
			this.gbxDate.Controls.Add(this.btnExport);
			this.gbxDate.Controls.Add(this.btnFind);
			this.gbxDate.Controls.Add(this.label1);
			this.gbxDate.Controls.Add(this.dtpBegin);
			this.gbxDate.Dock = DockStyle.Top;
			this.gbxDate.Location = new Point(0, 0);
			this.gbxDate.Margin = new Padding(6);
			this.gbxDate.Name = "gbxDate";
			this.gbxDate.Padding = new Padding(6);
			this.gbxDate.Size = new Size(598, 120);
			this.gbxDate.TabIndex = 28;
			this.gbxDate.TabStop = false;
			this.gbxDate.Text = "Select";
            this.btnAll.Font = new Font("Microsoft YaHei UI", 9f);
            this.btnAll.Location = new Point(467, 18);
            this.btnAll.Margin = new Padding(6);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new Size(75, 23);
            this.btnAll.TabIndex = 43;
            this.btnAll.Text = "All";
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new EventHandler(this.btnAll_Click);
            this.label2.AutoSize = true;
			this.label2.Location = new Point(14, 50);
			this.label2.Margin = new Padding(6, 0, 6, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(61, 17);
			this.label2.TabIndex = 42;
			this.label2.Text = "End Date";
			this.dtpEnd.Location = new Point(101, 46);
			this.dtpEnd.Margin = new Padding(6);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.Size = new Size(354, 23);
			this.dtpEnd.TabIndex = 41;
			this.btnSelectFolderPath.FlatStyle = FlatStyle.Popup;
			this.btnSelectFolderPath.Font = new Font("Microsoft YaHei UI", 6f);
			this.btnSelectFolderPath.Location = new Point(431, 91);
			this.btnSelectFolderPath.Margin = new Padding(0);
			this.btnSelectFolderPath.Name = "btnSelectFolderPath";
			this.btnSelectFolderPath.Size = new Size(24, 17);
			this.btnSelectFolderPath.TabIndex = 40;
			this.btnSelectFolderPath.Text = ".....";
			this.btnSelectFolderPath.TextAlign = ContentAlignment.TopCenter;
			this.btnSelectFolderPath.UseVisualStyleBackColor = true;
			this.btnSelectFolderPath.Click += new EventHandler(this.btnSelectFolderPath_Click);
			this.txtFolderPath.Location = new Point(101, 85);
			this.txtFolderPath.Name = "txtFolderPath";
			this.txtFolderPath.Size = new Size(328, 23);
			this.txtFolderPath.TabIndex = 39;
			this.label3.AutoSize = true;
			this.label3.Location = new Point(14, 88);
			this.label3.Name = "label3";
			this.label3.Size = new Size(71, 17);
			this.label3.TabIndex = 38;
			this.label3.Text = "Select Path";
			this.btnExport.Enabled = false;
			this.btnExport.Font = new Font("Microsoft YaHei UI", 9f);
			this.btnExport.Location = new Point(467, 85);
			this.btnExport.Margin = new Padding(6);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new Size(75, 23);
			this.btnExport.TabIndex = 35;
			this.btnExport.Text = "Export";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new EventHandler(this.btnExport_Click);
			this.btnFind.Font = new Font("Microsoft YaHei UI", 9f);
			this.btnFind.Location = new Point(467, 46);
			this.btnFind.Margin = new Padding(6);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new Size(75, 23);
			this.btnFind.TabIndex = 34;
			this.btnFind.Text = "Search";
			this.btnFind.UseVisualStyleBackColor = true;
			this.btnFind.Click += new EventHandler(this.btnFind_Click);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(14, 22);
			this.label1.Margin = new Padding(6, 0, 6, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(66, 17);
			this.label1.TabIndex = 4;
			this.label1.Text = "Start Date";
			this.dtpBegin.Location = new Point(101, 18);
			this.dtpBegin.Margin = new Padding(6);
			this.dtpBegin.Name = "dtpBegin";
			this.dtpBegin.Size = new Size(354, 23);
			this.dtpBegin.TabIndex = 1;
			this.pnlProgress.Controls.Add(this.btnBreak);
			this.pnlProgress.Controls.Add(this.progressBarExcel);
			this.pnlProgress.Location = new Point(104, 184);
			this.pnlProgress.Margin = new Padding(6);
			this.pnlProgress.Name = "pnlProgress";
			this.pnlProgress.Size = new Size(413, 127);
			this.pnlProgress.TabIndex = 38;
			this.pnlProgress.Visible = false;
			this.btnBreak.Font = new Font("Microsoft YaHei UI", 9f);
			this.btnBreak.Location = new Point(173, 83);
			this.btnBreak.Margin = new Padding(6);
			this.btnBreak.Name = "btnBreak";
			this.btnBreak.Size = new Size(75, 23);
			this.btnBreak.TabIndex = 1;
			this.btnBreak.Text = "Cancel";
			this.btnBreak.UseVisualStyleBackColor = true;
			this.btnBreak.Click += new EventHandler(this.btnBreak_Click);
			this.progressBarExcel.Location = new Point(30, 27);
			this.progressBarExcel.Margin = new Padding(6);
			this.progressBarExcel.Name = "progressBarExcel";
			this.progressBarExcel.Size = new Size(363, 33);
			this.progressBarExcel.TabIndex = 0;
			this.AutoScaleDimensions = new SizeF(7f, 17f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(598, 573);
			this.Controls.Add(this.pnlProgress);
			this.Controls.Add(this.dgvData);
			this.Controls.Add(this.gbxDate);
			this.Controls.Add(this.panel1);
			this.Font = new Font("Microsoft YaHei UI", 9f);
			this.Margin = new Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLoad";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Measurement Database";
			this.Load += new EventHandler(this.frmLoad_Load);
			((ISupportInitialize)this.dgvData).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.gbxDate.ResumeLayout(false);
			this.gbxDate.PerformLayout();
			this.pnlProgress.ResumeLayout(false);
			this.ResumeLayout(false);
		}

    }
}
