/*
 * Sets up gameplay: on awake the module stores itself in the static S and makes sure a
 * GameplayRoot exists, reusing one in the scene or instantiating the GamePlayRoot resource.
 * Starting is split between StartGame, which sets up upgrade handlers, player info and purchases,
 * and StartGameAfter, which starts simulation, initialises the effect, sound and level singletons
 * and opens the gameplay panels. The three mode flags are shared state exposed through properties.
 */
using SydaTia.Game;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game {
    public class GameplayMgr:AbstractModule
    {
        public static GameplayMgr S = null;

        private GameplayRoot m_PlayRoot;

        public int InniCount;

        private int m_TotalLevel = 1;
        private bool m_IsCrazyMode = false;

        private bool m_IsDoublePriceMode = false;

        private bool m_IsADCrazyMode = false;
        public bool isADCrazyMode { get => m_IsADCrazyMode; set => m_IsADCrazyMode = value; }
        public bool isCrazyMode { get => m_IsCrazyMode; set => m_IsCrazyMode = value; }
        public bool isDoublePriceMode { get => m_IsDoublePriceMode; set => m_IsDoublePriceMode = value; }

        protected override void OnComAwake()
        {
            S = this;
            LoadGamePlayRoot();
        }

        private void LoadGamePlayRoot()
        {
            // Only the first call looks up or loads a root; later calls keep the cached one.
            if (m_PlayRoot == null)
            {
                GameplayRoot exist = GameObject.FindObjectOfType<GameplayRoot>();
                if (exist == null)
                {
                    exist = LoadRootFromRes();
                }
                m_PlayRoot = exist;

                // Neither the scene nor the resource gave a GameplayRoot, so m_PlayRoot stays
                // null.
                if (m_PlayRoot == null)
                {
                    Log.e("Error : GamePlay root  is Null");
                    return;
                }

            }
        }

        /// <summary>
        /// Follows the LoadRootFromRes pattern but returns the instantiated LevelRoot object
        /// itself, or null on any failed step.
        /// </summary>
        private GameObject LoadLevelRoot()
        {
            string resPath = "LevelRoot";
            var loader = ResLoader.Allocate("GameplayMgr");
            loader.Add2Load(resPath);
            loader.LoadSync();

            var res = ResMgr.S.GetRes(resPath);
            if (res == null || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject resObj = res.asset as GameObject;
            if (resObj == null)
            {
                loader.Recycle2Cache();
                return null;
            }

            GameObject levelRoot = GameObject.Instantiate(resObj);
            loader.Recycle2Cache();
            return levelRoot;
        }

        /// <summary>
        /// Loads the prefab synchronously, instantiates it and returns its GameplayRoot component,
        /// which is null if the prefab lacks one. The loader is recycled on every exit path,
        /// including both failure returns.
        /// </summary>
        private GameplayRoot LoadRootFromRes()
        {
            string resPath = "GamePlayRoot";
            var loader = ResLoader.Allocate("GameplayMgr");
            loader.Add2Load(resPath);
            loader.LoadSync();
            var res = ResMgr.S.GetRes(resPath);
            if (res == null || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject resObj = res.asset as GameObject;
            if (resObj == null)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject roomRoot = GameObject.Instantiate(resObj);
            loader.Recycle2Cache();
            return roomRoot.GetComponent<GameplayRoot>();
        }

        private void OnApplicationFocusChange(int key, params object[] args)
        {
            bool hasFocus = (bool)args[0];
            if (hasFocus)
                return;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            TSingleton<UpgradeHandlerMgr>.S.InitAllHandler();
            new PlayerInfoMgr();
            TSingleton<PurchaseModule>.S.Init();
        }

        public void StartGameAfter()
        {
            // Simulation starts before the effect, sound and level singletons are initialised, and
            // the logo panel closes only after all of them.
            TMonoSingleton<SimulationMgr>.S.StartSimulate();


            TMonoSingleton<EffectControl>.S.InitMgr();
            TMonoSingleton<SoundControl>.S.InitMgr();
            TMonoSingleton<LevelControl>.S.InitMgr();

            UIMgr.S.ClosePanelAsUIID(UIID.LogoPanel);
            UIMgr.S.OpenTopPanel(UIID.WorldUIPanel);

            UIMgr.S.OpenPanel(UIID.GamingPanel);

            // The offline panel opens only when CheckLeaveTime reports 180 or more, and it
            // receives that value as its argument.
            if (DataClassHandler<PlayerInfo>.data.CheckLeaveTime() >= 180)
            {
                UIMgr.S.OpenPanel(UIID.OfflinePanel, DataClassHandler<PlayerInfo>.data.CheckLeaveTime());
            }
        }
    }
}
