/*
 * Builds a randomly winding track of blocks when the scene loads. It also places coins and
 * barriers on the track, puts the selected player model at the origin and adds a finish piece at
 * the end. CreateWay runs a state machine: _direction names the kind of block to lay next, and
 * each step method moves _position one grid step, instantiates the block and then picks the next
 * _direction from the kinds allowed to follow. No step moves along -z, and any change between left
 * and right runs passes through blocks that advance z, so the path never returns to an earlier
 * cell. Climb blocks raise _position.y, and the points of coins laid along z are summed and handed
 * to GameManager as the level maximum.
 */
using Assets.Scripts;
using Assets.Scripts.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.World
{
    public class BaseWayWorldCreator : MonoBehaviour
    {
        public GameObject UpPrefab;
        
        public GameObject ForwardPrefab;
        public GameObject TurnPrefab;
        public GameObject FinishPrefab;
        public GameObject GoldCoinPrefab;
        public GameObject SilverCoinPrefab;
        public GameObject StepBlockPrefab;

        public List<GameObject> BarriersPrefab;
        public List<GameObject> PlayerPrefabs;
        public List<Material> Materials;

        /// <summary>
        /// The running coin value (gold 2, silver 1). CreateCoins adds to it only for coins laid
        /// along the z axis.
        /// </summary>
        private int _points = 0;

        /// <summary>
        /// The centre of the last placed block. Each step method moves it before instantiating.
        /// </summary>
        private Vector3 _position;
        private Direction _direction;
        /// <summary>
        /// The kind of the last placed block. Finish reads it to place and turn the finish piece.
        /// </summary>
        private Direction _directionPrevius;

        /// <summary>
        /// The grid spacing per block along x and z, and the height gained per climb block.
        /// CreateStepBlock also uses stepY as the height of one step block.
        /// </summary>
        private float stepX = 2.7f;
        private float stepZ = 2.7f;
        private float stepY = 0.914f;

        /// <summary>
        /// The counters are compared with &gt;, so a counter must reach 7 before a turn is forced.
        /// From 0, seven straight blocks raise countForward to 7, and the eighth turns whatever it
        /// draws.
        /// </summary>
        private const int FORWARD_MAX = 6;
        private const int HORIZONTAL_MAX = 6;

        /// <summary>
        /// Every climb block also adds to countForward, including the sideways climbs.
        /// </summary>
        private int countForward;
        private int countHorizontal;
        private int level;
        /// <summary>
        /// The last lane roll in CreateBox. It starts at 0.
        /// </summary>
        private int previusPos;
        private int _levelLength = 30;

        /// <summary>
        /// _points is zeroed before CreateWay because the coin placement during track building adds
        /// to it.
        /// </summary>
        private void Awake()
        {
            SetRoadMaterial();
            _points = 0;
            CreatePlayer();
   
            CreateWay();

            // Any exception here, such as a missing GameManager, is swallowed, and the maximum
            // score is not set.
            try
            {
                GameManager.instance.Score.CurrentLevelMaxPoint = _points;
            }
            catch
            {
            }
        }

     

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Picks a road colour from the level modulo the material count, so level 7 with 3
        /// materials gives index 1. It assigns the material to the RoadQuard child of ForwardPrefab
        /// before any block exists, so the blocks CreateWay makes from that prefab carry it. An
        /// empty Materials list (division by zero) or an unreadable GameManager throws, the
        /// exception is swallowed, and the material is left unchanged.
        /// </summary>
        private void SetRoadMaterial()
        {
            try
            {
                int currentColor = GameManager.instance.Score.Level % Materials.Count;
               
                var rQuad = ForwardPrefab.transform.FindChild("RoadQuard");
                if (rQuad != null)
                {
                    rQuad.gameObject.GetComponent<Renderer>().material = Materials[currentColor];
                }

            }
            catch (Exception)
            {
            }
        }



        private void CreatePlayer()
        {
            try
            {

                // If GameManager is missing or the index is out of range, the fallback below uses
                // prefab 0.
                int playerType = (int)GameManager.instance.Settings.PlayerType;
                // The player spawns at the origin, one stepZ behind the first block, with the
                // prefab's own rotation.
                Instantiate(PlayerPrefabs[playerType], new Vector3(0, 0, 0), PlayerPrefabs[playerType].transform.rotation);
            }
            catch (Exception)
            {
                Instantiate(PlayerPrefabs[0], new Vector3(0, 0, 0), PlayerPrefabs[0].transform.rotation);
            }
        }


        /// <summary>
        /// Lays exactly _levelLength blocks, one per pass, each chosen by the current _direction,
        /// and then adds the finish piece.
        /// </summary>
        private void CreateWay()
        {

            try
            {
                level = GameManager.instance.Score.Level;
                // Adds five blocks per level, e.g. level 4 gives 30 + 20 = 50 blocks, up to 90.
                _levelLength = _levelLength + 5*level;
                if (_levelLength > 90)
                    _levelLength = 90;
            }
            catch (Exception)
            {
                // If GameManager cannot be read, a fixed 50-block track is built.
                level = 10;
                _levelLength = 50;
            }          

            // Every track starts heading +z from the origin at ground height.
            _direction = Direction.Forward;
            _position = new Vector3(0, 0, 0);

            int i = 0;
            do
            {

                switch (_direction)
                {
                    case Direction.Forward:
                        Forward(i);
                        break;
                    case Direction.ForwardToRight:
                        ForwardToRight(i);
                        break;
                    case Direction.ForwardToLeft:
                        ForwardToLeft(i);
                        break;
                    case Direction.LeftToForward:
                        LeftToForward(i);
                        break;
                    case Direction.RightToForward:
                        RightToForward(i);
                        break;

                    case Direction.LeftHorizontal:
                        LeftHorizontal(i);
                        break;
                    case Direction.RightHorizontal:
                        RightHorizontal(i);
                        break;
                    case Direction.ForwardUp:
                        ForwardUp(i);
                        break;
                    case Direction.LeftUp:
                        LeftUp(i);
                        break;
                    case Direction.RightUp:
                        RightUp(i);
                        break;

                }

                i++;
            } while (i < _levelLength);

            Finish();

        }

        /// <summary>
        /// Reduces a draw from 0 to 99 modulo mod. For mod 3 the 100 values split 34, 33 and 33, so
        /// 0 is slightly favoured; mod 2, 4 and 5 split evenly.
        /// </summary>
        private int GetRandom(int mod)
        {
            int random = UnityEngine.Random.Range(0, 100);
            return random % mod;
        }

        /// <summary>
        /// Fills the space under a raised block with a column of step blocks, one per whole stepY
        /// of the current height, starting at y 0.31. After two climbs _position.y is 1.828, which
        /// divides to 2, so blocks go at y 0.31 and 1.224. At ground height the count is 0 and
        /// nothing is made.
        /// </summary>
        private void CreateStepBlock()
        {
            float numberOfBlocks = _position.y / stepY;
            int count = (int)numberOfBlocks;
            var position = new Vector3(_position.x, 0.31f, _position.z);
            for(int i = 0; i < count; i++)
            {
                Instantiate(StepBlockPrefab, position, Quaternion.identity);
                position.y += stepY;
            }
        }

        /// <summary>
        /// Lays a straight +z block with coins and a step column. Half the time, or always once
        /// countForward exceeds FORWARD_MAX, it resets the counter and picks a left turn, a right
        /// turn or a climb. Otherwise it may add a barrier and stays straight.
        /// </summary>
        private void Forward(int i)
        {

            _position.z += stepZ;
            var block = Instantiate(ForwardPrefab, _position, Quaternion.identity);
            block.name = string.Format("Forward_{0}", i);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateStepBlock();

            var next = GetRandom(2);

            if (next == 0 || countForward > FORWARD_MAX)
            {
                countForward = 0;

                next = GetRandom(3);

                switch (next)
                {
                    case 0:
                        _direction = Direction.ForwardToLeft;
                        break;
                    case 1:
                        _direction = Direction.ForwardToRight;
                        break;
                    case 2:
                        _direction = Direction.ForwardUp;
                        break;
                }

            }
            else
            {
                // Barriers are tried only on straight blocks that do not lead into a turn or a
                // climb.
                CreateBox(i, blockController);
                _direction = Direction.Forward;
                countForward++;
            }
        }

        /// <summary>
        /// Places a climb piece one step along +z and then raises _position.y, so every later block
        /// sits one level higher. It always continues forward and gets no coins, barrier or step
        /// column.
        /// </summary>
        private void ForwardUp(int i)
        {
            _position.z += stepZ;
            var block = Instantiate(UpPrefab, _position, Quaternion.identity);
            block.name = string.Format("ForwardUp_{0}", i);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            _direction = Direction.Forward;
            countForward++;
            _position.y += stepY;

        }

        /// <summary>
        /// A sideways climb that moves one step along -x, turns the piece -90 degrees about y and
        /// continues as a left run at the new height.
        /// </summary>
        private void LeftUp(int i)
        {
            _position.x -= stepX;
            var block = Instantiate(UpPrefab, _position, Quaternion.identity);
            block.name = string.Format("LeftUp_{0}", i);
            block.transform.Rotate(Vector3.up, -90f);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            _direction = Direction.LeftHorizontal;
            countForward++;
            _position.y += stepY;
        }

        /// <summary>
        /// The mirror of LeftUp along +x, with a +90 degree turn, continuing as a right run.
        /// </summary>
        private void RightUp(int i)
        {
            _position.x += stepX;
            var block = Instantiate(UpPrefab, _position, Quaternion.identity);
            block.name = string.Format("RightUp_{0}", i);
            block.transform.Rotate(Vector3.up, 90f);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            _direction = Direction.RightHorizontal;
            countForward++;
            _position.y += stepY;
        }

        /// <summary>
        /// The turn piece still advances along z, but it is turned -90 degrees, and from here the
        /// path leaves along -x. The next block is a left-to-forward turn, a left run or a left
        /// climb, about one third each. CreateCoins sees this kind as x-running, so its coins lie
        /// along x.
        /// </summary>
        private void ForwardToLeft(int i)
        {

            _position.z += stepZ;
            var block = Instantiate(TurnPrefab, _position, Quaternion.identity);
            block.name = string.Format("ForwardToLeft_{0}", i);
            block.transform.Rotate(Vector3.up, -90f);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateStepBlock();

            var next = GetRandom(3);

            switch (next)
            {
                case 0:
                    _direction = Direction.LeftToForward;
                    break;
                case 1:
                    _direction = Direction.LeftHorizontal;
                    break;
                case 2:
                    _direction = Direction.LeftUp;
                    break;
            }
        }

        /// <summary>
        /// The mirror of ForwardToLeft: the piece is turned +90 degrees and the path leaves along
        /// +x.
        /// </summary>
        private void ForwardToRight(int i)
        {

            _position.z += stepZ;
            var block = Instantiate(TurnPrefab, _position, Quaternion.identity);
            block.name = string.Format("ForwardToRight_{0}", i);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            block.transform.Rotate(Vector3.up, 90f);
            CreateCoins(blockController);
            CreateStepBlock();

            var next = GetRandom(3);

            switch (next)
            {
                case 0:
                    _direction = Direction.RightToForward;
                    break;
                case 1:
                    _direction = Direction.RightHorizontal;
                    break;
                case 2:
                    _direction = Direction.RightUp;
                    break;
            }

        }
        /// <summary>
        /// Ends a left stretch with a turn piece one step along -x. The path returns to +z with
        /// either a straight block or an immediate new left turn, half each.
        /// </summary>
        private void LeftToForward(int i)
        {

            _position.x -= stepX;
            var block = Instantiate(TurnPrefab, _position, Quaternion.identity);
            block.name = string.Format("LeftToForward_{0}", i);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateStepBlock();

            var next = GetRandom(2);

            if (next == 1)
            {
                _direction = Direction.ForwardToLeft;
            }
            else
            {
                _direction = Direction.Forward;
            }
        }

        /// <summary>
        /// The mirror of LeftToForward along +x, leading back to +z or into another right turn.
        /// </summary>
        private void RightToForward(int i)
        {

            _position.x += stepX;
            var block = Instantiate(TurnPrefab, _position, Quaternion.identity);
            block.name = string.Format("RightToForward_{0}", i);
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateStepBlock();

            var next = GetRandom(2);

            if (next == 1)
            {
                _direction = Direction.ForwardToRight;
            }
            else
            {
                _direction = Direction.Forward;
            }

        }

        /// <summary>
        /// A straight block along -x, turned -90 degrees, with coins, a possible barrier and a step
        /// column. It heads back toward +z half the time, or always once countHorizontal exceeds
        /// HORIZONTAL_MAX, and then resets the counter, which left and right runs share.
        /// </summary>
        private void LeftHorizontal(int i)
        {
            _position.x -= stepX;

            var block = Instantiate(ForwardPrefab, _position, Quaternion.identity);
            block.name = string.Format("LeftHorizontal_{0}", i);
            block.transform.Rotate(Vector3.up, -90f);
            
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateBox(i, blockController);
            CreateStepBlock();

            var next = GetRandom(2);

            if (next == 1 || countHorizontal > HORIZONTAL_MAX)
            {
                _direction = Direction.LeftToForward;
                countHorizontal = 0;
            }
            else
            { 
                _direction = Direction.LeftHorizontal;
                countHorizontal++;
            }
        }

        /// <summary>
        /// The mirror of LeftHorizontal along +x, with a +90 degree turn.
        /// </summary>
        private void RightHorizontal(int i)
        {
            _position.x += stepX;

            var block = Instantiate(ForwardPrefab, _position, Quaternion.identity);
            block.name = string.Format("RightHorizontal_{0}", i);
            block.transform.Rotate(Vector3.up, 90f);
            
            var blockController = block.GetComponent<BlockController>();
            blockController.Direction = _direction;
            _directionPrevius = _direction;
            CreateCoins(blockController);
            CreateBox(i, blockController);
            CreateStepBlock();

            var next = GetRandom(2);

            if (next == 1 || countHorizontal > HORIZONTAL_MAX)
            {
                _direction = Direction.RightToForward;
                countHorizontal = 0;
            }
            else
            {
                _direction = Direction.RightHorizontal;
                countHorizontal++;
            }
        }

        /// <summary>
        /// Places the finish piece 7.4 units past the last block, in the direction that block led,
        /// at the current height. It is turned 0 for kinds that lead along +z, -90 for -x and +90
        /// for +x. If the last block was a right run at x 8.1, the finish goes at x 15.5, turned 90
        /// degrees.
        /// </summary>
        private void Finish()
        {
            var angle = 0f;

            switch (_directionPrevius)
            {
                case Direction.Forward:
                case Direction.LeftToForward:
                case Direction.RightToForward:
                case Direction.ForwardUp:
                    _position.z += 7.4f;
                    angle = 0;
                    break;
                case Direction.ForwardToLeft:
                case Direction.LeftHorizontal:
                case Direction.LeftUp:
                    angle = -90;
                    _position.x -= 7.4f;
                    break;
                case Direction.ForwardToRight:
                case Direction.RightHorizontal:
                case Direction.RightUp:
                    angle = 90;
                    _position.x += 7.4f;
                    break;
            }
            var obj = Instantiate(FinishPrefab, _position, Quaternion.identity);
            var blockController = obj.GetComponent<BlockController>();
            blockController.Direction = _directionPrevius;
            obj.name = "Finish";
            obj.transform.Rotate(Vector3.up, angle);
            
        }

        /// <summary>
        /// One draw from 0 to 199 decides everything. Above 150 (about a quarter of draws) there
        /// are no coins, 76 to 150 gives gold and 0 to 75 gives silver. The same number picks the
        /// lane: above 100 is the centre, 51 to 99 is +0.8, and 0 to 50 or exactly 100 is -0.8. So
        /// 120 gives gold in the centre and 30 gives silver at -0.8.
        /// </summary>
        private void CreateCoins(BlockController blockController)
        {
            var step = 0f;
            GameObject coin;
            
            
            int random = UnityEngine.Random.Range(0, 200);


            if (random > 150)
            {
                return;
            }

            bool isGold = true;

            if(random > 75)
            {
                 coin = GoldCoinPrefab;
            }
            else
            {
                coin = SilverCoinPrefab;
                isGold = false;
            }

         

            //deviation from the center
            if (random > 100)
            {
                step = 0;
            }
            else if (random > 50 && random < 100)
            {
                step = 0.8f;
            }
            else
            {
                step = -0.8f;
            }

            // _direction still holds the kind of the block just placed, because each caller
            // changes it only after this call.
            if (_direction == Direction.Forward || _direction == Direction.RightToForward || _direction == Direction.LeftToForward)
            {
                var position = new Vector3(_position.x + step, _position.y + 0.8f, _position.z);

                // The loop runs for f = z-1.2, z-0.2 and z+0.8, giving three coins: 6 points for
                // gold or 3 for silver.
                for (float f = _position.z - 1.2f; f < _position.z + 1.2f; f++)
                {
                    position.z = f;
                    var c = Instantiate(coin, position, Quaternion.identity);
                    blockController.AddChild(c);

                    if (isGold)
                    {
                        _points += 2;
                    }
                    else
                    {
                        _points += 1;
                    }
                }
            }
            else
            {
                // Coins on x-running blocks are laid the same way along x, with the lane offset
                // along z, but they add nothing to _points.
                var position = new Vector3(_position.x, _position.y + 0.8f, _position.z + step);

                for (float f = _position.x - 1.2f; f < _position.x + 1.2f; f++)
                {
                    position.x = f;
                    var c = Instantiate(coin, position, Quaternion.identity);
                    blockController.AddChild(c);
                }
            }
        }

        /// <summary>
        /// May put one barrier on the block just placed. Nothing is placed at difficulty 0, when
        /// the settings cannot be read, or while i is below 10.
        /// </summary>
        private void CreateBox(int i, BlockController blockController)
        {
            try
            {
                if (GameManager.instance.Settings.Difficulty == 0)
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            //don't create box until position 10
            if (i < 10)
            {
                return;
            }

            var step = 0f;
            var random = GetRandom(5);

            // Redraws until the roll differs from the previous one. Because previusPos starts at
            // 0, the first barrier can never be in the centre lane.
            while(previusPos == random)
            {
                random = GetRandom(5);
            }
            previusPos = random;

            // Rolls 0, 1 and 2 map to lane offsets 0, +1 and -1; rolls 3 and 4 place nothing but
            // are still remembered in previusPos.
            switch (random)
            {
                case 0:
                    step = 0;
                    break;
                case 1:
                    step = 1;
                    break;
                case 2:
                    step = -1;
                    break;
                default:
                    return;
            }


            // Picks one of the first four BarriersPrefab entries, so the list needs at least four.
            // Entries 1 and 3 are set 0.15 lower.
            random = GetRandom(4);

            var position = new Vector3();
            // Only Forward blocks offset the barrier along x. Horizontal runs offset it along z,
            // at a slightly higher base (0.25 against 0.2).
            if(_direction == Direction.Forward)
            {
               position = new Vector3(_position.x + step, _position.y + 0.2f, _position.z);
            }
            else
            {
                position = new Vector3(_position.x, _position.y + 0.25f, _position.z + step);
            }

            if(random == 1 || random == 3)
            {
                position.y -= 0.15f;
            }

            var obj = Instantiate(BarriersPrefab[random], position, BarriersPrefab[random].transform.rotation);
            blockController.AddChild(obj);

        }
    }
}
