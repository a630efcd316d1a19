/// <summary>
/// The player's outfit, as StyleManager sets it up; WeaponsController switches its weapon flags.
/// </summary>
public class PlayerStyleManager : StyleManager { }
