/*
 * Scrolls a scene object along x each frame by the shared EnvironmentManager Speed and returns it
 * to the pool once it passes the manager's DestroyPosition. OnEnable caches the transform and sets
 * the sprite's sorting order from its height. Update then moves the object by GetDeltaX, which
 * subclasses extend.
 */
namespace Altevel
{
    using System;

    using Singleton;

    using UnityEngine;

    using Random = UnityEngine.Random;

    /// <summary>
    /// Объект окружения
    /// </summary>
    public class EnvironmentObject : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Рендер представления объекта
        /// </summary>
        public SpriteRenderer ObjectRenderer;

        /// <summary>
        /// Объект не разрушается
        /// </summary>
        public bool IsDontDestroyable;

        /// <summary>
        /// The tr
        /// </summary>
        private Transform tr;

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Awake.
        /// </summary>
        protected virtual void Awake()
        {
            if (this.ObjectRenderer == null)
            {
                this.ObjectRenderer = this.GetComponent<SpriteRenderer>();
            }
        }

        /// <summary>
        /// Старт.
        /// </summary>
        protected virtual void OnEnable()
        {
            this.tr = this.transform;

            if (this.ObjectRenderer != null)
            {
                // The order is set once per enable from the y at that moment, so later vertical
                // moves do not re-sort the sprite.
                this.ObjectRenderer.sortingOrder = Globals.GetSortingOrder(this.transform.position.y);
            }
        }

        /// <summary>
        /// Обновить положение
        /// </summary>
        protected virtual void Update()
        {
            var p = this.tr.position;

            double dist = this.GetDeltaX();
            p.x = (float)dist + p.x;
            this.tr.position = p;

            // DestroyPosition is compared with world x as it stands, not offset by the manager's
            // position. Objects flagged IsDontDestroyable keep moving past it.
            if (!this.IsDontDestroyable && p.x < Singleton<EnvironmentManager>.Instance.DestroyPosition)
            {
                this.ReturnToPool();
            }
        }

        protected virtual double GetDeltaX()
        {
            // Positive Speed moves the object left: Speed 10 over a 0.02 s frame gives -0.2.
            return -Singleton<EnvironmentManager>.Instance.Speed * Time.deltaTime;
        }

        #endregion

        #endregion
    }
}
