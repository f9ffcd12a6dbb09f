namespace ION.Rule
{
    /// <summary>
    /// Camera setups of the town and of the field, named by the stage table.
    /// </summary>
    public enum CAMERA_SETTING
    {
        CAM_SET_UNKNOWN = 0,
        CAM_SET_TOWN,
        CAM_SET_FIELD,
    }
}
