/*
 * Data record naming one task by integer id and type string.
 */
using JsonFx.Json;

namespace Core.Data
{
	public class TaskData
	{
		public int id;

		public string type;
	}
}
