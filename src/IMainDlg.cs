/// <summary>
/// A main dialog of a page (the town's, a friend's town's) that carries the main menu bar.
/// </summary>
public interface IMainDlg
{
    void OpenMainMenuBar();
    void CloseMainMenuBar();
}
