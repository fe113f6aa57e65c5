/*
 * Builds the grid mesh for a MapGrid from separate quads: a full-width quad for each horizontal
 * line, a quad for each vertical line, and an inner quad for each cell. Every quad gets its own
 * four vertices, so coloring one cell does not tint the lines or the neighboring cells. MakeMesh
 * must run before RefreshColors, because it creates the vertex lists and stores the mesh that
 * RefreshColors writes to. ChangeCellColor edits the cached colors, and RefreshColors pushes them
 * to the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGridMeshMaker
{
    /// <summary>
    /// Holds four indices into _Verticies for one quad, which GetTrianglesFromLine turns into two
    /// triangles.
    /// </summary>
    public struct Line {
        public int LeftUp;
        public int RightUp;

        public int LeftDown;
        public int RightDown;
    }

    /// <summary>
    /// Array of top and down lines
    /// </summary>
    private List<Line> _ColumnLines;

    /// <summary>
    /// Array of left and right lines
    /// </summary>
    private List<Line> _RowLines;

    /// <summary>
    /// Array of cell lines
    /// </summary>
    private Line[] _CellLines;

    /// <summary>
    /// Cache verticies that werew already generated
    /// </summary>
    private List<Vector3> _Verticies;

    /// <summary>
    /// Main triangle array that are set to mesh
    /// </summary>
    private List<int> _Triangles;

    /// <summary>
    /// Main color array that are set to mesh
    /// </summary>
    private List<Color32> _FinalVertexColors;

    /// <summary>
    /// Temporary color array that editor uses for color layering
    /// </summary>
    private List<Color32> _EditVertexColors;

    private MapGrid _TargetedGrid;

    private Mesh _Mesh;

    /// <summary>
    /// Indicates id of color array is used as the main
    /// </summary>
    private int _MainColorIndex;

    public MapGridMeshMaker(MapGrid grid) {
        _ColumnLines = new List<Line>();
        _RowLines = new List<Line>();

        // One entry per cell, which is GridWidth * (Rows - 1) because Columns is GridWidth + 1.
        _CellLines = new Line[(grid.Columns-1) * (grid.Rows-1)];

        _Verticies = new List<Vector3>();

        _Triangles = new List<int>();

        _MainColorIndex = 0;

        _TargetedGrid = grid;
    }

    public void StartTemporaryColorArray() {
        // Flips between 0 and 1. ConfirmTemporaryColorArray with discard flips the value back,
        // while a non-discarding confirm leaves it flipped.
        _MainColorIndex = 1 - _MainColorIndex;
    }

    public void ConfirmTemporaryColorArray(bool discard = true) {
        if(discard) {
            if(_MainColorIndex == 0)
                _MainColorIndex = 1;
            else
                _MainColorIndex = 0;
        }
    }

    public void ChangeCellColor(int x, int y, Color32 color) {
        // Cells are stored row by row. Cell (1, 2) with GridWidth 4 is entry 9. Callers must keep
        // x below GridWidth, or the index lands in the next row. MapGrid checks bounds first.
        int index = x + _TargetedGrid.GridWidth * y;
        Line line = _CellLines[index];

        _FinalVertexColors[line.LeftDown] = color;
        _FinalVertexColors[line.RightUp] = color;
        _FinalVertexColors[line.RightDown] = color;
        _FinalVertexColors[line.LeftUp] = color;
    }

    public void RefreshColors(bool mainColor = true) {
        // Only _FinalVertexColors reaches the mesh here, and the argument is not read.
        _Mesh.SetColors(_FinalVertexColors);
    }

    public Mesh MakeMesh() {
        Mesh mesh = new Mesh();

        // Order matters: triangles index into the vertex list, and the color lists are sized from
        // the vertex count.
        CalculateVerticies();
        SetUpTriangles();
        SetUpInitialColors();

        mesh.vertices = _Verticies.ToArray();
        mesh.triangles = _Triangles.ToArray();
        mesh.SetColors(_FinalVertexColors);

        _Mesh = mesh;
        return mesh;
    }

    /// <summary>
    /// Visits every line crossing, Rows by Columns, and builds a square one line width wide at
    /// each. Horizontal-line quads take their left pair of corners from column 0 and their right
    /// pair from the last column. Vertical-line quads take their first pair from row 0 and their
    /// second pair from the last row, so they span the gap between the bottom and top crossings.
    /// </summary>
    private void CalculateVerticies() {
        Vector3 rightUp = new Vector3();
        Vector3 leftUp = new Vector3();
        Vector3 leftDown = new Vector3();
        Vector3 rightDown = new Vector3();

        for (int i = 0; i < _TargetedGrid.Rows; i++) {
            Line rowLine = new Line();
            float linewidth = _TargetedGrid.LineWidth;
            float deltaY = i * (_TargetedGrid.CellSize + linewidth);

            for (int q = 0; q < _TargetedGrid.Columns; q++) {
                float deltaX = q * (_TargetedGrid.CellSize + linewidth); ;
                
                leftDown.x = deltaX;
                leftDown.y = deltaY;
                leftDown.z = 0;
                
                rightDown.x = deltaX + linewidth;
                rightDown.y = deltaY;
                rightDown.z = 0;

                leftUp.x = deltaX;
                leftUp.y = deltaY + linewidth;
                leftUp.z = 0;

                rightUp.x = deltaX + linewidth;
                rightUp.y = deltaY + linewidth;
                rightUp.z = 0;

                // Every corner is divided by GameScaler.ScaledSize before it is stored, so the
                // mesh coordinates are scaled relative to the world-unit sizes MapGrid computed.
                leftDown /= HamsterZombies.UI.GameScaler.ScaledSize;
                rightDown /= HamsterZombies.UI.GameScaler.ScaledSize;
                rightUp /= HamsterZombies.UI.GameScaler.ScaledSize;
                leftUp /= HamsterZombies.UI.GameScaler.ScaledSize;

                if (q == 0) {
                    int index = _Verticies.Count;   
                    
                    _Verticies.Add(leftUp);
                    _Verticies.Add(leftDown);

                    rowLine.LeftUp = index;
                    rowLine.LeftDown = index + 1;
                }

                if (q == _TargetedGrid.Columns - 1) {
                    int index = _Verticies.Count;

                    _Verticies.Add(rightUp);
                    _Verticies.Add(rightDown);

                    rowLine.RightUp = index;
                    rowLine.RightDown = index + 1;
                    
                }

                if (i == 0) {
                    Line tempLine = new Line();

                    int index = _Verticies.Count;
                    _Verticies.Add(leftUp);
                    _Verticies.Add(rightUp);

                    tempLine.LeftUp = index;
                    tempLine.RightUp = index + 1;

                    _ColumnLines.Add(tempLine);
                }

                if (i == _TargetedGrid.Rows - 1) {
                    Line tempLine = _ColumnLines[q];

                    int index = _Verticies.Count;
                    _Verticies.Add(leftDown);
                    _Verticies.Add(rightDown);

                    tempLine.LeftDown = index;
                    tempLine.RightDown = index + 1;

                    _ColumnLines[q] = tempLine;
                }

                SetUpCellSquare(q, i, leftDown, leftUp, rightDown, rightUp);
            }

            _RowLines.Add(rowLine);
        }
    }

    /// <summary>
    /// A crossing is a corner of up to four cells. Its lower-left point becomes the upper-right
    /// corner of the cell below-left, and so on for the other three. The x checks stop indices from
    /// wrapping into another row, and the range checks drop cells below row 0 or above the top row.
    /// For example, crossing (0, 0) feeds only cell 0, giving it its lower-left corner.
    /// </summary>
    private void SetUpCellSquare(int x, int y, Vector3 leftDown, Vector3 leftUp, Vector3 rightDown, Vector3 rightUp) {
        int maxIndex= _TargetedGrid.GridWidth * (_TargetedGrid.Rows-1);

        int indexLeftDown = (x - 1) + _TargetedGrid.GridWidth * (y - 1);
        int indexLeftUP = (x - 1) + _TargetedGrid.GridWidth * y;
        int indexRightDown = x + _TargetedGrid.GridWidth * (y - 1);
        int indexRightUp = x + _TargetedGrid.GridWidth * y;

        if ((x - 1) >= 0 && indexLeftDown >= 0 && indexLeftDown < maxIndex) {
            int index = _Verticies.Count;
            _Verticies.Add(leftDown);
            _CellLines[indexLeftDown].RightUp = index;
        }

        if ((x - 1) >= 0 && indexLeftUP >= 0 && indexLeftUP < maxIndex) {
            int index = _Verticies.Count;
            _Verticies.Add(leftUp);
            _CellLines[indexLeftUP].RightDown = index;
        }

        if (x < _TargetedGrid.GridWidth && indexRightDown >= 0 && indexRightDown < maxIndex) {
            int index = _Verticies.Count;
            _Verticies.Add(rightDown);
            _CellLines[indexRightDown].LeftUp = index;
        }

        if (x < _TargetedGrid.GridWidth && indexRightUp >= 0 && indexRightUp < maxIndex) {
            int index = _Verticies.Count;
            _Verticies.Add(rightUp);
            _CellLines[indexRightUp].LeftDown = index;
        }
    }

    private void SetUpTriangles() {
        foreach (var line in _RowLines) {
            GetTrianglesFromLine(line);
        }

        foreach (var line in _ColumnLines) {
            GetTrianglesFromLine(line);
        }

        foreach (var line in _CellLines) {
            GetTrianglesFromLine(line);
        }
    }

    /// <summary>
    /// Lines start as opaque white. Cell corners then get alpha 0, so every cell starts
    /// transparent. Both color lists start out identical.
    /// </summary>
    private void SetUpInitialColors() {
        Color32 lineColor = new Color32(255, 255, 255, 255);
        Color32 cellColor = new Color32(255, 255, 255, 0);

        _FinalVertexColors = new List<Color32>(_Verticies.Count);
        _EditVertexColors = new List<Color32>(_Verticies.Count);

        for (int i = 0; i < _Verticies.Count; i++) {
            _FinalVertexColors.Add(lineColor);
            _EditVertexColors.Add(lineColor);
        }

        foreach (var line in _CellLines) {
            _FinalVertexColors[line.LeftDown] = cellColor;
            _FinalVertexColors[line.LeftUp] = cellColor;
            _FinalVertexColors[line.RightDown] = cellColor;
            _FinalVertexColors[line.RightUp] = cellColor;

            _EditVertexColors[line.LeftDown] = cellColor;
            _EditVertexColors[line.LeftUp] = cellColor;
            _EditVertexColors[line.RightDown] = cellColor;
            _EditVertexColors[line.RightUp] = cellColor;
        }
    }

    /// <summary>
    /// The two triangles share the LeftDown to RightUp diagonal.
    /// </summary>
    private void GetTrianglesFromLine(Line line) {
        _Triangles.Add(line.LeftDown);
        _Triangles.Add(line.RightUp);
        _Triangles.Add(line.LeftUp);
        _Triangles.Add(line.LeftDown);
        _Triangles.Add(line.RightDown);
        _Triangles.Add(line.RightUp);
    }
}
