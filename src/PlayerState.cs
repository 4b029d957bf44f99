/// <summary>
/// Player states as named members, numbered from zero in the order written.
/// </summary>
public enum PlayerState
{
    Zhan,
    Move,
    Gongwei,
    Heshui,
    Liaomei,
    BeiKua,
    BeiZhua,
    JieKaFei,
    DuoCang,
    DuanFan,
    ChiFan,
    NaiCha,
    WifiPhone,
}
