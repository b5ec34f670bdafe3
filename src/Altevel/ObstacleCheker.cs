/*
 * Trigger helper on a child object that slows its parent dynamic object to match what it overlaps
 * on the obstacles layer. On entering or staying in contact, the parent takes the lower of the two
 * speeds, or stops outright if the other collider has no EnvironmentDynamicObject.
 */
using UnityEngine;
using Altevel;

namespace Altevel
{
    public class ObstacleCheker : MonoBehaviour
    {
        private EnvironmentDynamicObject parentObject;

        protected virtual void Awake()
        {
            // The parent must carry an EnvironmentDynamicObject; it is looked up once here and
            // used on every trigger call.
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
            if (collision.gameObject.layer != Globals.ObstaclesLayerID) return;

            var edo = collision.GetComponent<EnvironmentDynamicObject>();

            if (edo != null)
            {
                // If either side is destroyed, speeds are left as they are.
                if (edo.IsDestroyed || parentObject.IsDestroyed) return;
                parentObject.Speed = Mathf.Min(parentObject.Speed, edo.Speed);
            }
            else
            {
                parentObject.Speed = 0;
            }
        }
    }
}
