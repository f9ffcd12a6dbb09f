/*
 * Represents an equipment part object: it can merge its skinned mesh into another character's
 * skeleton and keeps a weapon enchant effect in step with the item's level. CheckEnchant maps an
 * item to an effect path through the equipment and enchant tables, and SetEnchantEffect swaps the
 * attached effect only when that path changes.
 */
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class GameEquipItem : GameItem
{
    public CharacterFigurePartsType FigurePartsType { get; set; }
    private GameObject m_EnChantEffect = null;
    private string m_strEnChantEffect = string.Empty;
    #region Initialize
    public void Awake()
    {
        base.Awake();
        m_Item_Type = ItemType.Type_Equip;
    }


    /// <summary>
    /// The root's first SkinnedMeshRenderer gets a new mesh built from every submesh of this item's
    /// mesh, plus this item's materials.
    /// </summary>
    public void ArmorEquipTo(GameObject root)
    {
        List<CombineInstance> combineList = new List<CombineInstance>();
        List<Material> materiallist = new List<Material>();
        List<Transform> bonelist = new List<Transform>();

        Transform[] bonesOfActor = root.GetComponentsInChildren<Transform>();

        SkinnedMeshRenderer renderer = SnapShot.GetComponentInChildren<SkinnedMeshRenderer>();
        materiallist.AddRange(renderer.materials);
        for (int i = 0; i < renderer.sharedMesh.subMeshCount; i++)
        {
            CombineInstance instance;
            instance = new CombineInstance();
            instance.mesh = renderer.sharedMesh;
            instance.subMeshIndex = i;
            combineList.Add(instance);
        }

        // Each item bone is matched to the first root transform with the same name; bones with no
        // match are skipped.
        foreach (Transform bone in renderer.bones)
        {
            foreach (Transform owner in bonesOfActor)
            {
                if (owner.name != bone.name)
                {
                    continue;
                }

                bonelist.Add(owner);
                break;
            }
        }

        SkinnedMeshRenderer replaceMeshRenderer = root.GetComponentInChildren<SkinnedMeshRenderer>();
        replaceMeshRenderer.sharedMesh = new Mesh();
        replaceMeshRenderer.sharedMesh.CombineMeshes(combineList.ToArray(), false, false);
        replaceMeshRenderer.bones = bonelist.ToArray();			// Bone을 표현해주는 트랜스폼을 배열로 만들어 SkinnedMeshRenderer에 넣어주면 Bone(본)이 갱신된다.
        replaceMeshRenderer.materials = materiallist.ToArray();    // 머터리얼을 적용하지 않으면 Mesh Assembly, Materials를 바꿔도 변화가 생기지 않는다.
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();

        // Runs the enchant check as soon as the item's model exists, using the item's own
        // simulation data.
        CheckEnchant(this, SimulItem);
    }

	public static void CheckEnchant(GameEquipItem gameItem, CClientItem rItem)	// SetEnchantEffect 호출
    {
        // Only weapon-slot items get an enchant effect; each failed table lookup logs an error and
        // leaves the current effect as it is.
        if (null != rItem && rItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON)
        {
            CEquipmentItemTable rEquipmentTable = null;
            if (false == CClientShareComponent.Instance.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentTable))
            {
                CDebugRule.Error("CheckEnchant(1)");
                return;
            }

            CEquipmentItem rEquipment = null;
            if (false == rEquipmentTable.LookupData(rItem.ItemIndex, ref rEquipment))
            {
                CDebugRule.Error("CheckEnchant(2)");
                return;
            }

            // 강화 경로를 파일에서 가져옵니다.
            CWeaponEnChantEffectTable rEffectTable = null;
            if (false == CClientShareComponent.Instance.LookupTable<CWeaponEnChantEffectTable>(TABLE_TYPE.WEAPON_ENCHANT_EFFECT, ref rEffectTable))
            {
                CDebugRule.Error("CheckEnchant(3)");
                return;
            }

            // The path depends on the equipment's ApplyType and the item's level.
            gameItem.SetEnchantEffect(rEffectTable.FindEnChantEffect(rEquipment.ApplyType, rItem.Level));
        }		
    }

    //-enchant
	private void SetEnchantEffect(string path)
	{
		// An unchanged path keeps the existing effect instead of recreating it.
		if(m_strEnChantEffect != path)
		{
            if (null != m_EnChantEffect)
			{
				GameObject.Destroy(m_EnChantEffect);
				m_EnChantEffect = null;
			}

			// An empty or null path removes the effect without creating a new one.
			if (!string.IsNullOrEmpty(path))
            {
                m_EnChantEffect = GameMain.ObjectFactory.CreateEffectAttach(path, gameObject.transform);
            }
			
			m_strEnChantEffect = path;
		}
	}

    #endregion Initialize
};
