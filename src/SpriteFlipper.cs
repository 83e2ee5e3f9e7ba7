/*
 * Mirrors the listed transforms on x so the sprite faces the target point, and records whether it
 * is mirrored.
 */
using UnityEngine;

public class SpriteFlipper : MonoBehaviour
{
    [SerializeField] private Transform[] _flipped;
    [SerializeField] private Transform _root;

    public bool IsFlipped { get; private set; }

    public void SetTarget(Vector3 target)
    {
        Vector3 targetVector = target - _root.position;
        float dot = Vector3.Dot(_root.right, targetVector);

        foreach (Transform flipped in _flipped)
        {
            flipped.localScale = new Vector3(dot > 0 ? 1 : -1, 1, 1);
        }

        // A target exactly perpendicular to the root (dot 0) counts as flipped, which matches the
        // -1 scale above.
        IsFlipped = dot <= 0;
    }
}
