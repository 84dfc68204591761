/*
 * Wraps particle systems so they can be moved to a point and played or burst there. Awake must
 * call Init on each Effect before Play or Emit are used.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
    public Effect stars;
    public Effect spark;

    public void Awake() {
        stars.Init();
        spark.Init();
    }

	[System.Serializable]
	public class Effect {
        private Transform transform;
        [SerializeField]
        private ParticleSystem particleSystem;

        /// <summary>
        /// Caches the system's transform; Play and Emit rely on it.
        /// </summary>
        public void Init() {
            transform = particleSystem.transform;
        }

        /// <summary>
        /// Moves the system in x and y but keeps its own z, so it stays at the same depth layer.
        /// </summary>
        public void Play(Vector3 pos) {
            pos.z = transform.position.z;
            transform.position = pos;
            particleSystem.Play();
        }

        public void Emit(Vector3 pos, float count ) {
            pos.z = transform.position.z;
            transform.position = pos;
            // The count is truncated to an int, so 2.7 emits 2 particles.
            particleSystem.Emit((int)count);
        }
	}
}
