/*
 * Holds packet data whose handling is deferred. Each object carries a delegate that takes the
 * object itself and returns a bool, and each subclass adds the fields for one kind of packet. The
 * base type stores only the delegate, and the subclass constructors pass it through unchanged.
 */
using UnityEngine;

// 타일 속성을 워프로 강제로 하기에 패킷을 강제로 뒤로 돌려버린다.
public class DelayPacketData
{
	public delegate bool DelegatePacketProcess(DelayPacketData data);
	public DelegatePacketProcess		mDelegate		= null;

	public DelayPacketData(DelegatePacketProcess del)
	{
		mDelegate		= del;
	}
}

public class DelayPacketData_OnVisitReward : DelayPacketData
{
	public int 							mEp				= 0;
	/// <summary>
	/// Created with each instance, so a new reward object starts with a money value rather than
	/// null.
	/// </summary>
	public ION.Rule.PRICE_MONEY			mMoney			= new ION.Rule.PRICE_MONEY();

	public DelayPacketData_OnVisitReward(DelegatePacketProcess del)
		: base(del)
	{
	
	}
}

public class DelayPacketData_OnFriendCall : DelayPacketData
{
	public int 							nHost			= 0;
	public ushort						idxPort			= 0;
	public ION.Simulation.CSimulationIdentity	rBeckonerIdentity;
	public string						strNickname		= null;
	public ION.Simulation.CSimulationIdentity	rAreaIdentity;
	public uint							idxArea			= 0;
	public string						strMessage		= null;
	public DelayPacketData_OnFriendCall(DelegatePacketProcess del)
		: base(del)
	{
	
	}
}

public class DelayPacketData_SimulationItem : DelayPacketData
{
	public ION.Simulation.CClientItem 		rItem;

	public DelayPacketData_SimulationItem(DelegatePacketProcess del)
		: base(del)
	{
	
	}
}
