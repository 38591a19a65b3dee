/*
 * Shared base for straight-road levels. Awake spawns the selected player. Start sets the road
 * length maxZ from the current level, moves the scene's Finish-tagged object just past it, and
 * fills the road with tiles, coins and three life pickups. Only then does the subclass add scenery
 * through CreateLandscape, reading maxZ and the inherited prefab lists. GameManager is read here
 * without any fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Common;


namespace Assets.Scripts.World
{
    public abstract class BaseWorldCreator : MonoBehaviour
    {
        private GameObject _finishGameObject;

        public GameObject RoadPrefab;
        public GameObject SilverCoinPrefab;
        public GameObject GoldCoinPrefab;
        public GameObject LiveItemPrefab;

        public List<GameObject> BarriersPrefabs;
        public List<GameObject> LandPrefabs;
        public List<GameObject> PlayerPrefabs;

        protected float maxZ;

        void Awake()
        {
            CreatePlayer();
        }

        protected abstract void CreateLandscape();


        // Use this for initialization
        void Start()
        {
            // The road grows 10 units per level: level 0 gives 100 and level 3 gives 130.
            maxZ = (100 + 10*GameManager.instance.Score.Level);           
            // The finish object must already exist in the scene with the Finish tag. It is moved
            // to 2 units past maxZ.
            _finishGameObject = GameObject.FindGameObjectsWithTag(ItemTags.Finish).FirstOrDefault();
            _finishGameObject.transform.position = new Vector3(0, 0, maxZ + 2);

            CreadRoad();
            CreateCoins();
            CreateLiveItems();

            CreateLandscape();
        }

        private void CreatePlayer()
        {
            int playerType = (int)GameManager.instance.Settings.PlayerType;
           
            Instantiate(PlayerPrefabs[playerType], new Vector3(0, 0.02f, 0), PlayerPrefabs[playerType].transform.rotation);
        }

        private void CreadRoad()
        {
            // Places a tile every 2 units from z 2 to below maxZ, so maxZ 100 gives 49 tiles.
            for (int i = 2; i < maxZ; i += 2)
            {
                Instantiate(RoadPrefab, new Vector3(0, 0, i), RoadPrefab.transform.rotation);
            }
        }

        private void CreateLiveItems()
        {
            // Splits the road into sixths and places one pickup in each of three bands: 10 to 2/6,
            // 3/6 to 4/6, and 5/6 to the end. For maxZ 120 the bands are 10 to 40, 60 to 80 and
            // 100 to 120.
            float z = UnityEngine.Random.Range(10f, maxZ/6f*2f);
            CreateLiveItem(z);
            z = UnityEngine.Random.Range(maxZ / 6f * 3f, maxZ / 6f * 4f);
            CreateLiveItem(z);
            z = UnityEngine.Random.Range(maxZ / 6f * 5f, maxZ);
            CreateLiveItem(z);
        }

        private void CreateLiveItem(float z)
        {
            Instantiate(LiveItemPrefab, new Vector3(0, 0.7f, z), LiveItemPrefab.transform.rotation);
        }

        private void CreateCoins()
        {
            var y = 0.7f;
            var x = 0f;
            int steps = 0;

            int goldCoins = 0;
            int silverCoins = 0;

            bool isGold = true;

            GameObject coin = GoldCoinPrefab; 

            // One coin every two units, switching lanes every 12 coins. Each coin is counted as
            // the kind it was created as.
            for (int i = 1; i < maxZ; i += 2)
            {
                Instantiate(coin, new Vector3(x, y, i + 0.5f), coin.transform.rotation);

                if (isGold)
                {
                    goldCoins++;
                }
                else
                {
                    silverCoins++;
                }


                if (steps > 10)
                {
                    // The first run is gold in the centre. The first switch goes to silver at
                    // -0.7, and after that the lanes alternate between silver at -0.7 and gold at
                    // 0.7. x only ever holds these exact literals, so the equality test matches.
                    if(x == -0.7f)
                    {
                        x = 0.7f;
                        coin = GoldCoinPrefab;
                        isGold = true;
                    }
                    else
                    {
                        x = -0.7f;
                        coin = SilverCoinPrefab;

                        isGold = false;
                    }
                    
                    steps = 0;
                }

                steps++;
            }

            // Gold counts 2 and silver 1, so 30 gold and 20 silver give 80.
            GameManager.instance.Score.CurrentLevelMaxPoint = goldCoins * 2 + silverCoins;
            
        }
    }
}
