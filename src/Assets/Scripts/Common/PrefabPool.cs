using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Keeps removed objects by name and hands them out again instead of making new ones.
    /// </summary>
    public class PrefabPool
    {
        private readonly Dictionary<string, Queue<GameObject>> _removed = new Dictionary<string, Queue<GameObject>>();

        /// <summary>
        /// rotation is an angle about y added to the prefab's own rotation.
        /// </summary>
        public GameObject Add(GameObject prefab, Vector3 position, float rotation, string name, bool active)
        {
            GameObject obj = null;
            Queue<GameObject> removed;
            if (_removed.TryGetValue(name, out removed))
            {
                while (obj == null && removed.Count > 0)
                {
                    obj = removed.Dequeue();
                }
            }
            if (obj == null)
            {
                obj = Object.Instantiate(prefab);
                obj.name = name;
            }
            obj.transform.position = position;
            obj.transform.rotation = prefab.transform.rotation * Quaternion.Euler(0, rotation, 0);
            obj.SetActive(active);
            return obj;
        }

        public void Remove(GameObject obj)
        {
            obj.SetActive(false);
            Queue<GameObject> removed;
            if (!_removed.TryGetValue(obj.name, out removed))
            {
                removed = new Queue<GameObject>();
                _removed[obj.name] = removed;
            }
            removed.Enqueue(obj);
        }
    }
}
