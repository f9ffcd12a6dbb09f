/*
 * Provides a per-frame loading sequence for MonoBehaviours. Start sets READY, and each Update
 * advances by one step. With Update calls 1 to 4, the first call only moves to LOAD1, the next
 * three run OnLoad1, OnLoad2 and OnLoad3 in turn, and every later frame calls OnUpdate. Subclasses
 * that override Start or Update must call the base version, as DialogBase and GUIControllerBase do
 * in Start.
 */
using UnityEngine;

public abstract class LoadStepBase : MonoBehaviour
{
    public enum STEP
    {
        READY = 1,      // 준비상태
        LOAD1 = 2,      // 첫단계 로딩
        LOAD2 = 3,      // 두번째 단계 로딩 - 의존성문제 처리가능한 로딩(좀더 드린당긴다)
        LOAD3 = 4,      // 의존성문제 없는 나머지 로딩
        UPDATE = 5,     // 업데이트 갱신상태
        END = 6,        // 로딩이 완료됨
    }

    STEP m_Step;
    /// <summary>
    /// Because the setter is public, outside code can rewind the sequence by setting READY or halt
    /// it by setting END.
    /// </summary>
    public STEP Step { get { return m_Step; } set { m_Step = value; } }

    protected virtual void Start()
    {
        m_Step = STEP.READY;
    }

    protected virtual void Update()
    {
        switch (m_Step)
        {
            case STEP.READY:
            {
                m_Step = STEP.LOAD1;
            }
            break;

            case STEP.LOAD1:
            {
                OnLoad1();
                m_Step = STEP.LOAD2;
            }
            break;

            case STEP.LOAD2:
            {
                OnLoad2();
                m_Step = STEP.LOAD3;
            }
            break;

            case STEP.LOAD3:
            {
                OnLoad3();
                m_Step = STEP.UPDATE;
            }
            break;

            case STEP.UPDATE:
            {
                OnUpdate();
            }
            break;

            // Update never sets END, so only an outside write to Step reaches it. Once there, all
            // hooks stop.
            case STEP.END:
            break;
        }
    }

    protected virtual void OnLoad1() { }
    protected virtual void OnLoad2() { }
    protected virtual void OnLoad3() { }
    protected virtual void OnUpdate() { }
}
