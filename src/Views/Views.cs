using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The prefabs, built in code in their plainest form with the engine stand-in's blank prefab
    /// builder and registered under the names the game loads. A child is named after the field
    /// it fills.
    /// </summary>
    public static partial class Views
    {
        public static void Register()
        {
            RegisterGamePlayRoot();
            RegisterTotalFarmField();
            RegisterBirdBouns();
            RegisterEffects();
            RegisterPanels();
        }

        /// <summary>
        /// A blank-built part named name, placed under parent.
        /// </summary>
        private static T AddPart<T>(Component parent, string name) where T : Component
        {
            T part = Host.Prefab<T>(name);
            part.transform.SetParent(parent.transform);
            return part;
        }
    }
}
