/// <summary>
/// The enemy helicopter flies its route, shoots, falls when damaged and respawns as
/// MobileEnemyAirplaneController does.
/// </summary>
public class MobileEnemyHelicopterController : MobileEnemyAirplaneController { }
