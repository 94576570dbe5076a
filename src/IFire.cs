/// <summary>
/// Something fire can burn: Fire deals damage to it each physics step, and resistance takes the
/// damage before anything else does.
/// </summary>
public interface IFire
{
    float MaxFireResistance { get; }
    float FireResistance { get; set; }
    void DealFireDamage(float damage);
    void RenewFireResistance();
}
