namespace Belsavel.DisplayNotice
{
    /// <summary>
    /// A notice to show: its display data, and the full name of the view controller that shows it
    /// (null for the plain notice).
    /// </summary>
    public interface INoticeMessage
    {
        DisplayNoticeMessage DisplayNotice { get; }
        string ControllerNamespaceAndClassName { get; }
    }
}
