/*
 * Shows a dialog for editing a schedule of broker connection jobs, where each grid row pairs a
 * time with a job chosen from BrokerConnectTimeJobs.JobString. A schedule can be loaded from a
 * string or a BrokerConnectTimeJobs object. Cells are normalized and checked as the user edits
 * them. OK rebuilds a fresh collection from the rows, raises OnOK with it, and closes the dialog.
 */
using Core.Setting.BrokerConnect;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    public class BrokerConnectTimeJobFrom : Form
    {
        public delegate void OK(BrokerConnectTimeJobs timejobs);
        public event OK OnOK;

        IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private DataGridView dgvTimeJob;
        private DataGridViewTextBoxColumn colTime;
        private DataGridViewComboBoxColumn colJob;

        public BrokerConnectTimeJobFrom() : base()
        {
            InitializeComponent();
            // The combo items must be added after InitializeComponent, because colJob is created
            // there.
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
        }

        public BrokerConnectTimeJobFrom(string jobs) : base()
        {
            InitializeComponent();
            BrokerConnectTimeJobs tjs = new BrokerConnectTimeJobs(jobs);
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
            this.loadData(tjs);
        }

        public BrokerConnectTimeJobFrom(BrokerConnectTimeJobs tjs) : base()
        {
            InitializeComponent();
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
            this.loadData(tjs);
        }

        /// <summary>
        /// Keys are stored as HHMM integers, so the key 530 is shown as "05:30". Each value is cast
        /// to an index into JobString.
        /// </summary>
        private void loadData(BrokerConnectTimeJobs tjs)
        {
            dgvTimeJob.Rows.Clear();
            foreach (var i in tjs)
            {
                DataGridViewRow r = new DataGridViewRow();
                r.CreateCells(dgvTimeJob, string.Format("{0:00}:{1:00}", i.Key / 100, i.Key % 100), BrokerConnectTimeJobs.JobString[(int)i.Value]);
                dgvTimeJob.Rows.Add(r);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits any cell still being edited, so its value is included when the rows are
            // read.
            dgvTimeJob.EndEdit();
            BrokerConnectTimeJobs tjs = new BrokerConnectTimeJobs();

            foreach (DataGridViewRow r in dgvTimeJob.Rows)
            {
                // The blank row used for adding entries is skipped.
                if (!r.IsNewRow)
                {
                    object t = r.Cells[colTime.Index].Value, j = r.Cells[colJob.Index].Value;
                    if (j == null)
                    {
                        MessageBox.Show("請選擇作業內容");
                        return;
                    }
                    // A row is rejected when its time is missing or when tjs.Add returns false.
                    // The dialog then stays open and OnOK is not raised.
                    if (t == null || !tjs.Add((string)t, (string)j))
                    {
                        MessageBox.Show("請輸入正確的時間格式\nex. 05:00 (24小時制)");
                        return;
                    }
                }
            }
            OnOK?.Invoke(tjs);
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void dgvTimeJob_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow r = dgvTimeJob.Rows[e.RowIndex];
            if (r.IsNewRow) return;
            // A row without a job is given the first combo item.
            DataGridViewCell cell = r.Cells[1];
            
            if(cell.Value == null) cell.Value = colJob.Items[0];

            cell = r.Cells[0];
            int t = 0;
            // Colons are removed before parsing, so "05:30", "0530" and "530" all give 530, which
            // is stored as "5:30". Text that cannot be parsed keeps its value and gets an error
            // mark.
            if (cell.Value == null || !int.TryParse(cell.Value.ToString().Replace(":", ""), out t))
            {
                cell.ErrorText = "時間格式錯誤";
                return;
            }
            cell.ErrorText = null;
            cell.Value = string.Format("{0}:{1:00}", t / 100, t % 100);

            // Duplicates are checked only after the time cell is edited, and both matching cells
            // are marked. The loop stops at the new row.
            if (e.ColumnIndex == 0)
            {
                foreach (DataGridViewRow r2 in dgvTimeJob.Rows)
                {
                    if (r2.IsNewRow) return;
                    if (r2.Index != e.RowIndex)
                    {
                        DataGridViewCell cel = r2.Cells[0];
                        int t2 = 0;
                        if (int.TryParse(cel.Value?.ToString().Replace(":",""), out t2) && t2 == t)
                        {
                            cel.ErrorText = cell.ErrorText = "時間不可重複";
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.dgvTimeJob = new DataGridView();
            this.colTime = new DataGridViewTextBoxColumn();
            this.colJob = new DataGridViewComboBoxColumn();
            ((ISupportInitialize)(this.dgvTimeJob)).BeginInit();
            this.SuspendLayout();

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(79, 38);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(112, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(79, 38);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += btnOK_Click;

            this.dgvTimeJob.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvTimeJob.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTimeJob.Columns.AddRange(new DataGridViewColumn[] { this.colTime, this.colJob });
            this.dgvTimeJob.Location = new Point(7, 12);
            this.dgvTimeJob.Name = "dgvTimeJob";
            this.dgvTimeJob.RowTemplate.Height = 24;
            this.dgvTimeJob.Size = new Size(269, 138);
            this.dgvTimeJob.TabIndex = 2;
            this.dgvTimeJob.CellValidated += dgvTimeJob_CellValidated;
            // 
            // colTime
            // 
            this.colTime.HeaderText = "時間";
            this.colTime.Name = "colTime";
            // 
            // colJob
            // 
            this.colJob.HeaderText = "作業";
            this.colJob.Name = "colJob";
            this.colJob.Resizable = DataGridViewTriState.True;
            this.colJob.SortMode = DataGridViewColumnSortMode.Automatic;
            this.colJob.Width = 120;

            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(283, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvTimeJob);
            this.Name = "BrokerConnectTimeJobFrom";
            this.Text = "Broker定時作業";
            this.TopMost = true;
            ((ISupportInitialize)(this.dgvTimeJob)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
