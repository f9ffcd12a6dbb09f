namespace ION.Share
{
    /// <summary>
    /// Dungeon category, with implicit values 0 to 2 starting at NORMAL.
    /// </summary>
    public enum DUNGEON_TYPE
    {
        NORMAL,     //일반던전
        EVENT,      //이벤트던전
        CHALLENGE,  //단계던전
    }
}
