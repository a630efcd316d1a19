/// <summary>
/// The enemy tank follows its route, explodes and respawns as MobileEnemyGroundVehicleController does.
/// </summary>
public class MobileEnemyTankController : MobileEnemyGroundVehicleController { }
