/*
 * Base obstacle that makes its box collider an enabled trigger and raises lifecycle events.
 * Enabling raises Created, disabling raises Removed, and each trigger entry raises Collided with
 * the other collider. ObstaclesController relies on Removed to take the obstacle out of its
 * per-line list.
 */
using UnityEngine;
using Altevel;
using Altevel.Data;

namespace Altevel
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ObstacleComponent : MonoBehaviour
    {
        /// <summary>
        /// Road line index, set by the spawner before activation; the spawner reads it again on
        /// removal to find the right list, so it must not change while the obstacle is on scene.
        /// </summary>
        public int Line;
        private BoxCollider2D obstacleCollider;
        public BoxCollider2D ObstacleCollider
        {
            get { return MonoExt.GetComponent(this, ref obstacleCollider); }
        }
        #region events
        public event TypedEventHandler<ObstacleComponent> Created;
        public event TypedEventHandler<ObstacleComponent> Removed;
        public event TypedEventHandler<ObstacleComponent, Collider2D> Collided;
        #endregion events
        #region Unity specific methods
        protected virtual void OnEnable()
        {
            ObstacleCollider.isTrigger = true;
            ObstacleCollider.enabled = true;

            OnCreated();
        }
        protected virtual void OnDisable()
        {
            OnRemoved();
        }
        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            OnCollided(collision);
        }
        #endregion unity specific methods

        #region methods
        protected virtual void OnCreated()
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            var handler = Created;
            if (handler != null) handler(this);
        }
        protected virtual void OnRemoved()
        {
            var handler = Removed;
            if (handler != null) handler(this);
        }
        protected virtual void OnCollided(Collider2D args)
        {
            var handler = Collided;
            if (handler != null) handler(this, args);
        }
        #endregion methods
    }
}
