// Stand-in for Qarth's UI panels: AbstractPanel / AbstractAnimPanel and UIMgr, which opens a
// panel from the resource named after its id under the "UIRoot" object and closes it again.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Qarth
{
    public class AbstractPanel : MonoBehaviour
    {
        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void BeforDestroy()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }

        internal void InitByUIMgr()
        {
            OnUIInit();
        }

        internal void OpenByUIMgr(object[] args)
        {
            OnPanelOpen(args);
        }

        public void CloseSelfPanel()
        {
            UIMgr.S.ForgetPanel(this);
            BeforDestroy();
            Object.Destroy(gameObject);
        }

        public void HideSelfWithAnim()
        {
            transform.DOScale(0, 0.2f).OnComplete(() => OnPanelHideComplete());
        }

        protected Sprite FindSprite(string spriteName)
        {
            return new Sprite(spriteName);
        }
    }

    public class AbstractAnimPanel : AbstractPanel
    {
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private Dictionary<string, AbstractPanel> m_OpenPanels = new Dictionary<string, AbstractPanel>();

        public override void OnSingletonInit()
        {
            gameObject.name = "UIRoot";
        }

        public void OpenPanel(Enum uiID, params object[] args)
        {
            string panelName = uiID.ToString();
            AbstractPanel panel;
            if (!m_OpenPanels.TryGetValue(panelName, out panel))
            {
                GameObject go = Object.Instantiate(Resources.Load(panelName) as GameObject);
                go.name = panelName;
                go.transform.SetParent(transform);
                panel = go.GetComponent<AbstractPanel>();
                m_OpenPanels[panelName] = panel;
                panel.InitByUIMgr();
            }
            panel.OpenByUIMgr(args);
        }

        public void OpenTopPanel(Enum uiID, params object[] args)
        {
            OpenPanel(uiID, args);
        }

        public void ClosePanelAsUIID(Enum uiID)
        {
            AbstractPanel panel;
            if (m_OpenPanels.TryGetValue(uiID.ToString(), out panel))
            {
                panel.CloseSelfPanel();
            }
        }

        internal void ForgetPanel(AbstractPanel panel)
        {
            foreach (KeyValuePair<string, AbstractPanel> pair in m_OpenPanels)
            {
                if (pair.Value == panel)
                {
                    m_OpenPanels.Remove(pair.Key);
                    break;
                }
            }
        }
    }
}
