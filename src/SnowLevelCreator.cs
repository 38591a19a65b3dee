/*
 * Fills in a snow level from the prefab lists and maxZ of the base creator. CreateLandscape
 * scatters trees along both sides of the track first, then places one barrier every 7.5 units of
 * z, picked by a random number that never repeats the previous one.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.World;
using Random = UnityEngine.Random;

public class SnowLevelCreator : BaseWorldCreator
{
    protected override void CreateLandscape()
    {
        CreadTrees();
        CreateBorders();
    }

    private void CreadTrees()
    {
        float fromX = -4f;
        float toX = -2f;
        float fromRX = 2f;
        float toRX = 4f;

        // Every 2 units from z 2 to just below maxZ, one tree goes on each side, with x in -4..-2
        // and 2..4 and z jittered by up to 0.5.
        for (int i = 2; i < maxZ; i+=2)
        {
            CreateTree(new Vector3(Random.Range(fromX, toX), 0, Random.Range(i - 0.5f, i + 0.5f)));

            CreateTree(new Vector3(Random.Range(fromRX, toRX), 0, Random.Range(i - 0.5f, i + 0.5f)));
        }
    }

    private void CreateTree(Vector3 position)
    {
        // The prefab is chosen at random, so LandPrefabs must not be empty.
        int value = UnityEngine.Random.Range(0, LandPrefabs.Count);

        GameObject target = Instantiate(LandPrefabs[value], position, Quaternion.identity);
        target.AddComponent<RoadBlockController>();
    }

    private void CreateBorders()
    {
        int prevRandom = 0;

        for (float i = 10; i < maxZ; i += 7.5f)
        {
            // Range(1, 5) yields 1..4, and a repeat of the previous value is bumped by one. For
            // example, 3 then 3 becomes 3 then 4, and 5 appears only when a 4 is rolled twice
            // running.
            int random = UnityEngine.Random.Range(1, 5);

            if (prevRandom != 0 && random == prevRandom)
                random++;

            prevRandom = random;

            if (random == 1)
                CreateRightHeightBarrier(i);
            else if (random == 2)
                CreateLeftHeightBarrier(i);
            else if (random == 3)
                CreateSmallFullBarrier(i);
            else if (random == 4)
                CreateSnowArcBarrier(i);
            else if (random == 5)
                CreateSnowSphereBarrier(i);
        }
    }

    private void CreateRightHeightBarrier(float z)
    {
        // Both height barriers use index 0 at different x. All cases together need at least four
        // entries in BarriersPrefabs.
        Instantiate(BarriersPrefabs[0], new Vector3(1.3f, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    private void CreateLeftHeightBarrier(float z)
    {
        Instantiate(BarriersPrefabs[0], new Vector3(0.2f, 0, z), BarriersPrefabs[0].transform.rotation);
    }

    //маленький полный барьер в середине
    private void CreateSmallFullBarrier(float z)
    {
        Instantiate(BarriersPrefabs[1], new Vector3(0, 0, z), BarriersPrefabs[1].transform.rotation);
    }

    private void CreateSnowArcBarrier(float z)
    {
        Instantiate(BarriersPrefabs[2], new Vector3(0, 0, z), Quaternion.identity);
    }

    private void CreateSnowSphereBarrier(float z)
    {
        Instantiate(BarriersPrefabs[3], new Vector3(0, 0, z), Quaternion.identity);
    }
}
