/*
 * Applies note-related server instructions to the client's land: each handler decodes its
 * instruction operand into a DTOC struct, fetches SimulationComponent.Land, changes notes, gifts,
 * items, money or energy there, and then reports to SimulationComponent so the UI can follow.
 * Notes are built through ObjectFactory from a CNoteStream whose insertion time is Timer.Now plus
 * the server's countdown in seconds. Claiming a gift (item, energy or money) always follows the
 * same order: look up the note, notify SimulationComponent.OnNoteItem, take the gift from the
 * note's GiftInventory, then apply the reward. Errors either return through
 * CDebugRule.ErrorReturn(false) or throw CSimulationException carrying the method name and a step
 * code.
 */
using ION.Rule;
using ION.Engine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace ION.Simulation
{
  /// <summary>
  /// Stateless handler; every method reads and writes the shared land and component through
  /// SimulationComponent.
  /// </summary>
  public class CNoteHandler: CDomainHandler
  {
    public CNoteHandler() { }

    //////////////////////////////////////////////////////////////////////

    public bool OnNoteList(CDocumentReader rInstruction)
    {
      // Adds each listed note that is not yet in the land's NoteInventory, builds its gift items
      // into the note's GiftInventory, and finally hands the whole inventory to
      // SimulationComponent.OnNoteList.
      DTOC_NOTE_LIST stArguments = new DTOC_NOTE_LIST(rInstruction.Operand);

      LIST_NOTE_DATA[] aNote = stArguments.aNote;

      // The shard key goes only into item identities; note identities are built without it.
      ushort uShardKey = ClientOption.ShardKey;

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 노트 리스트를 추가한다.

      int nIndex; // for (;;)

      for (nIndex = 0; nIndex < aNote.Length; nIndex++)
      {
        // 식별자를 생성한다

        CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, aNote[nIndex].pkNote);

        CDebugRule.Assert(smIdentity != null);

        // 노트가 중복되었다

        if (clLand.NoteInventory.IsExistContent(smIdentity))
        {
          // A note that already exists is left as it is, so its text, countdown and gifts are not
          // refreshed from this list.
          continue;
        }

        CNoteStream rstNote = new CNoteStream();

        CDebugRule.Assert(rstNote != null);

        // 노트 스트림을 설정한다

        rstNote.strUser = aNote[nIndex].strUser;
        rstNote.strWriter = aNote[nIndex].strWriter;
        rstNote.strMessage = aNote[nIndex].strMessage;
        // Countdown is an offset in seconds from now, e.g. a countdown of 3600 read at 12:00 gives
        // an insertion time of 13:00.
        rstNote.dtInsertion = Timer.Now.AddSeconds(aNote[nIndex].nCountdown);

        CClientNote clNote = SimulationComponent.ObjectFactory.CreateObject(smIdentity) as CClientNote;

        CDebugRule.Assert(clNote != null);

        // 읽어들인다

        if (!clNote.Load(rstNote))
        {
          // Returning here stops the loop: notes added in earlier iterations stay in
          // NoteInventory, and OnNoteList is not called.
          return CDebugRule.ErrorReturn(false);
        }

        // 선물 아이템 리스트
        LIST_ITEM_DATA[] aItem = aNote[nIndex].aItem;

        int nItemIndex; // for (;;)

        for (nItemIndex = 0; nItemIndex < aItem.Length; nItemIndex++)
        {
          // Gift items get their own identities keyed by item id and shard.
          CSimulationIdentity smItem = new CSimulationIdentity(SOB_TYPE.ST_ITEM, aItem[nItemIndex].pkItem, uShardKey);

          CDebugRule.Assert(smItem != null);

          CItemStream rstItem = new CItemStream();

          CDebugRule.Assert(rstItem != null);

          // 아이템 스트림을 설정한다

          rstItem.idxItem = aItem[nItemIndex].idxItem;
          rstItem.eCauseType = aItem[nItemIndex].eCauseType;
          rstItem.uLevel = aItem[nItemIndex].nLevel;
          // The socket array is copied into a new list for the stream.
          rstItem.ltSocket = new List<uint>(aItem[nItemIndex].aSocket);
          rstItem.nNumber = aItem[nItemIndex].nNumber;

          CClientItem clItem = SimulationComponent.ObjectFactory.CreateObject(smItem) as CClientItem;
          CDebugRule.Assert(clItem != null);

          // 읽어들인다

          if (!clItem.Load(rstItem))
          {
            return CDebugRule.ErrorReturn(false);
          }

          // 아이템을 추가한다

          if (!clNote.GiftInventory.AddContent(clItem))
          {
            // Gifts are attached to the note before the note joins the land, so the note is
            // complete when it is added.
            throw new CSimulationException("CNoteHandler::OnNoteList", 2);            
          }
        }

        // 노트를 추가한다

        if (!clLand.NoteInventory.AddContent(clNote))
        {
          throw new CSimulationException("CNoteHandler::OnNoteList", 3);
        }
      }

      // 노트 리스트

      if (!SimulationComponent.OnNoteList(clLand.NoteInventory))
      {
        // Called even when the list was empty or every note was a duplicate.
        throw new CSimulationException("CNoteHandler::OnNoteList", 4);
      }

      return true;
    }

    //////////////////////////////////////////////////////////////////////

    public bool OnNoteMail(CDocumentReader rInstruction)
    {
      // Builds one note from a mail instruction and passes it only to
      // SimulationComponent.OnNoteMail; it is not added to NoteInventory here, no duplicate check
      // is made, and no gift items are read.
      DTOC_NOTE_MAIL stOperand = new DTOC_NOTE_MAIL(rInstruction.Operand);

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 식별자를 생성한다

      CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, stOperand.pkNote);

      CDebugRule.Assert(smIdentity != null);

      CNoteStream rstNote = new CNoteStream();

      CDebugRule.Assert(rstNote != null);

      // 노트 스트림을 설정한다

      rstNote.strUser = stOperand.strUser;
      rstNote.strWriter = stOperand.strWriter;
      rstNote.strMessage = stOperand.strMessage;
      rstNote.dtInsertion = Timer.Now.AddSeconds(stOperand.nCountdown);

      CClientNote clNote = SimulationComponent.ObjectFactory.CreateObject(smIdentity) as CClientNote;

      CDebugRule.Assert(clNote != null);

      // 읽어들인다

      if (!clNote.Load(rstNote))
      {
        // On load failure SimulationComponent is not notified.
        return CDebugRule.ErrorReturn(false);
      }

      if (!SimulationComponent.OnNoteMail(clNote))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMail", 2);
      }

      return true;
    }

    //////////////////////////////////////////////////////////////////////

    public bool OnNotePost(CDocumentReader rInstruction)
    {
      // Takes the money value the server sends with a post and sets the land's money from it
      // before notifying the component.
      DTOC_NOTE_POST stOperand = new DTOC_NOTE_POST(rInstruction.Operand);

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 우편발송

      clLand.Money.SetMoney(stOperand.sMoney);

      if (!SimulationComponent.OnNotePost())
      {
        throw new CSimulationException("CNoteHandler::OnNotePost");
      }

      return true;
    }

    //////////////////////////////////////////////////////////////////////

    public bool OnNoteTear(CDocumentReader rInstruction)
    {
      // Removes one note from the land's NoteInventory and reports the removal.
      DTOC_NOTE_TEAR stOperand = new DTOC_NOTE_TEAR(rInstruction.Operand);

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 식별자를 생성한다

      CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, stOperand.pkNote);

      CDebugRule.Assert(smIdentity != null);

      // 노트가 없음

      if (!clLand.NoteInventory.IsExistContent(smIdentity))
      {
        // A missing note is not an exception; the method returns whatever SkipError gives.
        return SkipError();
      }

      // 노트를 제거한다

      if (!clLand.NoteInventory.DeleteContent(smIdentity))
      {
        throw new CSimulationException("CNoteHandler::OnNoteTear", 1);
      }

      // 노트 찢기

      if (!SimulationComponent.OnNoteTear(smIdentity))
      {
        // Notified after deletion, so the listener no longer finds the note in the inventory.
        throw new CSimulationException("CNoteHandler::OnNoteTear", 2);
      }

      return true;
    }

    //////////////////////////////////////////////////////////////////////
    #region 선물 아이템

    public bool OnNoteItem(CDocumentReader rInstruction)
    {
      // Claims an item gift: removes the gift from the note and merges the items the server grants
      // into the land's ItemInventory.
      DTOC_NOTE_ITEM stOperand = new DTOC_NOTE_ITEM(rInstruction.Operand);

      // 선물아이템 리스트를 가져온다

      LIST_ITEM_DATA[] aItem = stOperand.aItem;

      // 샤드키를 얻는다

      ushort uShardKey = ClientOption.ShardKey;

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 식별자를 생성한다

      CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, stOperand.pkNote);

      CDebugRule.Assert(smIdentity != null);

      // 탐색한다

      CClientNote cliNote = null;

      // The note must already be in the inventory; otherwise step code 1 is thrown.
      if (!clLand.NoteInventory.LookupContent<CClientNote>(smIdentity, out cliNote))
      {
        throw new CSimulationException("CNoteHandler::OnNoteItem", 1);
      }

      // 식별자를 생성한다

      CSimulationIdentity smGift = new CSimulationIdentity(SOB_TYPE.ST_ITEM, stOperand.pkItem, uShardKey);

      CDebugRule.Assert(smGift != null);

      // 노트 선물

      if (!SimulationComponent.OnNoteItem(cliNote, smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteItem", 2);
      }

      // 선물을 삭제한다

      if (!cliNote.GiftInventory.TakeItem(smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteItem", 3);
      }

      int nIndex; // for (;;)

      // These are the items the server reports as gained, separate from the gift identity removed
      // above.
      for (nIndex = 0; nIndex < aItem.Length; nIndex++)
      {
        // 아이템 식별자를 생성한다

        CSimulationIdentity smItem = new CSimulationIdentity(SOB_TYPE.ST_ITEM, aItem[nIndex].pkItem, uShardKey);

        CDebugRule.Assert(smItem != null);

        // 아이템 획득!

        if (!clLand.MissionInventory.PerformItemGain(aItem[nIndex].idxItem, aItem[nIndex].nLevel, aItem[nIndex].nNumber))
        {
          return CDebugRule.ErrorReturn(false);
        }
        // 탐색한다

        CClientItem clItem = null;

        // For an existing item, Number is overwritten with the server's count rather than added
        // to.
        if (clLand.ItemInventory.LookupContent<CClientItem>(smItem, out clItem))
        {
          switch (clItem.SortType)
          {
            case ITEM_SORT_TYPE.IST_MATERIAL:
            case ITEM_SORT_TYPE.IST_UTILITY:
              {
                // E.g. an existing material with 5 and a server count of 8 ends at 8.
                clItem.Number = aItem[nIndex].nNumber;

                break;
              }
            default:
              {
                // Other sort types cannot take a count update; earlier items stay applied, and the
                // UI refresh is skipped.
                return CDebugRule.ErrorReturn(clItem.SortType.ToString(), false);
              }
          }

          // 튜토리얼 라이브러리에 아이템 획득을 알린다

          SimulationComponent.OnTutorialItemGain(clItem);
        }
        else
        {
          // An item not yet owned is built from the server data and added to the land's
          // ItemInventory.
          CItemStream rstItem = new CItemStream();

          CDebugRule.Assert(rstItem != null);

          // 아이템 스트림을 설정한다

          rstItem.idxItem = aItem[nIndex].idxItem;
          rstItem.eCauseType = aItem[nIndex].eCauseType;
          rstItem.uLevel = aItem[nIndex].nLevel;
          rstItem.ltSocket = new List<uint>(aItem[nIndex].aSocket);
          rstItem.nNumber = aItem[nIndex].nNumber;

          clItem = SimulationComponent.ObjectFactory.CreateObject(smItem) as CClientItem;

          CDebugRule.Assert(clItem != null);

          // 읽어들인다

          if (!clItem.Load(rstItem))
          {
            return CDebugRule.ErrorReturn(false);
          }

          // 아이템을 추가한다

          if (!clLand.ItemInventory.AddContent(clItem))
          {
            // Added to the land inventory before the tutorial is told of the gain.
            throw new CSimulationException("CNoteHandler::OnNoteItem", 5);
          }

          // 튜토리얼 라이브러리에 아이템 획득을 알린다

          SimulationComponent.OnTutorialItemGain(clItem);
        }
      }

      // 유아이 갱신

      if (!SimulationComponent.OnUIRefresh())
      {
        throw new CSimulationException("CNoteHandler::OnNoteItem", 6);
      }

      return true;
    }

    #endregion
    //////////////////////////////////////////////////////////////////////
    #region 선물 피로도

    public bool OnNoteEnergy(CDocumentReader rInstruction)
    {
      // Claims an energy gift with the same note lookup, notification and gift removal as
      // OnNoteItem, then sets the land's energy.
      DTOC_NOTE_ENERGY stOperand = new DTOC_NOTE_ENERGY(rInstruction.Operand);

      // 샤드키를 얻는다

      ushort uShardKey = ClientOption.ShardKey;

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 식별자를 생성한다

      CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, stOperand.pkNote);

      CDebugRule.Assert(smIdentity != null);

      // 탐색한다

      CClientNote clNote = null;

      if (!clLand.NoteInventory.LookupContent<CClientNote>(smIdentity, out clNote))
      {
        throw new CSimulationException("CNoteHandler::OnNoteEnergy", 1);
      }

      // 식별자를 생성한다

      CSimulationIdentity smGift = new CSimulationIdentity(SOB_TYPE.ST_ITEM, stOperand.pkItem, uShardKey);

      CDebugRule.Assert(smGift != null);

      // 노트 선물

      if (!SimulationComponent.OnNoteItem(clNote, smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteEnergy", 2);
      }

      // 선물을 삭제한다

      if (!clNote.GiftInventory.TakeItem(smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteEnergy", 3);
      }

      // 피로도를 설정한다

      clLand.Ep.Current = stOperand.nEp;

      // 유아이 갱신

      if (!SimulationComponent.OnUIRefresh())
      {
        throw new CSimulationException("CNoteHandler::OnNoteEnergy", 4);
      }

      return true;
    }

    #endregion
    //////////////////////////////////////////////////////////////////////
    #region 선물 돈

    public bool OnNoteMoney(CDocumentReader rInstruction)
    {
      // Claims a money gift: after the same claim steps, applies the gem and gold values, plays an
      // effect, then sets the money from the server struct.
      DTOC_NOTE_MONEY stOperand = new DTOC_NOTE_MONEY(rInstruction.Operand);

      // 샤드키를 얻는다

      ushort uShardKey = ClientOption.ShardKey;

      // 랜드를 얻는다

      CClientLand clLand = SimulationComponent.Land;

      CDebugRule.Assert(clLand != null);

      // 식별자를 생성한다

      CSimulationIdentity smIdentity = new CSimulationIdentity(SOB_TYPE.ST_NOTE, stOperand.pkNote);

      CDebugRule.Assert(smIdentity != null);

      // 탐색한다

      CClientNote clNote = null;

      if (!clLand.NoteInventory.LookupContent<CClientNote>(smIdentity, out clNote))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMoney", 1);
      }

      // 식별자를 생성한다

      CSimulationIdentity smGift = new CSimulationIdentity(SOB_TYPE.ST_ITEM, stOperand.pkItem, uShardKey);

      CDebugRule.Assert(smGift != null);

      // 노트 선물

      if (!SimulationComponent.OnNoteItem(clNote, smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMoney", 2);
      }

      // 선물을 삭제한다

      if (!clNote.GiftInventory.TakeItem(smGift))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMoney", 3);
      }

      // 보상 금액을 적용한다

      int nCashChange = clLand.Money.OffsetGem(stOperand.sMoney.uGem);

      CDebugRule.Assert(nCashChange >= 0);

      int nGoldChange = clLand.Money.OffsetGold(stOperand.sMoney.uGold);

      CDebugRule.Assert(nGoldChange >= 0);

      // 효과 연출

      if (!SimulationComponent.OnLandEffect(nCashChange, nGoldChange))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMoney", 4);
      }

      // 돈을 설정한다.

      clLand.Money.SetMoney(stOperand.sMoney);

      // 노트 선물 돈

      if (!SimulationComponent.OnNoteMoney(nGoldChange, nCashChange))
      {
        throw new CSimulationException("CNoteHandler::OnNoteMoney", 5);
      }

      return true;
    }

    #endregion
    //////////////////////////////////////////////////////////////////////
  }
}
