/*
 * Lazily creates one shared T per closed type behind a lock with a double null check; passing true
 * to CreateInstance allows a non-public parameterless constructor.
 */
namespace ZendaRa{
    public static class Singleton<T> where T :class {
        private static readonly object syslock = new object();
        private static T _instance;
        public static T Instance{
            get{
                if (_instance == null){
                    lock (syslock){
                        if (_instance == null){
                            _instance = (T)System.Activator.CreateInstance(typeof(T), true);
                        }
                        return _instance;
                    }
                }
                return _instance;
            }
        }
    }
}
