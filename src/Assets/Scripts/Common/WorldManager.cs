/*
 * Builds the level's road as a sequence of tiles over time. Awake spawns the player. Start
 * generates a direction list sized by level, sets the level's maximum points, lays the first
 * TilesOnScreen tiles and picks the create and delete delays from difficulty. Once the player
 * moves, Update keeps at most one create coroutine and one delete coroutine pending, each guarded
 * by a flag that is reset after its delay. Tiles come from a PrefabPool, are placed at
 * _lastPosition as each direction advances it, and go back to the pool oldest first.
 */
using System;
using System.Collections;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.Player;
using System.Collections.Generic;
using Assets.Scripts.World;
using UnityEngine;
using Mathf = UnityEngine.Mathf;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Common
{
    public class WorldManager : MonoBehaviour
    {

        public List<GameObject> PlayerPrefabs;

        public List<GameObject> CoinsPrefabs;

        public GameObject LivePrefab;

        PrefabPool _prefabPool;

        List<GameObject> _tiles;

        private Transform _playerTransform;

        public List<GameObject> TilesPrefabs;

        /// <summary>
        /// Number of tiles laid in Start, and also the floor below which DeleteTile removes
        /// nothing.
        /// </summary>
        public int TilesOnScreen = 4;

        /// <summary>
        /// Distance _lastPosition moves per tile, and the tile size used in DeleteTile's
        /// player-on-tile test.
        /// </summary>
        public float TileLenght = 2.6f;

        public float SafeZone = 3;

        /// <summary>
        /// True while no create coroutine is pending; _deleteTile plays the same role for deletion.
        /// </summary>
        private bool _createTile = true;

        private bool _deleteTile = true;

        private float spawnZ;

        List<Direction> _roadDirections;

        /// <summary>
        /// Index of the next direction to build; it reaches _roadDirections.Count once the whole
        /// road exists.
        /// </summary>
        int _currentRoadIndex;

        private PlayerController _playerController;

        private Vector3 _lastPosition;

        private float _deleteTime;
        private float _createTime;
        

        private void Awake()
        {
            CreatePlayer();
        }

        void Start()
        {
            _tiles = new List<GameObject>();
            _prefabPool = new PrefabPool();
            // Coin prefab cycles with level; for example, level 5 with 3 prefabs uses index 2.
            _currentCoinPrefab = CoinsPrefabs[GameManager.instance.Score.Level % CoinsPrefabs.Count];

            // Road length is 10 up to level 10, 15 for levels 11–20, 25 for 21–30 and 30 above
            // level 30.
            var count = 10;
            if (GameManager.instance.Score.Level > 10)
            {
                count += 5;
            }
            if (GameManager.instance.Score.Level > 20)
            {
                count += 10;
            }
            if (GameManager.instance.Score.Level > 30)
            {
                count += 5;
            }
            _roadDirections = new WayCreator().Generate(count);
            // GameScore compares LevelPoints against this to award stars.
            GameManager.instance.Score.CurrentLevelMaxPoint = _roadDirections.Count * BlockController.COINS_COUNT;
            // Start point behind the origin; for example, a Forward first step moves it to z =
            // -0.4 before the first tile is placed.
            _lastPosition = new Vector3(0, 0, -3);
            for (int i = 0; i < TilesOnScreen; i++)
            {
                CreateTile();
            }

            // Delays are in seconds: a harder difficulty builds tiles sooner, while deletion waits
            // 15 s throughout. An unlisted difficulty throws.
            switch (GameManager.instance.Settings.Difficulty)
            {
                case Difficulties.Easy:
                    _deleteTime = 15.0f;
                    _createTime = 7.0f;
                    break;
                case Difficulties.Hard:
                    _deleteTime = 15.0f;
                    _createTime = 5.0f;
                    break;
                case Difficulties.Normal:
                    _deleteTime = 15.0f;
                    _createTime = 6.0f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void Update()
        {
            // Nothing is built or removed until the player starts moving.
            if (_createTile&& _playerController.IsMoved)
            {
                _createTile = false;
                StartCoroutine(CreateTileFunc());
            }
            if (_deleteTile && _playerController.IsMoved)
            {
                _deleteTile = false;
                // The flag is cleared before this test, so if it frees while _currentRoadIndex
                // equals Count - 1, no coroutine resets it and no further deletions run.
                if (_currentRoadIndex != _roadDirections.Count - 1)
                {
                    StartCoroutine(DeleteTileFunc());
                }
            }
        }


        private GameObject _currentCoinPrefab;

        private void CreateTile()
        {
            // Past the end of the road this is a no-op, so extra calls from the coroutine are
            // harmless.
            if (_currentRoadIndex >= _roadDirections.Count)
            {
                return;
            }
            Direction direction = _roadDirections[_currentRoadIndex];
            // GetPrefabIndex also advances _lastPosition, so it must run exactly once per tile and
            // before the pooled tile is placed.
            int index = GetPrefabIndex(direction);
            var tile = _prefabPool.Add(TilesPrefabs[index], _lastPosition, 0, TilesPrefabs[index].name, false);

            // Tiles rotated about y by 90, 180 or 270 degrees are moved by fixed offsets. Rounding
            // absorbs float error, so an angle of 89.9999 counts as 90.
            if (Mathf.Round(tile.transform.localEulerAngles.y) == 90)
            {
                var x = tile.transform.position.x + 50;
                var z = tile.transform.position.z - 50;
                tile.transform.position = new Vector3(x, tile.transform.position.y, z);
            }

            if (Mathf.Round(tile.transform.localEulerAngles.y) == 180)
            {
                var z = tile.transform.position.z - 100;
                tile.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, z);
            }

            if (Mathf.Round(tile.transform.localEulerAngles.y) == 270)
            {
                var x = tile.transform.position.x - 50;
                var z = tile.transform.position.z - 50;
                tile.transform.position = new Vector3(x, tile.transform.position.y, z);
            }

            tile.SetActive(true);
            tile.transform.parent = gameObject.transform;
            _tiles.Add(tile);
            spawnZ += TileLenght;

            var blockController = tile.GetComponent<BlockController>();

            if (blockController != null)
            {
                // Each new tile is filled with the level's coin prefab and the life prefab.
                blockController.CreateItems(_currentCoinPrefab, LivePrefab);
            }
           
            _currentRoadIndex++;
        }

        private void DeleteTile()
        {
            // The newest TilesOnScreen tiles are never removed.
            if (_tiles.Count <= TilesOnScreen)
            {
                return;
            }
            var tile = _tiles[0];
            var transform = tile.transform;
            var position = transform.position;
            // Skips the oldest tile while the player stands on it. For example, a tile at (0, 0,
            // 2.6) covers x from -1.3 to 1.3 and z from 2.6 to 5.2. The coroutine retries after
            // the next delay.
            if (
                position.x - TileLenght/2 <= _playerTransform.position.x &&
                position.x + TileLenght / 2 >= _playerTransform.position.x &&
                position.z + TileLenght >= _playerTransform.position.z &&
                position.z <= _playerTransform.position.z
                )
            {
                return;

            }

            var blockController = tile.GetComponent<BlockController>();

            if (blockController != null)
            {
                // Clears the tile's items before it goes back to the pool, so a reused tile starts
                // empty.
                blockController.DestroyChilds();
            }
        

            _prefabPool.Remove(tile);
            _tiles.RemoveAt(0);
        }

        /// <summary>
        /// Forward-type steps and Finish move +z, left steps -x and right steps +x. The returned
        /// value indexes TilesPrefabs, so that list needs entries 0–7. An unlisted direction moves
        /// nothing and maps to prefab 0.
        /// </summary>
        int GetPrefabIndex(Direction direction)
        {
            switch (direction)
            {
                case Direction.Forward:
                case Direction.Finish:
                    _lastPosition += Vector3.forward * TileLenght;
                    break;
                case Direction.ForwardToLeft:
                    _lastPosition += Vector3.forward * TileLenght;
                    break;
                case Direction.ForwardToRight:
                    _lastPosition += Vector3.forward * TileLenght;
                    break;
                case Direction.LeftHorizontal:
                    _lastPosition += Vector3.left * TileLenght;
                    break;
                case Direction.RightHorizontal:
                    _lastPosition += Vector3.right * TileLenght;
                    break;
                case Direction.LeftToForward:
                    _lastPosition += Vector3.left * TileLenght;
                    break;
                case Direction.RightToForward:
                    _lastPosition += Vector3.right * TileLenght;
                    break;
            }
            switch (direction)
            {
                case Direction.Forward:
                    return 0;
                case Direction.ForwardToLeft:
                    return 1;
                case Direction.ForwardToRight:
                    return 2;
                case Direction.LeftHorizontal:
                    return 3;
                case Direction.RightHorizontal:
                    return 4;
                case Direction.LeftToForward:
                    return 5;
                case Direction.RightToForward:
                    return 6;

                case Direction.Finish:
                    return 7;

                default:
                    return 0;
            }
        }

        private void CreatePlayer()
        {
            GameObject player;
            try
            {
                // PlayerType is used as a list index. An out-of-range type falls back to prefab 0.
                int playerIndex = (int)GameManager.instance.Settings.PlayerType;
                player = Instantiate(PlayerPrefabs[playerIndex],
                                            new Vector3(0, 0, 0), PlayerPrefabs[playerIndex].transform.rotation);

            }
            catch (Exception)
            {
                player = Instantiate(PlayerPrefabs[0],
                                            new Vector3(0, 0, 0), PlayerPrefabs[0].transform.rotation);
            }
            // Update and DeleteTile read these cached references every frame or every deletion.
            _playerTransform = player.GetComponent<Transform>();
            _playerController = player.GetComponent<PlayerController>();
        }

        /// <summary>
        /// Waits _createTime, builds the next tile and frees the flag. After the road is complete,
        /// CreateTile returns at once, so the cycle continues without adding tiles.
        /// </summary>
        private IEnumerator CreateTileFunc()
        {
            if (_currentRoadIndex == _roadDirections.Count)
            {
                yield return new WaitForSeconds(0.0f);
            }
            yield return new WaitForSeconds(_createTime);
            CreateTile();
            _createTile = true;
        }

        private IEnumerator DeleteTileFunc()
        {
            // The flag is reset even when DeleteTile removed nothing, so the next attempt follows
            // after another full delay.
            yield return new WaitForSeconds(_deleteTime);
            DeleteTile();
            _deleteTile = true;
        }

    }
}
