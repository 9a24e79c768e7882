// Stand-in for Qarth's list view: IUListView builds one copy of its cell template under itself
// per data index and hands each to the cell renderer; UListItemView is the cells' base class.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class IUListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_CellTemplate;

        private Action<Transform, int> m_CellRenderer;
        private List<GameObject> m_Cells = new List<GameObject>();

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public void SetDataCount(int count)
        {
            m_CellTemplate.SetActive(false);
            foreach (GameObject cell in m_Cells)
            {
                Destroy(cell);
            }
            m_Cells.Clear();
            for (int i = 0; i < count; i++)
            {
                GameObject cell = Instantiate(m_CellTemplate);
                cell.transform.SetParent(transform);
                cell.SetActive(true);
                m_Cells.Add(cell);
                m_CellRenderer(cell.transform, i);
            }
        }
    }

    public class UListItemView : MonoBehaviour
    {
    }
}
