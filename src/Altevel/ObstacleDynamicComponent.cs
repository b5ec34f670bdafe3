/*
 * Moving obstacle taken from a pool. Each enable resets its animator, destroyed flag and speed,
 * and it reacts to triggers by layer. A rocket returns it to the pool, and the player wrecks it. A
 * destroyed obstacle also wrecks it, while a live obstacle makes it match the slower speed. Speed
 * and the destroyed flag are stored on the sibling EnvironmentDynamicObject, so ObstacleCheker and
 * this class read and write the same values.
 */
using UnityEngine;
using Altevel.Data;
using Altevel;

namespace Altevel
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(BoxCollider2D))]
    public class ObstacleDynamicComponent : ObstacleComponent
    {
        public int ID;

        /// <summary>
        /// A fresh speed is drawn from this range every time the obstacle is enabled.
        /// </summary>
        public RangeF InitialSpeedRange = new RangeF(3f, 10);
        public float AnimationDelay = 0.2f;
        public bool IsCrashed = false;

        private EnvironmentDynamicObject dynamicObject;
        public EnvironmentDynamicObject DynamicObject
        {
            get { return MonoExt.GetComponent(this, ref dynamicObject); }
        }

        public bool IsDestroyed
        {
            get { return DynamicObject.IsDestroyed; }
            set { DynamicObject.IsDestroyed = value; }
        }
        private Animator obstacleAC;
        private Animator ObstacleAC
        {
            get { return MonoExt.GetComponent(this, ref obstacleAC); }
        }
        public float Speed
        {
            get { return DynamicObject.Speed; }
            set { DynamicObject.Speed = value; }
        }

        protected override void OnEnable()
        {
            // The base is not called, so Created is raised once, below, after the reset.
            // The Blend parameter picks the visual variant from ID.
            ObstacleAC.SetFloat("Blend", ID);
            ObstacleAC.SetBool("IsCrashed", false);

            ObstacleCollider.isTrigger = true;
            ObstacleCollider.enabled = true;
            IsDestroyed = false;
            Speed = InitialSpeedRange.GetValueInsideRange();

            OnCreated();
        }
        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            var layer = collision.gameObject.layer;

            if (layer == Globals.RocketLayerID)
            {
                DestroyObstacleImmediate();
            }
            else if (layer == Globals.ObstaclesLayerID)
            {
                CheckObstacleCollision(collision);
            }
            else if (layer == Globals.PlayerLayerID)
            {
                Explode(collision);
            }

            // The base call raises Collided for every layer, after the layer-specific reaction
            // above.
            base.OnTriggerEnter2D(collision);
        }

        public void OnTriggerStay2D(Collider2D collision)
        {
            CheckObstacleCollision(collision);
        }

        private void CheckObstacleCollision(Collider2D collision)
        {
            if (collision.gameObject.layer != Globals.ObstaclesLayerID) return;

            EnvironmentDynamicObject obstacle = collision.GetComponent<EnvironmentDynamicObject>();

            if (obstacle != null)
            {
                // Running into a wrecked obstacle wrecks this one too, so a crash can spread to
                // obstacles following it in the same line.
                if (obstacle.IsDestroyed)
                {
                    Explode(collision);
                }
                else
                {
                    Speed = Mathf.Min(Speed, obstacle.Speed);
                }
            }
            else
            {
                // A collider on the obstacles layer without a dynamic object is treated as static,
                // so this obstacle stops behind it.
                Speed = 0;
            }
        }

        public void EnableDestoyedGraphics()
        {
            ObstacleAC.SetBool("IsCrashed", true);
        }
        public void Explode(Collider2D collision)
        {
            // The guard makes Explode run once per life, so smoke and the delayed crash sprite are
            // not repeated on later contacts.
            if (IsDestroyed) return;
            IsDestroyed = true;

            Speed = 0;
            // Invoke is called by method name, so renaming EnableDestoyedGraphics silently stops
            // the crash sprite from appearing.
            Invoke("EnableDestoyedGraphics", AnimationDelay);
            EffectManager.Instance.GetSmoke(transform, collision.transform);
        }

        private void DestroyObstacleImmediate()
        {
            // A rocket hit sets no smoke and no crash state.
            this.ReturnToPool();
        }
    }
}
