/*
 * Window that lists the wash-price entries held by a BaseSetting, with one ListView row per order
 * ID, named by that ID. Reload rebuilds the columns and rows from WashParamModels, then subscribes
 * to parameter changes (which add or remove a row) and price ticks (which update the market-price
 * cell). Closing unsubscribes and only hides the window, so it can be reopened. Event callbacks
 * move to the UI thread through BeginInvoke and share _formLock with the load, reload and sort
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Core.Setting;
using Logger;
using Core.BaseBroker;

namespace Core.Setting
{
    public class WashStateForm : Form
    {
        /// <summary>
        /// Each column key doubles as the column's header text and its lookup name.
        /// </summary>
        private const string COLUMNS_KEY_ORDERID = "OrderId";
        private const string COLUMNS_KEY_SYMBOL = "主圖代號";
        private const string COLUMNS_KEY_PTYPE = "委託單別";
        private const string COLUMNS_KEY_BS = "委買委賣";
        private const string COLUMNS_KEY_QTY = "委託數量";
        private const string COLUMNS_KEY_RANGE = "洗價範圍";
        private const string COLUMNS_KEY_WASHPRICE = "觸發方式";
        private const string COLUMNS_KEY_MARKETPRICE = "目前市價";

        private BaseSetting _setring;
        private ListViewColumnSorter _listViewSorter;
        private System.ComponentModel.IContainer components = null;
        private ListView WashState_ListView;
        private object _formLock = new object();

        public WashStateForm(BaseSetting setting, string Title)
        {
            InitializeComponent();

            this._setring = setting;
            // Creating the control and its handle here lets Reload and the event callbacks call
            // BeginInvoke even before the window is first shown.
            this.CreateControl();
            this.CreateGraphics();
            this._listViewSorter = new ListViewColumnSorter();
            this.Text = Title;
        }

        public void Reload()
        {
            // Runs the rebuild on the UI thread; the rows are cleared and refilled from the
            // current WashParamModels snapshot.
            this.BeginInvoke(new Action(() =>
            {
                lock (_formLock)
                {
                    RebuildDataSurface();

                    //洗價狀態
                    foreach (KeyValuePair<int, WashParamViewModel> keyValue in _setring.WashParamModels)
                    {
                        WashState_ListView.Items.Add(GenerateListViewItem(keyValue.Key, keyValue.Value));
                    }

                    _setring.OnWashParamChanged += OnWashParamChanged;
                    _setring.OnWashPriceRecieve += OnTick;
                }
            }));
        }

        void OnTick(int orderID, double price)
        {
            this.BeginInvoke(new Action<int, double>((id, p) =>
            {
                try
                {
                    lock (_formLock)
                    {
                        // The row is found by its Name (the order ID) and the cell by the Name set
                        // in GenerateListViewItem. A tick for an order with no row throws inside
                        // the try and is ignored.
                        WashState_ListView.Items[orderID.ToString()].SubItems[COLUMNS_KEY_MARKETPRICE].Text = price.ToString();
                    }
                }
                catch (Exception ex) { }
            }), new object[] { orderID, price });
        }


        private void RebuildDataSurface()
        {
            // Clearing the columns first lets this run again on every reload without duplicating
            // headers.
            WashState_ListView.Columns.Clear();

            WashState_ListView.View = View.Details;
            WashState_ListView.GridLines = false;
            WashState_ListView.LabelEdit = false;
            WashState_ListView.FullRowSelect = true;

            #region 檢查行為

            // This column order must match the order in which GenerateListViewItem adds sub-items,
            // because cells fill the columns by position.
            WashState_ListView.Columns.Add(COLUMNS_KEY_ORDERID, COLUMNS_KEY_ORDERID);
            WashState_ListView.Columns.Add(COLUMNS_KEY_SYMBOL, COLUMNS_KEY_SYMBOL);
            WashState_ListView.Columns.Add(COLUMNS_KEY_PTYPE, COLUMNS_KEY_PTYPE);
            WashState_ListView.Columns.Add(COLUMNS_KEY_BS, COLUMNS_KEY_BS);
            WashState_ListView.Columns.Add(COLUMNS_KEY_QTY, COLUMNS_KEY_QTY);
            WashState_ListView.Columns.Add(COLUMNS_KEY_MARKETPRICE, COLUMNS_KEY_MARKETPRICE);
            WashState_ListView.Columns.Add(COLUMNS_KEY_WASHPRICE, COLUMNS_KEY_WASHPRICE);
            WashState_ListView.Columns.Add(COLUMNS_KEY_RANGE, COLUMNS_KEY_RANGE);
            #endregion

            ResetWashlistViewColumnSize();
            // Items are cleared after the columns, leaving an empty table ready for the caller to
            // refill.
            WashState_ListView.Items.Clear();
        }

        void OnWashParamChanged(bool add, int orderID, WashParamViewModel data)
        {
            this.BeginInvoke(new Action<bool, int, WashParamViewModel>((isAdd, id, param) =>
            {
                lock (_formLock)
                {
                    // An add appends a new row; any other change removes the row whose Name
                    // matches the order ID.
                    if (isAdd)
                    {
                        WashState_ListView.Items.Add(GenerateListViewItem(id, param));
                        return;
                    }

                    WashState_ListView.Items[id.ToString()].Remove();
                }
            }), new object[] { add, orderID, data });
        }

        private ListViewItem GenerateListViewItem(int orderID, WashParamViewModel data)
        {
            // Rejects a key that differs from the model's own OrderID, because the row Name must
            // match the ID that later lookups use.
            if (orderID != data.OrderID)
            {
                throw new Exception(string.Format("帶入資料不符規定，orderID:{0}不等於data的OrderID{1}", orderID.ToString(), data.OrderID.ToString()));
            }

            // The item text fills column 0 (the order ID), and each sub-item added after it fills
            // the next column.
            var dataField = new ListViewItem(orderID.ToString()) //依表格有多少Column_key加入相對應的值
            {
                Name = orderID.ToString(),
                SubItems =                                     // 這個數字 要 對應到不同Column 的值
                {
                    data.Symbol.ToString()
                }
            };
            dataField.SubItems.Add(data.pType.ToString());
            dataField.SubItems.Add(data.buySell == BuySell.Buy ? "買" : "賣");
            dataField.SubItems.Add(data.Qty.ToString());
            // Only the market-price cell is named, so OnTick can find it; it shows a waiting
            // placeholder until the first tick arrives.
            dataField.SubItems.Add("等待報價").Name = COLUMNS_KEY_MARKETPRICE;
            dataField.SubItems.Add(data.WashPriceDisplay.ToString());
            // WashRange is shown as a percentage, so 0.5 becomes "50%", and 0 is shown as not
            // checked.
            dataField.SubItems.Add((data.WashRange == 0) ? "不檢查" : ((data.WashRange * 100).ToString() + "%"));

            return dataField;
        }

        private void WashStateForm_Resize(object sender, EventArgs e)
        {
            try
            {
                ResetWashlistViewColumnSize();
            }
            catch
            { }
        }

        private void ResetWashlistViewColumnSize()
        {
            // The stars are percentages of the list width and sum to 100. For example, a 760-pixel
            // list gives the order ID column 76 and the symbol column 106.
            WashState_ListView.Columns[COLUMNS_KEY_ORDERID].Width = GetWidthByStar(WashState_ListView.Width, 10); //10星
            WashState_ListView.Columns[COLUMNS_KEY_SYMBOL].Width = GetWidthByStar(WashState_ListView.Width, 14); //14星
            WashState_ListView.Columns[COLUMNS_KEY_PTYPE].Width = GetWidthByStar(WashState_ListView.Width, 14); //14星
            WashState_ListView.Columns[COLUMNS_KEY_BS].Width = GetWidthByStar(WashState_ListView.Width, 10); //10星
            WashState_ListView.Columns[COLUMNS_KEY_QTY].Width = GetWidthByStar(WashState_ListView.Width, 10); //10星
            WashState_ListView.Columns[COLUMNS_KEY_MARKETPRICE].Width = GetWidthByStar(WashState_ListView.Width, 14); //14星
            WashState_ListView.Columns[COLUMNS_KEY_WASHPRICE].Width = GetWidthByStar(WashState_ListView.Width, 14); //14星
            WashState_ListView.Columns[COLUMNS_KEY_RANGE].Width = GetWidthByStar(WashState_ListView.Width, 14); //14星
        }

        private int GetWidthByStar(int src, int star)
        {
            // The cast truncates, so the columns can fall a few pixels short of the full width.
            return (int)(((double)src / 100) * star);
        }


        private void WashListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                lock (_formLock)
                {

                    // Set the ListViewItemSorter property to a new ListViewItemComparer
                    // object.
                    this.WashState_ListView.ListViewItemSorter = _listViewSorter;

                    // Determine if clicked column is already the column that is being sorted
                    if (e.Column == _listViewSorter.SortColumn)
                    {
                        // Reverse the current sort direction for this column
                        if (_listViewSorter.Order == SortOrder.Ascending)
                        {
                            _listViewSorter.Order = SortOrder.Descending;
                        }
                        else
                        {
                            _listViewSorter.Order = SortOrder.Ascending;
                        }
                    }
                    else
                    {
                        // Set the column number that is to be sorted; default to ascending.
                        _listViewSorter.SortColumn = e.Column;
                        _listViewSorter.Order = SortOrder.Ascending;
                    }

                    // Perform the sort with these new sort options.
                    this.WashState_ListView.Sort();
                    // The sorter is detached after the sort, so rows added later are not re-sorted
                    // automatically.
                    this.WashState_ListView.ListViewItemSorter = null;
                }
            }
            catch { }
        }

        private void WashStateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _setring.OnWashParamChanged -= OnWashParamChanged;
            _setring.OnWashPriceRecieve -= OnTick;

            // Cancelling the close keeps the form object alive for reuse; the window is only
            // hidden.
            e.Cancel = true;
            this.Visible = false;
        }

        private void WashStateForm_Load(object sender, EventArgs e)
        {
            lock (_formLock)
            {
                // On first load the table gets its columns but no rows; rows arrive through
                // Reload.
                RebuildDataSurface();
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

        /// <summary>
        /// The list is anchored on all four sides, so it resizes with the window and triggers the
        /// column-width handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.WashState_ListView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // WashState_ListView
            // 
            this.WashState_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.WashState_ListView.Location = new System.Drawing.Point(12, 12);
            this.WashState_ListView.Name = "WashState_ListView";
            this.WashState_ListView.Size = new System.Drawing.Size(760, 387);
            this.WashState_ListView.TabIndex = 0;
            this.WashState_ListView.UseCompatibleStateImageBehavior = false;
            this.WashState_ListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.WashListView_ColumnClick);
            this.WashState_ListView.Resize += new System.EventHandler(this.WashStateForm_Resize);
            // 
            // WashStateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 411);
            this.Controls.Add(this.WashState_ListView);
            this.MinimumSize = new System.Drawing.Size(800, 450);
            this.Name = "WashStateForm";
            this.Text = "洗價狀態視窗";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WashStateForm_FormClosing);
            this.Load += new System.EventHandler(this.WashStateForm_Load);
            this.Resize += new System.EventHandler(this.WashStateForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
