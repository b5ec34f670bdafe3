/*
 * Holds shared layer names with lazily fetched layer IDs, plus helpers for sorting sprites by
 * height and drawing rectangle outlines as gizmos. Each ID starts at -1, is fetched with
 * LayerMask.NameToLayer on first read, and is then reused.
 */
using Altevel.Data;

namespace Altevel
{
	using UnityEngine;

	/// <summary>
	/// Globals.
	/// </summary>
	public static class Globals
	{
		#region Fields
		/// <summary>
		/// Layer names.
		/// </summary>
		public static string ObstaclesLayer = "Obstacles";
		public static string RocketLayer = "Rocket";
		public static string PlayerLayer = "Player";
		public static string ObstacleCheckerLayer = "ObstacleChecker";
		public static string PlayerNearMissLayer = "PlayerNearMiss";

		/// <summary>
		/// The name fields are public and writable, but an ID stays cached once read, so changing a
		/// name afterwards does not change its ID.
		/// </summary>
		private static int playerNearMissID = -1;
		private static int obstacleCheckerID = -1;
		private static int obstaclesLayerID = -1;
		private static int rocketLayerID = -1;
		private static int playerLayerID = -1;
		#endregion

		#region Properties
		public static int PlayerNearMissID
		{
			get
			{
				// NameToLayer returns -1 for an unknown layer name. In that case the cache stays
				// at -1 and the lookup repeats on every read.
				if (Globals.playerNearMissID == -1)
				{
					Globals.playerNearMissID = LayerMask.NameToLayer (Globals.PlayerNearMissLayer);
				}
				return Globals.playerNearMissID;
			}
		}

		public static int ObstacleCheckerID
		{
			get
			{
				if (Globals.obstacleCheckerID == -1)
				{
					Globals.obstacleCheckerID = LayerMask.NameToLayer (Globals.ObstacleCheckerLayer);
				}
				return Globals.obstacleCheckerID;
			}
		}

		public static int ObstaclesLayerID
		{
			get
			{
				if (Globals.obstaclesLayerID == -1)
				{
					Globals.obstaclesLayerID = LayerMask.NameToLayer (Globals.ObstaclesLayer);
				}
				return Globals.obstaclesLayerID;
			}
		}

		public static int RocketLayerID
		{
			get
			{
				if (Globals.rocketLayerID == -1)
				{
					Globals.rocketLayerID = LayerMask.NameToLayer (Globals.RocketLayer);
				}
				return Globals.rocketLayerID;
			}
		}

		public static int PlayerLayerID
		{
			get
			{
				if (Globals.playerLayerID == -1)
				{
					Globals.playerLayerID = LayerMask.NameToLayer (Globals.PlayerLayer);
				}
				return Globals.playerLayerID;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Corners of a rectangle of the given size centered at the position.
		/// </summary>
		public static Vector2[] GetCorners (Vector2 position, Vector2 size)
		{
			// Turns size into offsets on both sides of position through half = size.Mul(0.5f),
			// then reuses the offset overload.
			Vector2 half = size.Mul (0.5f);
			return Globals.GetCorners (position, -half.x, half.x, -half.y, half.y);
		}

		/// <summary>
		/// Sorting order by vertical position.
		/// </summary>
		public static int GetSortingOrder (float y)
		{
			// Higher y gives a lower order, so lower sprites draw over higher ones: y 0 gives
			// 15000, y 2 gives 12000 and y -10 gives 30000.
			return 30000 - (int)(1500f * (y + 10f));
		}

		/// <summary>
		/// Corners of a rectangle given by offsets from the position.
		/// </summary>
		public static Vector2[] GetCorners (Vector2 position, float dxMin, float dxMax, float dyMin, float dyMax)
		{
			// With dxMin below dxMax and dyMin below dyMax, the corners come out bottom-left,
			// bottom-right, top-right, top-left, one loop around the rectangle.
			Vector2 bottomLeft = position;
			bottomLeft.x += dxMin;
			bottomLeft.y += dyMin;

			Vector2 bottomRight = position;
			bottomRight.x += dxMax;
			bottomRight.y += dyMin;

			Vector2 topRight = position;
			topRight.x += dxMax;
			topRight.y += dyMax;

			Vector2 topLeft = position;
			topLeft.x += dxMin;
			topLeft.y += dyMax;

			return new Vector2[] { bottomLeft, bottomRight, topRight, topLeft };
		}

		/// <summary>
		/// Draws the contour through the corners as gizmos.
		/// </summary>
		public static void DrawCorners (Vector2[] corners, Color color, bool isClosedContour = true)
		{
			Gizmos.color = color;
			// Draws a line between each pair of neighbouring corners. The closing line needs at
			// least one corner, because an empty array would be indexed at -1.
			for (int i = 0; i < corners.Length - 1; i++)
			{
				Gizmos.DrawLine (corners[i], corners[i + 1]);
			}

			if (isClosedContour)
			{
				Gizmos.DrawLine (corners[corners.Length - 1], corners[0]);
			}
		}
		#endregion
	}
}
