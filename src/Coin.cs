/*
 * Runs a collectible coin. It spins every frame and can follow an Obstacle through its
 * TargetTrackerCorutine. A CoinSpawner activates it with a type, and the type sets its scale,
 * sound and payout. On pickup by the player it plays an effect, reports to the spawner, adds money
 * and deactivates, and deactivation also stops any tracking.
 */
using Dralavel;
using UnityEngine;

[RequireComponent(typeof(TargetTrackerCorutine))]
public class Coin : MapObject
{
    public enum Type { Normal, Big, }

    [SerializeField] private AudioClip getSE;
    [SerializeField] private AudioClip getBigSE;

    private CoinSpawner mySpawner;
    private Type myType;
    private TargetTrackerCorutine targetTracker;

    /// <summary>
    /// Spin rate in degrees per second, scaled by Time.deltaTime in Update.
    /// </summary>
    private int rollSpeed = 60;

    protected override void Awake()
    {
        base.Awake();

        targetTracker = GetComponent<TargetTrackerCorutine>();
    }

    /// <summary>
    /// The spawner and type are stored before Activate, because OnActivate reads myType for the
    /// scale and pickup calls mySpawner.
    /// </summary>
    public void Activate(CoinSpawner spawner, Type type)
    {
        mySpawner = spawner;
        myType = type;
        Activate();
    }

    protected override void OnActivate()
    {
        base.OnActivate();

        if (myType == Type.Normal)
        {
            ChangeScale(Vector3.one * 0.5f);
        }
        else if (myType == Type.Big)
        {
            // Big coins get scale (1, 0.8, 1): one, minus 0.2 on the y axis only.
            ChangeScale(Vector3.one + Vector3.down * 0.2f);
        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();

        StopTrack();
    }

    /// <summary>
    /// diffDistance becomes the tracker's base offset, and the target's transform is what it
    /// follows.
    /// </summary>
    public void StartTrack(Obstacle target, Vector3 diffDistance)
    {
        targetTracker.UpdateBasePos(diffDistance);
        targetTracker.UpdateTarget(target.transform);
        targetTracker.StartTrack(this);
    }

    private void StopTrack()
    {
        targetTracker.StopTrack();
    }

    private void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * rollSpeed);
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Pickup needs both the Player tag and a player state other than the enum's default value.
        if (coll.CompareTag("Player")
            && ((ThisGameManager)SingletonMonoBehaviour<GameManager>.Instance).Player.MyState != default(PlayerInput.PlayerState))
        {
            SpawnerType type = (myType == Type.Normal ?
                SpawnerType.CoinEffect : SpawnerType.BigCoinEffect);
            BaseEffect effect = SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(type).GetComponent<BaseEffect>();
            effect.PlayEffect(MyWorldPos);

            mySpawner.OnCollect();

            // A Normal coin pays 2 and a Big coin pays 20, each with its own sound.
            int money = 2;
            if (myType == Type.Big)
            {
                money = 20;
                SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundType.SE, getBigSE, SoundManager.Space.TwoD, 0, 0.4f);
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundType.SE, getSE, SoundManager.Space.TwoD, 0, 0.4f);
            }
            SingletonMonoBehaviour<MoneyManager>.Instance.EarnOnView(money);

            Deactivate();
        }
    }
}
