/// <summary>
/// What IDrone.GetParam reports.
/// </summary>
public enum DroneParam
{
    Health,
    MaxHealth
}
