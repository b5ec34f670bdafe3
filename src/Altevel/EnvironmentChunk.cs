namespace Altevel
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Chunk of environment
    /// </summary>
    public class EnvironmentChunk : MonoBehaviour
    {
        /// <summary>
        /// Size of chunk
        /// </summary>
        public Vector2 Size;

        /// <summary>
        /// Environment randomizers
        /// </summary>
        private List<EnvironmentRandomizer> randomizers = new List<EnvironmentRandomizer>();

        /// <summary>
        /// Randomizers
        /// </summary>
        public List<EnvironmentRandomizer> Randomizers
        {
            // The list is filled lazily from children, including inactive ones, while it is empty,
            // so disabled randomizers are still regenerated.
            get
            {
                if (this.randomizers.Count == 0)
                {
                    this.GetComponentsInChildren(true, this.randomizers);
                }
                return this.randomizers;
            }
        }

        /// <summary>
        /// Regenerate environment
        /// </summary>
        public void RandomizeEnvironment()
        {
            // Each randomizer returns its current objects to the pool and places a new random set.
            foreach (var r in this.Randomizers) 
            {
                r.Regenerate();
            }
        }

        /// <summary>
        /// Draw debug gizmos
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            // Draws the chunk bounds in the editor, centred on its position.
            Vector2[] crns = Globals.GetCorners(this.transform.position, this.Size);
            Globals.DrawCorners(crns, Color.yellow);
        }
    }
}
