/*
 * Desert scenery for the straight-road level. After the base class has laid road, coins and
 * pickups, CreateLandscape scatters cacti on both sides of the road and then places one obstacle
 * every 7.5 units from z 10 onward.
 */
using System;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.World;

public class DesertLevelCreator : BaseWorldCreator
{
    protected override void CreateLandscape()
    {
        CreateCactuses();
        CreateBorders();
    }

    private void CreateCactuses()
    {

        float x_min = 2f;
        float x_max = 5f;


        // Every 1.5 units a pair of cacti goes 2 to 5 units out on each side, moved up to 0.5
        // along z. For maxZ 100 that is 66 pairs.
        for (float z = 2f; z < maxZ; z += 1.5f)
        {
            CreateCactus(new Vector3(UnityEngine.Random.Range(x_min, x_max) * -1, 0, UnityEngine.Random.Range(z - 0.5f, z + 0.5f)));
            CreateCactus(new Vector3(UnityEngine.Random.Range(x_min, x_max), 0, UnityEngine.Random.Range(z - 0.5f, z + 0.5f)));
        }

    }
    private void CreateCactus(Vector3 position)
    {
        int id = UnityEngine.Random.Range(0, LandPrefabs.Count);
        float scale = 1f;
        var obj = Instantiate(LandPrefabs[id], position, Quaternion.identity);
        obj.transform.localScale = new Vector3(scale, scale, scale);
        obj.AddComponent<RoadBlockController>();
    }

    private void CreateBorders()
    {
        int previusType = 0;

        for (float z = 10f; z < maxZ; z += 7.5f)
        {

            // Range(1, 4) yields 1 to 3. A repeat of the previous type is raised by one, so two
            // obstacles in a row never match, and a repeated 3 becomes 4, the only way to reach
            // the arc barrier.
            var type = UnityEngine.Random.Range(1, 4);
            if (previusType != 0 && type == previusType)
            {
                type = type + 1;
            }

            previusType = type;

            if (type == 1)
            {
                CreateRightHeightBarrier(z);
            }
            else if (type == 2)
            {
                CreateLeftHeightBarrier(z);
            }
            else if (type == 3)
            {
                CreateSmallFullBarrier(z);
            }
            else if (type == 4)
            {
                CreateArcBarrier(z);
            }
            else
            {

            }
        }
    }

    private void CreateRightHeightBarrier(float z)
    {
        // The same prefab serves both height barriers; the left one is shifted to x -1.
        Instantiate(BarriersPrefabs[0], new Vector3(0, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateLeftHeightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[0], new Vector3(-1, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateSmallFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(0, 0, z), BarriersPrefabs[1].transform.rotation);
    }

    private void CreateArcBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(-0.32f, 0.88f, z), Quaternion.identity);
    }
}
