namespace Altevel
{
    using UnityEngine;

    /// <summary>
    /// Динамический объект окружения
    /// </summary>
    public class EnvironmentDynamicObject : EnvironmentObject
    {
        #region Fields

        /// <summary>
        /// Set externally. Update keeps running its movement regardless of this flag.
        /// </summary>
        public bool IsDestroyed;
        
        /// <summary>
        /// Скорость объекта
        /// </summary>
        private float speed = 5;

        #endregion

        #region Properties

        /// <summary>
        /// Скорость объекта
        /// </summary>
        public float Speed
        {
            get
            {
                return this.speed;
            }

            // Truncates toward zero to two decimals. For example, 5.678 is stored as 5.67.
            set
            {
                // Меняем скорость с точностью до сотых.
                // Для более плавного роста сложности
                this.speed = ((int)(value * 100)) / 100f;
            }
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Обновить положение
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (this.IsDestroyed)
            {
                return;
            }
        }

        /// <summary>
        /// Geth delta by x
        /// </summary>
        protected override double GetDeltaX()
        {
            // Adds its own speed to the world scroll. The base delta is negative, so a positive
            // Speed slows the object's leftward drift.
            return base.GetDeltaX() + this.Speed * Time.deltaTime;
        }

        #endregion

        #endregion
    }
}
