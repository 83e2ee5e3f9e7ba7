/*
 * Mouse-held laser beam with a power meter. Update turns the beam on and off from mouse input,
 * restores power while idle, refreshes the progress bar and stretches the beam visual to the last
 * hit. FixedUpdate raycasts, deals damage per second to any Health it hits, moves the impact
 * marker and drains power. The beam switches off on release, on an empty meter, or when the owning
 * unit dies.
 */
using UniRx;
using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField] private Unit _unit;
    [SerializeField] private float _maxDistance = 20f;
    [SerializeField] private Transform _laserSource;
    [SerializeField] private Transform _laserVisualTransform;
    [SerializeField] private LayerMask _hitMask;
    [SerializeField] private Transform _laserPoint;
    [SerializeField] private Transform _flipTarget;
    [SerializeField] private float _maxPower = 5f;
    [SerializeField] private float _powerRestore = 1f;
    [SerializeField] private ReactiveProperty<float> _power = new ReactiveProperty<float>();
    [SerializeField] private float _damage = 10f;
    [SerializeField] private GameObject _laserBodyVisual;
    [SerializeField] private UIProgressBar _progressBar;

    private RaycastHit2D _hit;
    private bool _isActive;

    /// <summary>
    /// The flip target's x scale is 1 or -1, so the beam points along or against the source's right
    /// axis to match the sprite facing.
    /// </summary>
    public Vector3 Direction => _laserSource.right * _flipTarget.localScale.x;

    private void Awake()
    {
        _power.Value = _maxPower;
        ToggleLaser(false);
        _unit.IsAlive.Subscribe(isAlive => { if (isAlive is false) { ToggleLaser(false); } }).AddTo(this);
    }

    private void Update()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        // Firing can only start above 1 power, so an almost empty meter cannot restart the beam.
        if (Input.GetMouseButtonDown(0) && _power.Value > 1)
        {
            ToggleLaser(true);
        }
        if (Input.GetMouseButtonUp(0))
        {
            ToggleLaser(false);
        }

        if (_isActive is false)
        {
            // Power regains _powerRestore per second only while the beam is off; with defaults,
            // refilling from empty takes 5 seconds.
            _power.Value = Mathf.MoveTowards(_power.Value, _maxPower, _powerRestore * Time.deltaTime);
        }

        _progressBar.SetProgress(_power.Value / _maxPower);


        if (_isActive is false)
        {
            return;
        }

        // Uses the hit stored by the last FixedUpdate raycast; without a hit the beam is drawn at
        // full range.
        float beamLength = _hit.collider ? _hit.distance : _maxDistance;
        // The visual is placed at the beam's midpoint and scaled along x to the beam length, so it
        // spans from the source to the hit.
        _laserVisualTransform.position = _laserSource.position + Direction * beamLength * 0.5f;
        _laserVisualTransform.rotation = _laserSource.rotation;
        _laserVisualTransform.localScale = new Vector3(beamLength, 1, 1);
    }

    private void FixedUpdate()
    {
        Beam();
    }

    private void Beam()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        if (_isActive is false)
        {
            return;
        }

        _hit = Physics2D.Raycast(_laserSource.position, Direction, _maxDistance, _hitMask);

        if (_hit.collider != null)
        {
            if (_hit.collider.gameObject.TryGetComponent(out Health health))
            {
                // Scaled by the fixed step, so _damage is damage per second of contact.
                health.DealDamage(_damage * Time.fixedDeltaTime);
            }

            _laserPoint.gameObject.SetActive(true);
            _laserPoint.position = _hit.point;
        }
        else
        {
            _laserPoint.gameObject.SetActive(false);
        }

        // Drains 1 power per second while firing, so a full meter of 5 lasts 5 seconds.
        _power.Value = Mathf.MoveTowards(_power.Value, 0f, Time.fixedDeltaTime);

        if (_power.Value <= 0f)
        {
            ToggleLaser(false);
        }
    }

    public void ToggleLaser(bool laserState)
    {
        _isActive = laserState;
        _laserVisualTransform.gameObject.SetActive(laserState);
        _laserPoint.gameObject.SetActive(laserState);
        _laserBodyVisual.SetActive(laserState);
    }
}
