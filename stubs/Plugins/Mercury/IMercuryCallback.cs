// Stand-in for the Mercury notice/event SDK: the result of showing a notice or event page.
/// <summary>
/// -6 open, -7 close, -8 forced open, -9 forced close, -10 closed for want of a network.
/// </summary>
public interface IMercuryCallback
{
    void onMercuryResult(int result);
}
