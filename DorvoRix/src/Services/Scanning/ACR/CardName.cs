/*
 * Card types by numeric code. Most codes fit in one byte, while UNKNOWN, aSR and JCOP_30 carry
 * 0xFF in the high byte; none is 0, so default(CardName) matches no member.
 */
using System;

namespace DorvoRix.Services.Scanning.ACR
{
    [Flags]
    public enum CardName
    {
        UNKNOWN = 0xFFFF,
        MIFARE_Classic_1K = 0x01,
        MIFARE_Classic_4K = 0x02,
        MIFARE_Ultralight = 0x03,
        MIFARE_Mini = 0x26,
        MIFARE_Ultralight_C = 0x3a,
        MIFARE_Plus_SL1_2K = 0x36,
        MIFARE_Plus_SL1_4K = 0x37,
        MIFARE_Plus_SL2_2K = 0x38,
        MIFARE_Plus_SL2_4K = 0x39,
        Topaz_and_Jewel = 0x30,
        FeliCa = 0x3b,
        aSR = 0xFF20,
        JCOP_30 = 0xFF28,
        SRIX512 = 0x07
    }
}
