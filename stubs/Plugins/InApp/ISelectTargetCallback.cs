// Stand-in for the in-app billing SDK (C2SInAppPlugin): the answer to the payment market selection.
public interface ISelectTargetCallback
{
    void TARGETING_SUCCESS(int target);
    void TARGETING_FAILED(int error);
}
