using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.World
{
    /// <summary>
    /// One road block: its direction, the point where the runner respawns, and the items placed on
    /// it, which are removed with the block.
    /// </summary>
    public class BlockController : MonoBehaviour
    {
        public const int COINS_COUNT = 10;
        private const float COINS_STEP = 3f;
        private const float ITEMS_HEIGHT = 0.7f;

        public Direction Direction;

        public GameObject LivePoint;

        private readonly List<GameObject> _childs = new List<GameObject>();

        /// <summary>
        /// The child keeps its world position and goes with the block.
        /// </summary>
        public void AddChild(GameObject child)
        {
            child.transform.SetParent(transform, true);
            _childs.Add(child);
        }

        /// <summary>
        /// Lays a row of coins from the live point along the block's travel direction; one block in
        /// five also gets a life after the coins.
        /// </summary>
        public void CreateItems(GameObject coinPrefab, GameObject livePrefab)
        {
            var forward = this.Direction.GetForward();
            var start = LivePoint.transform.position + Vector3.up * ITEMS_HEIGHT;

            for (int i = 1; i <= COINS_COUNT; i++)
            {
                AddChild(Instantiate(coinPrefab, start + forward * (COINS_STEP * i), coinPrefab.transform.rotation));
            }

            if (livePrefab != null && Utility.GetRandom(5) == 0)
            {
                AddChild(Instantiate(livePrefab, start + forward * (COINS_STEP * (COINS_COUNT + 2)), livePrefab.transform.rotation));
            }
        }

        public void DestroyChilds()
        {
            foreach (var child in _childs)
            {
                if (child != null)
                {
                    Destroy(child);
                }
            }
            _childs.Clear();
        }
    }
}
