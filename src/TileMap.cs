/*
 * Models a floor of 6 by 6 blocks, each 5 by 5 one-unit tiles, which gives 30 by 30 tiles indexed
 * row-major as y*30+x (0..899) on the world x/z plane. Opening blocks through SetPlaceableBlocks
 * or AddPlaceableBlock fills the placeable, unused and walkable tile lists and clears IsDont on
 * the matching path nodes. AddUseTile and RemoveUseTile then move tiles between used and unused.
 * FindTilePath runs the A* solver over that node grid, and avatars are placed on a random walkable
 * tile and sent toward another. Closed blocks get marker objects from MarkDontBlock, whose
 * pointers can be shown for those bordering an open block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;

public class TileMap {
	/// <summary>
	/// Blocks per row and per column; the block grid holds MAXROW*MAXROW = 36 blocks, indexed
	/// row*6+column.
	/// </summary>
	public const int MAXROW = 6;
	/// <summary>
	/// Tiles along one block side, so a tile row is MAXROW*BLOCK_ROW_LINE = 30 tiles wide.
	/// </summary>
	public const int BLOCK_ROW_LINE = 5;
	/// <summary>
	/// 30*30 tiles; GetTileXY rejects indexes outside 0..899.
	/// </summary>
	public const int MAXTILE = 900;
	public const float BLOCK_WIDTH = 5.0f;
	public const float BLOCK_HEIGHT = 5.0f;
	/// <summary>
	/// LookUpTile floors world coordinates straight into tile columns and rows, which matches only
	/// while tiles are one unit wide and high.
	/// </summary>
	public const float TILE_WIDTH = 1.0f;
	public const float TILE_HEIGHT = 1.0f;

	private MySolver<MyPathNode, System.Object> m_AStar;
	/// <summary>
	/// One node per tile, indexed [x, y] to match GetTileXY; Init gives every node IsDont true
	/// until its tile is opened.
	/// </summary>
	private MyPathNode[,] m_PathMap = new MyPathNode[6*5, 6*5];

	protected List<uint> m_PlaceableTileBlocks = new List<uint>();
	/// <summary>
	/// These lists are kept in step: an opened tile enters unused and walkable, AddUseTile moves it
	/// to used and drops it from walkable when not walkable, and RemoveUseTile moves it back.
	/// </summary>
	protected List<int> m_UsedTiles = new List<int>();
	protected List<int> m_UnUsedTiles = new List<int>();
	protected List<int> m_WalkableTiles = new List<int>();
	/// <summary>
	/// Every tile of every opened block, used or not; SetPlaceableBlocks empties it.
	/// </summary>
	protected List<int> m_PlaceableTiles = new List<int>();
	/// <summary>
	/// Keys are boxed uint block indexes and values are marker GameObjects, so lookups must pass
	/// uint keys to match.
	/// </summary>
	protected Hashtable m_DontBlockMarkObject = new Hashtable();
	
	/// <summary>
	/// Starts as a zero-size rect at the origin and is only widened by AddPlaceableBlock, so the
	/// origin stays inside it; Clear does not reset it.
	/// </summary>
	private Rect m_MinMax = new Rect();

	public TileMap ()
	{
		Init();
	}

	public Rect MinMax
	{
		get{ return m_MinMax; }
		set{ m_MinMax = value; }
	}

	public MySolver<MyPathNode, System.Object> AStar
	{
		get{ return m_AStar; }
		set{ m_AStar = value; }
	}

	public void Clear()
	{
		m_PlaceableTileBlocks.Clear();
		m_UsedTiles.Clear();
		m_UnUsedTiles.Clear();
		m_WalkableTiles.Clear();
		m_PlaceableTiles.Clear();
		m_DontBlockMarkObject.Clear();
		// The new array holds no nodes and the solver is dropped, so Init must run again before
		// FindTilePath or any tile add or remove, all of which index m_PathMap.
		m_PathMap = new MyPathNode[6*5, 6*5];
		m_AStar = null;
	}

	public void Init()
	{
		for(int i = 0; i < 6*5; i++)
		{
			for(int j = 0; j < 6*5; j++)
			{
				m_PathMap[i,j] = new MyPathNode{ IsDont=true, X = i, Y = j};
			}
		}
		
		m_AStar = new MySolver<MyPathNode,System.Object>(m_PathMap);
	}
	
	public LinkedList<MyPathNode> FindTilePath(int nStartTileIndex , int nEndTargetIndex)
	{	
		// Both indexes become grid coordinates through GetTileXY; an index outside 0..899 becomes
		// (-1,-1).
		return m_AStar.Search(GetTileXY(nStartTileIndex),GetTileXY(nEndTargetIndex),null);
	}
		
	public bool LookUpTile(Vector2 vPos, ref int rBlockIndex, ref int rTileIndex)
	{
		float fMax = 6*5;
		if(vPos.x < 0 || vPos.y < 0 || vPos.x > fMax || vPos.y > fMax)
		{
			return false;
		}

		int ixBlock = (int)(vPos.x/TileMap.BLOCK_WIDTH);
		int iyBlock = (int)(vPos.y/TileMap.BLOCK_HEIGHT);

		int ixTile = (int)(vPos.x);
		int iyTile = (int)(vPos.y);

		// Example: (12.3, 7.8) gives block column 2, row 1, so block 6*1+2 = 8, and tile 30*7+12 =
		// 222.
		rBlockIndex = ((TileMap.MAXROW*iyBlock)+ixBlock);
		rTileIndex = ((TileMap.MAXROW*BLOCK_ROW_LINE*iyTile)+ixTile);
		return true;
	}

	public bool IsWalkableTile(int nTile)
	{
		return m_WalkableTiles.Contains(nTile);
	}
	
	public bool FindWalkableTile(int nExceptTile, ref int rReturnTile)
	{
		// Works on a copy so that removing the excluded tile leaves m_WalkableTiles alone; an
		// exclusion such as -100 removes nothing. The int Random.Range excludes its upper bound,
		// so any remaining tile can be picked.
		List<int> ltWalkables = new List<int>(m_WalkableTiles);
		ltWalkables.Remove(nExceptTile);
		
		if(ltWalkables.Count > 0)
		{
			rReturnTile = ltWalkables[UnityEngine.Random.Range(0, ltWalkables.Count)];
			return true;
		}
		
		return false;
	}

	public bool LookUpTile(Vector3 vPos, ref int rBlockIndex, ref int rTileIndex)
	{
		float fMax = 6*5;
		// Same as the Vector2 overload, but the world z axis gives the block and tile row.
		if(vPos.x < 0 || vPos.z < 0 || vPos.x > fMax || vPos.z > fMax)
		{
			return false;
		}
		
		int ixBlock = (int)(vPos.x/TileMap.BLOCK_WIDTH);
		int iyBlock = (int)(vPos.z/TileMap.BLOCK_HEIGHT);
		
		int ixTile = (int)(vPos.x);
		int iyTile = (int)(vPos.z);
		
		rBlockIndex = ((TileMap.MAXROW*iyBlock)+ixBlock);
		rTileIndex = ((TileMap.MAXROW*BLOCK_ROW_LINE*iyTile)+ixTile);
		return true;
	}

	public void SetPlaceableBlocks(List<uint> ltBlocks)
	{
		// Only the block and placeable-tile lists are reset; used, unused and walkable lists,
		// m_MinMax and path nodes keep their earlier state.
		m_PlaceableTileBlocks.Clear();
		m_PlaceableTiles.Clear();
		
		foreach(uint idxBlock in ltBlocks)
		{
			AddPlaceableBlock(idxBlock);
		}
	}

	public static void LookUpBlockPos(uint idxBlock, ref Rect rct)
	{
		// Example: block 8 is column 2, row 1, giving the rect (10, 5, 5, 5) in x/z units.
		int y = ((int)idxBlock / TileMap.MAXROW);
		int x = ((int)idxBlock % TileMap.MAXROW);
		
		float fTileX = (x * TileMap.BLOCK_WIDTH);
		float fTileY = (y * TileMap.BLOCK_HEIGHT);
		
		rct.x = fTileX;
		rct.y = fTileY;
		rct.width = TileMap.BLOCK_WIDTH ;
		rct.height = TileMap.BLOCK_HEIGHT ;
	}
	
	public static Vector3 GetBlockCenterPoint(uint idxBlock)
	{
		// Result x comes from the column and z from the row; block 8 gives (12.5, 0, 7.5).
		int y = ((int)idxBlock / TileMap.MAXROW);
		int x = ((int)idxBlock % TileMap.MAXROW);
		
		float fTileX = (y * TileMap.BLOCK_HEIGHT);
		float fTileY = (x * TileMap.BLOCK_WIDTH);
		
		Vector3 kPos = new Vector3(fTileY + (TileMap.BLOCK_WIDTH*0.5f), 0, fTileX + TileMap.BLOCK_HEIGHT*0.5f);
		return kPos;
	}
	
	public static Vector3 GetTileCenterPoint(int nX, int nY)
	{
		float fX = (nX * TileMap.TILE_WIDTH);
		float fY = (nY * TileMap.TILE_HEIGHT);
		
		Vector3 kPos = new Vector3(fX + (TileMap.TILE_WIDTH*0.5f), 0, fY + TileMap.TILE_HEIGHT*0.5f);
		return kPos;
	}
	
	public static Vector3 GetTileCenterPoint(int nTileIndex)
	{
		// No range check here; tile 222 gives column 12, row 7 and the point (12.5, 0, 7.5).
		int y = (nTileIndex / (TileMap.MAXROW*TileMap.BLOCK_ROW_LINE));
		int x = (nTileIndex % (TileMap.MAXROW*TileMap.BLOCK_ROW_LINE));
		return GetTileCenterPoint(x,y);
	}
	
	public static Vector2 GetTileXY(int nTileIndex)
	{
		if (nTileIndex < 0 || TileMap.MAXTILE <= nTileIndex)
		{
			return -Vector2.one;
		}

		return new Vector2(nTileIndex % (TileMap.MAXROW*TileMap.BLOCK_ROW_LINE),
		                   nTileIndex / (TileMap.MAXROW*TileMap.BLOCK_ROW_LINE));
	}
	
	public static int GetTileIndex(int nX, int nY)
	{
		// Inverse of GetTileXY: (12, 7) gives 7*30+12 = 222.
		return nY*(TileMap.MAXROW*TileMap.BLOCK_ROW_LINE) + nX;
	}

	public bool IsPlaceableBlock(uint idxBlock)
	{
		return m_PlaceableTileBlocks.Contains(idxBlock);
	}

	public bool IsUsedTile(int nTileIndex)
	{
		return m_UsedTiles.Contains(nTileIndex);
	}

	public bool IsPlaceableTile(int nTileIndex)
	{
		return m_PlaceableTiles.Contains(nTileIndex);
	}

	public GameObject FindExtendable_DontBlock(uint nKey)
	{
		// Returns the marker only when it exists and its block shares an edge with an open block.
		if(m_DontBlockMarkObject.ContainsKey(nKey) && IsEnableExtendableBlock(nKey))
		{
			return m_DontBlockMarkObject[nKey] as GameObject;
		}

		return null;
	}

	public GameObject FindDontBlock(uint nKey)
	{
		if(m_DontBlockMarkObject.ContainsKey(nKey))
		{
			return m_DontBlockMarkObject[nKey] as GameObject;
		}
		
		return null;
	}

	public bool GetFirstExtendable_DontBlock(ref uint rKey)
	{
		if(m_DontBlockMarkObject.Keys.Count > 0)
		{
			// Hashtable enumeration order decides which qualifying key counts as first.
			foreach(uint idx in m_DontBlockMarkObject.Keys)
			{
				if(IsEnableExtendableBlock(idx))
				{
					rKey = idx;
					return true;
				}
			}
		}

		return false;
	}

	public void AddPlaceableTileIndex(int nTileIndex)
	{
		// Tiles already open keep their used, unused, walkable and path state when added again.
		if(!m_PlaceableTiles.Contains(nTileIndex))
		{
			m_PlaceableTiles.Add(nTileIndex);
		}
		if(m_UsedTiles.Contains(nTileIndex) || m_UnUsedTiles.Contains(nTileIndex))
		{
			return;
		}
		m_UnUsedTiles.Add(nTileIndex);
		m_WalkableTiles.Add(nTileIndex);

		// Opening the tile clears IsDont on its path node.
		Vector2 v = GetTileXY(nTileIndex);
		m_PathMap[(int)v.x,(int)v.y].IsDont = false;
	}

	public void AddPlaceableBlock(uint idxBlock)
	{
		// Appended without a duplicate check; any marker for this block is destroyed and dropped.
		m_PlaceableTileBlocks.Add(idxBlock);
		DeleteDontBlock(idxBlock);

		Vector3 kPos = GetBlockCenterPoint(idxBlock);

		float fLeft = kPos.x - (TileMap.BLOCK_WIDTH * 0.5f);
		float fUp = kPos.z - (TileMap.BLOCK_HEIGHT * 0.5f);
		float fRight = fLeft + TileMap.BLOCK_WIDTH;
		float fDown = fUp + TileMap.BLOCK_HEIGHT;

		// Widens m_MinMax to cover this block's x/z bounds.
		m_MinMax.xMin = Mathf.Min(m_MinMax.xMin, fLeft);
		m_MinMax.xMax = Mathf.Max(m_MinMax.xMax, fRight);
		m_MinMax.yMin = Mathf.Min(m_MinMax.yMin, fUp);
		m_MinMax.yMax = Mathf.Max(m_MinMax.yMax, fDown);

		// Sampling each tile at its center keeps the floor in LookUpTile inside that tile.
		float fTileLeft = fLeft + (TileMap.TILE_WIDTH*0.5f);
		float fTileUp = fUp + (TileMap.TILE_HEIGHT*0.5f);
		
		int tileX = 0;
		int tileY = 0;
		// Example: block 8 has fLeft 10 and fUp 5, so it visits columns 10..14 and rows 5..9, from
		// tile 160 to tile 284.
		for(int ix = 0; ix < TileMap.BLOCK_ROW_LINE; ix++)
		{
			for(int iz = 0; iz < TileMap.BLOCK_ROW_LINE; iz++)
			{
				kPos.x = fTileLeft + (TileMap.TILE_WIDTH*ix);
				kPos.z = fTileUp + (TileMap.TILE_HEIGHT*iz);
				// The tile index lands in tileY, the second ref; tileX receives the block index.
				LookUpTile(kPos, ref tileX, ref tileY);
				AddPlaceableTileIndex(tileY);
			}
		}
	}

	public void AddUseTile(ref List<int> rList, bool bWalkable)
	{
		// Iterates a snapshot of the caller's list.
		foreach(int tile in rList.ToArray())
		{
			if(!m_UsedTiles.Contains(tile))
			{
				m_UsedTiles.Add(tile);
			}

			m_UnUsedTiles.Remove(tile);

			// A walkable use keeps the tile in m_WalkableTiles; a non-walkable one removes it.
			if(!bWalkable)
			{
				m_WalkableTiles.Remove(tile);
			}

			Vector2 v = GetTileXY(tile);
			// Each tile must lie in 0..899, otherwise GetTileXY returns (-1,-1) and indexing
			// m_PathMap throws.
			m_PathMap[(int)v.x,(int)v.y].IsDont = !bWalkable;
		}
	}

	public void RemoveUseTile(List<int> rList)
	{
		foreach(int tile in rList.ToArray())
		{
			// Each listed tile becomes unused, walkable and open in the path grid, whatever its
			// placeable state.
			if(!m_UnUsedTiles.Contains(tile))
			{
				m_UnUsedTiles.Add(tile);
			}
			
			m_UsedTiles.Remove(tile);

			if(!m_WalkableTiles.Contains(tile))
			{
				m_WalkableTiles.Add(tile);
			}
			
			Vector2 v = GetTileXY(tile);
			m_PathMap[(int)v.x,(int)v.y].IsDont = false;
		}
	}

	public void AddDontBlock(uint idxBlock, GameObject kMarkBlock)
	{
		// Hashtable.Add throws on a key that is already present.
		m_DontBlockMarkObject.Add(idxBlock, kMarkBlock);
	}

	public bool DeleteDontBlock(uint idxBlock)
	{
		if(m_DontBlockMarkObject.ContainsKey(idxBlock))
		{
			GameObject.Destroy(m_DontBlockMarkObject[idxBlock] as GameObject);
			m_DontBlockMarkObject.Remove(idxBlock);
			return true;
		}

		return false;
	}

	public void ShowDontBlockGrid(bool bShow)
	{
		foreach(GameObject kObj in this.m_DontBlockMarkObject.Values)
		{
			// Each marker needs a DontBlock component with PointerObject set, as MarkDontBlock
			// arranges.
			DontBlock kBlock = kObj.GetComponent<DontBlock>();
			kBlock.PointerObject.SetActive(bShow);
		}
	}

	private bool IsEnableExtendableBlock(uint idxBlock)
	{		
		int iBlockIdx = (int)idxBlock;

		// A locked block is extendable only when an open block shares an edge; the left and right
		// checks stop at row ends.
		if((iBlockIdx % TileMap.MAXROW) != 0 && m_PlaceableTileBlocks.Contains((uint)(iBlockIdx-1)))	// Left
		{
			return true;
		}
		
		if(((iBlockIdx+1) % TileMap.MAXROW) != 0 && m_PlaceableTileBlocks.Contains((uint)(iBlockIdx+1)))	// Right
		{
			return true;
		}
		
		// The up check stops at row 0 and the down check below 36; block 6 skips the left check
		// because 6 % 6 is 0, so block 5 at the end of row 0 does not count.
		if((iBlockIdx-TileMap.MAXROW) >= 0 && m_PlaceableTileBlocks.Contains((uint)(iBlockIdx-TileMap.MAXROW)))	// Up
		{
			return true;
		}
		
		if((iBlockIdx+TileMap.MAXROW) < (TileMap.MAXROW*TileMap.MAXROW) && m_PlaceableTileBlocks.Contains((uint)(iBlockIdx+TileMap.MAXROW)))	// Down
		{
			return true;
		}

		return false;
	}

	public void ShowDontBlockGridOnlyExtendable()
	{		
		foreach(uint idx in this.m_DontBlockMarkObject.Keys)
		{
			if(IsEnableExtendableBlock(idx))
			{			
				GameObject kObj = m_DontBlockMarkObject[idx] as GameObject;
				DontBlock kBlock = kObj.GetComponent<DontBlock>();
				kBlock.PointerObject.SetActive(true);
			}
		}
	}

	public void MarkDontBlock()
	{
		m_DontBlockMarkObject.Clear();

		float fMultiYPos = 0.0f;
		int iMaxBlock = (int)Mathf.Pow(TileMap.MAXROW, 2);
		uint idxBlock = 0;
		for(int blockIndex = 0; blockIndex < iMaxBlock; blockIndex++)
		{
			idxBlock = (uint)blockIndex;
			// A closed block gets a marker only when DontBlockScript.FindData returns a non-empty
			// asset name for its index.
			if(!m_PlaceableTileBlocks.Contains(idxBlock))
			{
				string strName = DontBlockScript.FindData(blockIndex);
				if (0 != strName.Length)
				{
					var obj = GameMain.AssetManager.LoadAsset(strName, typeof(GameObject)) as GameObject;
					GameObject blockObject = GameObject.Instantiate(obj) as GameObject;
					GameObject extendObject = GameObject.Instantiate(GameMain.AssetManager.LoadAsset("Background/Props/Tile_Extend", typeof(GameObject))) as GameObject;
					DontBlock dontBlockScript = CSnapshotRule.CheckAddControl<DontBlock>(blockObject);
					// The extend prop becomes this marker's pointer object, which the Show methods
					// toggle.
					dontBlockScript.PointerObject = extendObject;

					Vector3 kPos = GetBlockCenterPoint(idxBlock);
					kPos.y += fMultiYPos;
					blockObject.transform.position = kPos;
					// Registered under its block index so DeleteDontBlock can remove it once the
					// block opens.
					blockObject.name = "Block" + blockIndex;
					AddDontBlock((uint)blockIndex, blockObject);
				}
			}
		}
		
		// All pointers start hidden.
		ShowDontBlockGrid(false);
	}

	public Vector3 CenterPos()
	{
		// Center of the full 30 by 30 grid: (15, 0, 15).
		float fColSizePer2 = (TileMap.MAXROW * TileMap.BLOCK_ROW_LINE)/2.0f;
		float fRowSizePer2 = (TileMap.MAXROW * TileMap.BLOCK_ROW_LINE)/2.0f;

		return new Vector3(fColSizePer2, 0.0f, fRowSizePer2);
	}

	public int GetMaxBlockCount_Row_Line()
	{
		if(m_PlaceableTileBlocks.Count > 0)
		{
			Rect rctMinMax = new Rect();
			Rect rctBlockMinMax = new Rect();
			// Seeds the bounds from the first block, so they cover only open blocks; blocks 0 and
			// 8 give x 0..15 and y 0..10.
			LookUpBlockPos(m_PlaceableTileBlocks[0], ref rctMinMax);
			
			for(int i = 1; i < m_PlaceableTileBlocks.Count; i++)
			{
				LookUpBlockPos(m_PlaceableTileBlocks[i], ref rctBlockMinMax);
				rctMinMax.xMin = Mathf.Min(rctMinMax.xMin, rctBlockMinMax.xMin);
				rctMinMax.xMax = Mathf.Max(rctMinMax.xMax, rctBlockMinMax.xMax);
				rctMinMax.yMin = Mathf.Min(rctMinMax.yMin, rctBlockMinMax.yMin);
				rctMinMax.yMax = Mathf.Max(rctMinMax.yMax, rctBlockMinMax.yMax);
			}
			
			// For that example, width 15 gives 3 blocks and height 10 gives 2, so the result is 3.
			int iBlockCountW = (int)(rctMinMax.width / TileMap.BLOCK_WIDTH);
			int iBlockCountH = (int)(rctMinMax.height / TileMap.BLOCK_HEIGHT);
			
			return Mathf.Max(iBlockCountW, iBlockCountH);
		}
		
		return 0;
	}

	public Vector3 CenterPosWithActiveBlock()
	{
		if(m_PlaceableTileBlocks.Count > 0)
		{
			Rect rctMinMax = new Rect();
			Rect rctBlockMinMax = new Rect();
			LookUpBlockPos(m_PlaceableTileBlocks[0], ref rctMinMax);
			
			for(int i = 1; i < m_PlaceableTileBlocks.Count; i++)
			{
				LookUpBlockPos(m_PlaceableTileBlocks[i], ref rctBlockMinMax);
				rctMinMax.xMin = Mathf.Min(rctMinMax.xMin, rctBlockMinMax.xMin);
				rctMinMax.xMax = Mathf.Max(rctMinMax.xMax, rctBlockMinMax.xMax);
				rctMinMax.yMin = Mathf.Min(rctMinMax.yMin, rctBlockMinMax.yMin);
				rctMinMax.yMax = Mathf.Max(rctMinMax.yMax, rctBlockMinMax.yMax);
			}

			// Rect y is the world z axis, so the center (7.5, 5) becomes (7.5, 0, 5).
			return new Vector3(rctMinMax.center.x, 0.0f, rctMinMax.center.y);
		}
		
		return Vector3.zero;
	}

	public bool SetPlacement(Vector3 ptCenterPos, ref GameFacility rFacillity, ref List<int> rTileList, bool bUsedAbsolute)
	{
		// The facility fills rTileList; on failure the list is cleared only when bUsedAbsolute is
		// false.
		if(rFacillity.FindPosTiles(ptCenterPos, ref rTileList, bUsedAbsolute))
		{
			return true;
		}
		
		if(!bUsedAbsolute)
		{
			rTileList.Clear();
		}

		return false;
	}

	public GameObject SpawnAvatar(CClientAvatar rAvatar)
	{
		int nStartTile = 0;
		// -100 excludes no tile, so any walkable tile can be the start.
		if(!FindWalkableTile(-100, ref nStartTile))
		{
			return null;
		}

		GameObject oAvatarObj = GameMain.ObjectFactory.CreateTownAvatar(ref rAvatar);
		oAvatarObj.GetComponent<TileMapMoveAgent>().DoMoveStop(nStartTile);

		int nBlockTile = nStartTile;
		if(FindWalkableTile(nBlockTile, ref nStartTile))
		{
			// DoMoveTile runs before the bound check, so it is tried up to seven times with a new
			// target between tries; the avatar is returned even if every try fails.
			for(int i = 0; !oAvatarObj.GetComponent<TileMapMoveAgent>().DoMoveTile(nStartTile, rAvatar.Speed.TOS) && i < 6; i++)
			{
				FindWalkableTile(nBlockTile, ref nStartTile);
			}
		}
		
		return oAvatarObj;
	}

	public bool RandomMoveStartAvatar(CClientAvatar rAvatar, GameObject avatar)
	{
		int nStartTile = 0;
		if(!FindWalkableTile(-100, ref nStartTile))
		{
			return false;
		}
		
		avatar.GetComponent<TileMapMoveAgent>().DoMoveStop(nStartTile);
		
		int nBlockTile = nStartTile;
		int moveCount = 0;
		if(FindWalkableTile(nBlockTile, ref nStartTile))
		{
			// Up to four move attempts, each retry picking another tile other than the start.
			for(; !avatar.GetComponent<TileMapMoveAgent>().DoMoveTile(nStartTile, rAvatar.Speed.TOS) && moveCount < 3; moveCount++)
			{
				FindWalkableTile(nBlockTile, ref nStartTile);
			}
		}
		
		// True once a start tile exists, whether or not a move began.
		return true;
	}
}
