/*
 * Static helpers that connect simulation objects to their Unity scene objects. Lookups go from an
 * avatar key or CSimulationIdentity to a simulation actor, taken from the area's actor manager
 * when an area exists and from the land's avatar inventory otherwise. The actor's Snapshot value,
 * which ION_Object fills with its instance id when linking, then finds the GameObject through
 * ION_ObjectManager.FindObject, and the component getters run on that object. The rest are small
 * Unity utilities: reparenting, get-or-add and recursive removal of components, effect attachment,
 * a point-in-rect test, version comparison and a child-node search reached through This.
 */
namespace ION.Rule
{
    using ION.Simulation;
    using UnityEngine;

    /// 스냅샷 관련 게임 룰을 정의한다.
    public class CSnapshotRule
    {
	    // -------------------------------------------------- Function.
	    /// 생성자.
		public CSnapshotRule() { }

        /// <summary>
        /// Shared instance, needed because FindChildNodeRecursively is an instance method;
        /// ION_Object.FindNode calls it through this field.
        /// </summary>
        public static CSnapshotRule This = new CSnapshotRule();

        public static bool PosInRect(Vector2 pos, Rect rct)
        {
            // Strict comparisons, so a point exactly on an edge is outside: with a rect spanning x
            // 0 to 10, pos.x of 10 returns false.
            if (rct.xMin < pos.x && pos.x < rct.xMax
                && rct.yMin < pos.y && pos.y < rct.yMax)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the segments from the left and stops at the first difference: -1 when the left
        /// is lower, 1 when it is higher, 0 when all match. Segments compare as integers, so with
        /// nDigitCount 3, "1.10.0" against "1.9.5" gives 1 at the second segment. int.Parse throws
        /// on a segment that is not a number.
        /// </summary>
        public static int VersionStringCheck(string strLeft, string strRight, int nDigitCount)
        {
            string[] strLeftList = strLeft.Split(new char[] { '.' });
            string[] strRightList = strRight.Split(new char[] { '.' });

            // Both strings need exactly nDigitCount parts: "1.2" against "1.2.0" with nDigitCount
            // 3 logs an error and returns -100, and the missing part is not treated as zero.
            if (strLeftList.Length != nDigitCount || strRightList.Length != nDigitCount)
            {
                CDebugRule.Log(LOG_TYPE.ERROR, "CSnapshotRule::VersionStringCheck nDigitCount Not Match : " + strLeftList.Length + "," + strRightList.Length);
                return -100;
            }

            for (int i = 0; i < nDigitCount; ++i)
            {
                if (int.Parse(strLeftList[i]) < int.Parse(strRightList[i]))
                {
                    // 서버보다 낮은 버전
                    return -1;
                }
                else if (int.Parse(strLeftList[i]) > int.Parse(strRightList[i]))
                {
                    // 서버보다 높은 버전.
                    return 1;
                }
            }

            // 동일버전.
            return 0;
        }

        public static Camera FindRenderCamera()
        {
            return CameraControl.ms_Camera;
        }

        /// <summary>
        /// Local scale is left as it was. The child then copies p's own active flag, so attaching
        /// under an inactive parent deactivates the child.
        /// </summary>
        public static void AttachTo(Transform p , Transform child)
        {
            child.parent = p;
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;

            child.gameObject.SetActive(p.gameObject.active);
        }


        /// <summary>
        /// Returns the first T already on obj and adds one only when none exists, so repeated calls
        /// do not stack duplicates.
        /// </summary>
        public static T CheckAddControl<T>(GameObject obj) where T : Component
        {
            T v = obj.GetComponent<T>();

            // null 이 아니면 반환.
            if(null == v)
            {
                // null이면 Control을 연결.
                v = obj.AddComponent<T>();
            }
            return v;
        }

        /// <summary>
        /// Returns null when no scene object is registered under the actor's Snapshot or when that
        /// object lacks T.
        /// </summary>
        public static T ActorGetComponent<T>(CClientActor rSimulActor) where T : Component
        {
            GameObject _gameObj = null;
            T rControl = null;

            if (LookUpGameObject(rSimulActor, ref _gameObj))
            {
                rControl = _gameObj.GetComponent<T>();
            }

            return rControl;
        }

        public static T ActorGetComponent<T>(ulong id) where T : Component
        {
            GameObject _gameObj = null;
            if (LookUpGameActorObject(id, ref _gameObj))
            {
                return _gameObj.GetComponent<T>();
            }

            return null;
        }

        /// <summary>
        /// Adds T only if the actor's scene object is found; otherwise returns null and creates
        /// nothing.
        /// </summary>
        public static T ActorCheckComponent<T>(CClientActor rSimulActor) where T : Component
        {
            GameObject _gameObj = null;
            T rControl = null;

            if (LookUpGameObject(rSimulActor, ref _gameObj))
            {
                rControl = CheckAddControl<T>(_gameObj);
            }

            return rControl;
        }

        /// <summary>
        /// With IncludeChild, T is removed from obj and every descendant; without it, only the
        /// first T on obj itself. Unity defers Object.Destroy to the end of the frame, so the
        /// component can still be found until then.
        /// </summary>
        public static void RemoveComponent<T>(GameObject obj, bool IncludeChild) where T : Component
        {
            if (IncludeChild)
            {
                recurRemoveCompont<T>(obj.transform);
            }
            else
            {
                if (null != obj.GetComponent<T>())
                {
                    Object.Destroy(obj.GetComponent<T>());
                }
            }
        }

        /// <summary>
        /// Returns the new effect only when the agent accepts it at fxUnit.NodeName. It returns
        /// null when fxUnit is null, when creation fails, or when the attach is refused, and in
        /// that last case the created object is destroyed.
        /// </summary>
        public static GameObject AttachEffect(AttachmentAgent Agent , NodeFxUnit fxUnit)
        {
            if (fxUnit != null)
            {
                // 작동시킬 타입으로 생성한다.
                GameObject _effectObject = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, fxUnit.FxName);
                if (_effectObject != null)
                {
                    // 어태치 노드에 연결한다.
                    if (Agent.Attach(fxUnit.NodeName, _effectObject.GetComponent<GameEffect>()))
                    {
                        return _effectObject;
                    }
                    // 특정 노드에 연결하지 못한 이펙트는 파괴 처리.
                    Object.Destroy(_effectObject);
                }
            }

            return null;
        }

        /// 해당 Chache데이터의 SimulActor의 데이터를 lookUp시킨다.
        public static bool LookUpSimulActor<T>(ulong idAvatarKey, ref T rSimulActor) where T : CSimulationObject
        {
            CSimulationIdentity _Identity = new CSimulationIdentity(idAvatarKey);
            CClientSimulationComponent cs = CClientSimulationComponent.Instance;
            // The area check picks the source: the ActorManager while an area exists, the land's
            // avatar inventory otherwise. The result is that lookup's own result.
            return cs.IsExistArea() ? cs.ActorManager.LookupActor<T>(_Identity, ref rSimulActor) : cs.Land.AvatarInventory.LookupContent<T>(_Identity, ref rSimulActor);
        }

        public static bool LookUpSimulActor<T>(CSimulationIdentity identity, ref T rSimulActor) where T : CSimulationObject
        {
            CClientSimulationComponent cs = CClientSimulationComponent.Instance;
            return cs.IsExistArea() ? cs.ActorManager.LookupActor<T>(identity, ref rSimulActor) : cs.Land.AvatarInventory.LookupContent<T>(identity, ref rSimulActor);
        }

        public static bool LookUpGameActorObject(ulong idAvatarKey, ref GameObject rObject)
        {
            CClientActor rSimulActor = null;
            if (LookUpSimulActor<CClientActor>(idAvatarKey, ref rSimulActor))
            {
                // The actor's Snapshot is the key into ION_ObjectManager; true means a GameObject
                // came back for it.
                rObject = ION_ObjectManager.FindObject(rSimulActor.Snapshot);

                return rObject != null;
            }

            return false;
        }

        public static bool LookUpGameActorObject(CSimulationIdentity identity, ref GameObject rObject)
        {
            CClientActor rSimulActor = null;
            if (LookUpSimulActor<CClientActor>(identity, ref rSimulActor))
            {
                rObject = ION_ObjectManager.FindObject(rSimulActor.Snapshot);

                if (rObject == null)
                {
                    // Unlike the key overload, this one logs a warning at each failed step.
                    CDebugRule.Log(LOG_TYPE.WARNING, "rObject is Null : " + rSimulActor.Snapshot);
                }

                return rObject != null;
            }

            CDebugRule.Log(LOG_TYPE.WARNING, "rSimulActor is Null, identity : " + identity);

            return false;
        }

        public static bool LookUpEnemyGameObject(CClientEnemy enemy, ref GameObject rObject)
        {
            CClientActor rSimulActor = null;
            // Resolves the actor named by enemy.TargetIdentity, not the enemy itself.
            if (LookUpSimulActor<CClientActor>(enemy.TargetIdentity, ref rSimulActor))
            {
                rObject = ION_ObjectManager.FindObject(rSimulActor.Snapshot);

                return rObject != null;
            }

            return false;
        }

        public static bool LookUpGameObject(CSimulationObject rSimulObject, ref GameObject rObject)
        {
            // rSimulObject must be non-null, since its Snapshot is read without a check.
            rObject = ION_ObjectManager.FindObject(rSimulObject.Snapshot);

            return rObject != null;
        }

        /// 캐릭터 컨트롤러 찾기.
        public static bool LookUpActorController(ulong idAvatarKey, ref ActorController rActorController)
        {
            GameObject _actorObject = null;
            if (LookUpGameActorObject(idAvatarKey, ref _actorObject))
            {
                rActorController = _actorObject.GetComponent<ActorController>();

                return rActorController != null;
            }

            return false;
        }

        /// 캐릭터 컨트롤러 찾기.
        public static bool LookUpActorController(CSimulationIdentity identity, ref ActorController rActorController)
        {
            GameObject _actorObject = null;
            if (LookUpGameActorObject(identity, ref _actorObject))
            {
                rActorController = _actorObject.GetComponent<ActorController>();

                return rActorController != null;
            }

            return false;
        }

        public static bool LookUpActorController(CClientActor rSimulActor, ref ActorController rActorController)
        {
            GameObject _actorObject = null;
            // Skips the simulation lookup and goes straight from the actor's Snapshot to its scene
            // object.
            if (LookUpGameObject(rSimulActor, ref _actorObject))
            {
                rActorController = _actorObject.GetComponent<ActorController>();

                return rActorController != null;
            }

            return false;
        }

        // 자신도 포함..
        private static void recurRemoveCompont<T>(Transform trans) where T : Component
        {
            // Depth-first: this transform's component is handled first, then each child's subtree
            // in index order.
            if (null != trans.GetComponent<T>())
            {
                Object.Destroy(trans.GetComponent<T>());
            }

            for (int i = 0; i < trans.childCount; ++i)
            {
                recurRemoveCompont<T>(trans.GetChild(i));
            }
        }
            
		/// <summary>
		/// Searches only the descendants, never parentObject itself. Returns null after logging an
		/// error when parentObject is null, and null when no node matches.
		/// </summary>
		public Transform FindChildNodeRecursively(GameObject parentObject, string nodeName)
		{
			Transform tempNode = null;
            if (parentObject == null)
            {
                CDebugRule.Error("FindChildNodeRecursively() ==> parentObject is null");
            }
            else
            {
                RecurvFindChildNode(parentObject.transform, nodeName, out tempNode);
            }
		    return tempNode;
        }

	    /// <summary>
	    /// Pre-order depth-first: each child's name is checked, then its whole subtree before the
	    /// next sibling. A deep match under child 0 therefore wins over a direct child 1 with the
	    /// same name.
	    /// </summary>
	    private bool RecurvFindChildNode(Transform parent, string name, out Transform OutTransform)
	    {
		    int nChildCount = parent.childCount;

		    for (int i = 0; i < nChildCount; ++i)
		    {
			    Transform child = parent.GetChild(i);

			    if (child.name == name)
			    {
				    OutTransform = child;
				    return true;
			    }
			    if (RecurvFindChildNode(child, name, out OutTransform))
				    return true;
			}

		    OutTransform = null;
		    return false;
	    }
    }
}
