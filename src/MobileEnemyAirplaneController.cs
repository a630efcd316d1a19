/// <summary>
/// The enemy airplane flies its route, shoots, falls when hit and respawns as
/// MobileEnemyAircraftController does.
/// </summary>
public class MobileEnemyAirplaneController : MobileEnemyAircraftController { }
