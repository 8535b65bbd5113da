/*
 * FormationLine groups two GameObject arrays per line. Formation stores those lines with a grid
 * size of nbLineItems by nbLines cells. TotalWidth and TotalDepth multiply the counts by the cell
 * size; for example, cellDimension (1, 2) with 3 items and 2 lines gives a width of 3 and a depth
 * of 4. When the object is selected in the editor, the grid is drawn as flat wire cells.
 */
using UnityEngine;

[System.Serializable]
public class FormationLine
{
	[SerializeField] public GameObject[] originalPrefabUnits = new GameObject[0];
	[SerializeField] public GameObject[] units = new GameObject[0];
}

public class Formation : MonoBehaviour 
{
	[SerializeField] public FormationLine[] lines = new FormationLine[0];

	public Vector2 cellDimension = new Vector2(1,1);
	[Range(0,20)] public int nbLines = 2;
	[Range(0,20)] public int nbLineItems = 3;

	public float TotalDepth { get { return cellDimension.y * nbLines; } }
	public float TotalWidth { get { return cellDimension.x * nbLineItems; } }

	void OnValidate()
	{
		
	}

	void OnDrawGizmos()
	{

	}

	void OnDrawGizmosSelected()
	{
		DrawGizmos(new Color(1,0,0,0.5f));
	}

	void DrawGizmos(Color color)
	{
		Vector3 backLeftCellPos = transform.position;
		Vector3 cachePos = backLeftCellPos;

		Gizmos.color = color;
		// The first cell is centred on the object; each item steps +X and each line steps −Z,
		// ignoring the object's rotation.
		for (int x = 0; x < nbLineItems; x++)
		{
			for (int z = 0; z < nbLines; z++)
			{
				Gizmos.DrawWireCube(backLeftCellPos, new Vector3(cellDimension.x,0,cellDimension.y));
				backLeftCellPos.z -= cellDimension.y;
			}

			backLeftCellPos.z = cachePos.z;
			backLeftCellPos.x += cellDimension.x;
		}
	}
}
