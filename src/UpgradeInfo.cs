// One upgrade: cost[n] is the price of the step from level n to level n + 1, up to max.
public class UpgradeInfo
{
	public int max;

	public int[] cost;

	public UpgradeInfo(params int[] cost)
	{
		this.cost = cost;
		max = cost.Length;
	}
}
