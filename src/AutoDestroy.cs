/*
 * Destroys its GameObject _delay seconds (default 5) after Play starts the waiting coroutine;
 * Start calls Play on its own when _playInAwake is set.
 */
using System.Collections;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField] private bool _playInAwake = true;
    [SerializeField] private float _delay = 5f;

    private void Start()
    {
        if (_playInAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        StartCoroutine(CoDelay());
    }

    private IEnumerator CoDelay()
    {
        yield return new WaitForSeconds(_delay);
        Destroy(gameObject);
    }
}
