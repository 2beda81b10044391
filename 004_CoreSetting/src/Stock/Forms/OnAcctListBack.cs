/*
 * Callback type handing over an array of AccRec account records.
 */
using Core.BaseBroker;

namespace Core.Setting.Stock.Forms
{
	internal delegate void OnAcctListBack(AccRec[] accs);
}
