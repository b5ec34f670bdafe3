/*
 * Defines the vertical road zone and converts line indices into world y positions used by the
 * player and the obstacle spawner.
 */
using UnityEngine;
using Altevel;
using Altevel.Data;

namespace Altevel
{
    public class RoadManager : Singleton.Singleton<RoadManager>
    {
        public float VerticalOffset;
        public RangeF VerticalZone = new RangeF(0, 5);
        public RangeI Lines = new RangeI(0, 5);

        public int LinesCount
        {
            get { return Lines.GetRange() + 1; }
        }

        public float GetLineY(int line)
        {
            float min = transform.position.y + VerticalZone.Min + VerticalOffset;
            float max = transform.position.y + VerticalZone.Max + VerticalOffset;
            float height = max - min;
            float step = height / LinesCount;
            return line * step + min;
        }

        protected virtual void OnDrawGizmosSelected()
        {
            // The editor outline leaves out VerticalOffset, while the line spheres, drawn through
            // GetLineY, include it.
            Vector2[] corners = Globals.GetCorners(transform.position, -10, 10, VerticalZone.Min, VerticalZone.Max);
            Globals.DrawCorners(corners, Color.black);

            for (int I = 0; I < LinesCount; I++)
            {
                var pos = transform.position;
                pos.y = GetLineY(I + Lines.Min);
                Gizmos.DrawSphere(pos, 0.1f);
            }
        }
    }
}
