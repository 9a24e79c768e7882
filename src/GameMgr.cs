using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start: the one object the host puts in the scene. It registers the views, adds the
    /// gameplay module and starts the game; leaving saves the player's data.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        private void Awake()
        {
            Views.Register();
            gameObject.AddComponent<GameplayMgr>();
        }

        private void Start()
        {
            GameplayMgr.S.StartGame();
            GameplayMgr.S.StartGameAfter();
        }

        private void OnApplicationQuit()
        {
            SaveData();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveData();
            }
        }

        private void SaveData()
        {
            DataClassHandler<PlayerInfo>.data.ResetLeaveTime();
            DataClassHandler<PlayerInfo>.Save();
        }
    }
}
