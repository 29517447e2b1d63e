namespace Belsavel.Core
{
    /// <summary>
    /// Something offered only within a range of levels.
    /// </summary>
    public interface ILevelRangeInfo
    {
    }
}
