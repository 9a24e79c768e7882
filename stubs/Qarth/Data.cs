// Stand-in for Qarth's DataClassHandler: one saved object per type, loaded lazily from
// <persistentDataPath>/<Type>.json (System.Text.Json, fields included) or new, written by Save.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Qarth
{
    public class DataClassHandler<T> where T : class, new()
    {
        private static T m_Data;
        private static JsonSerializerOptions m_Options = new JsonSerializerOptions { IncludeFields = true };

        static DataClassHandler()
        {
            Host.OnReset += () => m_Data = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static T data
        {
            get
            {
                if (m_Data == null)
                {
                    m_Data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<T>(File.ReadAllText(FilePath), m_Options)
                        : new T();
                }
                return m_Data;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data, m_Options));
        }
    }
}
