/*
 * A Grass variant that hides when touched by an object tagged Player or when cut, then regrows
 * after a delay taken from its field's upgrade info.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MushRoom : Grass
    {
        private Tweener m_tweenerPos;
        [SerializeField]
        private float m_zeroY;
        [SerializeField]
        private float m_endY;
        private int m_HideTimerId = -1;


        private void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.CompareTag("Player"))
            {
                Hide();
            }
        }

        public override void Hide()
        {
            PlayPurpleExplosion();
            transform.localPosition = new Vector3(transform.localPosition.x, -50f, transform.localPosition.z);
            // Cancelling a pending regrow timer and a running tween makes a repeated Hide restart
            // the cycle instead of stacking regrowths.
            if (m_HideTimerId != -1)
                TMonoSingleton<Timer>.S.Cancel(m_HideTimerId);
            if (m_tweenerPos != null)
                m_tweenerPos.Kill();
            // When the m_GrassGrowSpeed delay ends, the mushroom snaps to m_zeroY, tweens to
            // m_endY over 2 seconds and clears the timer id.
            m_HideTimerId = TMonoSingleton<Timer>.S.Post2Scale((int V) =>
            {
                transform.localPosition = new Vector3(transform.localPosition.x, m_zeroY, transform.localPosition.z);
                m_tweenerPos = transform.DOLocalMove(new Vector3(transform.localPosition.x, m_endY, transform.localPosition.z), 2.0f);
                m_HideTimerId = -1;
            }, GetEachFarmField().GetUpgradeInfo().m_GrassGrowSpeed);
        }

        public override void IsFingerCut()
        {
            base.IsFingerCut();
        }

        private void PlayPurpleExplosion()
        {
            TMonoSingleton<EffectControl>.S.PlayPurpleExplosion(this.transform.position);
        }

    }
}
