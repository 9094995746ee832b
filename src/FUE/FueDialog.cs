/*
 * Data for one dialog: speaker, text, an optional UI object name, position flags, and tap and
 * time-stop behaviour. The fueSpeakers enum lists two speakers.
 */
using UnityEngine;
namespace fue
{
    public class FueDialog
    {
        public enum fueSpeakers
        {
            Ghost,
            Andy
        }
		public bool NeedTapWithOutLabel;
		public float DelayToCanTapContinue;
		public bool needStopTime;
        public bool isLeftPosition;
        public bool isCenterPosition;
        public bool needBackBlack;
        public bool canNextOnTap;
        public string speaker;
        public string DialogText;
        public string uiObject;
    }
}
