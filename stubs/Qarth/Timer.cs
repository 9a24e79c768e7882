// Stand-in for Qarth's Timer: callbacks after a delay or at an interval (real or scaled time),
// ticked in its Update; each callback receives its timer id. Ids start at 1, never -1.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class Timer : TMonoSingleton<Timer>
    {
        private class Entry
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int repeatLeft;
            public float nextTime;
            public bool isReal;
        }

        private List<Entry> m_Entries = new List<Entry>();
        private int m_NextId = 1;

        public int Post2Really(Action<int> callback, float interval, int repeat)
        {
            return Add(callback, interval, repeat, true);
        }

        public int Post2Scale(Action<int> callback, float delay)
        {
            return Add(callback, delay, 1, false);
        }

        public void Cancel(int id)
        {
            m_Entries.RemoveAll(e => e.id == id);
        }

        private int Add(Action<int> callback, float interval, int repeat, bool isReal)
        {
            Entry entry = new Entry();
            entry.id = m_NextId++;
            entry.callback = callback;
            entry.interval = interval;
            entry.repeatLeft = repeat;
            entry.isReal = isReal;
            entry.nextTime = Now(isReal) + interval;
            m_Entries.Add(entry);
            return entry.id;
        }

        private static float Now(bool isReal)
        {
            return isReal ? Time.unscaledTime : Time.time;
        }

        private void Update()
        {
            foreach (Entry entry in m_Entries.ToArray())
            {
                if (!m_Entries.Contains(entry) || Now(entry.isReal) < entry.nextTime)
                {
                    continue;
                }
                if (entry.repeatLeft > 0)
                {
                    entry.repeatLeft--;
                }
                if (entry.repeatLeft == 0)
                {
                    m_Entries.Remove(entry);
                }
                else
                {
                    entry.nextTime += entry.interval;
                }
                entry.callback(entry.id);
            }
        }
    }
}
