/*
 * Unity component that exposes a list of transforms assigned in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class PathList : MonoBehaviour    {
        [SerializeField]
        private List<Transform> m_birdPathList;
        
        /// <summary>
        /// Returns the stored list itself rather than a copy, so caller edits change it.
        /// </summary>
        public List<Transform> GetBirdPathList()
        {
            return m_birdPathList;
        }
    }   
}
