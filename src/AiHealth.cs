/// <summary>
/// An enemy's health: also tells its listeners the fraction of health left (0 to 1) after each
/// change.
/// </summary>
public class AiHealth : Health
{
    public FloatEvent onHealthChanged = new FloatEvent();

    public override void AddAmount(float amount)
    {
        base.AddAmount(amount);
        onHealthChanged.Invoke(m_Amount / MaxHealth);
    }
}
