/*
 * Lets the user pick one inventory update mode with two radio buttons and store it in the shared
 * stock setting. Each radio button is bound to UpdateMode on a private view model through a
 * Binding that converts between the enum and the Checked bool. Every change reported by that view
 * model sets a dirty flag that enables the save and revert buttons. Loading, saving and reverting
 * copy UpdateMode between the view model and the InventoryCommonSetting and then clear the flag;
 * saving also writes the whole StockSetting to the registry.
 */
using Core.Setting.Inventory;
using ExtLib.PropertyChanged;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    public partial class InventoryUpdateForm : Form
    {
        /// <summary>
        /// Holds the mode being edited; the setter reports a change on every assignment, whether or
        /// not the value differs.
        /// </summary>
        class InventoryCommonViewModel : AViewModelBase
        {
            private InventoryUpdate _updateMode;

            public InventoryUpdate UpdateMode
            {
                get { return _updateMode; }
                set
                {
                    _updateMode = value;
                    OnPropertyChanged("UpdateMode");
                }
            }
        }

        private StockSetting _setting;

        private InventoryCommonSetting _commonSetting;

        private bool _isInventoryCommonChanged = false;

        /// <summary>
        /// Dirty flag for the edited mode; each assignment also sets Enabled on both the save and
        /// revert buttons, so they are usable only while an edit is pending.
        /// </summary>
        private bool _IsInventoryCommonChanged
        {
            get { return _isInventoryCommonChanged; }
            set
            {
                _isInventoryCommonChanged = value;
                btnCsSave.Enabled = value;
                btnCsCancel.Enabled = value;
            }
        }

        private InventoryCommonViewModel _inventoryModel = new InventoryCommonViewModel();

        public InventoryUpdateForm(StockSetting setting)
        {
            _setting = setting;
            _commonSetting = _setting.InventoryCommonSetting;
            // InitializeComponent must run first, because the bindings attach to the radio buttons
            // it creates.
            InitializeComponent();
            InitializeInventoryCommonSettingForm();
        }

        private void InitializeInventoryCommonSettingForm()
        {
            // 綁定模型
            _inventoryModel.PropertyChanged += OnInventoryCommonModelChanged;
            this.AddRadioCheckedBinding(rbInventoryUpdateAuto, _inventoryModel, "UpdateMode", InventoryUpdate.Auto);
            this.AddRadioCheckedBinding(rbInventoryUpdateHalfAuto, _inventoryModel, "UpdateMode", InventoryUpdate.HalfAuto);
        }

        private void OnInventoryCommonModelChanged(object sender, PropertyChangedEventArgs e)
        {
            InventoryCommonModelChanged();
        }

        private void SwitchMonthForm_Load(object sender, EventArgs e)
        {
            LoadInventoryCommonSetting();
        }

        private void InventoryCommonModelChanged()
        {
            _IsInventoryCommonChanged = true;
        }

        private void ResetInventoryCommonModelChanged()
        {
            _IsInventoryCommonChanged = false;
        }

        private void LoadInventoryCommonSetting()
        {
            _inventoryModel.UpdateMode = _commonSetting.UpdateMode;
            // Assigning UpdateMode above reaches the change handler and marks the form dirty, so
            // the flag is cleared only after it; swapping these two lines would leave save and
            // revert enabled after a load.
            ResetInventoryCommonModelChanged();
        }

        private void WriteInventoryCommonSetting()
        {
            _commonSetting.UpdateMode = _inventoryModel.UpdateMode;
            // Only the in-memory setting changes here; the registry write happens in SaveSetting.
            ResetInventoryCommonModelChanged();
        }

        /// <summary>
        /// 新增單選的binding
        /// </summary>
        /// <typeparam name="T"></typeparam> 列舉值的型態
        /// <param name="radio"></param>單選的控制項
        /// <param name="dataSource"></param>要綁的view model
        /// <param name="dataMember"></param>binding的欄位
        /// <param name="trueValue"></param>此選項對應的值
        private void AddRadioCheckedBinding<T>(RadioButton radio, object dataSource, string dataMember, T trueValue)
        {
            // dataMember型態為InventoryUpdate列舉型態，碰到radiobutton會map不了
            // 透過轉換bool值給radiobutton使用
            // 改選radiobutton時，改view model的值；ui載入view model，也透過format，將列舉值轉換bool時進行正確的綁定
            // 讀寫參照此連結 https://stackoverflow.com/questions/8897426/how-do-i-bind-a-radio-button-group-to-an-enum-source
            Binding radioButtonBinding = new Binding("Checked", dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);

            // radioButton.Checked -> xxxModel.xxxProperty (當radioButton的checked改變時，例使用者點擊radiobutton)
            radioButtonBinding.Parse += (s, a) =>
            {
                // Example: clicking the half-auto button makes its Checked true, so the value
                // becomes InventoryUpdate.HalfAuto and the model's UpdateMode is set to it; the
                // model's change then runs Format on both bindings, which gives true only for the
                // half-auto button.
                if ((bool)a.Value == true)
                {
                    a.Value = trueValue;
                }
            };
            // xxxModel.xxxProperty -> radioButton.Checked (當xxxModel的property改變時)
            radioButtonBinding.Format += (s, a) => { a.Value = ((T)a.Value).Equals(trueValue); };
            radio.DataBindings.Add(radioButtonBinding);
        }

        private void btnCsSave_Click(object sender, EventArgs e)
        {
            WriteInventoryCommonSetting();
            SaveSetting();
        }

        private void btnCsCancel_Click(object sender, EventArgs e)
        {
            // Reverting reloads the stored mode into the view model, which updates the radios and
            // clears the dirty flag.
            LoadInventoryCommonSetting();
        }

        private void SaveSetting()
        {
            _setting.SaveRegistry();
        }

        /// <summary>
        /// Returns true when the caller may go on: either nothing is pending, or the user chose Yes
        /// and the mode was written and saved. Returns false when the user declines, and the edit
        /// stays pending.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (!_IsInventoryCommonChanged)
            {
                return true;
            }

            DialogResult result = MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                if (_IsInventoryCommonChanged)
                {
                    WriteInventoryCommonSetting();
                }
                SaveSetting();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
