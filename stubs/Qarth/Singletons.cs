// Stand-in for Qarth's singletons: TSingleton (plain class), TMonoSingleton (scene MonoBehaviour)
// and AbstractModule (a MonoBehaviour whose Awake calls OnComAwake).
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : TSingleton<T>, new()
    {
        private static T m_Instance;

        static TSingleton()
        {
            Host.OnReset += () => m_Instance = null;
        }

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
                return m_Instance;
            }
        }
    }

    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T m_Instance;

        private bool m_IsSingletonInit;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<T>();
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                TMonoSingleton<T> instance = m_Instance;
                if (!instance.m_IsSingletonInit)
                {
                    instance.m_IsSingletonInit = true;
                    instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    public class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }
}
