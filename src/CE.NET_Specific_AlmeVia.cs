/*
 * Declares three public enums outside any namespace: error codes, single-bit event flags and slot
 * kinds, with values only and no behaviour.
 */
using Microsoft.WindowsCE.Forms;

//==============================================================================
//Miscellaneous definitions
public enum TELDEVO_LAST_ERROR {
    /// <summary>
    /// Values match the standard Win32 error codes of the same names, so a native last-error number
    /// can be cast straight to this enum; codes not listed still cast but have no name.
    /// </summary>
    ERROR_NONE                      =  0,
    ERROR_ACCESS_DENIED             =  5,
    ERROR_NOT_ENOUGH_MEMORY         =  8,
    ERROR_BAD_UNIT                  = 20,
    ERROR_GEN_FAILURE               = 31,
    ERROR_NOT_SUPPORTED             = 50,
    ERROR_DEV_NOT_EXIST             = 55,
    ERROR_INVALID_PARAMETER         = 87,
    ERROR_CALL_NOT_IMPLEMENTED      = 120,
    ERROR_INSUFFICIENT_BUFFER       = 122,
    ERROR_BUSY                      = 170,
    ERROR_CANTOPEN                  = 1011,
    ERROR_SERVICE_ALREADY_RUNNING   = 1056,
    ERROR_SERVICE_DISABLED          = 1058,
    ERROR_RESOURCE_DATA_NOT_FOUND   = 1812,

}

public enum POWER_BITMASK {
    /// <summary>
    /// Each member is one distinct bit, so members can be combined with OR and tested with AND;
    /// without the Flags attribute, ToString on a combination prints the number rather than names.
    /// </summary>
    PRIMARYEVT_POWER        = 0x00000001,
    PRIMARYEVT_KEY          = 0x00010000,
    PRIMARYEVT_TOUCH        = 0x00000020,
    PRIMARYEVT_COM1         = 0x00000800,
    PRIMARYEVT_COM3         = 0x00001000,
    PRIMARYEVT_USB          = 0x00400000,
    PRIMARYEVT_DOCKED       = 0x00020000,
    
}

public enum SLOT_TYPE{
    SLOT_PCMCIA			= 0,
    SLOT_PCMCIA2		= 1,
    /// <summary>
    /// Shares value 1 with SLOT_PCMCIA2, so a stored value cannot tell the two apart and both
    /// cannot appear as case labels in one switch.
    /// </summary>
    SLOT_COMPACTFLASH	= 1,
    SLOT_INTATA   		= 2,
    SLOT_SMSC     		= 3,
    SLOT_SDMMC    		= 4,
    SLOT_USB_RADIO      = 5,
}
//==============================================================================
