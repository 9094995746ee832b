/*
 * Six integer values kept together as one score table for matches and tile unlocks.
 */
namespace Core.Data
{
	public class ScoreValuesForMatchs
	{
		public int customMatchValue;

		public int associateMatchValue;

		public int unlockCustomTileValue;

		public int unlockAssociateTileValue;

		public int MatchUnlockedCustomTile;

		public int MatchUnlockedAssociateTile;
	}
}
