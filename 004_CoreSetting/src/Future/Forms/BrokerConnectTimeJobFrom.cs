/*
 * Lets the user edit a table of times and the job to run at each one. The grid is filled from a
 * BrokerConnectTimeJobs when one is given, and cell validation normalizes times and flags
 * duplicates as the user edits. OK rebuilds a fresh BrokerConnectTimeJobs from the rows, raises
 * OnOK and closes with DialogResult.OK.
 */
using Core.Setting.BrokerConnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public partial class BrokerConnectTimeJobFrom : Form
    {
        public BrokerConnectTimeJobFrom()
        {
            InitializeComponent();
            // The combo column's items must be added before any rows are loaded, so that loaded
            // job strings match an existing item.
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
        }


        public BrokerConnectTimeJobFrom(string jobs)
        {
            InitializeComponent();
            var jjs = new BrokerConnectTimeJobs(jobs);
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
            loadData(jjs);
        }

        public BrokerConnectTimeJobFrom(BrokerConnectTimeJobs tjs)
        {
            InitializeComponent();
            colJob.Items.AddRange(BrokerConnectTimeJobs.JobString);
            loadData(tjs);
        }

        void loadData(BrokerConnectTimeJobs tjs)
        {
            dgvTimeJob.Rows.Clear();
            foreach (var t in tjs)
            {
                var r = new DataGridViewRow();
                // Keys are read as hour*100 + minute, so a key of 530 is shown as "05:30". The
                // value is cast to an int to index JobString.
                r.CreateCells(dgvTimeJob, string.Format("{0:00}:{1:00}", t.Key / 100, t.Key % 100), BrokerConnectTimeJobs.JobString[(int)t.Value]);
                dgvTimeJob.Rows.Add(r);
            }
        }
        public delegate void OK(BrokerConnectTimeJobs timejobs);
        public event OK OnOK;
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits any cell still being edited, so its value is read below.
            dgvTimeJob.EndEdit();

            var jobs = new BrokerConnectTimeJobs();
            foreach (DataGridViewRow row in dgvTimeJob.Rows)
            {
                if (row.IsNewRow)
                    continue;

                var time = row.Cells[colTime.Index].Value;
                var job = row.Cells[colJob.Index].Value;

                if (job == null)
                {
                    MessageBox.Show("請選擇作業內容");
                    return;
                }

                // Stops at the first row that is missing a time or that Add rejects. In that case
                // OnOK is not raised and the dialog stays open.
                if (time == null || !jobs.Add((string)time, (string)job))
                {
                    MessageBox.Show("請輸入正確的時間格式\nex. 05:00 (24小時制)");
                    return;
                }
            }
            if (OnOK != null)
            {
                OnOK(jobs);
            }
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        //檢查及改格式
        private void dgvTimeJob_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            var r = dgvTimeJob.Rows[e.RowIndex];

            if (r.IsNewRow)
                return;

            var jobCell = r.Cells[colJob.Index];
            if (jobCell.Value == null)
            {
                // An empty job defaults to the first combo item.
                jobCell.Value = colJob.Items[0];
            }


            var timeCell = r.Cells[colTime.Index];
            //格式調整
            int iTime = 0;
            // The colon is removed before parsing, so "05:30" and "530" both parse to 530.
            if (timeCell.Value == null || !int.TryParse(timeCell.Value.ToString().Replace(":", ""), out iTime))
            {
                timeCell.ErrorText = "時間格式錯誤";
                return;
            }
            timeCell.ErrorText = null;
            // Rewrites the time without padding the hour, so 530 becomes "5:30".
            timeCell.Value = string.Format("{0}:{1:00}", iTime / 100, iTime % 100);

            if (e.ColumnIndex == colTime.Index)
            {
                //重複檢查
                foreach (DataGridViewRow r2 in dgvTimeJob.Rows)
                {
                    // The new row is the last row in the grid, so reaching it ends the scan.
                    if (r2.IsNewRow)
                        return;

                    if (r2.Index != e.RowIndex)
                    {
                        var timeCell2 = r2.Cells[colTime.Index];
                        var time = timeCell2.Value;
                        int iTime2;
                        if (int.TryParse(time?.ToString().Replace(":", ""), out iTime2) && iTime2 == iTime)
                        {
                            // Marks both matching cells. This only sets error text and never
                            // clears it.
                            timeCell2.ErrorText = timeCell.ErrorText = "時間不可重複";
                        }
                    }

                }
            }
        }
    }
}
