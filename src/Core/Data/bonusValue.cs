/*
 * Wraps a string-to-integer map holding a bonus's named values.
 */
using System.Collections.Generic;

namespace Core.Data
{
	public class bonusValue
	{
		public Dictionary<string, int> values = new Dictionary<string, int>();
	}
}
