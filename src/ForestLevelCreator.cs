/*
 * Forest scenery for the straight-road level. CreateLandscape plants randomly scaled trees on both
 * sides of the road, then places one obstacle every 7.5 units from z 10. Each obstacle uses one of
 * seven layouts built from the five BarriersPrefabs entries.
 */
using System;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.World;


public class ForestLevelCreator : BaseWorldCreator
{
    protected override void CreateLandscape()
    {
        CreadTrees();
        CreateBorders();
    }

    private void CreadTrees()
    {
        float x_min = -4f;
        float x_max = -2f;

        float xx_min = 2f;
        float xx_max = 4f;


        // Places a tree pair every 2 units, each tree 2 to 4 units out on its side and moved up to
        // 0.5 along z.
        for (int z = 2; z < maxZ; z += 2)
        {
            CreateTree(new Vector3(UnityEngine.Random.Range(x_min, x_max), 0, UnityEngine.Random.Range(z - 0.5f, z + 0.5f)));
            CreateTree(new Vector3(UnityEngine.Random.Range(xx_min, xx_max), 0, UnityEngine.Random.Range(z - 0.5f, z + 0.5f)));
        }

    }
    private void CreateTree(Vector3 position)
    {
        int id = UnityEngine.Random.Range(0, LandPrefabs.Count);
        // Each tree gets one uniform scale from 0.3 to 0.5, replacing the prefab's own scale.
        float scale = UnityEngine.Random.Range(0.3f, 0.5f);
        var obj = Instantiate(LandPrefabs[id], position, Quaternion.identity);
        obj.transform.localScale = new Vector3(scale, scale, scale);
        obj.AddComponent<RoadBlockController>();
    }

    private void CreateBorders()
    {
        int previusType = 0;

        for (float z = 10f; z < maxZ; z += 7.5f)
        {

            // Range(1, 7) yields 1 to 6. A repeat of the previous type is raised by one, so two
            // obstacles in a row never match, and a repeated 6 becomes 7, the only way to reach
            // the right high barrier.
            var type = UnityEngine.Random.Range(1, 7);
            if (previusType != 0 && type == previusType)
            {
                type = type + 1;
            }

            previusType = type;

            if (type== 1)
            {
                CreateRightSmallBarrier(z);
            }
            else if (type == 2)
            {
                CreateLeftSmallBarrier(z);
            }
            else if (type == 3)
            {
                CreateSmallFullBarrier(z);
            }
            else if (type == 4)
            {
                CreateBrokenTreeBarrier(z);
            }
            else if (type == 5)
            {
                CreateLeftRigthMoveBarrier(z);                
            }
            else if (type == 6)
            {
                CreateLeftHightBarrier(z);
            }
            else if (type == 7)
            {
                CreateRightHightBarrier(z);
            }
            else
            {

            }
        }
    }

    private void CreateLeftHightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[3], new Vector3(0, 0, z), BarriersPrefabs[3].transform.rotation);
    }

    private void CreateRightHightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[3], new Vector3(1, 0, z), BarriersPrefabs[3].transform.rotation);
    }

    private void CreateLeftSmallBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(-0.5f, 0, z), BarriersPrefabs[1].transform.rotation);
    }

    private void CreateRightSmallBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(0.5f, 0, z), BarriersPrefabs[1].transform.rotation);
    }

    /// <summary>
    /// Together these helpers use entries 0 to 4, so BarriersPrefabs needs at least five entries.
    /// </summary>
    private void CreateSmallFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[0], new Vector3(0, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateBrokenTreeBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(0.2f, 0.02f, z), BarriersPrefabs[2].transform.rotation);
    }

    private void CreateLeftRigthMoveBarrier(float z)
    {
        // Unlike the other barriers, this one takes an identity rotation instead of the prefab's
        // rotation.
        var obj = Instantiate(BarriersPrefabs[4], new Vector3(0, 0.2f, z), Quaternion.identity);
        obj.transform.localScale = BarriersPrefabs[4].transform.localScale;
    }
}
