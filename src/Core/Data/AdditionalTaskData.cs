/*
 * Data record for one extra task: completion flag, id and two integer values.
 */
namespace Core.Data
{
	public class AdditionalTaskData
	{
		public bool complete;

		public int id;

		public int value;

		public int seconsValue;
	}
}
