using System.Collections.Generic;
using Assets.Classes.Foundation.Classes;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid.Algorithms
{
    public static class CaptureTerritoryAlgorithm2
    {
        static readonly GridElementType[] wallTypes = { GridElementType.UnitTerritory, GridElementType.UnitSemiTerritory };

        /// <summary>
        /// The unit's territory and trail are walls. A fill runs from outside the walls' bounding
        /// box (the same as from the field's edge, since every cell beyond the box is reachable
        /// from it); the cells it cannot reach, walls left out, are enclosed.
        /// </summary>
        public static List<Vector3> GetCapturedPointsForUnit(Unit unit)
        {
            List<IGridElement> walls = new List<IGridElement>(GameGrid.Instance.GetElemetsCreatedByUnit(unit, wallTypes));

            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;

            foreach (IGridElement wall in walls)
            {
                minX = Mathf.Min(minX, (int)wall.Index.x);
                minY = Mathf.Min(minY, (int)wall.Index.y);
                maxX = Mathf.Max(maxX, (int)wall.Index.x);
                maxY = Mathf.Max(maxY, (int)wall.Index.y);
            }

            // The box has a free ring of one cell around the walls; box cell (1, 1) is (minX, minY).
            int width = maxX - minX + 3;
            int height = maxY - minY + 3;

            bool[,] blocked = new bool[width, height];

            foreach (IGridElement wall in walls)
            {
                blocked[(int)wall.Index.x - minX + 1, (int)wall.Index.y - minY + 1] = true;
            }

            bool[,] reached = new bool[width, height];
            Stack<Point2> open = new Stack<Point2>();

            reached[0, 0] = true;
            open.Push(new Point2(0, 0));

            while (open.Count > 0)
            {
                Point2 point = open.Pop();

                Visit(point.X + 1, point.Y, blocked, reached, open);
                Visit(point.X - 1, point.Y, blocked, reached, open);
                Visit(point.X, point.Y + 1, blocked, reached, open);
                Visit(point.X, point.Y - 1, blocked, reached, open);
            }

            List<Vector3> captured = new List<Vector3>();

            for (int x = 1; x < width - 1; x++)
            {
                for (int y = 1; y < height - 1; y++)
                {
                    if (!blocked[x, y] && !reached[x, y])
                    {
                        captured.Add(new Vector3(x + minX - 1, y + minY - 1, 0));
                    }
                }
            }

            return captured;
        }

        static void Visit(int x, int y, bool[,] blocked, bool[,] reached, Stack<Point2> open)
        {
            bool isInBox = x >= 0 && y >= 0 && x < blocked.GetLength(0) && y < blocked.GetLength(1);

            if (!isInBox || blocked[x, y] || reached[x, y]) return;

            reached[x, y] = true;
            open.Push(new Point2(x, y));
        }
    }
}
