using UnityEngine;

/// <summary>
/// Shared enums and the static state that the menu and the fight scenes hand to each other.
/// </summary>
public static class Constants
{
    public enum Window
    {
        Start, Main, Game
    }

    public enum Stage
    {
        Hangar, Weapon, Mission
    }

    public enum ShopStages
    {
        Money, Premium, Fuel
    }

    /// <summary>
    /// Values run from 0 without gaps: ammo arrays and prefs are indexed by them.
    /// </summary>
    public enum Weapons
    {
        None,
        RocketSimple,
        RocketAuto,
        Shotgun,
        Explosive,
        Bomb,
        Electromagnet,
        AirSupport
    }

    /// <summary>
    /// Window and stage the "UI" scene opens with; a fight sets them before it returns to the menu.
    /// </summary>
    public static Window defaultWindow = Window.Start;
    public static Stage defaultStage = Stage.Hangar;

    /// <summary>
    /// MissionList index of the chosen mission.
    /// </summary>
    public static int currentScene = 0;

    public static ShopStages shopStage = ShopStages.Money;

    /// <summary>
    /// Fuel one mission start costs.
    /// </summary>
    public static int fuelToStart = 5;

    /// <summary>
    /// Scene name per MissionList index: six tutorials, then six missions.
    /// </summary>
    public static string[] missionScenes = {
        "Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04", "Tutorial05", "Tutorial06",
        "Mission01", "Mission02", "Mission03", "Mission04", "Mission05", "Mission06"
    };

    public static readonly Color PRICE_WINGS_COLOR = new Color(1f, 0.8f, 0.2f, 1f);
    public static readonly Color DISABLED_COLOR = new Color(0.45f, 0.65f, 1f, 1f);
}
