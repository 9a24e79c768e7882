using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Marks the play root, so GameplayMgr finds it in the scene or on the "GamePlayRoot" prefab.
    /// </summary>
    public class GameplayRoot : MonoBehaviour
    {
    }
}
