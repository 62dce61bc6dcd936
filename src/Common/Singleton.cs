namespace Common
{
    /// <summary>
    /// Lazily created, single-threaded instance shared by the managers.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_instance = null;

        public static T singleton
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new T();
                }
                return s_instance;
            }
        }
    }
}
