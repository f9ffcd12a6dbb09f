/*
 * Totals stat values across every CClientUnion stored in this inventory. Each Calc method walks
 * the content once, casts each entry to CClientUnion, calls the union's method of the same name
 * and adds up the results. Methods that return int accumulate in int, and the rest accumulate in
 * float. All start from zero, so an empty inventory yields 0. The methods share no state, can be
 * called in any order and reflect the content at the time of the call.
 */
using System;
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// 유닛 통합 저장소
    /// </summary>
    public class CClientUnionInventory : CClientSimulationInventory
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CClientUnionInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity, rSimulationComponent)
        {
            // The identity's object type must be SOT_UNION_INVENTORY.
            CDebugRule.Assert(rObjectIdentity.Object == (uint)SIMULATION_OBJECT_TYPE.SOT_UNION_INVENTORY);
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKAP()
        {
            // For example, unions returning 40 and 25 from CalcKAP give a total of 65.
            int iResult = 0;

            // Each entry is cast to CClientUnion, so any other object type in the content makes
            // the loop throw.
            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKAP();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKMP()
        {
            // Every union is added once, with no weighting or filtering by role or state.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKMP();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKDP()
        {
            // The total is recomputed on every call; nothing is cached between calls.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKDP();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKH()
        {
            // Starts from zero, so with no unions the result is 0 rather than an error.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKH();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKAR()
        {
            // For example, unions returning 5, 5 and 10 give 20.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKAR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKER()
        {
            // The integer sum does not depend on the order in which the unions are visited.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKER();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKCR()
        {
            // Each union's CalcKCR result is taken as is and added.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKCR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKIR()
        {
            // As with the other totals, only entries of type CClientUnion may be in the content.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKIR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKFR()
        {
            // The result is the plain sum over all unions.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKFR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKMR()
        {
            // Same accumulation pattern as the other integer totals.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKMR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKB()
        {
            // An inventory holding one union returns exactly that union's CalcKB.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKB();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKSD()
        {
            // Each union contributes exactly once per call.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKSD();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcKOS()
        {
            // Unlike the integer totals above, this one is accumulated in float. For example, 0.5
            // and 1.25 sum to 1.75.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcKOS();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcKDS()
        {
            // Float addition rounds at each step, so with many unions the total can differ
            // slightly depending on iteration order.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcKDS();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcKAS()
        {
            // Starts from 0.0f, so an empty inventory returns 0.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcKAS();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKPR()
        {
            // Back to an integer total, summed the same way as CalcKAP.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKPR();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKPF()
        {
            // Each union's CalcKPF value is added without conversion.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKPF();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKCC()
        {
            // The result is the sum over all unions, 0 when there are none.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKCC();
            }

            return iResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public int CalcKCD()
        {
            // Same pattern; each union's CalcKCD adds once.
            int iResult = 0;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                iResult += kUnion.CalcKCD();
            }

            return iResult;
        }
        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcAPM()
        {
            // Takes no kind argument, unlike the unit inventory's CalcAPM(idxKind), and sums the
            // union-level value of every union.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcAPM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcMPM()
        {
            // A float sum of each union's CalcMPM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcMPM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcDPM()
        {
            // A float sum of each union's CalcDPM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcDPM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcHM()
        {
            // A float sum of each union's CalcHM; 0 when empty.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcHM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcARM()
        {
            // A float sum of each union's CalcARM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcARM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcERM()
        {
            // A float sum of each union's CalcERM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcERM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcCRM()
        {
            // A float sum of each union's CalcCRM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcCRM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcBM()
        {
            // A float sum of each union's CalcBM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcBM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcSDM()
        {
            // A float sum of each union's CalcSDM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcSDM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcOSM()
        {
            // A float sum of each union's CalcOSM.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcOSM();
            }

            return fResult;
        }

        /// <summary>
        /// 상성력 계산
        /// </summary>
        public float CalcASM()
        {
            // A float sum of each union's CalcASM; the last of the union totals, built like the
            // rest.
            float fResult = 0.0f;

            foreach (CClientUnion kUnion in this.IterateContent())
            {
                fResult += kUnion.CalcASM();
            }

            return fResult;
        }
    }
}
