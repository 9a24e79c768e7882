// Stand-in for Qarth's EventSystem: handlers per int key (enum keys are converted), several per
// key; Send walks a copy of the list and skips handlers unregistered meanwhile, so handlers may
// register, unregister or send during a Send.
using System;
using System.Collections.Generic;

namespace Qarth
{
    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Handlers[id] = list;
            }
            list.Add(fun);
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fun);
            }
        }

        public void Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                return;
            }
            foreach (OnEvent fun in list.ToArray())
            {
                if (list.Contains(fun))
                {
                    fun(id, param);
                }
            }
        }
    }
}
