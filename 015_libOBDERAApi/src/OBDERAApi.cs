/*
 * Loads one of two native libraries, chosen by process bitness, binds three of its exported
 * functions to managed delegates, and forwards calls to them. The constructor checks a key against
 * a constant and then calls initalDll. initalDll loads the library once, resolves the exports and
 * registers CBFunOnConnect as the native connect callback. Connect notifications then reach
 * subscribers through EvOnConnect, and the finalizer releases the library if loading succeeded.
 */
namespace libOBDERAApi
{
	using System;
	using System.Runtime.InteropServices;

	public class OBDERAApi
	{

		public delegate void OnConnect(int connstate, string cMsg, string sAccount, string sPass, string sBrokerNo);
		private const string _ALLOW_KEY = "827A47D3-F6E8-4D77-A60A-08B022723A6A";
		private IntPtr _HDll;


		/// <summary>
		/// These private delegate types match the native export signatures, so
		/// Marshal.GetDelegateForFunctionPointer can wrap the addresses of those exports.
		/// </summary>
		private delegate bool LFunRegistOnconnect(OBDERAApi.OnConnect On);

		private delegate int LFunOpenStart(byte[] ip, byte[] port, byte[] id, byte[] Pass, byte[] mc);

		private delegate int LFunCloseEnd(byte[] mc);

		private LFunRegistOnconnect _FunRegistOnconnect;
		private LFunOpenStart _FunOpenStart;
		private LFunCloseEnd _FunCloseEnd;
	    /// <summary>
	    /// Keeping the callback in this field keeps the delegate reachable for as long as this
	    /// object lives, which native code calling it back relies on.
	    /// </summary>
	    public OBDERAApi.OnConnect OC;

	    [DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);


		[DllImport("kernel32.dll")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);


		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);

		public OBDERAApi(string allowKey)
		{
			// Any other key, including null, throws before any library is loaded.
			if (allowKey != _ALLOW_KEY)
			{

				throw new ArgumentException(string.Format("無法啟用KMDCApi[{0}]", "OBDERAApi"));
			}

			initalDll();
		}

        /// <summary>
        /// 此API並並未使用Dispatcher.Invoke，故如此回呼的事件在#WinForm的Form內使用導致Crash時請使用Control.Invoke叫用回呼方法;
		/// #WPF的程段才可以直接使用
		/// </summary>
		public event OnConnect EvOnConnect;

		/// <summary>
		/// 由連線時觸發事件來啟動事件通知之callback
		/// </summary>
		/// <param name="connstate">連線狀態，成功 =0,其他為失敗</param>
		/// <param name="cMsg">連線訊息</param>
		/// <param name="sAccount">帳號</param>
		/// <param name="sPass">密碼</param>
		/// <param name="sBrokerNo">BrokerNo</param>
		public void CBFunOnConnect(int connstate, string cMsg, string sAccount, string sPass, string sBrokerNo)
		{
			// The null check skips the call when no handler has subscribed.
			if (EvOnConnect != null)
			{
				EvOnConnect(connstate, cMsg, sAccount, sPass, sBrokerNo);
			}
		}

        /// <summary>
        /// 註冊Connect用
        /// </summary>
        /// <param name="setevent"></param>
        /// <returns></returns>
		public bool FunRegistOnconnect(OBDERAApi.OnConnect setevent)
		{
			return _FunRegistOnconnect(setevent);
		}


        /// <summary>
        /// 結束KMDC
        /// </summary>
        /// <param name="mc"></param>
        /// <returns></returns>
		public int FunCloseEnd(byte[] mc)
		{
			return _FunCloseEnd(mc);
		}


        /// <summary>
        /// 啟動KMDC
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="port"></param>
        /// <param name="id"></param>
        /// <param name="Pass"></param>
        /// <param name="mc"></param>
        /// <returns></returns>
		public int FunOpenStart(byte[] ip, byte[] port, byte[] id, byte[] Pass, byte[] mc)
		{
			return _FunOpenStart(ip, port, id, Pass, mc);
		}


		public static bool Is64BitProcess
		{
			get
			{
				// IntPtr is 8 bytes in a 64-bit process and 4 bytes in a 32-bit one.
				return IntPtr.Size == 8;
			}
		}
		private bool _bLoadDll;


		public int initalDll()
		{

			// Repeated calls return 0 without loading the library again.
			if (_bLoadDll)
			{
				return 0;
			}

			string dll = "";

			// A 64-bit process cannot load a 32-bit library, so the file name follows the process
			// bitness.
			if (Is64BitProcess)
			{

				dll = "libOBDERAApi.dll";
			}
			else
			{
				dll = "libOBDERAApi_x86.dll";

			}
			_HDll = LoadLibrary(dll);

			// LoadLibrary returns a zero handle when the file cannot be found or loaded.
			if (_HDll == IntPtr.Zero)
			{
				return -1;
			}

			try
			{
				IntPtr p;
				// If an export is missing, GetProcAddress yields zero and
				// GetDelegateForFunctionPointer throws, which the catch turns into -1.
				p = GetProcAddress(_HDll, "FunRegistOnconnect");

				_FunRegistOnconnect = (LFunRegistOnconnect)Marshal.GetDelegateForFunctionPointer(p, typeof(LFunRegistOnconnect));

				p = GetProcAddress(_HDll, "FunOpenStart");

				_FunOpenStart = (LFunOpenStart)Marshal.GetDelegateForFunctionPointer(p, typeof(LFunOpenStart));

				p = GetProcAddress(_HDll, "FunCloseEnd");

				_FunCloseEnd = (LFunCloseEnd)Marshal.GetDelegateForFunctionPointer(p, typeof(LFunCloseEnd));

				OC = CBFunOnConnect;

				// Registration runs only after all three exports are bound, since it calls through
				// _FunRegistOnconnect.
				FunRegistOnconnect(OC);

				_bLoadDll = true;

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
                _bLoadDll = false;
				return -1;
			}

			return 0;
		}


		~OBDERAApi()
		{
			// FreeLibrary runs only when initalDll finished successfully, because a failed load
			// leaves the flag false.
			if (_bLoadDll)
			{
				FreeLibrary(_HDll);
			}

            _bLoadDll = false;
		}
	}
}
