namespace Enrollment.Models.BLE
{
    /// <summary>
    /// Opcodes of the tag's flash-write protocol, shared by BLE and NFC. A message is laid out as
    /// opcode, length, payload.
    /// </summary>
    public enum BleAppOpcode
    {
        WRITE_BEGIN_CMD = 0x02,
        FLASH_BEGIN_RSP = 0x03,
        FLASH_WRITE_CMD = 0x04,
        FLASH_WRITE_RSP = 0x05,
        FLASH_WRITE_STATUS_CMD = 0x06,
        FLASH_WRITE_STATUS_RSP = 0x07,
        FLASH_MGMT_END_CMD = 0x08,
        FLASH_MGMT_END_RSP = 0x09,
        NFC_DATA_BIGDATA = 0x30,
        NFC_GET_CFG_CMD = 0x31,
        NFC_GET_CFG_RSP = 0x32
    }

    /// <summary>
    /// First payload byte of a begin, write or write-status response.
    /// </summary>
    public enum FlashWriteResponseCode
    {
        FLASH_WRITE_STATUS_OK = 0,
        FLASH_WRITE_ADDRESS_ERROR = 1,
        FLASH_WRITE_FILE_CORRUPT_ERR = 2,
        FLASH_WRITE_COM_ERROR = 3,
        FLASH_WRITE_OVERFLOW_ERR = 4,
        FLASH_WRITE_NOT_FINISHED = 5,
        FLASH_WRITE_ALREADY_IN_PROGRESS = 6
    }
}
