using Dralavel;

public class BaseSide : MapObject
{
    /// <summary>
    /// Empty by default, so a side reacts to a crash only when a subclass overrides this.
    /// </summary>
    public virtual void OnCrash()
    {

    }
}
