/*
 * Holds a 7 by 7 grid of Box references indexed by column and row and keeps each box's own c and r
 * in step with its cell. It maps cells to local positions, with row 0 highest and each higher row
 * lower. It also packs the grid into 49 bytes of a caller's buffer, rebuilds boxes from such
 * bytes, and lists the boxes that should explode under the row and column counting rule. The grid
 * only holds references: callers create, animate and hide boxes, and must keep cells and box
 * coordinates consistent through Add and Remove.
 */
using System;
using System.Collections.Generic;
using GameEngine;
using UnityEngine;

namespace GameEngine
{
    public class Desk
    {
        /// <summary>
        /// Local y of row 0. Each higher row sits one CellSize lower, so with a cell of 150 row 3
        /// is at y 0.
        /// </summary>
        public const int DESK_DELTA_POSITION = 450;

        private int CellSize;
        /// <summary>
        /// Indexed [column, row], and a null cell is empty; the loops here all use the fixed bound
        /// 7.
        /// </summary>
        private Box[,] boxes = new Box[7,7];

        public Desk(int cellSize)
        {
            CellSize = cellSize;
        }

        /// <summary>
        /// Overwrites the target cell and leaves the box's previous cell untouched; callers that
        /// move a box clear the old cell themselves, as CheckBoxLine in Game does after DropBox.
        /// </summary>
        public void Add(Box box, int c , int r)
        {
            boxes[c, r] = box;
            box.c = c;
            box.r = r;
        }

        /// <summary>
        /// Clears the cell the box records as its own, so it must run before the box's c or r
        /// change.
        /// </summary>
        public void Remove(Box box)
        {
            boxes[box.c, box.r] = null;
        }

        public void Remove(int c, int r)
        {
            boxes[c, r] = null;
        }

        public void Clear()
        {
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                    boxes[c, r] = null;
        }

        /// <summary>
        /// Returns null both for an empty cell and for any coordinate outside 0..6, so neighbours
        /// can be probed without bounds checks.
        /// </summary>
        public Box Get(int c , int r)
        {
            if (c >= 0 && c < 7 && r >= 0 && r < 7)
                return boxes[c, r];
            return null;
        }
        /// <summary>
        /// True when the cell is empty or out of range, the exact inverse of Get returning a box.
        /// </summary>
        public bool IsNull(int c, int r)
        {
            return !(c >= 0 && c < 7 && r >= 0 && r < 7 && boxes[c, r] != null);
        }

        public Vector2 Position(int c, int r)
        {
            return new Vector2(c * CellSize, DESK_DELTA_POSITION - r * CellSize);
        }

        /// <summary>
        /// Unlike Get, this does not check c, so a column outside 0..6 throws.
        /// </summary>
        public int CountBoxesInColumn(int c)
        {
            int count = 0;
            for (int r = 0; r < 7; r++)
            {
                if (boxes[c, r] != null)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Writes 49 bytes from offset in column-major order: cell (x, y) goes to offset + x*7 + y,
        /// so with offset 1 cell (2, 3) lands at index 18. Empty cells store BoxType.Empty.
        /// </summary>
        public void SaveDesk(byte[] map, int offset)
        {
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 7; y++)
                {
                    var type = BoxType.Empty;
                    if (boxes[x, y] != null)
                    {
                        type = boxes[x, y].GetBoxType();
                    }
                    map[offset + x * 7 + y] = (byte)type;
                }
            }
        }

        /// <summary>
        /// Reverses SaveDesk. For each non-empty byte it takes a box from the pool, sets it up,
        /// places it at its cell position and registers it. Values up to Num7 become that number,
        /// while blocked kinds have no stored number and get a fresh one from balance.
        /// </summary>
        public void LoadDesk(byte[] map, int offset, GameObjectPool pool, Balance balance)
        {
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 7; y++)
                {
                    int val = map[offset + x * 7 + y];
                    if (val != (int)BoxType.Empty)
                    {
                        var box = pool.Get(true).GetComponent<Box>();
                        if (val <= (int)BoxType.Num7)
                        {
                            box.SetNumber(val);
                        }
                        else if (val == (int)BoxType.Block)
                        {
                            box.SetNumber(balance.GetNumber());
                            box.SetBlocked();
                        }
                        else if (val == (int)BoxType.BlockBroke)
                        {
                            box.SetNumber(balance.GetNumber());
                            box.SetBrokeBlocked();
                        }
                        box.Transform.localPosition = Position(x, y);
                        Add(box, x, y);
                    }
                }
            }
        }

        /// <summary>
        /// A box explodes when it is unblocked and its number equals the count of boxes in its row
        /// or in its column, or whenever it is a bomb. For example, a row holding three boxes
        /// numbered 3, 1, 3 yields both 3s. The Contains check stops a box that matches in both its
        /// row and its column from being listed twice.
        /// </summary>
        public List<Box> FindExplodingBox()
        {
            // Search in rows
            List<Box> ret = new List<Box>();
            for (int r = 0; r < 7; r++)
            {
                // The count is finished before the check pass because the rule compares against
                // the whole line, not just the boxes to the left.
                int count = 0;
                for (int c = 0; c < 7; c++)
                {
                    if (boxes[c, r] != null)
                        count++;
                }
                for (int c = 0; c < 7; c++)
                {
                    if (boxes[c, r] != null && !ret.Contains(boxes[c, r]))
                    {
                        if ((boxes[c, r].Number == count && !boxes[c, r].IsBlocked) || boxes[c, r].IsBomb)
                        {
                            ret.Add(boxes[c, r]);
                        }
                    }
                }
            }

            // Search in columns
            for (int c = 0; c < 7; c++)
            {
                int count = 0;
                for (int r = 0; r < 7; r++)
                {
                    if (boxes[c, r] != null)
                        count++;
                }
                for (int r = 0; r < 7; r++)
                {
                    if (boxes[c, r] != null && !ret.Contains(boxes[c, r]))
                    {
                        if ((boxes[c, r].Number == count && !boxes[c, r].IsBlocked) || boxes[c, r].IsBomb)
                        {
                            ret.Add(boxes[c, r]);
                        }
                    }
                }
            }
            return ret;
        }
    }
}
