/// <summary>
/// A BaseCar with no behaviour beyond its base class.
/// </summary>
public class Car : BaseCar
{
    protected override void Awake()
    {
        base.Awake();
    }
}
