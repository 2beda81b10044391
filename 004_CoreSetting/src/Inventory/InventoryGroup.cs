/*
 * Tracks open positions as InventoryState objects in a list sorted by an account/symbol/kind key,
 * and raises one collection-changed event that carries added and removed items. Each
 * InventoryState works out its display texts and roll-over status from its signed quantity, its
 * delivery month, and the SwitchInventory and SwitchMonth schedules it looks up in the BaseSetting
 * passed to its constructor. A roll runs through ProcessState: BeginSwitchInventory books the old
 * lots for closing, BeginNewInventory moves to the new-entry phase, and EndSwitchInventory resets.
 * NeedAutoSwitch decides from the time of day, State and ProcessState whether a roll should start
 * or continue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Core.BaseBroker;
using Core.Setting.Future.SwitchInventory;
using Core.Setting.Future.SwitchMonth;
using ExtLib.Enum;
using ExtLib.PropertyChanged;
using PropertyChanged = ExtLib.PropertyChanged;

namespace Core.Setting.Inventory
{
    
    public class InventoryGroup
    {
        /// <summary>
        /// Handlers get arrays of added and removed states; each call here fills one of the two and
        /// passes the other empty, and ChangeInventoryKey raises it twice, removal first, then
        /// addition.
        /// </summary>
        public delegate void InventoryCollectionChanged(InventoryState[] adds, InventoryState[] removes);

        public event InventoryCollectionChanged OnInventoryCollectionChanged;

        /// <summary>
        /// Wraps the sorted list's Values in a new read-only collection on each access, in key
        /// order; later changes to the list show through the wrapper.
        /// </summary>
        public ReadOnlyCollection<InventoryState> InventoryList
            => new ReadOnlyCollection<InventoryState>(_inventoryList.Values);


        public InventoryGroup()
        {
            
        }

        /// <summary>
        /// Returns the state's index in key order; when the key already exists, the stored state is
        /// kept, the new one is not added and no event is raised.
        /// </summary>
        internal int AddInventory(InventoryState state)
        {
            string key = state.Key;
            
            int idx = _inventoryList.IndexOfKey(key);
            if (idx >= 0)
                return idx;

            _inventoryList.Add(key, state);
            
            OnInventoryCollectionChanged?.Invoke(new []{state},new InventoryState[0]);

            //將期貨部位加入月份群組
            if (state.Symbol.Cate == CommodityCategory.Future)
            {
                var key2 = state.FutureKey;
                if (!_futureInventoryList.TryGetValue(key2, out var monthGroup))
                {
                    monthGroup = new FutureInventoryMonthGroup();
                    if (!monthGroup.TryGetValue(state.Symbol.YYYYMM, out var _))
                    {
                        monthGroup.Add(state.Symbol.YYYYMM, state);
                    }
                }

            }

            // The index is read after insertion because the new key's sorted position is only
            // known once it is in the list.
            return _inventoryList.IndexOfKey(key);
        }

        /// <summary>
        /// Looks the state up by its current Key, so a state whose account, symbol or kind changed
        /// outside ChangeInventoryKey is not found and nothing happens.
        /// </summary>
        internal void RemoveInventory(InventoryState state)
        {
            string key = state.Key;

            if (_inventoryList.TryGetValue(key, out var state1))
            {
                _inventoryList.Remove(key);
                OnInventoryCollectionChanged?.Invoke(new InventoryState[0], new[] {state1});
            }
            
        }


        /// <summary>
        /// The old key must be read before Account, Symbol or Kind change: the entry is removed
        /// under it, updated, then added under the new key, and setting Symbol also reloads the
        /// switch schedules. When the state is not stored nothing changes and the index of its key,
        /// -1, is returned; Add throws if another state already holds the new key.
        /// </summary>
        internal int ChangeInventoryKey(InventoryState state, AccRec accrec, Symbol symbol,
            InventoryKind kind)
        {
            string key = state.Key;
            if (_inventoryList.TryGetValue(key, out var state1))
            {
                _inventoryList.Remove(key);
                OnInventoryCollectionChanged?.Invoke(new InventoryState[0], new []{state1});

                state1.Account = accrec;
                state1.Symbol = symbol;
                state1.Kind = kind;

                key = state1.Key;
                _inventoryList.Add(key, state1);
                OnInventoryCollectionChanged?.Invoke(new[] {state1}, new InventoryState[0]);
            }

            return _inventoryList.IndexOfKey(key);
        }

        /// <summary>
        /// Builds the key in the same format as InventoryState.Key and returns null when no state
        /// matches.
        /// </summary>
        internal InventoryState GetInventoryState(string account, string symbol, InventoryKind kind)
        {
            
            string key = InventoryState.MakeInventoryKey(account,symbol,kind);
            InventoryState state = null;
            _inventoryList.TryGetValue(key, out state);
            return state;
        }

        private SortedList<string, InventoryState> _inventoryList = new SortedList<string, InventoryState>();

        private SortedList<string, FutureInventoryMonthGroup> _futureInventoryList =
            new SortedList<string, FutureInventoryMonthGroup>();

        /// <summary>
        /// Returns null when nothing is stored under the account/root key.
        /// </summary>
        internal FutureInventoryMonthGroup GetFutureInventory(string account, string symbolRoot)
        {

            string key = InventoryState.MakeFutureIntventoryKey(account, symbolRoot);
            FutureInventoryMonthGroup state = null;
            _futureInventoryList.TryGetValue(key, out state);
            return state;
        }

        /// <summary>
        /// Drops states whose Quantity and BookingQuantity are both zero; because Quantity is in
        /// thousands for TwStk symbols, a stock position under 1000 counts as zero. Matches are
        /// copied to an array before removal, since removing from the sorted list during
        /// enumeration would throw. The event is raised even when the removal array is empty.
        /// </summary>
        internal void ClearQty0()
        {
            var kvps = _inventoryList.Where(o => o.Value.Quantity == 0 && o.Value.BookingQuantity == 0).ToArray();

            foreach (var kvp in kvps)
            {
                _inventoryList.Remove(kvp.Key);
            }
            
            OnInventoryCollectionChanged?.Invoke(new InventoryState[0], kvps.Select(o=>o.Value).ToArray());
        }

        /// <summary>
        /// Raises a single event that lists every removed state.
        /// </summary>
        internal void Clear()
        {
            var remvs = _inventoryList.Select(o => o.Value).ToArray();
            _inventoryList.Clear();
            OnInventoryCollectionChanged?.Invoke(new InventoryState[0], remvs);
        }
    }

    /// <summary>
    /// Sorted list of positions keyed by the integer delivery month, YYYYMM.
    /// </summary>
    public class FutureInventoryMonthGroup:SortedList<int,InventoryState>
    {
        
    }
    //未平倉物件 : 通常是Stock / Future 或是 其他需要繼續下單的物件才會有需要

    public class InventoryState : System.ComponentModel.INotifyPropertyChanged
    {
        private BaseSetting _setting;
        private AccRec _account;

        /// <summary>
        /// Key is "AccKey/SymbolCode/kind number", the same format MakeInventoryKey builds for
        /// GetInventoryState lookups; Account and Symbol must be set before it is read.
        /// </summary>
        [PropertyChanged.ChangeDependOnAttribute("Account")]
        [PropertyChanged.ChangeDependOnAttribute("Symbol")]
        [PropertyChanged.ChangeDependOnAttribute("Kind")]
        public string Key => MakeInventoryKey(Account.AccKey, Symbol.SymbolCode, Kind);
        [PropertyChanged.ChangeDependOnAttribute("Account")]
        [PropertyChanged.ChangeDependOnAttribute("Symbol")]
        public string FutureKey => MakeFutureIntventoryKey(Account.AccKey, Symbol.SymbolCode);
        
        public AccRec Account
        {
            get => _account;
            internal set
            {
                _account = value;
                OnPropertyChangedExt(nameof(Account));
            }
        }
        private Symbol _symbol;

        /// <summary>
        /// Setting Symbol reloads SwitchInventory and SwitchMonth, so the schedules follow the
        /// current symbol; ReloadSwitchMod reads Account and both settings lists, which the
        /// constructor assigns first.
        /// </summary>
        public Symbol Symbol
        {
            get => _symbol;
            internal set
            {
                _symbol = value; 
                OnPropertyChangedExt(nameof(Symbol));
                ReloadSwitchMod();
            }
        }

        [PropertyChanged.ChangeDependOnAttribute("Symbol")]
        public string SymbolCode => Symbol.SymbolCode;

        
        private InventoryKind _kind;

        [PropertyChanged.ChangeDependOnAttribute("Kind")]
        public string KindText => Kind.GetEnumDescription();
        public InventoryKind Kind
        {
            get => _kind;
            internal set
            {
                _kind = value;
                OnPropertyChangedExt(nameof(Kind));
            }
        }

        [PropertyChanged.ChangeDependOnAttribute(nameof(RealQuantity))]
        public OrderSide Side
        {
            // The sign of RealQuantity gives the side; the absolute size is in Quantity.
            get
            {
                // Positive quantity gives Buy, negative gives Sell, zero gives Unknow.
                if (RealQuantity > 0)
                    return OrderSide.Buy;
                else if (RealQuantity < 0)
                    return OrderSide.Sell;
                return OrderSide.Unknow;
            }
        }

        [PropertyChanged.ChangeDependOnAttribute(nameof(Side))]
        public string SideText => Side == OrderSide.Buy ? "B" : Side == OrderSide.Sell ? "S" : "";

        private int _realQuantity;

        public int RealQuantity
        {
            get => _realQuantity;
            private set
            {
                _realQuantity = value;
                OnPropertyChangedExt(nameof(RealQuantity));
            }
        }

        [PropertyChanged.ChangeDependOnAttribute(nameof(RealQuantity))]
        public int Quantity
        {
            // Returns the absolute size, and TwStk amounts are divided by 1000 with integer
            // division, so -2500 gives 2. The setter writes RealQuantity directly, so a value set
            // here is not multiplied back by 1000 and keeps its sign.
            get {
        
                    int qty = System.Math.Abs(_realQuantity);
                    if (Symbol.Market == MarketType.TwStk)
                    {   
                        qty /= 1000;
                    }

                    return qty;
                }
            set => RealQuantity = value;
        }

        /// <summary>
        /// Old lots still to be closed during a roll: BeginSwitchInventory sets it to
        /// -RealQuantity, and AddQuantity with switching moves it back toward zero.
        /// </summary>
        public int BookingQuantity
        {
            get => _bookingQuantity;
            private set
            {
                _bookingQuantity = value;
                OnPropertyChangedExt(nameof(BookingQuantity));
            }
        }

        /// <summary>
        /// New-month lots still to be opened; only BeginSwitchInventory in OneExitOntEntery mode
        /// sets it, AlreadySwitchNew reduces it and BeginNewInventory clears it.
        /// </summary>
        public int NewQuantity
        {
            get => _newQuantity;
            private set
            {
                _newQuantity = value;
                OnPropertyChangedExt(nameof(NewQuantity));
            }
        }

        private int _bookingQuantity;
        private int _newQuantity;
        private SwitchInventoryGroup _switchInventoryGroup;
        private SwitchMonthGroupList _switchMonthGroupList;

        public SwitchInventory SwitchInventory
        {
            get => _switchInventory;
            private set
            {
                
                _switchInventory = value;
                OnPropertyChangedExt(nameof(SwitchInventory));
            }
        }

        public SwitchMonth SwitchMonth
        {
            get => _switchMonth;
            private set
            {
                _switchMonth = value;
                OnPropertyChangedExt(nameof(SwitchMonth));
            }
        }

        [PropertyChanged.ChangeDependOnAttribute("SwitchInventory")]
        public string MonthModel => _switchInventory?.MonthMode ?? "";

        private SwitchInventory _switchInventory;
        private SwitchMonth _switchMonth;
        private EInventoryStatus _status;


        [PropertyChanged.ChangeDependOnAttribute(nameof(Quantity))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchMonth))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(MonthModel))]
        public EInventoryStatus State {
            // Recomputes the status on every read and stores it in _status, which CanSwitchDate
            // reads, so CanSwitchDate is only current after State has been read.
            get
            {
           
                _status = CheckInventoryStatus();
                return _status;
            }
        }

        private EProcessState _process;

        public EProcessState ProcessState
        {
            get => _process;
            private set
            {
                _process = value;
                OnPropertyChangedExt(nameof(ProcessState));
            } 
        }
        
        [PropertyChanged.ChangeDependOnAttribute(nameof(State))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(ProcessState))]
        public string StateText => ProcessState == EProcessState.None? State.GetEnumDescription() : ProcessState.GetEnumDescription();


        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchInventory))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(State))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(ProcessState))]
        public string Message
        {
            get
            {
                // Text is shown only when no roll is running and the position is not flat:
                // ThisDayExit mode gives the close-now text, otherwise a switchable date gives the
                // roll text naming the new month.
                if (ProcessState == EProcessState.None)
                {
                    
                    if (RealQuantity != 0)
                    {
                        if (_switchInventory?.SwitchMode == SiSwitchMode.ThisDayExit)
                            return "立即平倉";
                        else if (CanSwitchDate)
                            return $"立即轉倉至{_switchMonth.NewMonth}";
                    }

                }
                return "";
            }
        }

        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchMonth))]
        public string SwitchDate => _switchMonth?.RollOverDate;

        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchInventory))]
        public string SwitchTime => _switchInventory?.SwitchTime;

        [PropertyChanged.ChangeDependOnAttribute(nameof(State))]
        public bool CanSwitchDate =>
            _status == EInventoryStatus.SwitchDay ||
            _status == EInventoryStatus.OverSwitchDay ||
            _status == EInventoryStatus.NewStart;

        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchInventory))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(CanSwitchDate))]
        public bool CanSwitch
        {
            get
            {
                // A flat position never switches, and ThisDayExit mode can switch on any date;
                // otherwise the date status decides.
                if (RealQuantity == 0)
                    return false;
                if (_switchInventory?.SwitchMode == SiSwitchMode.ThisDayExit)
                    return true;
      
                return CanSwitchDate;
            }
        }


        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchTime))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(SwitchInventory))]
        [PropertyChanged.ChangeDependOnAttribute(nameof(State))]
        public bool NeedAutoSwitch
        {
            get
            {
                if (_switchInventory == null)
                    return false;
                
                // During Processing the roll only continues once every old lot is closed
                // (BookingQuantity 0) and new lots remain (NewQuantity not 0); every other state
                // except None stops here.
                switch (ProcessState)
                {
                    case EProcessState.None:
                        //繼續處理
                        break;
                    case EProcessState.Processing:
                        //處理中 但所有舊口都已消失 , 此筆單已經沒有regener啥的的情況下 才進行轉倉
                        if(BookingQuantity == 0 && NewQuantity!=0)
                            break;
                        //還在等待別張工作單完成 100%
                        return false;
                    default:
                        //處理中 或是 已處理過
                        return false;
                    
                }

                //防呆 為空時間時 不做事
                if (string.IsNullOrEmpty(SwitchTime))
                    return false;
                
                // "HH:mm" becomes an HHmm integer, so "13:26" gives 1326, compared with the
                // current hour*100+minute; text that is not a number makes int.Parse throw.
                int switchTime = int.Parse(SwitchTime.Replace(":",""));
                var now = System.DateTime.Now;
                bool isAfterSwitchTime = now.Hour*100 + now.Minute >= switchTime;
                // Normal switches only in ThisDayExit mode after the switch time, SwitchDay only
                // after the switch time, and OverSwitchDay at once; NewStart and every other
                // status return false.
                switch (State)
                {
                    case EInventoryStatus.Normal:
                        
                        if (SwitchInventory?.SwitchMode == SiSwitchMode.ThisDayExit && isAfterSwitchTime)
                            return true;
                        break;
                    case EInventoryStatus.SwitchDay :
                        if (isAfterSwitchTime)
                            return true;
                        break;
                    case EInventoryStatus.OverSwitchDay:
                        return true;
                      
                }

                return false;
            }
        }

        public InventoryState(BaseSetting setting,AccRec account, Symbol symbol,InventoryKind kind
        ,int qty = 0)
        {
            // Both settings lists must be captured before Symbol is assigned, because the Symbol
            // setter calls ReloadSwitchMod, which reads them along with Account.
            _setting = setting;
            _switchInventoryGroup = setting.SwitchInventoryGroup;
            _switchMonthGroupList = setting.SwitchMonthGroupList;
            Account = account;
            Symbol = symbol;
            Kind = kind;
            RealQuantity = qty;
        }

        public static string MakeInventoryKey(string account,string symbol, InventoryKind kind)
            => $"{account}/{symbol}/{(int) kind}";

        public static string MakeFutureIntventoryKey(string account, string symbolRoot)
            => $"{account}/{symbolRoot}";
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChangedExt(string propertyName = "")
        {
            var handler = PropertyChanged;
            handler?.InvokeExt(this,new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        
        public void ReloadSwitchMod()
        {
            // SwitchInventory must be chosen first: MonthModel reads it, and that mode name plus
            // the symbol's delivery month select the SwitchMonth following that month.
            SwitchInventory = _switchInventoryGroup?
                .FirstOrDefault(o => o.Account == Account.AccKey && o.Symbol  == _symbol.SymbolID);

            SwitchMonth = _switchMonthGroupList?.FindSymbolSwitchMonth(MonthModel, _symbol.YYYYMM);
        }

        /// <summary>
        /// Adds a signed amount. With switching, BookingQuantity moves by the opposite amount while
        /// it is not zero: a long 5 gives booking -5, and a switching fill of -5 brings both the
        /// position and the booking to 0.
        /// </summary>
        public void AddQuantity(int qty, bool switching=false)
        {
            RealQuantity += qty;
            if (switching)
            {
                if (BookingQuantity != 0)
                {
                    BookingQuantity -= qty;
                }
            }
        }
        
        /// <summary>
        /// A Sell turns the amount negative; this overload never passes switching, so
        /// BookingQuantity is left unchanged.
        /// </summary>
        public void AddQuantity(OrderSide side, int qty)
        {
            if (side == OrderSide.Sell)
                qty = -qty;
            AddQuantity(qty);
        }

        /// <summary>
        /// Overwrites the position and cancels any booked roll amount; ProcessState and NewQuantity
        /// keep their values.
        /// </summary>
        public void SetQuantity(int qty)
        {
            RealQuantity = qty;
            BookingQuantity = 0;
        }

        /// <summary>
        /// Subtracts opened lots from NewQuantity only while it is not zero.
        /// </summary>
        public void AlreadySwitchNew(int qty)
        {
            if(NewQuantity!=0)
                NewQuantity -= qty;
        }

        /// <summary>
        /// Starts only from None: books the whole position for closing and, in OneExitOntEntery
        /// mode, records the same signed amount as lots to reopen. A second call during a roll does
        /// nothing.
        /// </summary>
        internal void BeginSwitchInventory()
        {
            if (ProcessState == EProcessState.None)
            {
                ProcessState = EProcessState.Processing;
                BookingQuantity = -RealQuantity;
                if (SwitchInventory?.SwitchMode == SiSwitchMode.OneExitOntEntery)
                {
                    NewQuantity = RealQuantity;
                }
            }
        }

        /// <summary>
        /// Moves from Processing to ProcessingNew and clears NewQuantity; from any other state it
        /// does nothing.
        /// </summary>
        internal void BeginNewInventory()
        {
            if (ProcessState == EProcessState.Processing)
            {
                ProcessState = EProcessState.ProcessingNew;
                NewQuantity = 0;
            }
        }

        /// <summary>
        /// Resets to None from any state; BookingQuantity and NewQuantity keep their last values.
        /// </summary>
        internal void EndSwitchInventory()
        {
            ProcessState = EProcessState.None;
        }

        private EInventoryStatus CheckInventoryStatus()
        {
            // Checks run in order: flat position, market other than TwFut, no delivery month, no
            // month mode or schedule, then the date ranges.
            if(RealQuantity == 0)
                return EInventoryStatus.Qty0;
            
            if(Symbol.Market != MarketType.TwFut) // Taiwan options are TwFut symbols whose Cate is Option
                return EInventoryStatus.NotSupport;
            
            if(Symbol.YYYYMM == 0)
                return EInventoryStatus.NoDeliveryMonth;

        
            if (string.IsNullOrEmpty(MonthModel) || SwitchMonth == null)
            {
                return EInventoryStatus.NoModule;
            }
            
            
            
            string _t=  SwitchMonth.RollOverDate;
            // The start date is NewStartDate, or RollOverDate when that is empty; both parse as
            // "yyyy/MM/dd". A failed parse of RollOverDate leaves t at DateTime.MinValue, so today
            // is past it and the result becomes OverSwitchDay.
            string _st = string.IsNullOrEmpty(SwitchMonth.NewStartDate) ? SwitchMonth.RollOverDate : SwitchMonth.NewStartDate;
            DateTime today = DateTime.Today,
                t = DateTime.Today,
                st = DateTime.Today;
            DateTime.TryParseExact(_t,"yyyy/MM/dd", null,System.Globalization.DateTimeStyles.None,out t);
            if (!DateTime.TryParseExact(_st, "yyyy/MM/dd",
                null,
                System.Globalization.DateTimeStyles.None, out st))
                st = t; //若轉倉起始日非法 , 則把該日設定為轉倉日 , 塞單日 當日工作

            // With a start on day 10 and a roll-over on day 12: Normal before day 10, NewStart on
            // days 10 and 11, SwitchDay on day 12, and OverSwitchDay after it.
            if (today < st)
                return EInventoryStatus.Normal;

            
            if (today >= st && today < t)
                return EInventoryStatus.NewStart;

       
            if(today == t)   //轉倉日
                return EInventoryStatus.SwitchDay;
            
            
            if(today > t)   //超過轉倉日
                return EInventoryStatus.OverSwitchDay;
      
            
            return EInventoryStatus.Idle;
        }



    }


}
