namespace Integration.Controls
{
    /// <summary>
    /// What a CellsPresenter keeps for one column of its row: the column, the Cell when one exists,
    /// whether the cell is in view, and the height the cell last measured.
    /// </summary>
    public class CellData
    {
        public Column Column;

        public Cell Cell;

        public bool Shown;

        public bool IsHeightMeasured;

        public double DesiredHeight;
    }
}
