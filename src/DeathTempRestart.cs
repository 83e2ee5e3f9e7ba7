/*
 * Shows a death message once the watched unit dies, and after that lets the R key reload scene
 * index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class DeathTempRestart : MonoBehaviour
{
    [SerializeField] private Unit _svin;
    [SerializeField] private GameObject _deathNote;

    private void Start()
    {
        // Hidden at start so it only appears through the subscription below, which fires when
        // IsAlive turns false.
        _deathNote.SetActive(false);
        _svin.IsAlive.Subscribe(isAlive => { if (isAlive == false) { _deathNote.SetActive(true); } }).AddTo(this);
    }

    private void Update()
    {
        // The alive check comes first, so R does nothing while the unit lives.
        if (_svin.IsAlive.Value is false && Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(0);
        }
    }
}
