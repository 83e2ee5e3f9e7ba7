/*
 * Player-driven movement and aiming, run only while the unit lives: keyboard axes steer an eased
 * velocity in FixedUpdate, and the mouse position sets sprite facing and head rotation in Update.
 */
using UnityEngine;

public class Fly : MonoBehaviour
{
    [SerializeField] private Unit _unit;
    [SerializeField] private Rigidbody2D _rb;
    [SerializeField] private SpriteFlipper _flipper;
    [SerializeField] private float _acceleration = 0.3f;
    [SerializeField] private float _maxSpeed = 5f;

    [SerializeField] private float _maxAngleAt = 3f;
    [SerializeField] private float _minAngleAt = 0.1f;

    [Header("Body")]
    [SerializeField] private Transform _body;

    [Header("Head")]
    [SerializeField] private Transform _head;

    private Vector2 _currentSpeed;



    private void FixedUpdate()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        Vector2 moveVector = new (Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        // Normalizing makes diagonal input no faster than straight input.
        Vector2 desiredVelocity = moveVector.normalized * _maxSpeed;
        // Speed changes by at most _acceleration per second, so with the defaults (0.3, max 5)
        // going from rest to full speed takes about 16.7 seconds.
        _currentSpeed = Vector2.MoveTowards(_currentSpeed, desiredVelocity, _acceleration * Time.fixedDeltaTime);
        _rb.MovePosition(_rb.position + _currentSpeed * Time.fixedDeltaTime);

        // Tilts the body from upright toward the travel direction in proportion to speed: upright
        // at rest, fully along the velocity at _maxSpeed.
        _body.up = Vector2.Lerp(Vector3.up, _currentSpeed.normalized, _currentSpeed.magnitude / _maxSpeed);
    }

    private void Update()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        Vector3 mousePosition = Player.Instance.GetWorldMousePosition();
        _flipper.SetTarget(mousePosition);
        // When the flipper mirrors the sprite, the direction is negated so the head still points
        // at the mouse.
        _head.right = (mousePosition - _head.position) * (_flipper.IsFlipped ? -1 : 1);
    }
}
