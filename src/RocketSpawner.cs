/*
 * Spawns random rocket prefabs on a circle around the target and aims them at it, at an interval
 * that keeps shrinking. Update lowers the base interval, and the coroutine restarts itself after
 * each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketSpawner : MonoBehaviour
{
    [SerializeField] private float _spawnTime = 1.5f;
    [SerializeField] private float _spawnTimeReduce = 0.05f;
    [SerializeField] private float _minSpawnTime = 0.1f;
    [SerializeField] private float _radius = 60f;
    [SerializeField] private List<Rocket> _rocketPrefabs;
    [SerializeField] private Transform _svin;

    private void Start()
    {
        StartCoroutine(CoSpawn());
    }

    private void Update()
    {
        // Shrinks by _spawnTimeReduce per second down to _minSpawnTime; with the defaults, going
        // from 1.5 to 0.1 takes 28 seconds.
        _spawnTime = Mathf.MoveTowards(_spawnTime, _minSpawnTime, _spawnTimeReduce * Time.deltaTime);
    }

    private IEnumerator CoSpawn()
    {
        // Each wait is 0.01 to 2 times the current interval, which averages about one interval.
        yield return new WaitForSeconds(_spawnTime * Random.Range(0.01f, 2f));

        // Normalizing a random offset and multiplying by _radius puts the rocket on a 60-unit
        // circle around the target.
        Rocket rocket = Instantiate(_rocketPrefabs[Random.Range(0, _rocketPrefabs.Count)], _svin.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized * _radius, default);
        rocket.SetTarget(_svin);
        rocket.transform.right = (_svin.position - rocket.transform.position).normalized;

        StartCoroutine(CoSpawn());
    }
}
