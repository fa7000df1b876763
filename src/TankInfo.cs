// The base stats of one kind of tank. name is the key of its name among the global strings.
public class TankInfo
{
	public string name;

	public int maxArmor;

	public float maxSpeed;

	public float reloadTime;

	public int shellCapacity;

	public float resupplyTime;

	public float maxFuel;

	public int gold;

	public TankInfo(string name, int maxArmor, float maxSpeed, float reloadTime, int shellCapacity, float resupplyTime, float maxFuel, int gold)
	{
		this.name = name;
		this.maxArmor = maxArmor;
		this.maxSpeed = maxSpeed;
		this.reloadTime = reloadTime;
		this.shellCapacity = shellCapacity;
		this.resupplyTime = resupplyTime;
		this.maxFuel = maxFuel;
		this.gold = gold;
	}
}
