/*
 * Sums stat contributions of the items held in equipment slots, and moves items in and out. Each
 * Calc method adds up the matching per-item Calc result over IterateContent, starting from zero,
 * so an empty inventory yields zero. Methods that take a GRADE_TYPE skip any item whose GradeType
 * compares greater than the given grade. EquipItem rebuilds an item as a new object from its
 * fields before adding it, and StripItem removes an item by identity.
 */
using System;

namespace ION.Simulation {
public class CClientSlotInventory : CClientSimulationInventory {
	public				CClientSlotInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent) {
		ION.Rule.CDebugRule.Assert(rObjectIdentity.Object == 19u);
	}
	/// <summary>
	/// Grade-capped sum: items at the given grade or a lower one count, and any item whose
	/// GradeType compares greater is left out. Every Calc method that takes a grade uses this same
	/// filter.
	/// </summary>
	public int			CalcKAP(ION.Rule.GRADE_TYPE eGradeType) {
		int uAP = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uAP += rItem.CalcKAP();
		}
		return uAP;
	}
	public int			CalcKMP(ION.Rule.GRADE_TYPE eGradeType) {
		int uMP = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uMP += rItem.CalcKMP();
		}
		return uMP;
	}
	public int			CalcKDP(ION.Rule.GRADE_TYPE eGradeType) {
		int uDP = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uDP += rItem.CalcKDP();
		}
		return uDP;
	}
	public int			CalcKH(ION.Rule.GRADE_TYPE eGradeType) {
		int uH = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uH += rItem.CalcKH();
		}
		return uH;
	}
	/// <summary>
	/// Takes no grade, so every held item counts. CalcKER, CalcKCR, CalcKOS and CalcKDS work the
	/// same way.
	/// </summary>
	public int			CalcKAR() {
		int uAR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			uAR += rItem.CalcKAR();
		}
		return uAR;
	}
	public int			CalcKER() {
		int uER = 0;
		foreach(CClientItem rItem in IterateContent()) {
			uER += rItem.CalcKER();
		}
		return uER;
	}
	public int			CalcKCR() {
		int uCR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			uCR += rItem.CalcKCR();
		}
		return uCR;
	}
	public int			CalcKIR(ION.Rule.GRADE_TYPE eGradeType) {
		int uIR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uIR += rItem.CalcKIR();
		}
		return uIR;
	}
	public int			CalcKFR(ION.Rule.GRADE_TYPE eGradeType) {
		int uFR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uFR += rItem.CalcKFR();
		}
		return uFR;
	}
	public int			CalcKMR(ION.Rule.GRADE_TYPE eGradeType) {
		int uMR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uMR += rItem.CalcKMR();
		}
		return uMR;
	}
	public int			CalcKB(ION.Rule.GRADE_TYPE eGradeType) {
		int uB = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uB += rItem.CalcKB();
		}
		return uB;
	}
	public int			CalcKSD(ION.Rule.GRADE_TYPE eGradeType) {
		int uSD = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uSD += rItem.CalcKSD();
		}
		return uSD;
	}
	/// <summary>
	/// Float sums depend on the order IterateContent yields items, since each float addition
	/// rounds.
	/// </summary>
	public float			CalcKOS() {
		float fOS = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fOS += rItem.CalcKOS();
		}
		return fOS;
	}
	public float			CalcKDS() {
		float fDS = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fDS += rItem.CalcKDS();
		}
		return fDS;
	}
	public float			CalcKAS(ION.Rule.GRADE_TYPE eGradeType) {
		float fAS = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			fAS += rItem.CalcKAS();
		}
		return fAS;
	}
	public int			CalcKPR(ION.Rule.GRADE_TYPE eGradeType) {
		int uPR = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uPR += rItem.CalcKPR();
		}
		return uPR;
	}
	public int			CalcKPF(ION.Rule.GRADE_TYPE eGradeType) {
		int uPF = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uPF += rItem.CalcKPF();
		}
		return uPF;
	}
	public int			CalcKCC(ION.Rule.GRADE_TYPE eGradeType) {
		int uCC = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uCC += rItem.CalcKCC();
		}
		return uCC;
	}
	public int			CalcKCD(ION.Rule.GRADE_TYPE eGradeType) {
		int uCD = 0;
		foreach(CClientItem rItem in IterateContent()) {
			if(eGradeType < rItem.GradeType) {
				continue;
			}
			uCD += rItem.CalcKCD();
		}
		return uCD;
	}
	/// <summary>
	/// The methods ending in M take no grade and add the float result of every held item.
	/// </summary>
	public float			CalcAPM() {
		float fAPM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fAPM += rItem.CalcAPM();
		}
		return fAPM;
	}
	public float			CalcMPM() {
		float fMPM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fMPM += rItem.CalcMPM();
		}
		return fMPM;
	}
	public float			CalcDPM() {
		float fDPM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fDPM += rItem.CalcDPM();
		}
		return fDPM;
	}
	public float			CalcHM() {
		float fHM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fHM += rItem.CalcHM();
		}
		return fHM;
	}
	public float			CalcARM() {
		float fARM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fARM += rItem.CalcARM();
		}
		return fARM;
	}
	public float			CalcERM() {
		float fERM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fERM += rItem.CalcERM();
		}
		return fERM;
	}
	public float			CalcCRM() {
		float fERM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fERM += rItem.CalcCRM();
		}
		return fERM;
	}
	public float			CalcBM() {
		float fBM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fBM += rItem.CalcBM();
		}
		return fBM;
	}
	public float			CalcSDM() {
		float fSDM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fSDM += rItem.CalcSDM();
		}
		return fSDM;
	}
	public float			CalcOSM() {
		float fOSM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fOSM += rItem.CalcOSM();
		}
		return fOSM;
	}
	public float			CalcASM() {
		float fASM = 0.0f;
		foreach(CClientItem rItem in IterateContent()) {
			fASM += rItem.CalcASM();
		}
		return fASM;
	}
	/// <summary>
	/// Iterator over the held items for one slot type, built on a fresh enumeration.
	/// </summary>
	public CClientSlotIterator	Iterator(ION.Rule.EQUIP_TYPE eSlotType) { return new CClientSlotIterator(IterateContent(), eSlotType); }
	/// <summary>
	/// Adds a new object built from rItem rather than rItem itself. The object factory creates it
	/// from the item's identity, and it is loaded from a CItemStream filled with the item's index,
	/// cause, level, sockets and count. If Load fails, nothing is added. Needs SimulationComponent,
	/// which Save sets to null.
	/// </summary>
	public bool			EquipItem(CClientItem rItem) {
		/* item identity */
		CSimulationIdentity rItemIdentity = rItem.Self;
		ION.Rule.CDebugRule.Assert(null != rItemIdentity);
		/* item stream */
		CItemStream rStream = new CItemStream();
		ION.Rule.CDebugRule.Assert(null != rStream);
		rStream.idxItem = rItem.ItemIndex;
		rStream.eCauseType = rItem.CauseType;
		rStream.uLevel = rItem.Level;
		rStream.ltSocket = rItem.SocketList;
		rStream.nNumber = rItem.Number;
		/* unit equip */
		CClientItem rUnitEquip = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
		ION.Rule.CDebugRule.Assert(null != rUnitEquip);
		if(!rUnitEquip.Load(rStream)) {
			return ION.Rule.CDebugRule.ErrorReturn(false);
		}
		/* inventory add */
		return AddContent(rUnitEquip);
	}
	/// <summary>
	/// Removes by identity and returns DeleteContent's result unchanged.
	/// </summary>
	public bool			StripItem(CSimulationIdentity rItemIdentity) { return DeleteContent(rItemIdentity); }
}
}
