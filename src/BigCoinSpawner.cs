/*
 * Places big coins along an arc ahead of a floor, replacing the base spawner's placement. Each
 * coin is taken from the shared ObjectPutter's Coin pool, moved to a fixed start point plus an arc
 * offset, and activated as the Big type with this spawner as its owner.
 */
using Dralavel;
using UnityEngine;

public class BigCoinSpawner : CoinSpawner
{
    [SerializeField]
    private int diffHeight;

    protected override void PutCoin(BaseFloor myFloor)
    {
        // Set on every call, so the arc parameter steps by 5 per coin (0, 5, 10, and so on) for
        // maxPutCount coins.
        coinInterval = 5f;

        // The start point is half the road width along the floor's forward from its world
        // position, lifted 1.2 plus diffHeight along the floor's up axis; river floors add another
        // 0.5.
        Vector3 baseSpawnPos = myFloor.MyWorldPos + myFloor.Forward * myFloor.RoadWidth * 0.5f + myFloor.transform.up * (1.2f + diffHeight);
        if (myFloor.MySpawnerType == SpawnerType.River) baseSpawnPos += Vector3.up * 0.5f;
        Vector3 dir = myFloor.Forward;

        float time = 0f;

        Vector3 dir1 = (dir + Vector3.forward).normalized;
        // The angle comes from the direction's z and y parts, while dir1_flat keeps the heading
        // with its vertical part zeroed for the arc.
        float deg1 = DralavelMath.VecToDeg(new Vector2(dir1.z, dir1.y));
        Vector3 dir1_flat = dir1;
        dir1_flat.y = 0;

        float maxHeightHorizontal1 = GetMaxHeightHorizontalPos(v0, deg1);

        Vector3 dir2 = (dir + Vector3.forward).normalized;
        float deg2 = DralavelMath.VecToDeg(new Vector2(dir2.z, dir2.y));
        Vector3 dir2_flat = dir2;
        dir2_flat.y = 0;

        float maxHeightHorizontal2 = GetMaxHeightHorizontalPos(v0, deg2);


        for (int i = 0; i < maxPutCount; i++)
        {
            Vector3 arcPos = Vector3.zero;

            // Up to the first arc's peak parameter the first arc is used; after it, the second arc
            // continues from its own peak, shifted by how far time has gone past the first peak.
            if (time < maxHeightHorizontal1)
                arcPos = DralavelMath.GetParabolaPos(v0, deg1, time, dir1_flat);
            else
                arcPos = DralavelMath.GetParabolaPos(v0, deg2, maxHeightHorizontal2 + time - maxHeightHorizontal1, dir2_flat);

            Coin coin = SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(SpawnerType.Coin).GetComponent<Coin>();
            coin.transform.position = baseSpawnPos + arcPos;
            coin.Activate(this, Coin.Type.Big);

            time += coinInterval;
        }
    }
}
