/*
 * Holds the cubes of one puzzle grid, changes their types and tries to keep a selectable matching
 * pair available. Cubes live both in the data list and in _gridDict, keyed by cube ID, and
 * neighbour lookups build keys with CubeData.GetKeyForCoords, so the two collections and the key
 * format have to agree. PrepareForGame has to run before play so that the dictionary, associate
 * pairs, selectability and locks exist. A cube's type decides how it matches: below NUM_CUBES it
 * pairs with an equal type, from NUM_CUBES + 19 up an even type pairs with the next type, and the
 * range between counts as special. After removals and boosts, selectability is recomputed and
 * CheckForBlockedGameAndFix calls fixGrid when it finds no move, and fixGrid swaps types between
 * cubes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using ArrayExtensions;

namespace Core.Data
{
    public sealed class GridData
    {
        /// <summary>
        /// Axis-aligned range of cube coordinates seen so far. Its fields start at zero, so the
        /// range contains 0 on each axis, and it only ever grows because nothing here shrinks it
        /// when cubes are removed.
        /// </summary>
        public struct GridBounds
        {
            public int MinX;
            public int MaxX;
            public int MinY;
            public int MaxY;
            public int MinZ;
            public int MaxZ;

            /// <summary>
            /// Widens each min/max to include the cube's position. For example, bounds 0..2 on x
            /// and a cube at x = -1 give MinX = -1 and MaxX = 2.
            /// </summary>
            public void Recalculate(CubeData cube)
            {
                int x = cube.x;
                int y = cube.y;
                int z = cube.z;
                if (x > MaxX) MaxX = x;
                if (y > MaxY) MaxY = y;
                if (z > MaxZ) MaxZ = z;
                if (x < MinX) MinX = x;
                if (y < MinY) MinY = y;
                if (z < MinZ) MinZ = z;
            }

            public override string ToString()
            {
                return String.Format("minX:{0},minY:{1},minZ:{2},maxX:{3},maxY:{4},maxZ:{5}",MinX,MinY,MinZ,MaxX,MaxY,MaxZ);
            }
        }

        /// <summary>
        /// These counts are passed by PrepareForGame to CreateLockedGroup, which locks
        /// lockedCustomCubs ordinary cubes.
        /// </summary>
        public int lockedCustomCubs = 0;
        public int lockedAssocCubs = 0;
        public int lockedSpecialCubs = 0;

        public string name;
        /// <summary>
        /// Cubes still on the grid, sharing their CubeData objects with _gridDict. Removal should
        /// go through RemoveCube so that both collections and neighbour selectability are updated.
        /// </summary>
        public List<CubeData> data;
        /// <summary>
        /// insertAssociatesPairs turns two cubes per ID into an associate pair, with types
        /// NUM_CUBES + 19 + ID * 2 and that value + 1.
        /// </summary>
        public List<int> AssociatesPairsIDs = new List<int>();
        public float coef;

        private GridBounds _gridBounds; 
        /// <summary>
        /// Cube lookup by ID, filled once by fillGridDict. Neighbour checks look keys up with
        /// CubeData.GetKeyForCoords, so IDs must use that same format.
        /// </summary>
        public Dictionary<string, CubeData> _gridDict;
        //Предопределенные фишки
        private bool _isRandomized = false;
        /// <summary>
        /// Caches a true result of isPredefined. The _isRandomized flag, set by RandomizeGrid,
        /// makes isPredefined report false.
        /// </summary>
        private bool _isPredefined;
        /// <summary>
        /// Types given in list order to the 16 cubes of the special-cased grid in RandomizeGrid.
        /// </summary>
        private int[] _predefinedDataForRotateTutorial = new int[]
        {
            2, 0, 2, 1, 2, 1, 1, 2, 1, 1, 1, 1, 1, 0, 2, 2
        };
        private List<BoostData> _boosts;

        public GridData()
        {
            _gridDict = new Dictionary<string, CubeData>();
        }

        /// <summary>
        /// Builds a grid around the given list without copying it. _gridDict stays empty until
        /// PrepareForGame fills it through fillGridDict.
        /// </summary>
        public static GridData Create(string name, List<CubeData> list, float gridFactor)
        {
            GridData g = new GridData();
            g.name = name;
            g.coef = gridFactor;
            g.data = list;
                g.coef = gridFactor;
            return g;
        }
		
		public List<BoostData> Boosts
		{
			get { return _boosts;}
			set { _boosts = value;}
		}

        public GridBounds Bounds
        {
            get { return _gridBounds; }
        }

        /// <summary>
        /// Shallow copy: the new list holds the same CubeData objects, so retyping a cube in one
        /// grid shows in the other. Only name and data are copied, so coef, boosts, associate IDs
        /// and lock counts keep their defaults and the dictionary starts empty.
        /// </summary>
        public static GridData Clone(GridData gdata)
        {
            GridData outdata = new GridData()
            {
                data = new List<CubeData>(gdata.data),
                name = gdata.name
            };
            return outdata;
        }

        /// <summary>
        /// fillGridDict runs first because it does nothing once the dictionary holds any entry, and
        /// insertAssociatesPairs adds entries. Selectability must exist before locking, because
        /// CreateLockedGroup reads neighbours' selectable flags.
        /// </summary>
        public void PrepareForGame()
        {
            fillGridDict();
            insertAssociatesPairs();
            checkSelectable();
            CreateLockedGroup(lockedCustomCubs,lockedAssocCubs,lockedSpecialCubs);
        }

        /// <summary>
        /// Re-derives selectability after a boost; fillGridDict is a no-op here unless the
        /// dictionary is empty. The blocked check is skipped on an empty grid.
        /// </summary>
        public void AfterTwoMatchBoost()
        {
            fillGridDict();
            checkSelectable();
            if (data.Count > 0)
            {
                CheckForBlockedGameAndFix();
            }
        }

        /// <summary>
        /// Evens out ordinary type counts after a boost removed cubes. One cube of each type with
        /// an odd count is collected, and the second half of those cubes then takes the types of
        /// the first half. Example: odd types 3, 5, 7, 9 give n = 2, so the type-7 cube becomes 3
        /// and the type-9 cube becomes 5, and all four counts turn even. With an odd number of such
        /// types, the last collected cube keeps its type.
        /// </summary>
        public void AfterDestructBoostActionFix()
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            var CustomCubes = data.Where(cubeData => cubeData.type < CubesBoostsResources.NUM_CUBES);
            foreach (CubeData cube in CustomCubes)
            {
                if (!dict.ContainsKey(cube.type)) dict.Add(cube.type, 1);
                else
                {
                    dict[cube.type]++;
                }
            }
            List<int> typesWithOutPairs = dict.Where(customTypesCount => customTypesCount.Value%2 !=0)
                                        .Select(customTypesCount=> customTypesCount.Key).ToList();
            List<CubeData> tempForSort = new List<CubeData>();
            // The Where filter is lazy, so removing the type from typesWithOutPairs inside the
            // loop stops later cubes of that type from being collected, and each odd type
            // contributes one cube.
            foreach (CubeData cube in data.Where(cubeData => cubeData.type < CubesBoostsResources.NUM_CUBES).Where(cubeData => typesWithOutPairs.Contains(cubeData.type)))
            {
                tempForSort.Add(cube);
                typesWithOutPairs.Remove(cube.type);
            }
            int countForSort = tempForSort.Count;
            for(int i = 0, n = countForSort/2; i<n;i++)
            {
                tempForSort[i + n].type = tempForSort[i].type;
            }
        }

        /// <summary>
        /// Assigns random types in pairs to cubes that have no associate; with needClear it first
        /// clears every cube's type, association and lock.
        /// </summary>
        public void RandomizeGrid(bool needClear = false)
        {
            // Special case for one layout: with 16 cubes in round 3 of the level whose marker is
            // 4, types come from _predefinedDataForRotateTutorial, and only when needClear is set.
            // The method returns here either way.
            if(ParamsManager.ActualLevelData?.markerId == 4 && ObjectsManager.GridController.roundIndex == 3 && data.Count == 16)
            {
                Mlog.Log("grid for zoom in lev 4: "+name);
                int i = 0;
                foreach (var g in data)
                {
                    if (needClear)
                    {
                        g.type = _predefinedDataForRotateTutorial[i];
                        g.AssociateID = -1;
                        g.isLocked = false;
                        i++;
                    }
                }
                return;
            }
            if (data == null) return;
            foreach (var g in data)
            {
                // Non-associated cubes are reset to type 0 so that they qualify as candidates
                // below.
                if (g.AssociateID == -1) 
                    g.type = 0;

                if (needClear)
                {
                    g.type = 0;
                    g.AssociateID = -1;
                    g.isLocked = false;
                }
            }
              // Candidates are non-associated cubes with a type below NUM_CUBESFORLEVEL.
              var arr = data.ToList().Where(el => el.type < CubesBoostsResources.NUM_CUBESFORLEVEL && el.AssociateID == -1).ToList();
              List<CubeData> outArr = arr.ToList();
              int len = arr.Count;
              
              // An odd candidate count cannot be split into pairs, so the last candidate leaves
              // the grid entirely, from both data and _gridDict. Example: 7 candidates lose one,
              // and then 7 / 2 = 3 pairs are typed.
              if (len % 2 != 0)
              {
                  CubeData leftover = outArr[len - 1];
                  outArr.RemoveAt(len - 1);
                  data.Remove(leftover);
                  _gridDict.Remove(leftover.ID);
                  Mlog.Log("GRID LENGTH COUNT: " + len);
              }
              // Each pass picks one random type and gives it to two cubes taken out of outArr, so
              // each type it assigns appears an even number of times among them.
              for (int i = len / 2, n = 0; n < i; n++)
              {
                  int random = UnityEngine.Random.Range(0, CubesBoostsResources.NUM_CUBESFORLEVEL);
                  int point = UnityEngine.Random.Range(0, outArr.Count - 1);
                  CubeData toMove = outArr[point];
                  toMove.type = random;
                  outArr.RemoveAt(point);
                  point = UnityEngine.Random.Range(0, outArr.Count - 1);
                  CubeData target = outArr[point];
                  target.type = random;
                  outArr.RemoveAt(point);
              }
              _isRandomized = true; 
          
        }
        
        /// <summary>
        /// Widens the bounds to cover every cube in data.
        /// </summary>
        public void FixCubsSize()
        {
            foreach (var cube in data)
            {
                _gridBounds.Recalculate(cube);
            }
        }

		/// <summary>
		/// Refunds a metamorphosis use that cannot apply: it marks the boost available, gives the
		/// player one back and opens the explanatory window.
		/// </summary>
		private void CantUserMetamotphosis()
		{
			BoostsActionsController.MetamorphosisPower.Avaliable = true;
			ObjectsManager.MainController.AddUserBoost(BoostsActionsController.MetamorphosisPower.UniqueBoostKey, 1);
			
			WindowCantUsePower.CreateInstance(WindowCantUsePower.BoostType.metamorphose);
		}

        /// <summary>
        /// Repaints cubes with a type below NUM_CUBESFORLEVEL into needTypes of their existing
        /// distinct types, taken in first-seen order. When there are too few cubes or types,
        /// needTypes drops to one less than the distinct type count. If that is not possible the
        /// call ends, refunding the boost when fromBoost is set.
        /// </summary>
        public void RepaintCubes(int needTypes, bool fromBoost)
        {
            List<CubeData> list = data.Where(el => el.type < CubesBoostsResources.NUM_CUBESFORLEVEL).ToList();
            int count = list.Count;
            List<int> types = new List<int>();
            int length = count;
            list.ForEach((CubeData c) =>
            {
                if (!types.Contains(c.type))
                {
                    types.Add(c.type);
                }
            });
            int newLength = 0;
            if (count < needTypes * 2)
            {
                Mlog.Log("tiles length: " + count + " need types: " + needTypes);
                if (count >= 4 && types.Count > 1)
                {
                    needTypes = types.Count - 1;
                }
                else 
                {
					if(fromBoost)
					{
						CantUserMetamotphosis();
					}
                    return;
                }
            }
            if (types.Count <= needTypes)
            {
                if (types.Count > 1)
                {
                    needTypes = types.Count - 1;
                }
				else 
				{
					if(fromBoost)
					{
						CantUserMetamotphosis();
					}
                    return;
                }
            }
            // Finds the largest j up to count that splits into needTypes equal blocks of even
            // size. Example: count 10 and needTypes 3: j = 9 gives blocks of 3, which is odd, and
            // j = 6 gives blocks of 2, so length = 6 and newLength = 2.
            for (int j = count; j > 0; j--)
            {
                newLength = j / needTypes;
                if (j % needTypes == 0 && newLength % 2 == 0)
                {
                    length = j;
                    break;
                }
            }
            // Cube k gets types[k / newLength] while k < length, and types[0] after that.
            // Continuing the example, cubes 0-1 get types[0], 2-3 get types[1], 4-5 get types[2]
            // and 6-9 get types[0], giving counts 6, 2 and 2. Each repainted cube is also marked
            // with a fixed BoostAffectedId.
            for (int k = 0; k < list.Count; k++)
            {
                int typePos = k / newLength;
                if (k < length)
                {
                    list[k].type = types[typePos];
                }
                else
                {
                    list[k].type = types[0];
                }
                list[k].BoostAffectedId = CubesBoostsResources.NUM_CUBES + 5;
            }
            // Effect, sound and active flag only for the boost; a repaint from elsewhere skips
            // them.
            if (fromBoost)
            {
                ObjectsManager.GridController.EffectsController.ShowAddTimeEffect(string.Empty, 0);
                ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.BoostMetamorphose);
                BoostsActionsController.MetamorphosisIsActive = true;
            }
            CheckForBlockedGameAndFix();
        }

        /// <summary>
        /// Returns null instead of throwing when the dictionary is null or lacks the key.
        /// </summary>
        public CubeData GetCubeDataByName(string name)
        {
            if(_gridDict == null || !_gridDict.ContainsKey(name))
            {
                return null;
            }
            return _gridDict[name];
        }

        /// <summary>
        /// Both cubes are removed without their own fix, so the blocked check runs once on the
        /// final state and only if cubes remain.
        /// </summary>
        public void RemoveCubePair(CubeData cube1, CubeData cube2)
        {
            RemoveCube(cube1, false);
            RemoveCube(cube2, false);
            
            if(data.Count>0)
            {
                CheckForBlockedGameAndFix();
            }
        }

        /// <summary>
        /// Проверка на валидность расположения пары карт
        /// </summary>
        /// <returns>
        /// true - если из двух оставшихся карт хотя бы по одной оси расстояние равно checkDistance.
        /// </returns>
        public bool CheckDistanceBetweenCubes(int checkDistance)
        {
            // Only a grid with exactly two cubes can pass; any other count gives false.
            if (data.Count == 2)
            {
                CubeData one = data[0];
                CubeData two = data[1];

                return (Mathf.Abs(one.x - two.x) == checkDistance 
                    || Mathf.Abs(one.y - two.y) == checkDistance 
                    || Mathf.Abs(one.z - two.z) == checkDistance);
            }

            return false;
        }

        /// <summary>
        /// Проверяем, что состояние карт корректное. Если нет - меняем выбранные типы карт.
        /// </summary>
        public void CheckForBlockedGameAndFix()
        {
            // Scans selectable cubes and returns as soon as a move exists: a selectable
            // special-range cube, two selectable ordinary cubes of equal type, or an associate
            // cube whose partner was seen earlier. fixGrid is called only if the scan finishes.
            // Example: ordinary types 4, 7, 4 return at the second 4.
            List<int> tempTypeCheck = new List<int>();
            foreach (var cube in data.Where(cube => cube.selectable))
            {
                // Side effect: the bounds grow to include each scanned cube, up to any early
                // return.
                _gridBounds.Recalculate(cube);
                if (cube.type >= CubesBoostsResources.NUM_CUBES && cube.type < CubesBoostsResources.NUM_CUBES + 19)
                {
                    return;
                }
                if (cube.type < CubesBoostsResources.NUM_CUBES)
                {
                    if (!tempTypeCheck.Contains(cube.type))
                    {
                        tempTypeCheck.Add(cube.type);
                    }
                    else
                    {
                        return;
                    }
                }
                if (cube.type >= CubesBoostsResources.NUM_CUBES + 19)
                {
                    // For associate types a (even) and a + 1, whichever comes second in the scan
                    // finds the first in tempTypeCheck, so the pair is found in either order.
                    if (cube.type % 2 == 0)
                    {
                        if (!tempTypeCheck.Contains(cube.type + 1))
                        {
                            tempTypeCheck.Add(cube.type);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (!tempTypeCheck.Contains(cube.type - 1))
                        {
                            tempTypeCheck.Add(cube.type);
                        }
                        else { return; }
                    }
                }     
            }
            
                fixGrid();

        }

        /// <summary>
        /// Removes the cubes and then repairs the counts the removal left odd. ClearRemoveList
        /// keeps only ordinary cubes that were not removed together with a same-type cube. For each
        /// two leftovers A and B, one remaining cube of type A is retyped to B, and BoostAffectedId
        /// records its old type. Example: with four cubes each of types 2 and 5, removing one of
        /// each leaves three and three, and the retype gives two 2s and four 5s.
        /// </summary>
        public void RemoveCubesAndRepair(List<CubeData> cubesToRemove)
        {
            for (int i = cubesToRemove.Count, n = 0; n < i; n++)
            {
                RemoveCube(cubesToRemove[n], false);
            }

            ClearRemoveList(cubesToRemove);

            while (cubesToRemove.Count >= 2)
            {
                List<CubeData> cubes = cubesToRemove.Splice(0, 2);

                CubeData findCube = data.Find(c => c.type == cubes[0].type);

                if (findCube != null)
                {
                    findCube.BoostAffectedId = cubes[0].type;
                    findCube.type = cubes[1].type;
                }
            }
            CheckForBlockedGameAndFix();

        }

        /// <summary>
        /// Удаляем карту
        /// </summary>
        /// <param name="cube">карта</param>
        public void RemoveCube(CubeData cube, bool fix = false)
        {
            if (_gridDict.ContainsKey(cube.ID))
            {
                _gridDict.Remove(cube.ID);
            }

            if (data.Contains(cube))
            {
                data.Remove(cube);
            }

            checkSelectableNeighbours(cube);

            Messenger.Broadcast("cube_removed", cube);
            if (data.Count == 0)
            {
                Messenger.Broadcast("grid_solved");
            }
            if (fix && data.Count > 1)
            {
                CheckForBlockedGameAndFix();
            }
            return;
        }

        /// <summary>
        /// Удаляем карту
        /// </summary>
        /// <param name="tgtType">тип карты</param>
        public void RemoveCube(int tgtType, bool fix)
        {
            CubeData cube = data.Find(c => c.type == tgtType);
            if (cube == null)
            {
                return;
            }
            RemoveCube(cube, fix);
        }

        /// <summary>
        /// Для удобства
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Grid name:" + name);

            if (data != null)
                foreach (var info in data)
                {
                    sb.AppendLine(info.ToString());
                }

            return sb.ToString();
        }

        /*
            Проверяет, есть ли в имеющейся сетке изначально заданные фишки.
            После первого обращения сохраняет сделанное решение, чтобы не создавать каждый раз его заново.
         */
        private bool isPredefined()
        {
            if (_isRandomized) return false;

            if (_isPredefined) return _isPredefined;

            int emptyCount = 0;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].type != 0) emptyCount += 1;
            }
            _isPredefined = emptyCount == data.Count;
            return _isPredefined;
        }

        #region create&check grid

        /// <summary>
        /// Candidates are ordinary cubes whose surroundings pass CheckLockedForNeighbors.
        /// CustomCubesForLock of them, picked at random without repeats, are locked and made
        /// unselectable. Selectability is then recomputed, and the blocked check may retype cubes
        /// so that a move still exists.
        /// </summary>
        public void CreateLockedGroup(int CustomCubesForLock, int assocCubesForLock, int specialCubesForLock)
        {
            List<CubeData> CustomCubes = new List<CubeData>();
            foreach(CubeData cube in data)
            {
                if (cube.type < CubesBoostsResources.NUM_CUBES && CheckLockedForNeighbors(cube.position))
                {
                    CustomCubes.Add(cube);
                }
            }

            for(int i = 0; i< CustomCubesForLock; i++)
            {
                int point = UnityEngine.Random.Range(0, CustomCubes.Count - 1);
                CubeData cubeToLock = CustomCubes[point];
                cubeToLock.isLocked = true;
                cubeToLock.selectable = false;
                CustomCubes.RemoveAt(point);
            }

            checkSelectable();
            CheckForBlockedGameAndFix();
        }

        /// <summary>
        /// For each associate ID, two cubes become the pair types NUM_CUBES + 19 + ID * 2 and that
        /// value + 1, with AssociateID set. The second cube is preferably one with the same
        /// original type as the first, so an ordinary pair is used up whole and that type's count
        /// stays even; otherwise a random cube is taken. Example: with ID 2, a type-3 cube becomes
        /// NUM_CUBES + 23 and another type-3 cube becomes NUM_CUBES + 24.
        /// </summary>
        public void insertAssociatesPairs()
        {
            if (AssociatesPairsIDs.Count == 0) return;
            List<CubeData> forAssociatePairs = data.ToList();
            List<int> usedPairsTypeHelper = new List<int>();
            for (int i = 0; i < AssociatesPairsIDs.Count; i++)
            {
                int point = UnityEngine.Random.Range(0, forAssociatePairs.Count - 1);
                int typeForPair = forAssociatePairs[point].type;
                for (int g = 0; g < 2; g++)
                {
                    int typeForCurrentAssociateCube = CubesBoostsResources.NUM_CUBES + 19 + AssociatesPairsIDs[i] * 2 + g;
                    if (g == 0)
                    {
                        CubeData target = forAssociatePairs[point];
                        forAssociatePairs.RemoveAt(point);
                        target.AssociateID = AssociatesPairsIDs[i];
                        usedPairsTypeHelper.Add(target.type);
                        target.type = typeForCurrentAssociateCube;
                    }
                    if (g == 1)
                    {
                        int countForStop = 0;
                        // Type -2 marks that no same-type cube was found. countForStop ends as the
                        // found cube's index, which is used to remove it from the pool.
                        CubeData newTarget = new CubeData() {type = -2 };
                        foreach (var cubeData in forAssociatePairs)
                        {
                            if(cubeData.type == typeForPair)
                            {
                                newTarget = cubeData;
                                break;
                            }
                            countForStop++;
                        }
                        if (newTarget == null || newTarget.type == -2)
                        {
                            int newPoint = UnityEngine.Random.Range(0, forAssociatePairs.Count - 1);
                            newTarget = forAssociatePairs[newPoint];
                            forAssociatePairs.RemoveAt(newPoint);
                            newTarget.AssociateID = AssociatesPairsIDs[i];
                            usedPairsTypeHelper.Add(newTarget.type);
                            newTarget.type = typeForCurrentAssociateCube;
                        }
                        else
                        {
                            forAssociatePairs.RemoveAt(countForStop); 
                            newTarget.AssociateID = AssociatesPairsIDs[i];
                            usedPairsTypeHelper.Add(newTarget.type);
                            newTarget.type = typeForCurrentAssociateCube;
                        }

                    }
                }



            }

            // Two passes per pair ID: each moves a random cube to the end of data and re-adds its
            // dictionary entry, which reorders the list without changing its contents.
            for (int i = 0; i < usedPairsTypeHelper.Count; i++)
            {
                int point = UnityEngine.Random.Range(0, data.Count - 1);
                CubeData tgtForReplace = data[point];
                data.RemoveAt(point);
                _gridDict.Remove(tgtForReplace.ID);
                _gridDict.Add(tgtForReplace.ID, tgtForReplace);
                data.Add(tgtForReplace);
                _gridBounds.Recalculate(tgtForReplace);
            }
        }

        /// <summary>
        /// Creates a new CubeData, not added to the grid, at a random empty z- or x-neighbour of a
        /// random cube. The free key is split on the letters x, y and z, and parts 1 to 3 are
        /// parsed as coordinates, so it relies on the GetKeyForCoords format. If the chosen cube
        /// has no free neighbour, it recurses with another random cube.
        /// </summary>
        private CubeData getFreeCubePosition(int type)
        {
            int randomIndex = Mathf.FloorToInt(UnityEngine.Random.value * (data.Count - 1));
            CubeData tgt = data[randomIndex];
            List<string> freeIDs = new List<string>();
            isCubeSelectable(tgt, freeIDs);

            if (freeIDs.Count > 0)
            {
                string freeID = freeIDs[Mathf.FloorToInt(UnityEngine.Random.value * (freeIDs.Count - 1))];
                string[] coords = freeID.Split(new char[] { 'x', 'y', 'z' });
                return CubeData.Create(int.Parse(coords[1]), int.Parse(coords[2]), int.Parse(coords[3]), type);
            }
            else
            {
                return getFreeCubePosition(type);
            }
        }

        /// <summary>
        /// Builds the dictionary and bounds from data only when the dictionary is empty; later
        /// calls leave it as it is, so cubes added to data afterwards are not picked up.
        /// </summary>
        private void fillGridDict()
        {
            if (data == null || _gridDict.Count > 0) return;
            for (int i = 0; i < data.Count; i++)
            {
                _gridDict[data[i].ID] = data[i];
                _gridBounds.Recalculate(data[i]);
            }
        }

        /// <summary>
        /// Recomputes selectability for every cube; locked cubes stay unselectable.
        /// </summary>
        public void checkSelectable()
        {
            for (int i = data.Count, n = 0; n < i; n++)
            {
                CubeData current = data[n];
                current.selectable = isCubeSelectable(current, null);
                if(current.isLocked)
                {
                    current.selectable = false;
                }

            }
        }

        /// <summary>
        /// Looks at the 26 positions around pos, truncated to int. It returns true if any unlocked
        /// neighbour is selectable or at least two unlocked neighbours are unselectable. With no
        /// unlocked neighbours, or with only one unselectable one, it returns false.
        /// </summary>
        private bool CheckLockedForNeighbors(Vector3 pos)
        {
            int countSelectable = 0;
            int countNotSelectableNotLocked = 0;
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    for (int z = -1; z <= 1; z++)
                    {
                        if (z == 0 && y == 0 && x == 0)
                        {
                            continue;
                        }

                        string key = CubeData.GetKeyForCoords((int)pos.x + x, (int)pos.y + y, (int)pos.z + z);

                        if (_gridDict.ContainsKey(key))
                        {
                            CubeData cubeData = GetCubeDataByName(key);

                            if (cubeData.selectable && !cubeData.isLocked)
                            {
                                countSelectable++;
                            }
                            if(!cubeData.isLocked && !cubeData.selectable)
                            {
                                countNotSelectableNotLocked++;
                            }
                        }
                    }
                }
            }

            if(countSelectable == 0 && countNotSelectableNotLocked == 0)
            {
                return false;
            }
            if(countSelectable>0)
            {
                return true;
            }
            if(countNotSelectableNotLocked>1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверка, можно ли выбрать карту. Свободные соседние позиции добавляются в resultFreeIDs.
        /// </summary>
        /// <param name="cube">карта</param>
        /// <param name="resultFreeIDs">список свободных позиций или null</param>
        /// <returns>выбираемая или нет</returns>
        private bool isCubeSelectable(CubeData cube, List<string> resultFreeIDs)
        {
            if (!cube.isLocked)
            {
                string topID = CubeData.GetKeyForCoords(cube.x, cube.y, cube.z + 1);
                string leftID = CubeData.GetKeyForCoords(cube.x - 1, cube.y, cube.z);
                string bottomID = CubeData.GetKeyForCoords(cube.x, cube.y, cube.z - 1);
                string rightID = CubeData.GetKeyForCoords(cube.x + 1, cube.y, cube.z);
                bool top = _gridDict.ContainsKey(topID);
                bool left = _gridDict.ContainsKey(leftID);
                bool bottom = _gridDict.ContainsKey(bottomID);
                bool right = _gridDict.ContainsKey(rightID);
                if (resultFreeIDs != null)
                {
                    if (!top) resultFreeIDs.Add(topID);
                    if (!right) resultFreeIDs.Add(rightID);
                    if (!bottom) resultFreeIDs.Add(bottomID);
                    if (!left) resultFreeIDs.Add(leftID);
                }
                return (!top || !bottom) && (!left || !right);
            }
            return false;
        }

        /// <summary>
        /// Меняет типы доступных карт так, чтобы среди них появилась пара.
        /// </summary>
        private void fixGrid()
        {
            CubeData target = null;
            CubeData secondary = null;

            int length = data.Count;
            for (int i = 0; i < length; i++)
            {
                CubeData cube = data[i];
                if (!cube.selectable) continue;
                if (cube.type >= CubesBoostsResources.NUM_CUBES) continue;
                if (target == null && cube.type < CubesBoostsResources.NUM_CUBES)
                {
                    target = cube;
                }
                else
                {
                    secondary = cube;
                    break;
                }
            }
            if (secondary != null && target != null)
            {
                int cubeType = target.type;
                int secType = secondary.type;

                if (cubeType < CubesBoostsResources.NUM_CUBES && secType < CubesBoostsResources.NUM_CUBES && secondary.type ==
                    target.type)
                {
                    return;
                }
            }


            // No selectable ordinary cube: it returns if two selectable cubes already form a
            // partner pair. Otherwise target is a selectable cube that has another selectable
            // associate cube S. Target's partner P elsewhere takes S's type, and S takes target's
            // partner type with AssociateID 0, so target and S now match.
            if (target == null)
            {
                for (int i = 0; i < length; i++)
                {
                    CubeData cube1 = data[i];
                    if (!cube1.selectable) continue;
                    for (int u = 0; u < length; u++)
                    {
                        CubeData cube2 = data[u];

                        if (!cube2.selectable) continue;
                        if (cube1.Equals(cube2)) continue;
                        if (cube1.type % 2 == 0)
                        {
                            if (cube2.type - 1 == cube1.type)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (cube2.type + 1 == cube1.type)
                            {
                                return;
                            }
                        }
                    }
                }

                //Если таргет не выбран - мы проверяем, есть ли выборка из двух элементов.
                int countHelper = 0;
                for (int i = 0; i < length; i++)
                {
                    if (target != null && secondary != null)
                        break;
                    CubeData cube1 = data[i];
                    if (!cube1.selectable) continue;
                    for (int u = 0; u < length; u++)
                    {
                        CubeData cube2 = data[u];
                        if (cube1.Equals(cube2)) continue;
                        if (cube2.selectable && cube2.type >= CubesBoostsResources.NUM_CUBES + 19)
                        {
                            target = cube1;
                            secondary = cube2;
                            break;
                        }
                    }

                }

                CubeData anotherPTForCube = findPairForCube(target, false);
                if (anotherPTForCube != null && secondary != null)
                {
                    anotherPTForCube.type = secondary.type;
                    if (target.type % 2 == 0)
                    {
                        secondary.type = target.type + 1;
                        secondary.AssociateID = 0;
                    }
                    else
                    {
                        secondary.type = target.type - 1;
                        secondary.AssociateID = 0;
                    }
                }
            }
            else if (secondary != null)
            {
                CubeData single = findPairForCube(target, true);
                if (single != null)
                {
                    single.type = secondary.type;
                    single.AssociateID = secondary.AssociateID;
                    secondary.type = target.type;
                    secondary.AssociateID = target.AssociateID;
                }
            }
            else
            {
                // Exactly one selectable ordinary cube. Target becomes the first selectable
                // associate cube and secondary the first other selectable cube, and the method
                // returns if no associate is selectable. Target's partner, found in list order,
                // then swaps type and AssociateID with secondary, so secondary now matches target.
                target = null;
                //Если среди элементов нет выборки, значит мы просто берем availible associates и делаем легальными, если есть.

                for (int i = 0; i < length; i++)
                {
                    CubeData cube1 = data[i];
                    if (!cube1.selectable) continue;
                    if (cube1.type >= CubesBoostsResources.NUM_CUBES + 19 && target == null)
                    {
                        target = cube1;
                        target.type = cube1.type;
                        target.AssociateID = cube1.AssociateID;
                        break;
                    }
                }

                //Берем неигровую selectable-pair для cube
                for (int i = 0; i < length; i++)
                {
                    CubeData cube2 = data[i];

                    if (cube2.Equals(target)) continue;
                    if (cube2.selectable)
                    {
                        secondary = cube2;
                        secondary.type = cube2.type;
                        secondary.AssociateID = cube2.AssociateID;
                        break;
                    }
                }
                //ищем pair для cube, что бы использовать его в замене
                if (target == null) return;
                int newType = 0;
                CubeData forDynamicMove = new CubeData();
                int newAssID = 0;
                for (int i = 0; i < length; i++)
                {
                    CubeData cube1 = data[i];
                    if (target.type % 2 == 0)
                    {
                        if (cube1.type == target.type + 1)
                        {
                            forDynamicMove = cube1;

                            newType = cube1.type;
                            newAssID = cube1.AssociateID;
                            break;
                        }
                    }
                    else
                    {
                        if (cube1.type == target.type - 1)
                        {
                            forDynamicMove = cube1;


                            newType = cube1.type;
                            newAssID = cube1.AssociateID;
                            break;
                        }
                    }
                }

                // Secondary's values are saved first because they are overwritten before
                // forDynamicMove receives them.
                CubeData temp = new CubeData();
                temp.type = secondary.type;
                temp.AssociateID = secondary.AssociateID;

                secondary.type = newType;
                secondary.AssociateID = newAssID;

                forDynamicMove.type = temp.type;
                forDynamicMove.AssociateID = temp.AssociateID;

            }
        }

        /// <summary>
        /// Drops null entries, and if any were found it runs the blocked check and stops.
        /// </summary>
        private void CheckForEvenCubs()
        {
            int length = 0;
            foreach (var cube in data)
            {
                if (cube == null)
                {
                    data.Remove(cube);
                    length++;
                }
            }
            if (length > 0)
            {
                CheckForBlockedGameAndFix();
                return;
            }
            // This condition holds for an even count; for example, 6 cubes give 7 % 2 = 1. One
            // random unlocked ordinary cube is then removed before the blocked check.
            if ((data.Count + 1) % 2 != 0)
            {
                List<CubeData> temp = new List<CubeData>();
                foreach (var fix in data)
                {
                    if (fix.type < CubesBoostsResources.NUM_CUBES && !fix.isLocked)
                    {
                        temp.Add(fix);
                    }
                }
                int fixPoint = UnityEngine.Random.Range(0, temp.Count - 1);
                RemoveCube(temp[fixPoint], false);
                CheckForBlockedGameAndFix();
            }
        }

        /// <summary>
        /// Ищет пару для target.
        /// null возвращается, если метод не нашел ничего подходящего
        /// </summary>
        /// <param name="target"></param>
        /// <param name="requireAvailable"></param>
        /// <returns></returns>
        private CubeData findPairForCube(CubeData target, bool requireAvailable)
        {
            if (target == null)
            {
                return null;
            }

            int cubType = target.type;

            foreach (CubeData cube in _gridDict.Values)
            {
                if (cube.Equals(target))
                {
                    continue;
                }

                if (requireAvailable)
                {
                    if (cube.type == target.type)
                    {
                        return cube;
                    }
                }
                else
                {
                    if (cubType >= CubesBoostsResources.NUM_CUBES + 19)
                    {
                        if (target.type % 2 == 0 && cube.type == target.type + 1)
                        {
                            return cube;
                        }
                        if (target.type % 2 != 0 && cube.type == target.type - 1)
                        {
                            return cube;
                        }
                    }
                    else
                    {
                        if (cube.type == target.type && cube.type < CubesBoostsResources.NUM_CUBES)
                        {
                            return cube;
                        }
                    }
                }
            }

            foreach (CubeData cube in _gridDict.Values)
            {
                if (cube.Equals(target))
                {
                    continue;
                }

                if (requireAvailable)
                {
                    if (cube.type < CubesBoostsResources.NUM_CUBES)
                    {
                        return cube;
                    }
                }
            }

            if (cubType >= CubesBoostsResources.NUM_CUBES && cubType < CubesBoostsResources.NUM_CUBES + 19)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Проверить соседние карты на доступность
        /// </summary>
        /// <param name="tgtCube"></param>
        private void checkSelectableNeighbours(CubeData tgtCube)
        {
            int x = tgtCube.x;
            int y = tgtCube.y;
            int z = tgtCube.z;
            for (int i = -1; i <= 1; i++)
            {
                if (i == 0) { continue; }
                setCubeSelectable(x + i, y, z);
                setCubeSelectable(x, y + i, z);
                setCubeSelectable(x, y, z + i);
            }
        }

        /// <summary>
        /// Проверка и установка параметра выбираемости карты
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        private void setCubeSelectable(int x, int y, int z)
        {
            string key = CubeData.GetKeyForCoords(x, y, z);
            if (_gridDict.ContainsKey(key) && _gridDict[key] != null)
            {
                _gridDict[key].selectable = isCubeSelectable(_gridDict[key], null);
            }
        }

        /// <summary>
        /// Удаление из списка совпавших пар и особых карт
        /// </summary>
        /// <param name="list"></param>
        private void ClearRemoveList(List<CubeData> list)
        {
            for (int i = 0; i < list.Count - 1;)
            {
                int type = list[i].type;
                bool wasMatched = false;
                for (int u = (i + 1); u < list.Count; u++)
                {
                    if (list[u].type == type)
                    {
                        list.RemoveAt(u);
                        list.RemoveAt(i);
                        wasMatched = true;
                        break;
                    }
                }
                if (!wasMatched)
                {
                    i++;
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].type >= CubesBoostsResources.NUM_CUBES)
                {
                    list.RemoveAt(i--);
                }
            }
        }
        #endregion

    }

}
