/*
 * Advances a height field on a row-major grid by one step of a damped wave equation. Interior,
 * unobstructed cells are written into fieldNew, and maxValue returns the largest absolute new
 * value; border cells are never written.
 */
namespace IxdaRen.DynamicWaterSystem {
	public static class LinearWaveEqueationSolver {
		public const float MaxDt = 1.412f;

		public static void Solve(ref float[] field, ref float[] fieldNew, ref float[] fieldSpeed, bool[] fieldObstruction,
			Vector2Int gridSize, float timeDelta, float damping, out float maxValue) {
			// Stays negative infinity when no cell is updated, as on a 2x2 grid or when every
			// interior cell is obstructed.
			maxValue = float.NegativeInfinity;

			bool disableRaycastCheck = fieldObstruction == null;

			int gridSizeX = gridSize.x;
			for (int y = 0, i = 0; y < gridSize.y; y++, i = y*gridSizeX) {
				for (int x = 0; x < gridSizeX; x++, i++) {
					if (
						// Skip the border cells
						x > 0 && y > 0 && x < gridSizeX - 1 && y < gridSize.y - 1 &&
						// Check if cell is not obstructed
						(disableRaycastCheck || !fieldObstruction[i])) {
						// This is the neighbour average minus the centre. With neighbours 1,1,1,1
						// and centre 0 it is 1; with timeDelta 0.5 the speed rises by 0.5, and the
						// new value is 0.5 times damping.
						float targetSpeed = (field[i - 1] + field[i + 1] + field[i + gridSizeX] + field[i - gridSizeX])*
						                    0.25f - field[i];

						fieldSpeed[i] += targetSpeed*timeDelta;
						fieldNew[i] = (field[i] + fieldSpeed[i])*damping;

						float absNewValue = fieldNew[i] > 0 ? fieldNew[i] : -fieldNew[i];

						if (absNewValue > maxValue) {
							maxValue = absNewValue;
						}
					}
				}
			}
		}
	}
}
