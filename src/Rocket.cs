/*
 * A homing rocket unit. While alive, FixedUpdate turns it toward its target at a limited rate and
 * drives it forward at constant speed. Hitting a unit of another faction kills the rocket and
 * damages that unit, and a timer kills it after _autoKillTime seconds anyway. On death it hides,
 * explodes, stops its physics and flames, and Unit's auto-destroy removes the object.
 */
using System.Collections;
using UniRx;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    [SerializeField] private Unit _unit;
    [SerializeField] private Collider2D _collider;
    [SerializeField] private GameObject _visual;
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private Transform _startTarget;
    [SerializeField] private GameObject _explosionPrefab;
    [SerializeField] private ParticleSystem _fire;
    [SerializeField] private float _moveSpeed = 8f;
    [SerializeField] private float _rotationSpeed = 180f;
    [SerializeField] private float _damage = 50f;
    [SerializeField] private float _autoKillTime = 120f;

    private Transform _target;

    private void Start()
    {
        if (_startTarget)
        {
            SetTarget(_startTarget);
        }

        // Physics and collider are disabled so a dead rocket cannot collide again or keep moving
        // while it waits to be destroyed.
        _unit.IsAlive.Subscribe(alive => 
        {
            if (alive is false)
            {
                _visual.SetActive(false);
                Instantiate(_explosionPrefab, transform.position, default);
                _rigidbody.simulated = false;
                _collider.enabled = false;
                _fire.Stop();
            }
        }).AddTo(this);

        StartCoroutine(CoAutoKill());
    }

    private void FixedUpdate()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        Vector2 direction = (Vector2)_target.position - _rigidbody.position;
        float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // Turning is capped at _rotationSpeed degrees per second (default 180), so the rocket arcs
        // toward the target rather than snapping to it.
        float newAngle = Mathf.MoveTowardsAngle(_rigidbody.rotation, targetAngle, _rotationSpeed * Time.fixedDeltaTime);
        _rigidbody.MoveRotation(newAngle);

        // Velocity is set from the rotated facing every step, so the rocket always flies where it
        // points at _moveSpeed.
        _rigidbody.linearVelocity = _rigidbody.transform.right * _moveSpeed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent(out Unit unit))
        {
            // Same-faction contacts are ignored, so rockets do not destroy each other.
            if (unit.Faction != _unit.Faction)
            {
                _unit.Kill();
                unit.DealDamage(_damage);
            }
        }
    }

    public void SetTarget(Transform target)
    {
        _target = target;
    }

    private IEnumerator CoAutoKill()
    {
        yield return new WaitForSeconds(_autoKillTime);
        _unit.Kill();
    }
}
