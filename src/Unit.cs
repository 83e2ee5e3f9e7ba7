/*
 * A Health with a faction that, if configured to, destroys itself after a delay once it dies.
 */
using UniRx;
using UnityEngine;

public class Unit : Health
{
    [field: SerializeField] public Faction Faction { get; private set; }
    [SerializeField] private bool _destroyOnKill = true;
    [SerializeField] private AutoDestroy _autoDestroy;

    protected override void Awake()
    {
        base.Awake();

        // AutoDestroy.Play waits its configured delay before destroying the GameObject, so death
        // effects have time to play.
        IsAlive.Subscribe(isAlive => { if (isAlive is false && _destroyOnKill) { _autoDestroy.Play(); } }).AddTo(this);
    }
}
