/*
 * Counts elapsed time while the watched unit lives and shows it as minutes and seconds.
 */
using TMPro;
using UnityEngine;

public class UITimer : MonoBehaviour
{
    [SerializeField] private TMP_Text _timerText;
    [SerializeField] private float _timer;
    [SerializeField] private Unit _unit;

    private void Update()
    {
        if (_unit.IsAlive.Value is false)
        {
            return;
        }

        _timer += Time.deltaTime;
        // Example: 125.4 seconds shows as 02:05.
        _timerText.text = $"{Mathf.FloorToInt(_timer / 60):00}:{Mathf.FloorToInt(_timer % 60):00}";
    }
}
