/*
 * Drives a cutting blade: SetDraw toggles its particle and trail, and its trigger hides objects
 * tagged Grass, Watermelon, Corn or Mushroom and plays the matching cut sound.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class KnifeNood:MonoBehaviour
    {

        [SerializeField]
        private GameObject m_Particle;
        [SerializeField]
        private TrailRenderer  m_Renderer;

        public void SetDraw(bool isActive)
        { 
            m_Particle.gameObject.SetActive(isActive);
            m_Renderer.enabled = isActive;

            if (isActive == false)
            {
                // Only the particle and trail are switched off, not the collider, so the object is
                // parked far away to keep its trigger from touching objects while hidden.
                this.transform.position = new Vector3(-100000f, -100000f,0f);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.transform.CompareTag("Grass") || other.transform.CompareTag("Watermelon") || other.transform.CompareTag("Corn") || other.transform.CompareTag("Mushroom"))
            {
                // Every matching tag needs a Grass component, which MushRoom also is; Hide runs
                // before the sound.
                other.transform.GetComponent<Grass>().Hide();

                if (other.transform.CompareTag("Grass"))
                    TMonoSingleton<SoundControl>.S.PlayCutGrass();
                else if (other.transform.CompareTag("Watermelon"))
                    TMonoSingleton<SoundControl>.S.PlayCutWaterMelon();
                else if (other.transform.CompareTag("Corn"))
                    TMonoSingleton<SoundControl>.S.PlayCutCorn();
                else if (other.transform.CompareTag("Mushroom"))
                    TMonoSingleton<SoundControl>.S.PlayCutMushRoom();
            }
        }
    }
}
