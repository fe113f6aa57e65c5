/*
 * Divides a rectangle, set by three corner transforms, into square cells, tracks which cells are
 * occupied, and owns the grid mesh. Start measures the corners and builds the mesh through
 * MapGridMeshMaker, so the maker can read Columns and Rows. World positions map to cell indices
 * through WorldPosToGridPos, and cell indices map back to centers through GetCellPosition. Setters
 * and color changes reject cells outside the grid by throwing. The availability checks return
 * false for such cells instead.
 */
using HamsterZombies.UI;
using System;
using UnityEngine;

public class MapGrid : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last grid to wake is the one reached through Instance.
    /// </summary>
    public static MapGrid Instance;

    [SerializeField] private MeshFilter _MeshFilter;

    [SerializeField] private MeshRenderer _MeshRenderer;

    [SerializeField] private Transform _LeftUpCorner;

    [SerializeField] private Transform _RightUpCorner;

    [SerializeField] private Transform _LeftDownCorner;

    private Camera _MainCamera;

    private Vector3 _GridOffset;

    private float _ScreenWidth;

    private float _ScreenHeight;

    /// <summary>
    /// Indexed [column, row], and true means the cell is used. It is sized with the cell counts,
    /// Columns - 1 by Rows - 1.
    /// </summary>
    private bool[,] _Grid;

    private int _Columns;

    private int _Rows;

    private float _CellSize;

    public int GridWidth;

    public float LineWidth;

    private MapGridMeshMaker _MeshMaker;

    public float CellSize { get { return _CellSize; } }
    public int Rows { get { return _Rows; } }
    public int Columns { get { return _Columns; } }
    public bool IsGridActive { get { return _MeshRenderer.enabled; } }

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        SetUpScreenSizes();
        _MeshMaker = new MapGridMeshMaker(this);
        _MainCamera = Camera.main;
        _MeshFilter.mesh = _MeshMaker.MakeMesh();

        // Shifts the mesh so that its local origin sits on the lower-left corner transform.
        _GridOffset = _LeftDownCorner.position - _MeshFilter.transform.position;
        _MeshFilter.transform.position += _GridOffset;

        _Grid = new bool[_Columns - 1, _Rows - 1];

        HideGrid();
    }

    private void SetUpScreenSizes() {
        // Columns and Rows count grid lines, which is one more than the number of cells in each
        // direction.
        _Columns = GridWidth + 1;

        _ScreenHeight = Vector3.Distance(_LeftUpCorner.position, _LeftDownCorner.position);
        _ScreenWidth = Vector3.Distance(_LeftUpCorner.position, _RightUpCorner.position);

        // Worked example: width 10, GridWidth 4 and LineWidth 0.5 give 5 lines and a cell size of
        // (10 - 2.5) / 4 = 1.875.
        _CellSize = (_ScreenWidth - (_Columns) * LineWidth) / GridWidth;
        // Continuing the example: height 6 gives (int)(6 / 2.375) + 1 = 3 lines, which is 2 rows
        // of cells. Height left over is dropped.
        _Rows = (int)(_ScreenHeight / (_CellSize + LineWidth)) + 1;
    }

    public void ShowGrid() {
        _MeshRenderer.enabled = true;
    }

    public void HideGrid() {
        _MeshRenderer.enabled = false;
    }
    
    public void StartColorPlacement() {
        _MeshMaker.StartTemporaryColorArray();
    }

    /// <summary>
    /// The flag is passed as the maker's discard argument. By default it undoes the flip made by
    /// StartColorPlacement.
    /// </summary>
    public void EndColorPlacement(bool cancle = true) {
        _MeshMaker.ConfirmTemporaryColorArray(cancle);
    }

    /// <summary>
    /// Get cell position based only on Grid mesh transform, x and y offset, Line Width, Cell Size
    /// </summary>
    public Vector3 GetCellPosition(Vector3 mouseWorldPosition) {
        Point pos = WorldPosToGridPos(mouseWorldPosition);
        return GetCellPosition(pos.X, pos.Y);
    }

    public Vector3 GetCellPosition(Vector3 mouseWorldPosition, out Point cellPos) {

        Point pos = WorldPosToGridPos(mouseWorldPosition);
        cellPos = pos;
        return GetCellPosition(pos.X, pos.Y);
    }

    public Vector3 GetCellPosition(int x, int y) {
        if (!CheckBounds(x, y))
            throw new Exception("Position outside of grid");

        Vector3 pos = new Vector3();

        // The center is the corner plus whole pitches, plus one line width and half a cell. In the
        // example, cell 0 sits 0.5 + 0.9375 = 1.4375 to the right of the corner.
        pos.x = _LeftDownCorner.position.x + x * (_CellSize + LineWidth) + (LineWidth + _CellSize / 2);
        pos.y = _LeftDownCorner.position.y + y * (_CellSize + LineWidth) + (LineWidth + _CellSize / 2);

        return pos;
    }

    /// <summary>
    /// Check if cell is free, false if it outside of the grid
    /// </summary>
    public bool CheckCellAvailability(Vector3 mouseWorldPosition) {
        Point p = WorldPosToGridPos(mouseWorldPosition);
        return CheckCellAvailability(p.X, p.Y);
    }

    /// <summary>
    /// Check if cell is free, false if it outside of the grid
    /// </summary>
    public bool CheckCellAvailability(int x, int y) {
        // The bounds check comes first, so the array is never indexed outside its range.
        return CheckBounds(x, y) ? _Grid[x, y] == false : false;
    }

    public void SetCellAvailability(Vector3 mouseWorldPosition, bool flag) {
        Point p = WorldPosToGridPos(mouseWorldPosition);
        SetCellPlacement(p.X, p.Y, flag);
    }

    /// <summary>
    /// Set cell state for future checks, error if it outside of the grid
    /// </summary>
    /// <param name="flag">if true that is used, if false - free</param>
    public void SetCellPlacement(int x, int y, bool flag) {
        if (!CheckBounds(x, y))
            throw new Exception("Position outside of grid");

        // SetCellAvailability passes through here too, so its flag has the same meaning: true is
        // used, false is free.
        _Grid[x, y] = flag;
    }

    public void ChangeCellColor(Vector3 mouseWorldPosition, Color32 color) {
        Point p = WorldPosToGridPos(mouseWorldPosition);
        ChangeCellColor(p.X, p.Y, color);
    }

    public void ChangeCellColor(int x, int y, Color32 color) {
        if (!CheckBounds(x, y))
            throw new Exception("Position outside of grid");

        _MeshMaker.ChangeCellColor(x, y, color);
    }

    /// <summary>
    /// Update mesh properties
    /// </summary>
    public void RefreshColor(bool mainColor = true) {
        _MeshMaker.RefreshColors(mainColor);
    }

    /// <summary>
    /// Check if position are inside screen of the map
    /// </summary>
    public bool CheckBounds(Vector3 mouseWorldPosition) {
        Point p = WorldPosToGridPos(mouseWorldPosition);
        return CheckBounds(p.X, p.Y);
    }

    /// <summary>
    /// Check if cell exist
    /// </summary>
    public bool CheckBounds(int x, int y) {
        bool IsInside = false;

        // Valid cell indices run from 0 to Columns - 2 and from 0 to Rows - 2.
        if (x >= 0 && x < _Columns - 1 &&
            y >= 0 && y < _Rows - 1)
            IsInside = true;

        return IsInside;
    }

    /// <summary>
    /// Check if cell exist
    /// </summary>
    public bool CheckBounds(int x, int y, ref Vector2 offset) {
        bool xInside = false;
        bool yInside = false;

        if (x >= 0 && x < _Columns - 1)
            xInside = true;
        else {
            xInside = false;
            // The distance past the last cell index is kept only when it exceeds the offset passed
            // in, so repeated calls keep the largest overshoot. For example, with 5 columns, x = 6
            // gives 6 - 3 = 3. Negative indices give negative values.
            int xOffset = x - (_Columns - 2);
            offset.x = xOffset > offset.x ? xOffset : offset.x;
        }

        if(y >= 0 && y < _Rows - 1)
            yInside = true;
        else {
            yInside = false;
            int yOffset = y - (_Rows - 2);
            offset.y = yOffset > offset.y ? yOffset : offset.y;
        }

        return xInside && yInside;
    }

    public Point WorldPosToGridPos(Vector3 mouseWorldPosition) {
        Point cellPosition = new Point();
        Vector3 finalPosition = new Vector3();
        Vector3 offset = new Vector3();

        // All values are measured in cell pitches (cell size plus line width).
        offset.x = _LeftDownCorner.position.x / (_CellSize + LineWidth);
        offset.y = _LeftDownCorner.position.y / (_CellSize + LineWidth);

        finalPosition.x = mouseWorldPosition.x / (_CellSize + LineWidth);
        finalPosition.y = mouseWorldPosition.y / (_CellSize + LineWidth);

        finalPosition -= offset;
        // The leading line width is removed before flooring, so a point on a cell's left or bottom
        // line maps to the previous cell. In the example, 0.3 past the corner gives 0.126 - 0.21,
        // which floors to -1, and 1.4375 floors to 0.
        finalPosition.x -= LineWidth / (_CellSize + LineWidth);
        finalPosition.y -= LineWidth / (_CellSize + LineWidth);

        finalPosition.x = Mathf.Floor(finalPosition.x);
        finalPosition.y = Mathf.Floor(finalPosition.y);

        cellPosition.X = (int)finalPosition.x;
        cellPosition.Y = (int)finalPosition.y;

        return cellPosition;
    }

    public struct Point
    {
        public int X;
        public int Y;
    }
}
