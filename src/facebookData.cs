/*
 * Holds the current user's data and a list of friends' data.
 */
using System.Collections.Generic;

public class facebookData
{
	public userData Me = new userData();

	public List<userData> FriendsList = new List<userData>();
}
