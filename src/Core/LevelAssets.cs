/*
 * Builds GridData cube layouts, taking a grid from GameController by name when it has one and
 * otherwise generating it from a shape name. LoadGridLevel and GenerateGrid both end in
 * getGeneratedShapeGrid, GenerateGrid after drawing a name at random. That method reads
 * orientation and dimension suffixes, strips them and dispatches on the bare shape to a builder.
 * Builders return ArrayLists of CubeData, the composites being assembled from offset createLine
 * and createPlateShape calls, and the cubes plus a per-shape grid factor go to GridData.Create.
 */
using Controllers;
using Core.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Core
{
	public static class LevelAssets
	{
		public const string BOX_SHAPE = "random_box";

		public const string CUBE_SHAPE = "cube";

		public const string PLATE_OR_WINDOW_SHAPE = "plate_or_window";

		public const string PLATE_SHAPE = "plate";

		public const string WINDOW_SHAPE = "window";

		public const string LADDERS_SHAPE = "ladders";

		public const string COMPOSITE_1_SHAPE = "composite_1";

		public const string COMPOSITE_2_SHAPE = "composite_2";

		public const string COMPOSITE_3_SHAPE = "composite_3";

		public const string LINE_SHAPE = "line";

		private const string Z_ORIENT_TYPE = "_orientZ";

		private const string X_ORIENT_TYPE = "_orientX";

		private const string Y_ORIENT_TYPE = "_orientY";

		/// <summary>
		/// The digits after this tag replace maxDim, e.g. composite_1_dim-5 gives 5, which the odd
		/// check then raises to 6.
		/// </summary>
		private const string DIMENSION = "_dim-";

		private static Dictionary<string, bool> _predefinedLevels;

		private static bool _initialized;

		private static Dictionary<string, GridData> _grids;

		private static void _callback()
		{
		}

		public static GridData LoadGridLevel(string fileName, int maxDim)
		{
			if (_grids == null)
			{
				_grids = new Dictionary<string, GridData>();
			}
			return getGeneratedShapeGrid(fileName, maxDim);
		}

		public static GridData GenerateGrid(int maxDim)
		{
			// ladders is listed twice, so it is drawn with chance 2/11 while each other entry has
			// 1/11.
			List<string> list = new List<string>
			{
				"random_box",
				"plate_or_window",
				"ladders",
				"ladders_orientZ",
				"ladders",
				"composite_1",
				"composite_2",
				"composite_3",
				"composite_3_orientZ",
				"composite_3_orientY",
				"composite_3_orientZ_orientY"
			};
			// E.g. Random.value 0.5 gives floor(5.5) = 5, which selects composite_1.
			int index = (int)Mathf.Floor(UnityEngine.Random.value * list.Count);
			string shapeType = list[index];
			return getGeneratedShapeGrid(shapeType, maxDim);
		}

		public static GridData getGeneratedShapeGrid(string shapeType, int maxDim)
		{
			// A grid from GameController takes precedence and is returned through GridData.Clone,
			// with no suffix parsing or generation.
			if (GameController.LoadGridbyNameGridData(shapeType) != null)
			{
				return GridData.Clone(GameController.LoadGridbyNameGridData(shapeType));
			}
			int dimIndex = shapeType.IndexOf(DIMENSION);
			float gridFactor = 1f;
			bool orientX = shapeType.IndexOf(X_ORIENT_TYPE) != -1;
			bool orientZ = shapeType.IndexOf(Z_ORIENT_TYPE) != -1;
			bool orientY = shapeType.IndexOf(Y_ORIENT_TYPE) != -1;
			maxDim = ((dimIndex != -1) ? int.Parse(shapeType.Substring(dimIndex + DIMENSION.Length)) : maxDim);
			// maxDim cubed is odd exactly when maxDim is odd, so odd sizes go up by one: 3 becomes
			// 4.
			if (maxDim * maxDim * maxDim % 2 != 0)
			{
				maxDim++;
			}
			// Strips the tags so the switch sees the bare shape, e.g. composite_3_orientZ_orientY
			// becomes composite_3.
			string pattern = "_orientZ|_orientX|_orientY|_dim-\\d";
			Regex regex = new Regex(pattern);
			shapeType = regex.Replace(shapeType, string.Empty);
			ArrayList arrayList = new ArrayList();
			// A name matching no case leaves the list empty and gridFactor at 1.
			switch (shapeType)
			{
			case CUBE_SHAPE:
			case BOX_SHAPE:
				gridFactor = ((shapeType == BOX_SHAPE && maxDim <= 3) ? 0.7f : 0.7f);
				arrayList = createBoxShape(maxDim, shapeType == CUBE_SHAPE);
				break;
			case PLATE_SHAPE:
			case WINDOW_SHAPE:
			{
				gridFactor = ((maxDim > 5) ? 1.2f : 1f);
				bool plate = shapeType == PLATE_SHAPE;
				bool window = !plate && shapeType == WINDOW_SHAPE;
				arrayList = createPlateShape(maxDim, orientZ, window);
				break;
			}
			case PLATE_OR_WINDOW_SHAPE:
				// Orientation and window mode come from independent coin flips, not from suffixes.
				arrayList = createPlateShape(maxDim, UnityEngine.Random.value > 0.5, UnityEngine.Random.value > 0.5);
				break;
			case LADDERS_SHAPE:
				gridFactor = ((!orientZ) ? 1f : 0.8f);
				arrayList = createLadder(maxDim, orientZ, (UnityEngine.Random.value > 0.5) ? 1 : (-1));
				break;
			case LINE_SHAPE:
				arrayList = createLine(maxDim, orientX, orientY, orientZ);
				break;
			case COMPOSITE_1_SHAPE:
				gridFactor = ((maxDim > 6) ? 2f : 1.5f);
				arrayList = createComposite1(maxDim, orientZ, UnityEngine.Random.value > 0.5);
				break;
			case COMPOSITE_2_SHAPE:
				gridFactor = ((!orientZ) ? 1.1f : 1f);
				// The plates here are always horizontal; orientZ only changes gridFactor.
				arrayList = createComposite2(maxDim, UnityEngine.Random.value > 0.5);
				break;
			case COMPOSITE_3_SHAPE:
				gridFactor = ((maxDim > 6) ? 1.8f : 1.3f);
				arrayList = createComposite3(maxDim, orientZ, orientY);
				break;
			}
			List<CubeData> cubes = arrayList.Cast<CubeData>().ToList();
			return GridData.Create(shapeType, cubes, gridFactor);
		}

		/// <summary>
		/// Lays maxDim cubes from (shiftX, shiftY, shiftZ), stepping one unit on each flagged axis,
		/// or along X if no axis is flagged; the shifts come in Y, Z, X order. E.g. createLine(3,
		/// false, true, false, 1) gives (0,1,0), (0,2,0), (0,3,0).
		/// </summary>
		private static ArrayList createLine(int maxDim, bool orientX = true, bool orientY = false, bool orientZ = false, int shiftY = 0, int shiftZ = 0, int shiftX = 0)
		{
			int stepX;
			if (orientX)
			{
				stepX = 1;
			}
			else if (!orientY && !orientZ)
			{
				stepX = 1;
			}
			else
			{
				stepX = 0;
			}
			int stepY = orientY ? 1 : 0;
			int stepZ = orientZ ? 1 : 0;
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < maxDim; i++)
			{
				arrayList.Add(buildCubeData(i * stepX + shiftX, i * stepY + shiftY, i * stepZ + shiftZ));
			}
			return arrayList;
		}

		/// <summary>
		/// Row i is an X line of maxDim - i cubes at height i * dirY, so a dirY of -1 makes the
		/// steps descend. E.g. maxDim 4 gives rows of 4, 3, 2 and 1 cubes, 10 in all.
		/// </summary>
		private static ArrayList createLadder(int maxDim, bool zOrient = false, int dirY = 1)
		{
			ArrayList arrayList = new ArrayList();
			// If half of maxDim is odd, maxDim grows by one: 6 becomes 7, while 4 stays.
			if (maxDim / 2 % 2 != 0)
			{
				maxDim++;
			}
			for (int i = 0; i < maxDim; i++)
			{
				ArrayList range = createLine(maxDim - i, true, false, false, i * dirY);
				arrayList.AddRange(range);
				// zOrient repeats each row at z = 1 .. maxDim, making the steps maxDim + 1 cubes
				// deep.
				if (zOrient)
				{
					for (int j = 0; j < maxDim; j++)
					{
						ArrayList range2 = createLine(maxDim - i, true, false, false, i * dirY, j + 1);
						arrayList.AddRange(range2);
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Places (j, i + j, i) for each i and j; zOrient uses z = i + j instead, and yOrient
		/// stacks maxDim cubes in Y for each cell. E.g. maxDim 2 with no flags gives (0,0,0),
		/// (1,1,0), (0,1,1), (1,2,1).
		/// </summary>
		private static ArrayList createComposite3(int maxDim, bool zOrient = false, bool yOrient = false)
		{
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < maxDim; i++)
			{
				for (int j = 0; j < maxDim; j++)
				{
					if (yOrient)
					{
						for (int k = 0; k < maxDim; k++)
						{
							if (zOrient)
							{
								arrayList.Add(buildCubeData(j, i + j + k, i + j));
							}
							else
							{
								arrayList.Add(buildCubeData(j, i + j + k, i));
							}
						}
					}
					else if (zOrient)
					{
						arrayList.Add(buildCubeData(j, i + j, i + j));
					}
					else
					{
						arrayList.Add(buildCubeData(j, i + j, i));
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Horizontal plates sit at y = 0 and y = maxDim + 1, joined by four corner pillars that
		/// fill y = 1 .. maxDim.
		/// </summary>
		private static ArrayList createComposite2(int maxDim, bool window = false)
		{
			ArrayList arrayList = new ArrayList();
			ArrayList range = createPlateShape(maxDim, true, window);
			ArrayList range2 = createPlateShape(maxDim, true, window, 0, maxDim + 1);
			ArrayList range3 = createLine(maxDim, false, true, false, 1);
			ArrayList range4 = createLine(maxDim, false, true, false, 1, maxDim - 1);
			ArrayList range5 = createLine(maxDim, false, true, false, 1, 0, maxDim - 1);
			ArrayList range6 = createLine(maxDim, false, true, false, 1, maxDim - 1, maxDim - 1);
			arrayList.AddRange(range);
			arrayList.AddRange(range2);
			arrayList.AddRange(range3);
			arrayList.AddRange(range4);
			arrayList.AddRange(range5);
			arrayList.AddRange(range6);
			return arrayList;
		}

		/// <summary>
		/// The second plate starts at x = 2 * maxDim. Two X lines fill x = maxDim .. 2 * maxDim -
		/// 1: one on the y = 0, z = 0 edge and the other on the opposite edge, at y = maxDim - 1,
		/// or at z = maxDim - 1 when orientZ is set.
		/// </summary>
		private static ArrayList createComposite1(int maxDim, bool orientZ = false, bool window = false)
		{
			ArrayList arrayList = new ArrayList();
			ArrayList range = createPlateShape(maxDim, orientZ, window);
			ArrayList range2 = createPlateShape(maxDim, orientZ, window, maxDim * 2);
			ArrayList range3 = createLine(maxDim, true, false, false, 0, 0, maxDim);
			ArrayList range4 = createLine(maxDim, true, false, false, (!orientZ) ? (maxDim - 1) : 0, orientZ ? (maxDim - 1) : 0, maxDim);
			arrayList.AddRange(range);
			arrayList.AddRange(range2);
			arrayList.AddRange(range3);
			arrayList.AddRange(range4);
			return arrayList;
		}

		/// <summary>
		/// Fills a maxDim square in the XY plane at z = 0, or with orientZ in the XZ plane at y =
		/// shiftY. The window stride of maxDim - 1 keeps only the border rows and columns: maxDim 4
		/// keeps 12 of 16 cubes.
		/// </summary>
		private static ArrayList createPlateShape(int maxDim, bool orientZ = false, bool window = false, int shiftX = 0, int shiftY = 0)
		{
			ArrayList arrayList = new ArrayList();
			int stride = (!window) ? 1 : (maxDim - 1);
			for (int i = 0; i < maxDim; i++)
			{
				for (int j = 0; j < maxDim; j++)
				{
					if (!orientZ)
					{
						if (i % stride == 0 || j % stride == 0)
						{
							arrayList.Add(buildCubeData(i + shiftX, j + shiftY, 0));
						}
					}
					else if (i % stride == 0 || j % stride == 0)
					{
						arrayList.Add(buildCubeData(i + shiftX, shiftY, j));
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Keeps cell (i, j, k) if i divides by strideX, k by strideZ or j by strideY; cube mode's
		/// stride of 1 keeps every cell. Random strides lie in -maxDim .. maxDim - 1, and the sign
		/// does not affect divisibility.
		/// </summary>
		private static ArrayList createBoxShape(int maxDim, bool cube = false)
		{
			ArrayList arrayList = new ArrayList();
			int strideX = (!cube) ? UnityEngine.Random.Range(-maxDim, maxDim) : 1;
			int strideZ = (!cube) ? UnityEngine.Random.Range(-maxDim, maxDim) : 1;
			int strideY = (!cube) ? UnityEngine.Random.Range(-maxDim, maxDim) : 1;
			strideX = Mathf.Min(strideX, maxDim);
			strideZ = Mathf.Min(strideZ, maxDim);
			strideY = Mathf.Min(strideY, maxDim);
			// An odd sum of absolute strides bumps strideX by one; zeros then become 1 to avoid
			// modulo by zero. E.g. maxDim 4 with strides -3, 2, 2: the sum 7 is odd, strideX
			// becomes -2, and only the 8 cells with all-odd indices are dropped, leaving 56.
			int strideSum = Mathf.Abs(strideX) + Mathf.Abs(strideZ) + Mathf.Abs(strideY);
			if (strideSum % 2 != 0)
			{
				strideX++;
			}
			if (strideX == 0)
			{
				strideX = 1;
			}
			if (strideZ == 0)
			{
				strideZ = 1;
			}
			if (strideY == 0)
			{
				strideY = 1;
			}
			for (int i = 0; i < maxDim; i++)
			{
				for (int j = 0; j < maxDim; j++)
				{
					for (int k = 0; k < maxDim; k++)
					{
						if (i % strideX == 0 || k % strideZ == 0 || j % strideY == 0)
						{
							arrayList.Add(buildCubeData(i, j, k));
						}
					}
				}
			}
			return arrayList;
		}

		private static int getRandomDir()
		{
			return (!(UnityEngine.Random.value > 0.5)) ? 1 : (-1);
		}

		private static CubeData buildCubeData(int x, int y, int z, int type = 0)
		{
			CubeData cubeData = new CubeData();
			cubeData.x = x;
			cubeData.y = y;
			cubeData.z = z;
			cubeData.type = type;
			return cubeData;
		}

		public static bool hasPredefinedGrid(string name)
		{
			return true;
		}

		public static GridData getPredefinedGridForLevel(string name)
		{
			return null;
		}
	}
}
