/*
 * Abstract hook base for gimmicks; its three virtual methods do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;

public abstract class BaseGimmick : MonoBehaviour
{
    public virtual void Prepare(BaseFloor myFloor)
    {

    }

    public virtual void OnSpawnObstacle(Obstacle obs)
    {

    }

    public virtual void Deactivate()
    {

    }
}
