/*
 * Generates a hexagon-block track in the scene during Awake. It places one piece per index and
 * ends with a finish piece. CreateWay steps a small direction state machine: each step method
 * moves _position by its own offset, places the block and tags it with the current direction. It
 * then adds coins and chooses the next _direction. The shared counters limit straight and
 * horizontal runs, and index MAX_LENGTH - 2 steers turns back toward straight before the last
 * index places the finish. Forward blocks that keep going straight may also get a power-up box.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.World;
using UnityEngine;
using Random = UnityEngine.Random;

public class HexagonWorldCreator : MonoBehaviour
{
    /// <summary>
    /// Because the test uses &gt;, a forward run is forced to turn only when countForward reaches
    /// 7, which allows up to eight straight blocks in a row. Horizontal runs are limited the same
    /// way by HORIZONTAL_MAX.
    /// </summary>
    private const int FORWARD_MAX = 6;
    private const int HORIZONTAL_MAX = 6;
    /// <summary>
    /// CreateWay runs indices 0 through MAX_LENGTH inclusive, which is 31 steps. Index MAX_LENGTH
    /// places the finish instead of a block.
    /// </summary>
    private const int MAX_LENGTH = 30;

    //блоки
    public GameObject ForwardPrefab;
    public GameObject TurnPrefab;
    public GameObject FinishPrefab;

    //монетки
    public GameObject GoldCoinPrefab;
    public GameObject SilverCoinPrefab;

    //коробка
    public GameObject BoxPrefab;

    //игрок
    public List<GameObject> PlayerPrefabs = new List<GameObject>();

    //позиция
    private Vector3 _position;

    //направление
    private Direction _direction;

    //счётчики
    private int countForward = 0;

    /// <summary>
    /// This counter is reset only when a horizontal run exits, so every run starts counting from 0.
    /// </summary>
    private int countHorizontal = 0;

    //шаги
    private float stepX = 3.048f;
    /// <summary>
    /// Straight pieces advance z by stepZ. Diagonal and horizontal pieces move x by stepX and z by
    /// stepZLeftRight, so two left pieces shift x by -6.096 and z by 3.52.
    /// </summary>
    private float stepZLeftRight = 1.76f;
    private float stepZ = 3.522f;

    private void Awake()
    {
        // The whole way is built once, in Awake.
        CreateWay();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void CreatePlayer()
    {
        try
        {
            // The settings player type is cast to an index into PlayerPrefabs. If reading the
            // settings or indexing fails, the catch spawns PlayerPrefabs[1], which needs at least
            // two entries.
            var value = (int) GameManager.instance.Settings.PlayerType;
        
            Instantiate(PlayerPrefabs[value], new Vector3(0, 0, 0), PlayerPrefabs[value].transform.rotation);
        }
        catch (Exception)
        {
            Instantiate(PlayerPrefabs[1], new Vector3(0, 0, 0), PlayerPrefabs[1].transform.rotation);
        }
        
    }

    private void CreateWay()
    {
        // Each step method advances _position before placing its piece, so the first Forward block
        // sits one stepZ beyond the origin.
        _direction = Direction.Forward;
        _position = new Vector3(0, 0, 0);

        for (int i = 0; i <= MAX_LENGTH; i++)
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
            }
        }
    }

    private void Forward(int i)
    {
        _position.z += stepZ;

        // At the last index no block is placed. The finish goes a further 7.044 ahead in z and
        // 1.524 to the left in x, unrotated.
        if (i == MAX_LENGTH)
        {
            _position.z += stepZ*2;
            _position.x -= stepX / 2;
            CreateFinish(0);
            return;
        }

        var step = Instantiate(ForwardPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("Forward_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        // The block records the direction that produced it, before the code below chooses the next
        // direction.
        blockController.Direction = _direction;

        CreateCoins();

        // Range(0, 100) yields 0..99, so random > 50 starts a turn on 49 of 100 rolls. A count
        // above FORWARD_MAX forces a turn.
        int random = Random.Range(0, 100);

        if (random > 50 || countForward > FORWARD_MAX)
        {
            // At index MAX_LENGTH - 2 the turn is skipped and control falls through to stay
            // Forward, and countForward keeps growing.
            if (i != MAX_LENGTH - 2)
            {
                countForward = 0;
                random = Random.Range(0, 100);
                // A roll of 51..99 goes left and 0..50 goes right, so right wins 51 times in 100.
                if (random > 50)
                    _direction = Direction.ForwardToLeft;
                else
                    _direction = Direction.ForwardToRight;
                return;
            }
        }

        // Boxes are tried only on Forward blocks that stay straight, never on a block that starts
        // a turn.
        CreateBox(i);
        
        _direction = Direction.Forward;
        countForward++;
    }

    private void ForwardToLeft(int i)
    {
        _position.z += stepZLeftRight;
        _position.x -= stepX;

        if (i == MAX_LENGTH)
        {
            _position.z += stepZ*2;
            _position.x -= stepX / 2;
            CreateFinish(0);
            return;
        }

        var step = Instantiate(TurnPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("ForwardToLeft_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();

        int random = Random.Range(0, 100);

        // At index MAX_LENGTH - 2 the bend is always closed with LeftToForward rather than
        // starting a horizontal run.
        if (random > 50 || i == MAX_LENGTH - 2)
            _direction = Direction.LeftToForward;
        else
            _direction = Direction.LeftHorizontal;
    }

    private void ForwardToRight(int i)
    {
        _position.z += stepZLeftRight;
        _position.x += stepX;

        if (i == MAX_LENGTH)
        {
            _position.z += stepZ*2;
            _position.x -= stepX / 2;
            CreateFinish(0);
            return;
        }

        var step = Instantiate(TurnPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("ForwardToRight_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();

        int random = Random.Range(0, 100);

        if (random > 50 || i == MAX_LENGTH - 2)
            _direction = Direction.RightToForward;
        else
            _direction = Direction.RightHorizontal;
    }

    private void LeftToForward(int i)
    {
        _position.z += stepZ;

        if (i == MAX_LENGTH)
        {
            // Finishing from this piece moves 6.096 left and 1.761 back, and the finish is turned
            // -90 degrees.
            _position.x -= stepX*2;
            _position.z -= stepZ/2;
            CreateFinish(-90);
            return;
        }

        var step = Instantiate(TurnPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("LeftToForward_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();

        int random = Random.Range(0, 100);

        // Both conditions must hold to bend left again, so index MAX_LENGTH - 2 always returns to
        // Forward.
        if (random > 50 && i != MAX_LENGTH - 2)
            _direction = Direction.ForwardToLeft;
        else
            _direction = Direction.Forward;
    }

    private void RightToForward(int i)
    {
        _position.z += stepZ;

        if (i == MAX_LENGTH)
        {
            _position.x += stepX*2;
            _position.z += stepZ/2;
            CreateFinish(90);
            return;
        }

        var step = Instantiate(TurnPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("RightToForward_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();

        int random = Random.Range(0, 100);

        if (random > 50 && i != MAX_LENGTH - 2)
            _direction = Direction.ForwardToRight;
        else
            _direction = Direction.Forward;
    }

    private void LeftHorizontal(int i)
    {
        _position.x -= stepX;
        _position.z += stepZLeftRight;

        if (i == MAX_LENGTH)
        {
            _position.x -= stepX*2;
            _position.z -= stepZ/2;
            CreateFinish(-90);
            return;
        }

        var step = Instantiate(ForwardPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("LeftHorizontal_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();


        int random = Random.Range(0, 100);

        // The run exits on a roll above 50, once countHorizontal passes HORIZONTAL_MAX, or at
        // MAX_LENGTH - 2. Exiting resets the counter for the next run.
        if (random > 50 || countHorizontal > HORIZONTAL_MAX || i == MAX_LENGTH - 2)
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

    private void RightHorizontal(int i)
    {
        _position.x += stepX;
        _position.z += stepZLeftRight;

        if (i == MAX_LENGTH)
        {
            _position.x += stepX*2;
            _position.z += stepZ/2;
            CreateFinish(90);
            return;
        }

        var step = Instantiate(ForwardPrefab, _position, ForwardPrefab.transform.rotation);
        step.name = string.Format("RightHorizontal_{0}", i);

        BlockController blockController = step.GetComponent<BlockController>();
        blockController.Direction = _direction;

        CreateCoins();


        int random = Random.Range(0, 100);

        if (random > 50 || countHorizontal > HORIZONTAL_MAX || i == MAX_LENGTH - 2)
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
    /// Places the finish at the current position, turned by rotate degrees about y.
    /// </summary>
    private void CreateFinish(float rotate)
    {
        var finish = Instantiate(FinishPrefab, _position, FinishPrefab.transform.rotation);
        finish.name = "Finish";
        // This rotation is added on top of the rotation copied from the prefab, around the
        // object's own up axis.
        finish.transform.Rotate(Vector3.up, rotate);
    }

    private void CreateCoins()
    {
        // The value is compared with Range(1, 100), which yields 1..99. A probability of 30
        // therefore succeeds on rolls 1..29. The value is also logged on every call.
        float probability = GameManager.instance.Settings.SilverCoinsProbability.Random;
        Debug.LogWarningFormat("silver probability={0}", probability);

        if (Random.Range(1, 100) < probability)
        {
            // Range(1, 5) gives 1..4 coins. Each coin sits 0.6 further back in z and is turned 45
            // degrees more, so four coins are at 0, 45, 90 and 135 degrees.
            int count = Random.Range(1, 5);

            int angle = 0;

            for (int j = 1; j <= count; j++)
            {
                var go = Instantiate(SilverCoinPrefab, _position + new Vector3(0, 0.25f, -0.6f*j), GoldCoinPrefab.transform.rotation);
                go.transform.localRotation = Quaternion.Euler(go.transform.localEulerAngles.x, angle, go.transform.localEulerAngles.z);
                angle += 45;
            }

            // Gold is tried only when the silver roll fails, so a block never gets both kinds of
            // coin.
            return;
        }


        probability = GameManager.instance.Settings.GoldCoinProbability.Random;

        if (Random.Range(1, 100) < probability)
        {
            int count = Random.Range(1, 5);

            int angle = 0;

            for (int j = 1; j <= count; j++)
            {
                // Gold coins use a fixed height of 0.25 plus 0.25, which is 0.5. Silver coins sit
                // 0.25 above _position.
                Vector3 position = new Vector3(_position.x, 0.25f, _position.z) + new Vector3(0, 0.25f, -0.6f*j);
                var go = Instantiate(GoldCoinPrefab, position, GoldCoinPrefab.transform.rotation);
                go.transform.localRotation = Quaternion.Euler(go.transform.localEulerAngles.x, angle, go.transform.localEulerAngles.z);

                angle += 45;
            }
        }
    }

    private void CreateBox(int i)
    {
        // Only rolls 95..99 pass, so a box is tried on 5 of 100 eligible blocks.
        int random = Random.Range(0, 100);

        if (random < 95)
            return;


        // The 0..999 roll falls into bands: magnet takes 322; flight, score, dash and mining take
        // 162 each; safe takes 30. These sum to 1000, so a magnet box lands on about 1.6% of
        // eligible blocks.
        int randomValue = Random.Range(0, 1000);

        if (randomValue < 322)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            // The box is raised to height 2 over the block after it is created. Every tag set
            // below must exist in the project's tag list.
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpMagnet";
        }
        else if (randomValue >= 322 && randomValue < 484)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpFlight";
        }
        else if (randomValue >= 484 && randomValue < 646)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpScore";
        }
        else if (randomValue >= 646 && randomValue < 808)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpDash";
        }
        else if (randomValue >= 808 && randomValue < 970)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpMining";
        }
        else if (randomValue >= 970)
        {
            var go = Instantiate(BoxPrefab, _position, ForwardPrefab.transform.rotation);
            go.transform.localPosition = new Vector3(_position.x, 2, _position.z);
            go.tag = "PowerUpSafe";
        }
    }
}
