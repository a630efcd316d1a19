/// <summary>
/// The enemy tank follows its route, explodes and respawns as MobileEnemyCarController does.
/// </summary>
public class MobileEnemyTankController : MobileEnemyCarController { }
