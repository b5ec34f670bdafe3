/*
 * Keeps two effect templates, a smoke trail and a rocket launch, and hands out copies of them
 * through ObjectPool. Awake switches both templates off and builds a pool of four for each. The
 * getters then draw from those pools, and the two-transform GetSmoke also places the smoke between
 * two points.
 */
namespace Altevel
{
    using Singleton;

    using UnityEngine;

    /// <summary>
    /// Менеджер эффектов
    /// </summary>
    public class EffectManager : Singleton<EffectManager>
    {
        #region Fields

        /// <summary>
        /// Эффект шлейфа
        /// </summary>
        [SerializeField]
        private GameObject smoke;

        /// <summary>
        /// Вылет ракеты
        /// </summary>
        [SerializeField]
        private GameObject rocket;

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Настраиваем пулы объектов
            this.smoke.SetActive(false);
            this.rocket.SetActive(false);

            // The pools are built only after both templates are switched off, so no getter may be
            // called before Awake has run.
            ObjectPool.CreatePool(this.smoke, 4);
            ObjectPool.CreatePool(this.rocket, 4);
        }

        #endregion

        /// <summary>
        /// Get smoke.
        /// </summary>
        public GameObject GetSmoke()
        {
            return ObjectPool.GetObject(this.smoke);
        }

        /// <summary>
        /// Get smoke.
        /// </summary>
        public GameObject GetSmoke(Transform transform0, Transform transform1)
        {
            GameObject smk = this.GetSmoke();
            
            // ResetTransforms runs before the position is set, so the point placed below is the
            // one the copy keeps.
            smk.transform.ResetTransforms();

            Vector3 delta = transform1.position - transform0.position;
            // The smoke sits at transform0's position plus delta.Mul(0.5f), along the line from
            // transform0 toward transform1.
            Vector3 pos = transform0.position + delta.Mul(0.5f);

            smk.transform.position = pos;

            return smk;
        }

        /// <summary>
        /// Get rocket.
        /// </summary>
        public GameObject GetRocket()
        {
            return ObjectPool.GetObject(this.rocket);
        }

        #endregion
    }
}
