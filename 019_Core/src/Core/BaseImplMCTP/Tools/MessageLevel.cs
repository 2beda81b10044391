/*
 * Message levels grouped by range: general levels sit from 0x00, connection events from 0x10 and
 * application messages from 0x20.
 */
namespace Core.BaseImplMCTP.Tools
{
    public enum MessageLevel
    {
        Information         = 0x00,
        Warning             = 0x01,
        /// <summary>
        /// Error aliases ApError, so both equal 0x22 and compare equal. A switch cannot list both
        /// as separate cases.
        /// </summary>
        Error               = MessageLevel.ApError,

        ConnectMessage      = 0x10,
        /// <summary>
        /// ConnectReady shares the value 0x10 with its base ConnectMessage.
        /// </summary>
        ConnectReady        = MessageLevel.ConnectMessage + 0x00,
        ConnectBroken       = MessageLevel.ConnectMessage + 0x01,
        ConnectFail         = MessageLevel.ConnectMessage + 0x02,
        ConnectRetrying     = MessageLevel.ConnectMessage + 0x03,

        ApMessage           = 0x20,
        /// <summary>
        /// ApInformation shares the value 0x20 with ApMessage.
        /// </summary>
        ApInformation       = MessageLevel.ApMessage + 0x00,
        ApWarning           = MessageLevel.ApMessage + 0x01,
        ApError             = MessageLevel.ApMessage + 0x02
    }
}
