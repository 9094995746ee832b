/*
 * Data for one FUE event: its dialogs plus values for the trigger, priority and delays, comic
 * switching, and pausing time, camera or game control.
 */
using System.Collections.Generic;

namespace fue
{
	public class FUEEvent
	{
		public List<FueDialog> _Dialogs = new List<FueDialog>();
        public int fue_id;
		public string KeyMoment;
		public bool canNextOnTap;
		public int KeyParameter;
		public int taskID;
		public bool needStopTime;
		public int priority;
		public bool ShowOne;
		public bool nextOnComixTap;
		public bool AutoChangeComix;
		public int intervalForChangeComixs;
		public float Delay;
		public bool stopCameraControll;
		public bool stopGameControll;
	}
}
