/*
 * Data record for a bonus: id, name, description, lifetime and its values.
 */
namespace Core.Data
{
	public class bonusData
	{
		public string id;

		public string name;

		public int lifeTime;

		public string description;

		public bonusValue _BonusValue;
	}
}
