/// <summary>
/// DLC heroes in GameData.DLCMode order (DLCLoad sets 0 to 6); hero 15 + n needs DLCMode[n].
/// </summary>
public enum DLCMode
{
    QonTama,
    HimekumaRibon,
    AmaneMomo,
    AmamaNia,
    ByakkoAkine,
    Rona,
    KokonoeYukari,
}
