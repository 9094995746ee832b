// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines, Invoke and message state of a script.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName, null); }
        public void StopAllCoroutines() { Scheduler.StopAll(this); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
    }
}
