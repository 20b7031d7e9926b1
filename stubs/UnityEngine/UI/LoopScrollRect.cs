// Stand-in for the looping scroll list plug-in: it makes one cell per item under its content from a prefab and
// tells each cell its index with the message ScrollCellIndex.
using UnityEngine;

namespace UnityEngine.UI
{
    public class LoopScrollRect : Behaviour
    {
        public int totalCount;
        public string prefabName;
        public Transform content;

        Transform Content
        {
            get { return content != null ? content : transform; }
        }

        public void RefillCells(int offset = 0)
        {
            ClearCells();
            var prefab = Resources.Load<GameObject>(prefabName);
            for (int i = offset; i < totalCount; i++)
            {
                var cell = Object.Instantiate(prefab, Content, false);
                cell.SendMessage("ScrollCellIndex", i);
            }
        }

        public void RefreshCells()
        {
            for (int i = 0; i < Content.childCount; i++) RefreshCell(i);
        }

        public void RefreshCell(int index)
        {
            Content.GetChild(index).gameObject.SendMessage("ScrollCellIndex", index);
        }

        public Transform GetCellTransform(int index)
        {
            return Content.GetChild(index);
        }

        public void ClearCells()
        {
            foreach (Transform child in Content) Object.DestroyImmediate(child.gameObject);
        }
    }
}
