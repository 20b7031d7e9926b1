/// <summary>
/// The two fight modes. MainMission, Battle and Normal are other names that callers use for the
/// story mode, so they have the value of Mission.
/// </summary>
public enum GameMode
{
    Mission,
    Endless,
    MainMission = Mission,
    Battle = Mission,
    Normal = Mission
}
