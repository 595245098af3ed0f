/*
 * Gives other code a static handle, Instance, set in Awake to the latest spawner, and Play copies
 * the effect prefab to the given position, making one new object per call.
 */
using UnityEngine;

namespace GGJ25.Components
{
    /// <summary>
    /// Plays the effect where a bubble pops.
    /// </summary>
    public class EffectSpawner : MonoBehaviour
    {
        public static EffectSpawner Instance { get; private set; }

        [SerializeField] private GameObject effectPrefab;

        void Awake()
        {
            Instance = this;
        }

        public void Play(Vector3 position)
        {
            GameObject effect = Instantiate(effectPrefab);
            effect.transform.position = position;
        }
    }
}
