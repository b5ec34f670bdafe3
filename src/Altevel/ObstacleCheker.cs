using UnityEngine;
using Altevel;

namespace Altevel
{
    /// <summary>
    /// Child trigger of an EnvironmentDynamicObject. It slows the parent to the speed of whatever
    /// obstacle is inside the trigger.
    /// </summary>
    public class ObstacleCheker : MonoBehaviour
    {
        private EnvironmentDynamicObject parentObject;

        protected virtual void Awake()
        {
            // Requires the parent to carry EnvironmentDynamicObject; otherwise later checks hit a
            // null reference.
            parentObject = transform.parent.GetComponent<EnvironmentDynamicObject>();
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            CheckObstacleCollision(collision);
        }

        protected virtual void OnTriggerStay2D(Collider2D collision)
        {
            CheckObstacleCollision(collision);
        }

        private void CheckObstacleCollision(Collider2D collision)
        {
            var go = collision.gameObject;
            var layer = go.layer;

            if (layer != Globals.ObstaclesLayerID) return;

            var edo = collision.GetComponent<EnvironmentDynamicObject>();

            if (edo != null)
            {
                // Wrecks are ignored here, so the parent does not slow behind a crashed car.
                if (edo.IsDestroyed || parentObject.IsDestroyed) return;
                // Only ever matches the slower speed; it never speeds the parent up.
                var speed = Mathf.Min(parentObject.Speed, edo.Speed);
                parentObject.Speed = speed;
            }
            else
            {
                // A non-dynamic obstacle ahead stops the parent completely.
                parentObject.Speed = 0;
            }
        }
    }
}
