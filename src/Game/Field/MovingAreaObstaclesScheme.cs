/*
 * Builds per-zone obstacle grids from a text scheme. The first four lines hold, in order, the
 * number of rows, section rows, section columns and section diagonals. Each following line holds
 * one diagonal for one row across all its sections. The constructor reads every digit into a
 * jagged array indexed by zone, diagonal and column. It then wraps each zone in a
 * MovingAreaZoneObstaclesScheme, which GetSchemeForZone returns by index.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Field
{
    public class MovingAreaObstaclesScheme
    {
        public List<MovingAreaZoneObstaclesScheme> schemes = new List<MovingAreaZoneObstaclesScheme>();

        public MovingAreaObstaclesScheme(string scheme)
        {
            var reader = new StringReader(scheme);
            var rowsAmount = int.Parse(reader.ReadLine());
            var sectionRowsAmount = int.Parse(reader.ReadLine());
            var sectionColumnsAmount = int.Parse(reader.ReadLine());
            var sectionDiagonalsAmount = int.Parse(reader.ReadLine());
            // Each row contributes sectionRowsAmount zones, so with rows 2 and section rows 3
            // there are 6 zones, each a diagonals-by-columns grid.
            var data = new int[sectionRowsAmount * rowsAmount][][];

            for (var i = 0; i < data.Length; i++)
            {
                data[i] = new int[sectionDiagonalsAmount][];

                for (var g = 0; g < sectionDiagonalsAmount; g++)
                {
                    data[i][g] = new int[sectionColumnsAmount];
                }
            }

            for (var i = 0; i < rowsAmount * sectionDiagonalsAmount; i++)
            {
                var line = reader.ReadLine();

                // A single blank line between blocks is skipped.
                if (line.Length == 0)
                {
                    line = reader.ReadLine();
                }

                var rowIndex = i / sectionDiagonalsAmount;
                var diagonalIndex = i % sectionDiagonalsAmount;

                var j = 0;

                // A line holds all sections side by side: with columns 4, k 9 is section 2, column
                // 1, so for row 1 it lands in zone 1*3+2 = 5.
                for (var k = 0; k < sectionRowsAmount * sectionColumnsAmount; k++)
                {
                    var obstacle = line[j++];

                    // One space between digits is skipped, so groups may be space separated.
                    if (obstacle == ' ')
                    {
                        obstacle = line[j++];
                    }

                    var sectionIndex = k / sectionColumnsAmount;
                    var columnIndex = k % sectionColumnsAmount;

                    // Converts the digit character to its numeric value, so '3' becomes 3.
                    data[rowIndex * sectionRowsAmount + sectionIndex][diagonalIndex][columnIndex] =
                        obstacle - '0';
                }
            }

            reader.Dispose();

            for (var i = 0; i < data.Length; i++)
            {
                schemes.Add(new MovingAreaZoneObstaclesScheme(data[i]));
            }
        }

        public MovingAreaZoneObstaclesScheme GetSchemeForZone(int index)
        {
            return schemes[index];
        }
    }
}
