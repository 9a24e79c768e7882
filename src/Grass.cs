/*
 * A crop that a cut hides and that shows again after the grow time of the nearest EachFarmField
 * above it.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A crop. A cut hides it, and it grows back after its field's grow time.
    /// </summary>
    public class Grass : MonoBehaviour
    {
        public virtual void Hide()
        {
            gameObject.SetActive(false);
            // The delay is read at cut time, so an area upgrade changes the regrowth of later cuts
            // but not of crops already waiting.
            TMonoSingleton<Timer>.S.Post2Scale((int V) =>
            {
                gameObject.SetActive(true);
            }, GetEachFarmField().GetUpgradeInfo().m_GrassGrowSpeed);
        }

        public virtual void IsFingerCut()
        {
            Hide();
        }

        protected EachFarmField GetEachFarmField()
        {
            // Starts at the parent, not the crop itself, and returns the first field found, or
            // null past the root.
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                EachFarmField field = parent.GetComponent<EachFarmField>();
                if (field != null)
                {
                    return field;
                }
            }
            return null;
        }
    }
}
