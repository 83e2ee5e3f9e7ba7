/*
 * Progress bar that shows a Health's HP as a fraction of its MaxHP.
 */
using UniRx;
using UnityEngine;

public class UIHealthBar : UIProgressBar
{
    [SerializeField] private Health _health;

    private void Start()
    {
        SetHealth(_health);
    }

    public void SetHealth(Health health)
    {
        // The bar updates on every HP change.
        health.HP.Subscribe(hp => SetProgress(hp / health.MaxHP.Value)).AddTo(this);
    }
}
