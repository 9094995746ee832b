/*
 * Holds a private list of task strings, which JsonMember exposes to JsonFx serialization.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace Core.Data
{
	public class TasksData
	{
		[JsonMember]
		private List<string> task;
	}
}
