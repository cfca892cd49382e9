/*
 * Lists recorded orders and opens a row's video. Query runs on load and from the query button,
 * using the trimmed box text as a substring filter, so an empty box lists every record. Each row
 * keeps its video path in Tag for the double-click handler.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SqliteHelper;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 记录回放: the recorded orders, narrowed by order number; double-clicking a row plays its video
    /// with the system's player.
    /// </summary>
    public class frmQueryDetails : Form
    {
        private TextBox textBox_barcode;
        private Button Btn_query;
        private ListView listView_records;

        public frmQueryDetails()
        {
            InitializeComponent();
        }

        private void Query(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate hold off redrawing while the list is cleared and refilled.
            listView_records.BeginUpdate();
            listView_records.Items.Clear();
            foreach (DataRow row in DataManagement.QueryRecords(textBox_barcode.Text.Trim()).Rows)
            {
                ListViewItem item = new ListViewItem(new[] { row["Barcode"].ToString(), row["RecordTime"].ToString(), row["Weight"].ToString(), row["Remark"].ToString() });
                item.Tag = row["VedioPath"].ToString();
                listView_records.Items.Add(item);
            }
            listView_records.EndUpdate();
        }

        private void listView_records_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click on empty space below the rows finds no item and does nothing.
            ListViewItem item = listView_records.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }
            try
            {
                // The path is opened with the program registered for its file type. A missing file
                // or a type with no registered program throws, and the error is shown instead.
                Process.Start((string)item.Tag);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBox_barcode = new TextBox();
            this.Btn_query = new Button();
            this.listView_records = new ListView();
            this.SuspendLayout();
            // 
            // textBox_barcode
            // 
            this.textBox_barcode.Location = new System.Drawing.Point(12, 14);
            this.textBox_barcode.Name = "textBox_barcode";
            this.textBox_barcode.Size = new System.Drawing.Size(240, 21);
            // 
            // Btn_query
            // 
            this.Btn_query.Location = new System.Drawing.Point(262, 10);
            this.Btn_query.Name = "Btn_query";
            this.Btn_query.Size = new System.Drawing.Size(80, 28);
            this.Btn_query.Text = "查询";
            this.Btn_query.Click += new EventHandler(this.Query);
            // 
            // listView_records
            // 
            this.listView_records.Columns.Add("单号", 180);
            this.listView_records.Columns.Add("时间", 150);
            this.listView_records.Columns.Add("重量", 70);
            this.listView_records.Columns.Add("备注", 160);
            this.listView_records.FullRowSelect = true;
            this.listView_records.Location = new System.Drawing.Point(12, 46);
            this.listView_records.MultiSelect = false;
            this.listView_records.Name = "listView_records";
            this.listView_records.Size = new System.Drawing.Size(580, 380);
            this.listView_records.View = View.Details;
            this.listView_records.MouseDoubleClick += new MouseEventHandler(this.listView_records_MouseDoubleClick);
            // 
            // frmQueryDetails
            // 
            this.AcceptButton = this.Btn_query;
            this.ClientSize = new System.Drawing.Size(604, 438);
            this.Controls.Add(this.textBox_barcode);
            this.Controls.Add(this.Btn_query);
            this.Controls.Add(this.listView_records);
            this.Name = "frmQueryDetails";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "记录回放";
            this.Load += new EventHandler(this.Query);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
