/*
 * Client-side enemy entity that holds an attack-target identity and a taunt value. Both are copied
 * from a CEnemyStream, but only after the base entity has loaded successfully. The constructor
 * asserts that the identity type is ENEMY, and Save only defers to the base class.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    //--------------------------------------------------------------------
    // 클라이언트 객체 : 적
    //--------------------------------------------------------------------
    public class CClientEnemy : CSimulationEntity
    {
        /// <summary>
        /// The constructor leaves this at its default, so only Load or a subclass assigns it.
        /// </summary>
        CSimulationIdentity m_rTargetIdentity;  // 공격 대상
        int m_uAgro;      // Taunt 수치

        public CClientEnemy(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.ENEMY);  // 타입 검사
        }

        public CSimulationIdentity TargetIdentity
        {
            get { return m_rTargetIdentity; }
            protected set { m_rTargetIdentity = value; }
        }
        public int Agro
        {
            get { return m_uAgro; }
            set { m_uAgro = value; }
        }

        //----------------------------------------------------------------
        // 서버 동기화/스트림 시스템으로 구현

        public override bool Load(ISimulationStream rStream)
        {
            // Base fields load first; if that fails, the enemy fields are left untouched and false
            // goes through ErrorReturn.
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);

            // The as-cast gives null for any other stream type; the assertion reports that before
            // the reads below use it.
            CEnemyStream rEnemyStream = rStream as CEnemyStream;
            CDebugRule.Assert(rEnemyStream != null);    // 몬스터 스트링이어야 한다.

            TargetIdentity = rEnemyStream.kTargetIdentity;
            Agro = rEnemyStream.uAgro;

            return true;
        }
        public override void Save()
        {
            base.Save();
        }
    };
};
