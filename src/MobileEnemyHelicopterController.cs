/// <summary>
/// The enemy helicopter flies its route, shoots, falls when damaged and respawns as
/// MobileEnemyAircraftController does.
/// </summary>
public class MobileEnemyHelicopterController : MobileEnemyAircraftController { }
