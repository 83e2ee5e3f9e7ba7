/*
 * Holds hit points and an alive flag as reactive properties that other components subscribe to. HP
 * starts at MaxHP, every change is clamped to the range 0 to MaxHP, and reaching 0 triggers Kill.
 */
using UniRx;
using UnityEngine;

public class Health : MonoBehaviour
{
    public IReadOnlyReactiveProperty<float> HP => _hp;
    public IReadOnlyReactiveProperty<float> MaxHP => _maxHp;
    public IReadOnlyReactiveProperty<bool> IsAlive => _isAlive;

    [SerializeField] private ReactiveProperty<float> _hp = new ReactiveProperty<float>();
    [SerializeField] private ReactiveProperty<float> _maxHp = new ReactiveProperty<float>();
    private ReactiveProperty<bool> _isAlive = new ReactiveProperty<bool>(true);

    protected virtual void Awake()
    {
        _hp.Value = _maxHp.Value;
    }

    public float DealDamage(float damage) => DeltaHealth(-damage);
    public float DeltaHealth(float delta)
    {
        float prevHp = _hp.Value;
        // Example: HP 5 and damage 10 clamp to 0, so Kill runs and the method returns -5, the
        // change actually applied.
        _hp.Value = Mathf.Clamp(_hp.Value + delta, 0, _maxHp.Value);
        if (_hp.Value <= 0)
        {
            Kill();
        }
        return _hp.Value - prevHp;
    }
    public virtual void Kill()
    {
        // Repeated kills return early, so IsAlive turns false only once.
        if (IsAlive.Value is false)
        {
            return;
        }
        _isAlive.Value = false;
    }
}
