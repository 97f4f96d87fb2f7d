/*
 * Road variant that sends traffic along its straight lane while active. Place reads the floor's
 * speed rate. Activation starts a repeating spawner and a one-time burst of one to three vehicles,
 * and both are skipped when the rate is zero or less. The vehicle mix depends on the shown level,
 * which is read once at Awake.
 */
using System.Collections;
using Dralavel;
using UnityEngine;

public class BilliardsCarRoad : BilliardsRoad
{
    int currentLevel;
    protected Coroutine obstacleCor = null;

    protected float speedRate = 1;

    protected override void Awake()
    {
        base.Awake();
        currentLevel = SingletonMonoBehaviour<LevelManager>.Instance.ShownCurrentLevel;
    }

    protected override void Place(LevelTable.Floor floorInfo)
    {
        base.Place(floorInfo);
        // freeParam3 also works as a switch: a value of zero or below turns off all traffic on
        // this road.
        speedRate = floorInfo.freeParam3;
    }

    protected override void OnActivate()
    {
        base.OnActivate();

        if (speedRate <= 0) return;

        obstacleCor = StartCoroutine(SpawnObstacle());
        StartCoroutine(PutFirstObstacle());
    }

    protected override void OnDeactivate()
    {
        if (obstacleCor != null) StopCoroutine(obstacleCor);
        base.OnDeactivate();
    }

    protected IEnumerator SpawnObstacle()
    {
        // After a random first delay, one vehicle is placed at GetMaxPos every 1.1 to 2.2 seconds.
        yield return new WaitForSeconds(Random.Range(0.3f, 2f));

        // The loop also ends once isCrash is set, even without deactivation, and when Place has
        // turned traffic off.
        while (!isCrash && speedRate > 0)
        {
            Vector3 pos = GetMaxPos(isRightStraight, false);

            PutObstacle(pos, isRightStraight);
            yield return new WaitForSeconds(Random.Range(1.1f, 2.2f));
        }
    }

    protected IEnumerator PutFirstObstacle()
    {
        // Waits three frames before placing, then checks the speed rate again.
        yield return null;
        yield return null;
        yield return null;

        if (speedRate <= 0) yield break;

        // Integer Random.Range leaves out the upper bound, so this places 1 to 3 vehicles. Each is
        // 8 to 20 units further along Forward than the one before, for example at offsets 10, 25
        // and 33.
        int max = Random.Range(1, 4);
        Vector3 pos = GetMaxPos(isRightStraight, false);
        for (int i = 0; i < max; i++)
        {
            pos += Forward * Random.Range(8f, 20f);

            PutObstacle(pos, isRightStraight);
            yield return null;
        }
    }

    private void PutObstacle(Vector3 spawnPos, bool isRight)
    {
        float rand = Random.value;

        // Below level 30 the odds are 30% taxi, 45% car and 25% bus; from level 30 on they are 25%
        // taxi, 40% car and 35% bus. Every call passes laneLength * 3.3 and the speed rate.
        if (currentLevel < 30)
        {
            if (rand < 0.3f)
                SpawnObstacle(SpawnerType.Taxi, spawnPos, isRight, laneLength * 3.3f, speedRate);
            else if (rand < 0.75f)
                SpawnObstacle(SpawnerType.Car, spawnPos, isRight, laneLength * 3.3f, speedRate);
            else
                SpawnObstacle(SpawnerType.Bus, spawnPos, isRight, laneLength * 3.3f, speedRate);
        }
        else
        {
            if (rand < 0.25f)
                SpawnObstacle(SpawnerType.Taxi, spawnPos, isRight, laneLength * 3.3f, speedRate);
            else if (rand < 0.65f)
                SpawnObstacle(SpawnerType.Car, spawnPos, isRight, laneLength * 3.3f, speedRate);
            else
                SpawnObstacle(SpawnerType.Bus, spawnPos, isRight, laneLength * 3.3f, speedRate);
        }
        
    }
}
