/// <summary>
/// The bazooka's rocket: flies, explodes and reports a miss as TankBullet does.
/// </summary>
public class RPGBullet : TankBullet { }
