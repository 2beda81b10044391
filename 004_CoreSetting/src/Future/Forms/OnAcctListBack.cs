/*
 * Callback type that delivers an array of AccRec account records.
 */
using Core.BaseBroker;

namespace Core.Setting.Future.Forms
{
	internal delegate void OnAcctListBack(AccRec[] accs);
}
