/*
 * Values exposed by INfcConfigWriterService.WriteStatus; Ready is zero.
 */
namespace Enrollment.Models.NFC
{
    public enum NfcWriteStatus
    {
        Ready = 0,
        Writing = 1,
        ConnectionLost = 2,
        Resuming = 3
    }
}
