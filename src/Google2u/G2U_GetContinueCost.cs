/// <summary>
/// The continue price by the chunks passed so far: the price of the last row whose chunk count has been
/// reached. The figures are placeholders for the game's table.
/// </summary>
public static class G2U_GetContinueCost
{
	private static readonly int[] ChunksPassed = { 0, 10, 25, 50, 100 };
	private static readonly int[] Costs = { 25, 50, 100, 200, 400 };

	public static int GetContinueCost(int chunksPassed)
	{
		int cost = Costs[0];
		for (int i = 0; i < ChunksPassed.Length && chunksPassed >= ChunksPassed[i]; i++)
		{
			cost = Costs[i];
		}
		return cost;
	}
}
