using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Rules;

// Corners 10.5 wide and 6 high from (1, -2), 5 cells across, lines 0.25: cells of 1.8, 2.05 apart,
// 6 column lines and 3 row lines, so 5 x 2 cells.
public class MapGridTests
{
    private readonly MapGrid grid;

    public MapGridTests()
    {
        EngineHost.Reset();
        grid = new GameObject("grid").AddComponent<MapGrid>();
        var mesh = new GameObject("mesh");
        Set("_MeshFilter", mesh.AddComponent<MeshFilter>());
        Set("_MeshRenderer", mesh.AddComponent<MeshRenderer>());
        Set("_LeftDownCorner", Corner(1, -2));
        Set("_LeftUpCorner", Corner(1, 4));
        Set("_RightUpCorner", Corner(11.5f, 4));
        grid.GridWidth = 5;
        grid.LineWidth = 0.25f;
        EngineHost.Step(); // Start
    }

    private static Transform Corner(float x, float y) => new GameObject("corner") { transform = { position = new Vector3(x, y, 0) } }.transform;

    private void Set(string field, object value) =>
        typeof(MapGrid).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(grid, value);

    [Fact]
    public void CellsConvertBetweenGridAndWorld_OutsideThrows()
    {
        Assert.Equal(1.8f, grid.CellSize, 4);
        Assert.Equal((6, 3), (grid.Columns, grid.Rows));

        var cell = grid.GetCellPosition(2, 1);     // the corner + 2 * 2.05 + 0.25 + 0.9, + 2.05 + 0.25 + 0.9
        Assert.Equal(6.25f, cell.x, 4);
        Assert.Equal(1.2f, cell.y, 4);

        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 2; y++)
            {
                var point = grid.WorldPosToGridPos(grid.GetCellPosition(x, y));
                Assert.Equal((x, y), (point.X, point.Y));
            }

        var belowLeft = grid.WorldPosToGridPos(new Vector3(0.5f, -2.5f, 0));
        Assert.Equal((-1, -1), (belowLeft.X, belowLeft.Y));
        Assert.Throws<Exception>(() => grid.GetCellPosition(new Vector3(0.5f, -2.5f, 0)));
        Assert.Throws<Exception>(() => grid.GetCellPosition(5, 0));
    }

    [Fact]
    public void Bounds_AreTheCells_TakenCellsAndOutsideAreNotAvailable()
    {
        Assert.True(grid.CheckBounds(0, 0) && grid.CheckBounds(4, 1) && grid.CheckBounds(grid.GetCellPosition(4, 1)));
        Assert.False(grid.CheckBounds(5, 0) || grid.CheckBounds(0, 2) || grid.CheckBounds(-1, 0));

        var offset = Vector2.zero;
        Assert.True(grid.CheckBounds(4, 1, ref offset));
        Assert.False(grid.CheckBounds(6, 1, ref offset));   // overshoot 6 - 4
        Assert.Equal(new Vector2(2, 0), offset);
        Assert.False(grid.CheckBounds(-1, 3, ref offset));  // x -1 - 4 keeps 2; y 3 - 1
        Assert.Equal(new Vector2(2, 2), offset);

        Assert.True(grid.CheckCellAvailability(1, 1));
        grid.SetCellPlacement(1, 1, true);
        Assert.False(grid.CheckCellAvailability(1, 1));
        grid.SetCellPlacement(1, 1, false);
        Assert.True(grid.CheckCellAvailability(1, 1));
        var world = grid.GetCellPosition(3, 0);
        grid.SetCellAvailability(world, true);
        Assert.False(grid.CheckCellAvailability(3, 0) || grid.CheckCellAvailability(world));
        Assert.True(grid.CheckCellAvailability(2, 0));

        Assert.False(grid.CheckCellAvailability(9, 9));
        Assert.Throws<Exception>(() => grid.SetCellPlacement(9, 9, true));
    }
}
