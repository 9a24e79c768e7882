using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Pools of the effect prefabs: the mushroom's purple explosion and the pond's fish.
    /// </summary>
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        private const string PurpleExplosion = "PurpleExplosion";
        private const string Fish = "Fish";

        ResLoader m_ResLoader;

        public void InitMgr()
        {
            m_ResLoader = ResLoader.Allocate("EffectControl");
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool(PurpleExplosion, m_ResLoader.LoadSync(PurpleExplosion) as GameObject, 5, 1);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool(Fish, m_ResLoader.LoadSync(Fish) as GameObject, 5, 1);
        }

        /// <summary>
        /// The explosion plays at the position for about a second, then goes back to its pool.
        /// </summary>
        public void PlayPurpleExplosion(Vector3 position)
        {
            GameObject explosion = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(PurpleExplosion);
            explosion.transform.position = position;
            explosion.SetActive(true);
            TMonoSingleton<Timer>.S.Post2Scale((int V) =>
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(explosion);
            }, 1f);
        }

        public void SpawnFish(Transform root, FishFarmField fishFarmField)
        {
            GameObject fish = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(Fish);
            fish.transform.SetParent(root);
            fish.transform.localPosition = Vector3.zero;
            fish.SetActive(true);
        }
    }
}
