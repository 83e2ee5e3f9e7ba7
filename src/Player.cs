/*
 * Global access point for the player's camera and for the mouse position in world space.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private Camera _mainCamera;

    public static Player Instance { get; private set; }
    public Camera MainCamera => _mainCamera;

    private void Awake()
    {
        // Each Awake overwrites Instance, so the last Player to wake is the one used.
        Instance = this;
    }

    public Vector3 GetWorldMousePosition()
    {
        Vector3 worldMousePosition = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
        // Flattened to z 0 so that 2D direction and dot-product maths elsewhere stays on the game
        // plane.
        worldMousePosition.z = 0;
        return worldMousePosition;
    }
}
