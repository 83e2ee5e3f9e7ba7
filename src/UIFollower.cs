/*
 * Keeps a UI element at the screen position of a target transform plus a world-space offset.
 */
using UnityEngine;

public class UIFollower : MonoBehaviour
{
    [SerializeField] private RectTransform _rectTransform;
    [SerializeField] private Vector3 _offset;

    private Transform _target;

    private void LateUpdate()
    {
        // Runs in LateUpdate so the target has already moved this frame.
        _rectTransform.position = Player.Instance.MainCamera.WorldToScreenPoint(_target.position + _offset);
    }

    public void SetTarget(Transform target)
    {
        _target = target;
    }
}
