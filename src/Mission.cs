/// <summary>
/// Mission type of a fight scene; IMissionController picks its controller by it.
/// </summary>
public enum Mission
{
    Destroy,
    DestroyBeforeArea
}

public enum MissionResult
{
    NotComplete,
    Complete,
    Fail
}
