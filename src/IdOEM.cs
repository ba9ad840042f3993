// les constructeurs pour qui le logiciel existe en version OEM
public enum IdOEM
{
    /// <summary>
    /// Zero is the enum default, so a field never set reads as no OEM version.
    /// </summary>
    OEM_NONE = 0,
    OEM_PELBETEC_LIGHTING = 1
}
