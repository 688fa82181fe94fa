/*
 * Two enums with fixed numeric values. NfcWriteResponse, the type returned by
 * INfcConfigWriterService.WriteConfigAsync, runs from 0 to 14 and covers flash-write markers,
 * errors and statuses. NfcWriteResult runs from 0 to 4 and starts at Success.
 */
namespace Enrollment.Models.NFC
{
    public enum NfcWriteResponse
    {
        FlashBegin = 0,
        FlashEnd = 1,
        FlashWriteStatusOk = 2,
        FlashWriteAddressError = 3,
        FlashWriteCommunicationError = 4,
        FlashWriteOverflowError = 5,
        FlashWriteFileCorruptError = 6,
        FlashWriteAlreadyInProgress = 7,
        FlashWriteNotFinished = 8,
        FlashWriteUnknownError = 9,
        NfcStatus = 10,
        UnknownStatus = 11,
        InvalidPayload = 12,
        AlreadyInstalled = 13,
        ConnectionLost = 14,
    }

    public enum NfcWriteResult
    {
        Success = 0,
        InvalidPayload = 1,
        AddressError = 2,
        CommunicationError = 3,
        FileCorruptError = 4,
    }
}
