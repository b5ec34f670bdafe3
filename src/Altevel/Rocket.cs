/*
 * Pooled projectile that flies right at Speed until its TTL runs out or any trigger touches it. On
 * contact it snaps to the hit object and plays its explosion animation. Awake records the
 * inspector values so that each enable restores speed, lifetime and the unexploded state.
 */
using UnityEngine;
using Altevel;

namespace Altevel
{
    public class Rocket : MonoBehaviour
    {
        private Animator rocketAC;
        public Animator RocketAC
        {
            get { return MonoExt.GetComponent(this, ref rocketAC); }
        }

        public float Speed = 100;
        public float TTL = 5;
        private float defaultSpeed;
        private float defaultTTL;
        private bool isExploded;

        protected virtual void Awake()
        {
            defaultSpeed = Speed;
            defaultTTL = TTL;
        }

        protected virtual void OnEnable()
        {
            RocketAC.SetBool("IsBoom", false);
            Speed = defaultSpeed;
            TTL = defaultTTL;
            isExploded = false;
        }

        private void DisableRocket()
        {
            this.ReturnToPool();
        }

        protected virtual void Update()
        {
            if (isExploded) return;

            var p = transform.position;
            // Moves along world x only, scaled by frame time.
            p.x += Speed * Time.deltaTime;
            transform.position = p;

            TTL -= Time.deltaTime;
            // Once exploded, Update returns early, so the TTL countdown no longer calls
            // DisableRocket.
            if (TTL < 0) DisableRocket();
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            Speed = 0;
            transform.position = collision.transform.position;
            RocketAC.SetBool("IsBoom", true);
            isExploded = true;
        }
    }
}
