/*
 * Task and star data for a level, where setting a task's complete flag can trigger its animation.
 */
using System.Collections.Generic;

namespace Core.Data
{
    public class task
    {
        public List<int> values = new List<int>();
        private bool _complete;
        public int id;
        public bool complete
        {
            get { return _complete; }
            // The animation plays only on a change from false to true, so setting true again does
            // nothing. id is cast to TaskAnimationController.AnimationType to choose it.
            set
            {
                if(value!=_complete && value)
                {
                    ObjectsManager.TaskPanelController.PlayTaskAnimation((TaskAnimationController.AnimationType)id);
                }
                _complete = value;
            }
        }
    }
    public class info
    {
        public int stars;
        public int score;
        public List<int> starPoints = new List<int>();
    }
    public class tasks
    {
        public List<task> TaskList = new List<task>();
    }
}
