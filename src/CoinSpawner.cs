/*
 * Lays a trail of coins above its floor and counts pickups. Prepare resets the count and puts
 * maxPutCount coins from ObjectPutter along a parabola. Each coin is activated with this spawner,
 * so its pickup calls OnCollect, and the last coin can be Big. Once every placed coin is collected
 * and hasPraise is set, the player's praise effect fires.
 */
using Dralavel;
using UnityEngine;

public class CoinSpawner : BaseGimmick
{
    [SerializeField] protected bool hasPraise;
    [SerializeField] protected bool putBigCoinOnLast;
    protected int collectCount;
    [SerializeField] protected int maxPutCount = 5;
    protected float v0 = 20;
    protected float coinInterval = 2.5f;

    public override void Prepare(BaseFloor myFloor)
    {
        collectCount = 0;

        PutCoin(myFloor);
    }

    protected virtual void PutCoin(BaseFloor myFloor)
    {
        // The start point is the floor center, moved half a road width along Forward and 1.2 along
        // the floor's up axis. River floors add another 0.5 up.
        Vector3 pos = myFloor.MyWorldPos + myFloor.Forward * myFloor.RoadWidth * 0.5f + myFloor.transform.up * 1.2f;
        if (myFloor.MySpawnerType == SpawnerType.River)
        {
            pos += Vector3.up * 0.5f;
        }

        // 方向
        Vector3 dir = myFloor.Forward;

        float firstDis = 0;

        Vector3 diagonalDir = (dir + Vector3.forward).normalized;

        // The launch angle comes from the z and y of dir plus world forward, normalized.
        float firstDeg = DralavelMath.VecToDeg(new Vector2(diagonalDir.z, diagonalDir.y));

        Vector3 horizontalDir = diagonalDir; horizontalDir.y = 0;
        float firstMaxHeightHorizontal = GetMaxHeightHorizontalPos(v0, firstDeg);

        // 方向
        Vector3 secondDir = (dir + Vector3.forward).normalized;

        // secondDir is built the same way as diagonalDir, so both arcs share one angle and apex.
        float secondDeg = DralavelMath.VecToDeg(new Vector2(secondDir.z, secondDir.y));

        Vector3 secondHorizontalDir = secondDir; secondHorizontalDir.y = 0;

        float secondMaxHeightHorizontal = GetMaxHeightHorizontalPos(v0, secondDeg);

        for (int i = 0; i < maxPutCount; i++)
        {
            Vector3 putPos = Vector3.zero;
            // Coins before the apex use the first arc at firstDis. Later coins continue the second
            // arc from its apex by the amount firstDis has passed the first apex.
            if (firstDis < firstMaxHeightHorizontal)
            {
                putPos = DralavelMath.GetParabolaPos(
                    v0, firstDeg, firstDis, horizontalDir);
            }
            else
            {
                putPos = DralavelMath.GetParabolaPos(
                    v0, secondDeg, secondMaxHeightHorizontal + firstDis - firstMaxHeightHorizontal, secondHorizontalDir);
            }

            Coin coin = SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(SpawnerType.Coin).GetComponent<Coin>();
            coin.transform.position = pos + putPos;
            Coin.Type t = Coin.Type.Normal;
            // Only the final index becomes Big, and only when putBigCoinOnLast is set.
            if (i + 1 == maxPutCount
                && putBigCoinOnLast)
            {
                t = Coin.Type.Big;
            }
            coin.Activate(this, t);

            firstDis += coinInterval;
        }
    }

    protected float GetMaxHeightHorizontalPos(float v0, float deg)
    {
        // Range is v0² · sin(2θ) / g, and the apex is at half of it. For example, v0 20, θ 45°, g
        // 9.81 gives a range of 40.8 and an apex at 20.4, so five coins at 0 to 10 all lie on the
        // first arc.
        float y2 = (v0 * v0) * Mathf.Sin(Mathf.Deg2Rad * 2 * deg);
        float y = y2 / Mathf.Abs(Physics.gravity.y);
        return y * 0.5f;
    }

    public void OnCollect()
    {
        collectCount++;

        // The check is an equality, so praise fires once per Prepare, when the count first reaches
        // maxPutCount.
        if (collectCount == maxPutCount
            && hasPraise)
        {
            ((ThisGameManager)SingletonMonoBehaviour<GameManager>.Instance).Player.GetComponent<PlayerEffect>().OnPraise();
        }
    }
}
