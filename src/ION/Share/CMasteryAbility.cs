namespace ION.Share
{
    /// <summary>
    /// Multipliers that default to 0, so an unset field zeroes out any stat it is multiplied into;
    /// the comments give each stat.
    /// </summary>
    public class CMasteryAbility
    {
        public float fAPM = 0;		//攻击力乘法修正值
        public float fMPM = 0;		//魔法力乘法修正值
        public float fDPM = 0;		//防御力乘法修正值
        public float fHM = 0;		//生命值乘法修正值
        public float fARM = 0;		//异常抗性乘法修正值
        public float fERM = 0;		//元素抗性乘法修正值
        public float fCRM = 0;		//属性抗性乘法修正值
        public float fBSM = 0;		//异常命中乘法修正值
        public float fIRM = 0;		//冰冻抗性乘法修正值
        public float fFRM = 0;		//冻结抗性乘法修正值
        public float fMRM = 0;		//麻痹抗性乘法修正值
        public float fBM = 0;		//出血抗性乘法修正值
        public float fSDM = 0;		//眩晕抗性乘法修正值
        public float fOSM = 0;		//昏迷抗性乘法修正值
        public float fASM = 0;		//遗忘抗性乘法修正值
        public float fCSM = 0;		//沉默抗性乘法修正值
        public float fXPM = 0;		//经验加成乘法修正
        public float fGPM = 0;		//通货加成乘法修正

        public CMasteryAbility()
        { }
    }
}
