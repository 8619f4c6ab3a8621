/*
 * Integer 2D and 3D vectors with conversions from Unity float vectors.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
	public struct Vector2Int {
		public int x;
		public int y;

		public Vector2Int(int x, int y) {
			this.x = x;
			this.y = y;
		}

		public Vector2Int(Vector2 value) {
			// Casting truncates toward zero, so (2.7, -2.7) becomes (2, -2); the implicit operator
			// does the same.
			x = (int) value.x;
			y = (int) value.y;
		}

		public override string ToString() {
			return "{" + x + ", " + y + "}";
		}

		public static implicit operator Vector2Int(Vector2 value) {
			return new Vector2Int((int) value.x, (int) value.y);
		}
	}

	public struct Vector3Int {
		public int x;
		public int y;
		public int z;

		public Vector3Int(int x, int y, int z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() {
			return "{" + x + ", " + y + ", " + z + "}";
		}

		public static implicit operator Vector3Int(Vector3 value) {
			// Unlike Vector2Int, components are rounded to the nearest integer, so 2.7 becomes 3.
			return new Vector3Int(Mathf.RoundToInt(value.x), Mathf.RoundToInt(value.y), Mathf.RoundToInt(value.z));
		}
	}
}
