using System.Collections.Generic;
using UnityEngine;

namespace GameEngine
{
    /// <summary>
    /// Hands out clones of Prefab under this object. An object that is deactivated is free again.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        public GameObject Prefab;

        private readonly List<GameObject> objects = new List<GameObject>();

        public GameObject Get(bool active)
        {
            var item = objects.Find(o => !o.activeSelf);
            if (item == null)
            {
                item = Instantiate(Prefab, transform);
                objects.Add(item);
            }
            item.SetActive(active);
            return item;
        }

        public void HideAll()
        {
            foreach (var item in objects)
            {
                item.SetActive(false);
            }
        }
    }
}
