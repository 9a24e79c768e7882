/*
 * Delays a fish spawn through the shared Timer, then hands it to the shared EffectControl.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Qarth;

    public class SpawnFish : MonoBehaviour
    {
        public void InitSpawn(float duration, Transform root, FishFarmField fishFarmField)
        {
            // The callback ignores v and reuses the captured root and field.
            TMonoSingleton<Timer>.S.Post2Scale((v) => {
                SpawnOwnFish(root, fishFarmField);
            }, duration);
        }

        public void SpawnOwnFish(Transform root, FishFarmField fishFarmField)
        {
            TMonoSingleton<EffectControl>.S.SpawnFish(root, fishFarmField);
        }
    }
}
