/// <summary>
/// A BaseCar that adds no behaviour of its own.
/// </summary>
public class Bus : BaseCar
{
    protected override void Awake()
    {
        base.Awake();
    }
}
