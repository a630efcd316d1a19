/// <summary>
/// The enemy car follows its route, explodes and respawns as MobileEnemyGroundVehicleController does.
/// </summary>
public class MobileEnemyCarController : MobileEnemyGroundVehicleController { }
