// Stand-in for the in-app billing SDK (C2SInAppPlugin): why a purchase failed.
public class ErrorStateValue
{
    public int errorCode;
    public string errorValue = string.Empty;
    public string errorMsg = string.Empty;

    public ErrorStateValue(int nErrorCode, string strErrorValue, string strErrorMsg)
    {
        errorCode = nErrorCode;
        errorValue = strErrorValue;
        errorMsg = strErrorMsg;
    }
}
