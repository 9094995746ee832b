// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (UnityEngine): no Java here, so calls do nothing and return default values.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args) => Inert<T>(methodName);

        public T GetStatic<T>(string fieldName) => Inert<T>(fieldName);

        // Java objects come back as inert objects rather than null, so call chains go on.
        static T Inert<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
