/*
 * Visualises the simulation area's cells. Start spawns one tinted cube per cell from the client
 * area's cell inventory, keyed by the cell's Self identity. Update re-applies CellColor to every
 * cube each frame, so a changed colour shows up at once, and OnDestroy destroys the cubes. Draw
 * traces each cell as a wireframe box with Debug.DrawLine.
 */
using UnityEngine;
using ION.Simulation;
using System.Collections.Generic;

public class CellLook : MonoBehaviour {

	private Dictionary< CSimulationIdentity, GameObject>	m_Dic = new Dictionary<CSimulationIdentity, GameObject>();
	private float												fHeight = 10.0f;

	public Color												CellColor = new Color(255.0f, 0.0f, 255.0f,0.2f);

	private CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	// Use this for initialization
	void Start () {
		MakeBoxes();
	}

	private void MakeBoxes()
	{
		CClientArea				a;
		// The area comes from the simulation component's singleton.
		a = SimulationComponent.Area;

		foreach(CClientCell c in a.CellInventory.IterateContent())
		{
			float										x1,x2;
			float										y1,y2;

			Rect										r;
			Vector2										v;
			
			x1 = c.Bound.Infimum.X;
			x2 = c.Bound.Supremum.X;
			
			y1 = c.Bound.Infimum.Y;
			y2 = c.Bound.Supremum.Y;
			
			r = Rect.MinMaxRect(x1,y1,x2,y2);
			// Cell X maps to world x and cell Y to world z. For bounds (0,0)-(8,4), the centre is
			// (4,2).
			v = new Vector2(x1 + ((x2 - x1) * 0.5f),y1 + ((y2 - y1) * 0.5f));

			GameObject go;

			// The cube prefab is loaded through the asset manager and instantiated once per cell.
			go = Instantiate(GameMain.AssetManager.LoadAsset("_DontBundle/CellCube",typeof(GameObject))) as GameObject;

			MeshRenderer mesh = go.GetComponent<MeshRenderer>();

			mesh.material.SetColor("_TintColor",CellColor);
			
			// Cubes sit at the hero's current height, taken once when they are built.
			go.transform.position = new Vector3(v.x,GameMain.ms_Hero.transform.position.y,v.y);

			// The scale is uniform and uses only the cell's width, so the 8×4 cell above gets an
			// 8×8×8 cube.
			go.transform.localScale = new Vector3(r.width,r.width,r.width);

			// Dictionary.Add throws if two cells share the same Self key.
			m_Dic.Add(c.Self,go);

		}
	}

	void OnDestroy()
	{
		foreach(var go in m_Dic.Values)
		{
			Destroy(go);
		}
	}

	void Draw()
	{
		CClientArea				a;
		a = SimulationComponent.Area;
		
		foreach(CClientCell c in a.CellInventory.IterateContent())
		{
			Color color = CellColor;
			// yHigh is 10 units below the hero and yLow is back at the hero's height, so each box
			// spans that 10-unit band.
			float yHigh = GameMain.ms_Hero.transform.position.y - fHeight;
			float yLow = yHigh + fHeight;
			
			float										x1,x2;
			float										y1,y2;
			
			Rect										r;
			Vector2										v;
			
			x1 = c.Bound.Infimum.X;
			x2 = c.Bound.Supremum.X;
			
			y1 = c.Bound.Infimum.Y;
			y2 = c.Bound.Supremum.Y;
			
			r = Rect.MinMaxRect(x1,y1,x2,y2);
			v = new Vector2(x1 + ((x2 - x1) * 0.5f),y1 + ((y2 - y1) * 0.5f));
			
			// These four lines trace the rectangle at yHigh, the next four trace it at yLow, and
			// the last four join the corners vertically.
			Debug.DrawLine(new Vector3(x1,yHigh,y1),new Vector3(x2,yHigh,y1),color);
			Debug.DrawLine(new Vector3(x2,yHigh,y1),new Vector3(x2,yHigh,y2),color);
			Debug.DrawLine(new Vector3(x2,yHigh,y2),new Vector3(x1,yHigh,y2),color);
			Debug.DrawLine(new Vector3(x1,yHigh,y2), new Vector3(x1,yHigh,y1),color);
			
			Debug.DrawLine(new Vector3(x1,yLow,y1),new Vector3(x2,yLow,y1),color);
			Debug.DrawLine(new Vector3(x2,yLow,y1),new Vector3(x2,yLow,y2),color);
			Debug.DrawLine(new Vector3(x2,yLow,y2),new Vector3(x1,yLow,y2),color);
			Debug.DrawLine(new Vector3(x1,yLow,y2),new Vector3(x1,yLow,y1),color);
			
			Debug.DrawLine(new Vector3(x1,yHigh,y1),new Vector3(x1,yLow,y1),color);
			Debug.DrawLine(new Vector3(x2,yHigh,y1),new Vector3(x2,yLow,y1),color);
			Debug.DrawLine(new Vector3(x2,yHigh,y2),new Vector3(x2,yLow,y2),color);
			Debug.DrawLine(new Vector3(x1,yHigh,y2), new Vector3(x1,yLow,y2),color);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		foreach(var go in m_Dic.Values)
		{
			MeshRenderer mesh = go.GetComponent<MeshRenderer>();

			mesh.material.SetColor("_TintColor",CellColor);
		}
	}
}
