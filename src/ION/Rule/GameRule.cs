/*
 * Collects game constants: a team limit of 5 and two nested enums. COMBAT_STATE runs from 0 to 6,
 * with CS_INIT as a second name for 0. ACTION_CONTROL counts up from AC_UNKOWN = 0 in declaration
 * order, so AC_CANT_USE_POTION is 6.
 */
namespace ION.Rule
{
    public class GameRule
    {
        public GameRule()
        {
        }
        
        public const int MAX_TEAM_LIMIT = 5;
        
        public enum COMBAT_STATE : uint
        {
            CS_UNKNOWN			= 0x00000000,	
            CS_MOVE 			= 0x00000001,
            CS_ATTACK 			= 0x00000002,
            CS_IDLE 			= 0x00000003,
            CS_REQUEST_ATTACK 	= 0x00000004,
            CS_COMBAT_PAUSE 	= 0x00000005,
            CS_ALL 				= 0x00000006,

            CS_INIT 			= CS_UNKNOWN,
        }
        
        public enum ACTION_CONTROL
        {
            AC_UNKOWN = 0,
            AC_CANT_MOVE,               //이동불가  
            AC_CANT_USE_SKILL,          //스킬사용불가    
            AC_CANT_CONTROL,            //이동사용스킬불가   
            AC_CANT_ATTACK,             //평타공격불가  
            AC_CANT_DISTINGGUISH,       //스킬종류구분불가
            AC_CANT_USE_POTION,         //포션사용불가
        }
    }
}
