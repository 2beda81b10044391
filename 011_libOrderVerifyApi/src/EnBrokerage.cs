/*
 * Enumerates seven brokerage identifiers with fixed integer values zero through six.
 */
namespace libOrderVerifyApi
{
    public enum EnBrokerage
    {
        EB_FENVIVIA = 0,
        EB_CONCORD = 1,
        EB_OBBERA = 2,
        EB_CAPITAL = 3,
        EB_TALLALIO = 4,
        EB_PRESIDENT = 5,
        EB_EVTAVIK = 6
    }
}
