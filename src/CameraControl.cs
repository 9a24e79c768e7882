/*
 * Tweens a child camera to one of five fixed local positions; OnSingletonInit must run first to
 * fill the list and find the child named Camera.
 */
using DG.Tweening;
using Qarth;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class CameraControl : TMonoSingleton<CameraControl>
    {
        public List<Vector3> m_MovePoint = null;

        private Camera m_Camera;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();

            m_MovePoint = new List<Vector3>() {
                new Vector3(-15.22f, 20.39f, 117.88f) ,new Vector3(-30.11f, 18.45f, 105.31f), new Vector3(-44.77f, 16.87f, 92.53f) ,new Vector3(-59.54f, 15.16f, 79.78f),new Vector3(-74.2f, 13.55f, 67.02f)
            };

            m_Camera = transform.Find("Camera").GetComponent<Camera>();
        }

        /// <summary>
        /// Takes 0.5 seconds; an index outside 0 to 4 throws from the list indexer.
        /// </summary>
        public void MoveToTargetByIndex(int index)
        {
            m_Camera.transform.DOLocalMove(m_MovePoint[index], 0.5f);
        }
    }
}
