// Stand-in for the in-app billing SDK (C2SInAppPlugin): the answer to the market licence check.
public interface ILicenseCallback
{
    void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
    void AUTHORIZE_LICENSE_FAILED(object stateValue);
}
