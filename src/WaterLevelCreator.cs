/*
 * Fills in a water level from the barrier list and maxZ of the base creator. CreateLandscape only
 * places one barrier every 7.5 units of z, picked by a random number that is bumped whenever it
 * matches the previous one.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.World;
using Random = System.Random;

public class WaterLevelCreator : BaseWorldCreator
{
    protected override void CreateLandscape()
    {
        CreateBorders();
    }

    private void CreateBorders()
    {
        int prevRandom = 0;

        for (float i = 10; i < maxZ; i += 7.5f)
        {
            // Range(1, 9) yields 1..8, and a repeat of the previous value is bumped by one. Case
            // 9, the wood arc, therefore appears only after an 8 is rolled twice in a row.
            int random = UnityEngine.Random.Range(1, 9);

            if (prevRandom != 0 && random == prevRandom)
                random ++;

            prevRandom = random;

            // Numbers never repeat back to back, but prefabs can: cases 2 and 3 share index 1, and
            // cases 4, 5 and 6 share index 2 at different x.
            if (random == 1)
                CreateSmallFullBarrier(i);
            else if (random == 2)
                CreateRightHeightBarrier(i);
            else if (random == 3)
                CreateLeftHeightBarrier(i);
            else if (random == 4)
                CreateHightLeftBarrier(i);
            else if (random == 5)
                CreateHightRightBarrier(i);
            else if (random == 6)
                CreateHightCenterBarrier(i);
            else if (random == 7)
                CreateWoodMoveBarrier(i);
            else if (random == 8)
                CreateRotateWoodBarrier(i);
            else if (random == 9)
                CreateWoodArcBarrier(i);
        }
    }

    private void CreateRightHeightBarrier(float z)
    {
        // The two height barriers use prefab 1 at x 0.5 and -0.5 but take their rotation from
        // prefab 0.
        Instantiate(BarriersPrefabs[1], new Vector3(0.5f, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateLeftHeightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(-0.5f, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateSmallFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[0], new Vector3(0, 0, z), Quaternion.identity);
    }

    private void CreateWoodMoveBarrier(float z)
    {
        Instantiate(BarriersPrefabs[4], new Vector3(0, 0, z), Quaternion.identity);
    }

    /// <summary>
    /// Prefab 2 serves three placements: left at -0.6, right at 0.6 and centre at 0.
    /// </summary>
    private void CreateHightLeftBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(-0.6f, 0, z), Quaternion.identity);
    }

    private void CreateHightRightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(0.6f, 0, z), Quaternion.identity);
    }

    private void CreateHightCenterBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(0, 0, z), Quaternion.identity);
    }

    private void CreateRotateWoodBarrier(float z)
    {
        // The rotating wood is raised 0.34 above ground.
        Instantiate(BarriersPrefabs[5], new Vector3(0, 0.34f, z), Quaternion.identity);
    }

    private void CreateWoodArcBarrier(float z)
    {
        Instantiate(BarriersPrefabs[3], new Vector3(0, 0, z), Quaternion.identity);
    }
}
