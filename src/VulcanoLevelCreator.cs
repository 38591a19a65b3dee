/*
 * Fills in a volcano level from the prefab lists and maxZ of the base creator. CreateLandscape
 * first places one barrier every 7.5 units of z, choosing a random number that never repeats the
 * previous one. It then scatters randomly scaled stones on both sides of the track.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.World;
using Random = UnityEngine.Random;

public class VulcanoLevelCreator : BaseWorldCreator
{
    protected override void CreateLandscape()
    {
        CreateBorders();
        CreadStones();
        
    }

    private void CreadStones()
    {
        float fromX = 2f;
        float toX = 6f;

        // Every 1.5 units in z there is one stone per side at a distance of 2..6 from the centre,
        // with the left x negated and z jittered by up to 0.5.
        for (float i = 2; i < maxZ; i += 1.5f)
        {
            CreateStone(new Vector3(Random.Range(fromX, toX) * -1, 0, Random.Range(i - 0.5f, i + 0.5f)));

            CreateStone(new Vector3(Random.Range(fromX, toX), 0, Random.Range(i - 0.5f, i + 0.5f)));
        }
    }

    private void CreateStone(Vector3 position)
    {
        int value = UnityEngine.Random.Range(0, LandPrefabs.Count);
        // Each stone gets a uniform scale between 0.5 and 1 on all three axes.
        float scale = UnityEngine.Random.Range(0.5f, 1f);

        GameObject target = Instantiate(LandPrefabs[value], position, Quaternion.identity);
        target.transform.localScale = new Vector3(scale, scale, scale);
        target.AddComponent<RoadBlockController>();
    }

    private void CreateBorders()
    {
        int prevRandom = 0;

        for (float i = 10; i < maxZ; i += 7.5f)
        {
            // Range(1, 7) yields 1..6, and repeats are bumped by one so neighbouring barriers
            // differ in number. Case 7 is therefore reached only when a 6 is rolled twice in a
            // row.
            int random = UnityEngine.Random.Range(1, 7);

            if (prevRandom != 0 && random == prevRandom)
                random ++;

            prevRandom = random;

            if (random == 1)
                CreateRightHeightBarrier(i);
            else if (random == 2)
                CreateLeftHeightBarrier(i);
            else if (random == 3)
                CreateSmallFullBarrier(i);
            else if (random == 4)
                CreateHightFullBarrier(i);
            else if (random == 5)
                CreateSmallFullBarrier2(i);
            else if (random == 6)
                CreateUpDownMoveRockBarrier(i);
            else if (random == 7)
                CreateLeftRigthMoveRockBarrier(i);
        }
    }

    private void CreateRightHeightBarrier(float z)
    {
        // Index 0 serves both height barriers, at x 0 here and -1 for the left one. All cases
        // together need six entries in BarriersPrefabs.
        Instantiate(BarriersPrefabs[0], new Vector3(0, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    //высота барьера слева
    private void CreateLeftHeightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[0], new Vector3(-1, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateSmallFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(0, 0, z), Quaternion.identity);
    }

    private void CreateHightFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(0, 0, z), Quaternion.identity);
    }

    private void CreateSmallFullBarrier2(float z)
    {
        Instantiate(BarriersPrefabs[3], new Vector3(0, 0.03f, z), Quaternion.identity);
    }

    private void CreateUpDownMoveRockBarrier(float z)
    {
        // The up-down rock starts 0.6 below ground, and the left-right rock starts 0.6 to the
        // left.
        Instantiate(BarriersPrefabs[4], new Vector3(0, -0.6f, z), Quaternion.identity);
    }

    private void CreateLeftRigthMoveRockBarrier(float z)
    {
        Instantiate(BarriersPrefabs[5], new Vector3(-0.6f, 0, z), Quaternion.identity);
    }

}
