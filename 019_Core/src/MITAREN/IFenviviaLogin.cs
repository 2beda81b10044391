/*
 * Exposes a login interface to COM through IDispatch under a fixed GUID. Late-bound clients call
 * its members by DispId 1 and 2.
 */
using Core.BaseImplMCTP.OEM;
using System.Runtime.InteropServices;

namespace MITAREN
{
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
    Guid("1A1EBE53-FDC0-4106-93F8-AEB91206F532")]
    public interface IFenviviaLogin : IFenviviaLoginBase
    {
        [DispId(1)]
        bool ShowLoginDialog(out string mcUser, out string mcLicence);
        [DispId(2)]
        int getmonth();
    }
}
