using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using SydaTia.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Tests
{
    /// <summary>
    /// One game started by the host example in a fresh process and data folder, driven by the
    /// host's typed commands; what the stand-ins print is captured.
    /// </summary>
    public sealed class Play : IDisposable
    {
        private static readonly TextWriter s_Console = Console.Out;
        private readonly StringWriter m_Out = new StringWriter();

        public readonly string Dir;

        public Play(string dir = null)
        {
            Dir = dir ?? Path.Combine(Path.GetTempPath(), "farm-" + Guid.NewGuid().ToString("N"));
            Console.SetOut(m_Out);
            Host.Reset();
            Program.Begin(Dir);
        }

        public PlayerInfo Data => DataClassHandler<PlayerInfo>.data;

        public UpgradeInfo Area(int index) => Data.m_UpgradeInfoList[index];

        // Gold that did not come from a sale: every sale adds the same to gold and to exp.
        public long Extra => long.Parse(Data.GetGoldCount().ToString()) - (long)Data.m_Exp;

        // Runs typed commands and returns all printed since the last call.
        public string Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Execute(line);
            }
            string said = m_Out.ToString();
            m_Out.GetStringBuilder().Clear();
            return said;
        }

        public string Text(string path) => Get<Text>(path).text;

        public bool Active(string path) => Program.Find(path).gameObject.activeInHierarchy;

        public T Get<T>(string path) => Program.Find(path).GetComponent<T>();

        // Waits in one-second steps, at most the given seconds, until the object is active.
        public void WaitFor(string path, int seconds)
        {
            for (int i = 0; i < seconds && !Active(path); i++)
            {
                Do("wait 1");
            }
            Assert.True(Active(path), path);
        }

        // Quits as the host does at the end of input, and starts again on the same data.
        public Play Restart()
        {
            Application.Quit();
            return new Play(Dir);
        }

        public void Dispose()
        {
            Console.SetOut(s_Console);
        }
    }
}
