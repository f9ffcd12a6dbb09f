/*
 * Extension methods on GameObject and CClientActor that pass each call and its type argument
 * unchanged to the CSnapshotRule static of the same name and return its result.
 */
namespace ION.Rule
{
    using ION.Simulation;
    using UnityEngine;

    /// CSnapshotRule 의 컨트롤 함수를 확장 메서드로 부른다.
    public static class CSnapshotExtension
    {
        public static T CheckAddControl<T>(this GameObject obj) where T : Component
        {
            return CSnapshotRule.CheckAddControl<T>(obj);
        }

        public static T ActorGetComponent<T>(this CClientActor rSimulActor) where T : Component
        {
            return CSnapshotRule.ActorGetComponent<T>(rSimulActor);
        }

        public static T ActorCheckComponent<T>(this CClientActor rSimulActor) where T : Component
        {
            return CSnapshotRule.ActorCheckComponent<T>(rSimulActor);
        }
    }
}
